/*
 * Shows a landed meteorite on a world cell and sinks it over simulated time. Land places it and
 * starts a countdown, and Update moves it down along the cell's surface and shrinks it until it
 * hides itself.
 */
using UnityEngine;

public class MeteoriteLanded : MonoBehaviour {
    public float simHoursToSink = 20;
    public float sinkDepth;

    private Vector3 startPos;
    private Vector3 endPos;
    private Transform myTransform;
    private float sinkTimeSeconds;
    private float sinkCountdownSeconds;
	
	void Start () {
        myTransform = transform;
        // The object stays hidden until Land activates it.
        gameObject.SetActive(false);
	}

    public void Land(WorldInstance world, WorldCell cell) {
        if (simHoursToSink <= 0) {
            return;
        }

        startPos = cell.RootPosition + world.MyTransform.position;
        endPos = startPos + cell.SurfaceOrientation*Vector3.down*sinkDepth;

        if (myTransform != null) {
            myTransform.localScale = Vector3.one;
            myTransform.position = startPos;
            myTransform.rotation = cell.SurfaceOrientation;
        }

        // The countdown is in simulated seconds; for example, 20 hours gives 72000.
        sinkCountdownSeconds = sinkTimeSeconds = 3600*simHoursToSink;

        gameObject.SetActive(true);
    }

    private void Update() {
        sinkCountdownSeconds -= Time.deltaTime*TimeController.GetRate();
        if (sinkCountdownSeconds <= 0) {
            gameObject.SetActive(false);
        } else {
            // The fraction runs from 1 to 0, so halfway through the countdown the meteorite sits
            // midway between start and end at half scale.
            myTransform.position = Vector3.Lerp(endPos, startPos, sinkCountdownSeconds / sinkTimeSeconds);
            myTransform.localScale = Vector3.one * (sinkCountdownSeconds / sinkTimeSeconds);
        }
    }
}
