/*
 * Grows a saved seed in real time and keeps a child transform turned toward the nearest world.
 * Saved size gains one seventh per elapsed day from TimeController and is clamped to 0..1, while
 * the shown size eases toward it each frame.
 */
using UnityEngine;

public class ShuTailSeed : MonoBehaviour
{
	public bool isGrowingSeed = false;
	public tk2dSprite faceSprite;
	public float fullSize = 1.3f;
	public float startSize = 0.5f;
	float currentSize;
	Transform myTransform;

	System.DateTime lastTimeStamp;

	public Transform orientTransform;
	WorldInstance worldInst;
	Vector3 downVec;
	float downAngle;

	void Start(){
		myTransform = transform;
		lastTimeStamp = TimeController.GetTime ();
	}

	void Update(){

		if (isGrowingSeed) {
			// For example, 3.5 days away adds 0.5, and after seven days the seed is fully grown.
			ShuStateSaveData.MyShuStateSaveData.TailSeedSize = Mathf.Clamp01 (ShuStateSaveData.MyShuStateSaveData.TailSeedSize + (float)(TimeController.GetTime () - lastTimeStamp).TotalDays / 7f);
			lastTimeStamp = TimeController.GetTime ();
			// Closes the gap by deltaTime of it each frame, so growth shows as a smooth approach
			// rather than a jump.
			currentSize += (ShuStateSaveData.MyShuStateSaveData.TailSeedSize - currentSize) * Time.deltaTime;
			myTransform.localScale = Vector3.one * Mathf.Lerp (startSize, fullSize, currentSize);
			// The face appears only above a size of 0.625 and reaches a scale of 0.6 at full size.
			faceSprite.scale = Vector3.one * Mathf.Max (0, currentSize * 1.6f - 1);
			if(Input.GetKey(KeyCode.L)){
				ShuStateSaveData.MyShuStateSaveData.TailSeedSize = 0;
			}
		}
	

		worldInst = Universe.FindNearestWorldInstance (myTransform.position);
		if (worldInst != null) {
			downVec = worldInst.MyTransform.position - myTransform.position;
			// Vector3.Angle is unsigned, so the x sign of the down vector picks the rotation
			// direction.
			downAngle = Vector3.Angle (Vector3.down, downVec) * Mathf.Sign (downVec.x);
			orientTransform.rotation = Quaternion.Euler (0, 0, downAngle);

		}
	}
}
