/*
 * Drives the green thumb control panel for the player's Shu: Start hooks each NGUI button to a
 * handler, and Update keeps retrying a tag lookup for the player until Shu is found. Configure
 * puts Shu into green thumb mode, raises the flag Update checks, and caches the world cell under
 * Shu, whose PlantScale the nitro paths read. Nitro and info respond to press and release, so they
 * act only while held, and the X button returns Shu to roll-bounce mode and drops the flag.
 */
using UnityEngine;
using System.Collections;

public class ConfigureGreenThumbMode : MonoBehaviour {

	// Shu
	Shu myShu;

	// UI Controllers
	public UIButton nitroButton;
	public UIButton infoButton;
	public UIButton blossomsEatButton;
	public UIButton blossomsGetButton;
	public UIButton plantsEatButton;
	public UIButton plantsSeedButton;
	public UIButton xButton;

	public GameObject NitroAnchor;
	public GameObject ShuActionsAnchor;

	public ConfigureInfoDisplay infoDisplay;

	// Other values
	bool isGreenThumbOn;
	WorldCellStatus cell;
	/// <summary>
	/// Delay between blossoms in EatBlossoms; at 0.2 seconds, four blossoms take about 0.8 seconds.
	/// </summary>
	public float timeToEatOneBlossom = 0.2f;

	void Start () {


		UIEventListener.Get(nitroButton.gameObject).onPress += HandleNitroButtonClick;
		UIEventListener.Get(infoButton.gameObject).onPress += HandleInfoButtonClick;
		UIEventListener.Get(blossomsEatButton.gameObject).onClick += HandleBlossomsEatButtonClick;
		UIEventListener.Get(blossomsGetButton.gameObject).onClick += HandleBlossomsGetButtonClick;
		UIEventListener.Get(plantsEatButton.gameObject).onClick += HandlePlantsEatButtonClick;
		UIEventListener.Get(plantsSeedButton.gameObject).onClick += HandlePlantsSeedButtonClick;
		UIEventListener.Get(xButton.gameObject).onClick += HandleXButtonButtonClick;
	}

	/// <summary>
	/// state is true on press and false on release, so nitro runs only while the button is held,
	/// and release calls StopNitro whether or not the press started it.
	/// </summary>
	void HandleNitroButtonClick(GameObject go, bool state){

		if(state){
			if(myShu.NitroActive == false && cell.PlantScale < 1.0f){	// Don't allow feeding the plant if it's currently at maturity 
				myShu.StartNitro();
			}
		}else{
			myShu.StopNitro();
		}
	}

	void HandleInfoButtonClick(GameObject go, bool state){
		if(state){
			infoDisplay.ShowDisplay(true);
		}else{
			infoDisplay.ShowDisplay(false);
		}
	}

	void HandleBlossomsEatButtonClick(GameObject go){
		StartCoroutine("EatBlossoms");
	}

	// Not yet added to the UI...
	void HandleBlossomsGetButtonClick(GameObject go){
		Debug.Log("TODO: Currently no function to collect blossoms this way.");
	}

	void HandlePlantsEatButtonClick(GameObject go){

		if(myShu.HasPlantUnder){
			PlantRoot root = myShu.GetPlantUnder();
			myShu.EatPlant(root);
		}
	}

	void HandlePlantsSeedButtonClick(GameObject go){

		myShu.Control_Shake = true;
	}

	void HandleXButtonButtonClick(GameObject go){
		myShu.SetRollBounceMode();
		isGreenThumbOn = false;
	}

	IEnumerator EatBlossoms(){

		// Eats one blossom per step and waits between steps, ending once Shu reports no blossoms
		// left.
		while(myShu.HasMoreBlossoms){

			PlantBudFlower b = myShu.GetNextBlossom();
			myShu.EatBlossom(b);

			yield return new WaitForSeconds(timeToEatOneBlossom);
		}
	}

	void Update(){
		if(myShu == null){
			FindPlayer();
		}else{

			// Make sure buttons are enabled if they can be used in the current situation
			if(isGreenThumbOn){
				// Four cases cover every mix of plant under Shu and blossoms left; the
				// get-blossoms button stays disabled in all of them, and seeding is enabled only
				// with blossoms and no plant.
				if(!myShu.HasPlantUnder && !myShu.HasMoreBlossoms){
					nitroButton.isEnabled = false;
					blossomsEatButton.isEnabled = false;
					blossomsGetButton.isEnabled = false;
					plantsEatButton.isEnabled = false;
					plantsSeedButton.isEnabled = false;
				}else if(!myShu.HasPlantUnder && myShu.HasMoreBlossoms){
					nitroButton.isEnabled = false;
					blossomsEatButton.isEnabled = true;
					blossomsGetButton.isEnabled = false;
					plantsEatButton.isEnabled = false;
					plantsSeedButton.isEnabled = true;
				}else if(myShu.HasPlantUnder && !myShu.HasMoreBlossoms){
					nitroButton.isEnabled = true;
					blossomsEatButton.isEnabled = false;
					blossomsGetButton.isEnabled = false;
					plantsEatButton.isEnabled = true;
					plantsSeedButton.isEnabled = false;
				}else if(myShu.HasPlantUnder && myShu.HasMoreBlossoms){
					nitroButton.isEnabled = true;
					blossomsEatButton.isEnabled = true;
					blossomsGetButton.isEnabled = false;
					plantsEatButton.isEnabled = true;
					plantsSeedButton.isEnabled = false;
				}

				// Check Shu's Nitro status
				if(myShu.NitroActive && cell.PlantScale >= 1.0f){
					myShu.StopNitro();
					nitroButton.isEnabled = false;
				}

				if(myShu.NitroStored <= 0.0f){
					nitroButton.isEnabled = false;
				}
			}
		}
	}

	void Configure(){

		myShu.SetGreenThumbMode();
		isGreenThumbOn = true;

		// Assigned only here, so the nitro checks read the cell Shu was over when the mode was
		// configured.
		cell = myShu.LastNearestWorld.MyWorldStatus.CellStatus[myShu.LastCellIndexOnWorld];
	}

	void ShowMainControls(bool doShow){
		if(doShow){
			NitroAnchor.SetActive(true);
			ShuActionsAnchor.SetActive(true);
		}else{
			NitroAnchor.SetActive(false);
			ShuActionsAnchor.SetActive(false);
		}
	}

	void FindPlayer(){
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player){
			myShu = player.GetComponent<Shu>();
		}
	}
}
