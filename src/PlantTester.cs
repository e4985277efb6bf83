/*
 * Declares a component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

#pragma warning disable 219

public class PlantTester : MonoBehaviour
{
}
