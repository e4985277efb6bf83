using UnityEngine;

/// <summary>
/// Scales the fill sprite's height to Shu's stored nitro, taken as a 0..1 fraction of the starting
/// height.
/// </summary>
public class ManageNitroMeter : MonoBehaviour {

	Shu myShu;	// Shu
	public UISprite fillSprite;	// The meter display part

	Transform fill;				// Transform for meter display
	float startingYScale;		// Initial height of fill display
	Vector3 targetScale;		// Representation of the actual nitro bar in game

	float lastFrameNitro;		// Determine if Shu's had nitro deducted

	// Labels displayed at either end of the bar to show it's at 0 or 1f
	public UILabel full;
	public UILabel empty;

	// Bar fill movement
	Vector3 velocity = Vector3.zero;
	public float smoothTimeGain = 1.0f;
	public float smoothTimeUse = 0.5f;

	void Start () {

		// Store the transform for display
		fill = fillSprite.transform;

		// And grab the initial starting height of the meter
		startingYScale = fill.localScale.y;

		// Don't show either flag on start
		empty.enabled = false;
		full.enabled = false;
	}
	
	void Update () {

		if(myShu == null){
			FindPlayer();
		}else{ 		// Manage the bar if Shu is around

			// Compare
			float compareValue = myShu.NitroStored / Shu.NITRO_MAX_STORED;
		
			// Set the target size
			if(compareValue <= 0.0f){
				// Never scaled to zero height. 0.01 stays as a floor.
				targetScale = new Vector3(fill.localScale.x, 0.01f, fill.localScale.z);
			}else{
				targetScale = new Vector3(fill.localScale.x, startingYScale * compareValue, fill.localScale.z);
			}

			// And then scale as appropriate
			if(myShu.NitroStored < lastFrameNitro){
				fill.localScale = Vector3.SmoothDamp(fill.localScale, targetScale, ref velocity, smoothTimeUse);			// To smooth it after use
			}else{
				fill.localScale = Vector3.SmoothDamp(fill.localScale, targetScale, ref velocity, smoothTimeGain);		// To smooth it out after Shu gets
			}

			// Some checks to see if minimum or maximum has been reached. Either show a static full or empty sprite
			if(fill.localScale.y <= 0.01f + 5.0f && compareValue <= 0.0f){
				empty.enabled = true;
				full.enabled = false;
			}else if(fill.localScale.y >= startingYScale - 5.0f && compareValue >= 1.0f){
				full.enabled = true;
				empty.enabled = false;
			}else{
				empty.enabled = false;
				full.enabled = false;
			}

			// Store the nitro value for next frame, to check if the bar needs scaling to zero, or running towards actual amount
			lastFrameNitro = myShu.NitroStored;		
		}
	}

	void FindPlayer(){
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player){
			myShu = player.GetComponent<Shu>();
		}
		
		// Snaps the bar to the current amount on first find so it doesn't animate up from its
		// editor height.
		if(myShu != null){	// If Shu is found

			// Same function as used when decreasing or zero-ing the bar
			float compareValue = myShu.NitroStored / Shu.NITRO_MAX_STORED;

			if(compareValue <= 0.0f){
				fill.localScale = new Vector3(fill.localScale.x, 0.01f, fill.localScale.z);
			}else{
				fill.localScale = new Vector3(fill.localScale.x, startingYScale * compareValue, fill.localScale.z);
			}
		}
	}
}
