/*
 * Shakes the camera tagged MainCamera by shakeAmount, in local space, for shakeTime seconds using
 * iTween, whenever ShakeCameraCrazy is called.
 */
using UnityEngine;
using System.Collections;

public class MeteoriteShakeScreen : MonoBehaviour {
    public float xShake = 2f;
    public float yShake = 2f;
    public float shakeTime = 3;
    private Vector3 shakeAmount;
    private Hashtable shakeHT;
    private GameObject cameraRef;

	// Use this for initialization
	void Start () {
        cameraRef = GameObject.FindGameObjectWithTag("MainCamera");
        // The amount is fixed here, so later changes to xShake or yShake have no effect.
        shakeAmount = new Vector3(xShake, yShake, 0);
    }

    private void ShakeCameraCrazy() {
        shakeHT = new Hashtable();
        shakeHT.Add("amount", shakeAmount);
        shakeHT.Add("islocal", true);
        shakeHT.Add("time", shakeTime);
        if (cameraRef != null) {
            iTween.ShakePosition(cameraRef, shakeHT);
        } else {
            // Without a camera this shake is skipped. The search is run again so that a later call
            // can find one.
            FindCamera();
            Debug.LogWarning("No Main Camera found in scene to shake.");
        }
    }

    private void FindCamera() {
        cameraRef = GameObject.FindGameObjectWithTag("MainCamera");
    }
}
