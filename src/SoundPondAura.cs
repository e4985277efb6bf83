/*
 * Fades a sprite's alpha toward 0.75 when shown and toward 0 when hidden. The first ShowAura
 * switches the renderer on and it stays on, so hiding only fades it.
 */
using UnityEngine;

public class SoundPondAura : MonoBehaviour 
{
	public tk2dSprite aura;
	
	private bool showAura;

	void Start () 
	{
		aura.renderer.enabled = false;
		aura.color = new Color(aura.color.r, aura.color.g, aura.color.b, 0.0f);
	}
	
	void Update () 
	{
		if(showAura)
		{
			// Lerping by deltaTime times 2 closes that fraction of the gap each frame, so alpha
			// eases in rather than stepping.
			aura.color = Color.Lerp(aura.color, new Color(aura.color.r, aura.color.g, aura.color.b, 0.75f), Time.deltaTime * 2.0f);	
		}
		else
		{
			aura.color = Color.Lerp(aura.color, new Color(aura.color.r, aura.color.g, aura.color.b, 0.0f), Time.deltaTime * 2.0f);
		}
	}
	
	public void ShowAura()
	{
		aura.renderer.enabled = true;
		showAura = true;
	}
	
	public void HideAura()
	{
		showAura = false;
	}
}
