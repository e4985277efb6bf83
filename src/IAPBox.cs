using UnityEngine;

/// <summary>
/// Controls sprites and text shown on IAP box
/// </summary>

public class IAPBox : MonoBehaviour {

	// NGUI sprite components
	public UISprite meteorSprite;
	public UISprite plant1Sprite;
	public UISprite plant2Sprite;
	public UISprite plant3Sprite;
	public UISprite plant4Sprite;
	public UILabel description;

	void Start () {
	
	}

	void Update () {
	
	}
}
