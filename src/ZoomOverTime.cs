/*
 * StartZoom begins a timed zoom-out. Each frame, Update lerps the orthographic size from 0.1 to
 * targetOrtho over zoomOutTime seconds and enables the framing component during the last two
 * seconds. It stops once the size is within 0.01 of the target.
 */
using UnityEngine;

public class ZoomOverTime : MonoBehaviour
{
    public Camera cameraRef;
    private float startTime;
    public float targetOrtho = 8;
    public float zoomOutTime = 1;
    public CameraFramePlayer framing;
    public float targetFraming = 0.15f;
    private bool showTime = false;

    void Update()
    {
        if(showTime)
        {
            cameraRef.orthographicSize = Mathf.Lerp(0.1f, targetOrtho, (Time.time - startTime) / zoomOutTime);

            // With zoomOutTime 1, zoomOutTime minus 2 is negative, so framing is enabled on the
            // first frame.
            if (Time.time - startTime > zoomOutTime - 2)
            {
                framing.enabled = true;
            }

            if (cameraRef.orthographicSize >= targetOrtho - 0.01f)
            {
                showTime = false; 
            }
        }
    }

    public void StartZoom()
    {
        showTime = true;
        startTime = Time.time;

        // The framing offset is set at the start, before framing is enabled.
        framing.cameraOffsetFactor = targetFraming;
    }
}
