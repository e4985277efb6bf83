using UnityEngine;

public class PlantDatabaseTester : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Checks that the lookup is keyed by plant name, one expected hit and one expected miss.
		Debug.Log ("Should be true: " + PlantDatabase.PropertiesByName.ContainsKey("Acer Saccharum"));
		Debug.Log ("Should be false: " + PlantDatabase.PropertiesByName.ContainsKey("Blut"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
