/*
 * Colours a leaf once from the plant's leaf colour and hue range, then fades its visible sprites
 * toward a dried colour as health falls.
 */
using UnityEngine;

public class PlantBudLeaf : PlantBudDetail {
	public Transform              colliderTransform;
	public SpriteRelativeScaler[] leafSprites;
	public FolkSoftBody           mySoftBody;

	private float    capsuleBaseRadius;
	private float    capsuleBaseHeight;
	private ColourHSL leafColourHSB;
	private Color     leafColourRGB;

	public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd) {
		base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);
		ScaleMultiplier = ThePlantProperties.sizeLeaf;

		SetColours();
	}

	private void SetColours() {
		leafColourHSB = new ColourHSL(ThePlantProperties.colourLeaf).Vary(ThePlantProperties.colourLeafHueRange);
		leafColourRGB = leafColourHSB.ToRGB();

		for (int a = 0; a < leafSprites.Length; a++) {
			leafSprites[a].SetColour(leafColourRGB);
		}

		// The soft body is optional; when present it gets the undried base colour, once, at setup.
		if (mySoftBody != null) {
			mySoftBody.EffectOverrideColour = leafColourRGB;
		}
	}
	public override void Animate(float twistVal, float health) {
		base.Animate(twistVal, health);

		for (int a = 0; a < leafSprites.Length; a++) {
			if (leafSprites[a].gameObject.activeInHierarchy) {
				// The blend factor runs from 0.15 at health 0 to 1 at health 1, so health 0.5
				// gives 0.575.
				leafSprites[a].SetColour(Color.Lerp(DRIED_COLOUR, leafColourRGB, 0.15f + (0.85f * health)));
			}
		}
	}

	//There is no activity based on leaves ending.
	public override void EndLife() { }
}
