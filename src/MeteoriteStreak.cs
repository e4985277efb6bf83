/*
 * Sends a meteorite object in a straight line across the view. SendMeteoriteAcrossSky turns
 * viewport points into world points at zDepth, may mirror the start to the other side, shows the
 * object and sets a unit direction. Update then moves it at travelSpeed until six seconds have
 * passed, when ResetMeteorite hides it.
 */
using UnityEngine;

public class MeteoriteStreak : MonoBehaviour {
    public GameObject meteoriteObj;
     public float zDepth = 74f;
    public float travelSpeed = 1f;
    public Vector2 targetViewportPoint;
    public Vector2 startingViewportPoint;
    public bool addLeftRightRandomness = true;

    private Camera cameraRef;
    private Vector3 targetPoint;
    private Vector3 startPoint;
    private Vector3 directionVec;

    private bool moveMeteorite = false;
    private float timer;    

	// Use this for initialization
	void Start () {
        cameraRef = Camera.main;
        ResetMeteorite();
	}
	
    private void SendMeteoriteAcrossSky() {
        meteoriteObj.SetActive(true);
        targetPoint = cameraRef.ViewportToWorldPoint(new Vector3(targetViewportPoint.x, targetViewportPoint.y, zDepth));
        if (addLeftRightRandomness) {
            // Half the time the start is mirrored horizontally about the screen centre while the
            // target stays put, so the streak can come from either side.
            float r = Random.value;
            if (r < 0.5f) {
                startPoint = cameraRef.ViewportToWorldPoint(new Vector3(startingViewportPoint.x, startingViewportPoint.y, zDepth));
            } else {
                if (startingViewportPoint.x < 0f) {
                    // For an x below 0, for example -0.2, the mirrored start becomes 1.2, just
                    // past the right edge.
                    startPoint = cameraRef.ViewportToWorldPoint(new Vector3(-startingViewportPoint.x+1, startingViewportPoint.y, zDepth));
                } else if (startingViewportPoint.x > 1f) {
                    // For an x above 1, for example 1.2, the mirrored start becomes -0.2, just
                    // past the left edge.
                    startPoint = cameraRef.ViewportToWorldPoint(new Vector3(-startingViewportPoint.x+1, startingViewportPoint.y, zDepth));
                } else {
                    // Inside the view, x becomes 1 - x, so 0.3 becomes 0.7.
                    startPoint = cameraRef.ViewportToWorldPoint(new Vector3(1-startingViewportPoint.x, startingViewportPoint.y, zDepth));
                }
            }
        } else {
            startPoint = cameraRef.ViewportToWorldPoint(new Vector3(startingViewportPoint.x, startingViewportPoint.y, zDepth));
        }

        startPoint.z = zDepth;
        targetPoint.z = zDepth;
        meteoriteObj.transform.position = startPoint;
        directionVec = targetPoint - startPoint;
        // Normalising makes travelSpeed a distance in world units per second.
        directionVec = directionVec.normalized;
        
        moveMeteorite = true;

        timer = Time.time;
    }

    private void ResetMeteorite() {
        meteoriteObj.SetActive(false);
        moveMeteorite = false;
        timer = 0;
    }

	// Update is called once per frame
	void Update () {
        // The six seconds are measured from the launch time saved in timer.
        if (moveMeteorite && Time.time - timer > 6) {
            ResetMeteorite();
        } else if (moveMeteorite) {
            // time * speed * vector
            meteoriteObj.transform.position += travelSpeed * Time.deltaTime * directionVec;
        }   
	}
}
