/*
 * On a click message, calls HeyShuDefaults.RainDownPlantsHugeStyle once.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugMakeGardenHuge : MonoBehaviour
{
	void OnClick()
	{
		HeyShuDefaults.RainDownPlantsHugeStyle();
	}
}
