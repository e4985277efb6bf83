/*
 * Shows one of two info panels for the player's Shu: the plant panel when a plant is under Shu,
 * otherwise the default panel, each filled by its own component. The player is looked up by tag
 * until found.
 */
using UnityEngine;

public class ConfigureInfoDisplay : MonoBehaviour {

	Shu myShu;

	public GameObject plantDisplay;
	public GameObject defaultDisplay;

	ConfigurePlantInfoDisplay cpd;
	ConfigureDefaultInfoDisplay cdd;

	void Start () {

		FindPlayer();
		// The hide path uses neither cached component, so it can run before they are fetched
		// below.
		ShowDisplay(false);	

		cpd = plantDisplay.GetComponent<ConfigurePlantInfoDisplay>();
		cdd = defaultDisplay.GetComponent<ConfigureDefaultInfoDisplay>();
	}
	
	public void ShowDisplay(bool doShow){

		if(myShu == null){
			FindPlayer();
		}

		if(doShow){
			if(myShu.HasPlantUnder){
				plantDisplay.SetActive(true);
				cpd.ConfigureDisplay(myShu);
			}else{
				defaultDisplay.SetActive(true);
				cdd.ConfigureDisplay(myShu);
			}
		}else{
			plantDisplay.SetActive(false);
			defaultDisplay.SetActive(false);
		}
	}

	void Update(){
		if(myShu == null){
			FindPlayer();
		}
	}

	void FindPlayer(){
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player){
			myShu = player.GetComponent<Shu>();
		}
	}
}
