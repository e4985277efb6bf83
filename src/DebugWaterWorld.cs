/*
 * On a click message, calls HeyShuDefaults.WaterWorld once.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugWaterWorld : MonoBehaviour
{
	void OnClick()
	{
		HeyShuDefaults.WaterWorld();
	}
}
