/*
 * Holds an inspector reference to a Folk for other components to look up.
 */
using UnityEngine;

public class FolkFinder : MonoBehaviour
{
    public Folk MyFolk;
}
