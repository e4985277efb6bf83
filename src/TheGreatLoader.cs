/*
 * Saves the culling masks of the main and intro cameras. Either camera can then be blinded by
 * setting its mask to zero and later restored to the mask saved at Start.
 */
using UnityEngine;
using Vectrosity;

public class TheGreatLoader : MonoBehaviour
{
    public Camera introCameraRef;
    int introCameraCullMask;

    Camera mainCameraRef;
    int mainCamCullingMask;

	// Use this for initialization
	void Start ()
    {
        mainCameraRef = GameObject.FindGameObjectWithTag("MainCamera").camera;
        mainCamCullingMask = mainCameraRef.cullingMask;
        // Restoring uses these saved values, so any mask change made after Start is lost on
        // restore.
        introCameraCullMask = introCameraRef.cullingMask;
    }

    void MakeCameraBlind(bool doMakeBlind)
    {
        if(doMakeBlind)
        {
            mainCameraRef.cullingMask = 0;
            return;
        }

        mainCameraRef.cullingMask = mainCamCullingMask;
        return;
    }

    void MakeIntroCameraBlind(bool doMakeBlind)
    {
        if(doMakeBlind)
        {
            introCameraRef.cullingMask = 0;
            return;
        }

        introCameraRef.cullingMask = introCameraCullMask;
        return;
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
