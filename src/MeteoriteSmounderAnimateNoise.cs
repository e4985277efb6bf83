/*
 * Scrolls two noise offsets on a material. Each starts at a random point on the unit circle, moves
 * by its rate per second, and is written each frame into the four _Noise offset floats of
 * theMaterial.
 */
using UnityEngine;

public class MeteoriteSmounderAnimateNoise : MonoBehaviour {
    public Material theMaterial;
    public Vector2 offset1Rate;
    public Vector2 offset2Rate;

    private Vector2 offset1Pos;
    private Vector2 offset2Pos;

	// Use this for initialization
	void Start () {
        // Random start points keep the two noise layers from lining up.
        offset1Pos = (new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f))).normalized;
        offset2Pos = (new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f))).normalized;
	}
	
	// Update is called once per frame
	void Update () {
	    if (theMaterial != null) {
            offset1Pos += Time.deltaTime * offset1Rate;
            offset2Pos += Time.deltaTime * offset2Rate;
            theMaterial.SetFloat("_Noise1OffsetX", offset1Pos.x);
            theMaterial.SetFloat("_Noise1OffsetY", offset1Pos.y);
            theMaterial.SetFloat("_Noise2OffsetX", offset2Pos.x);
            theMaterial.SetFloat("_Noise2OffsetY", offset2Pos.y);
        }
	}
}
