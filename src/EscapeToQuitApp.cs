/*
 * Toggles a quit-confirmation panel with Escape, using the panel's enabled flag as the open state.
 * Opening saves the input mode, switches to menu control, plays a sound and sets time scale to 0.
 * Closing by Escape or No restores the saved mode and a time scale of 1, while Yes quits the
 * application.
 */
using UnityEngine;

public class EscapeToQuitApp : MonoBehaviour {

	
	public GameObject menuComponents;
	
	public UIButton yesButton;
	
	public UIButton noButton;
	
	UIPanel p;
	
	public AudioSource sound;
	
	/// <summary>
	/// Holds the input mode seen when the panel opened, stored as an int. It is -1 until the first
	/// opening.
	/// </summary>
	int lastGameState = -1;
	
	// Use this for initialization
	void Start () {
		p = GetComponent<UIPanel>();
		
		p.enabled = false;
		
		menuComponents.SetActive(false);
		
		EventDelegate.Add(yesButton.onClick,YesButtonClicked);
		
		EventDelegate.Add(noButton.onClick,NoButtonClicked);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape) && p.enabled==false) {
			
			p.enabled=true;
			
			menuComponents.SetActive(true);
			
			
			lastGameState = (int)GameState.inputMode;
			
			GameState.inputMode = GameState.InputMode.MenuControl;
			
			sound.Play();
			
			// A time scale of 0 makes scaled deltaTime 0, but Update still runs, so Escape is
			// still read.
			Time.timeScale=0;
			
			
		} else if(Input.GetKeyDown(KeyCode.Escape) && p.enabled == true) {
			p.enabled = false;
			
			menuComponents.SetActive(false);
			
			GameState.inputMode = (GameState.InputMode)lastGameState;
			
			// Restores a scale of 1, not whatever scale was set before opening.
			Time.timeScale = 1;
			
			
			
		}
		
	}
	
	void YesButtonClicked ( ) {

		Application.Quit();

	}
	
	void NoButtonClicked ( ) {

		p.enabled = false;
			
		menuComponents.SetActive(false);
		
		GameState.inputMode = (GameState.InputMode)lastGameState;
		
		Time.timeScale = 1;

	}
	
}
