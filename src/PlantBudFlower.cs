/*
 * Drives one flower on a plant. It colours its sprites from the plant's properties and switches
 * between a bud object and a bloom object as maturity and the cell's death state change. It also
 * pulses the bloom's glow sprites each frame, and lets a touching Shu collect it once fully
 * mature. Init sets the normal on-plant state, and PrepForShu rebuilds the same object as a small
 * collected blossom. Init reverses each change PrepForShu makes, so either call can follow the
 * other.
 */
using UnityEngine;

public class PlantBudFlower : PlantBudDetail {
	public const int MAX_FLOWERS_PER_PLANT = 7;

	/// <summary>
	/// One sweep between the 0.8 minimum and the 1 maximum takes about 0.2 / 0.33 ≈ 0.6 seconds.
	/// </summary>
	private const float glowScaleRate         = 0.33f;
	private const float glowScaleMin          = 0.8f;
	private const float glowScaleMax          = 1f;

	public SpriteRelativeScaler[] flowerColourASprites;
	public SpriteRelativeScaler[] flowerColourBSprites;
	public SpriteRelativeScaler[] stemColourSprites;
	public SpriteRelativeScaler[] flowerGlowSprite;
	public GameObject             bloomObj;
	public GameObject             budObj;
	public SphereCollider         mySphereCollider;

	private ColourHSL _colourAHSL;
	private ColourHSL _colourBHSL;
	private ColourHSL _glowColourHSL;

	/// <summary>
	/// Starting at the maximum while heading up means the first blooming frame clamps to 1 and
	/// turns the pulse downward.
	/// </summary>
	private float glowScaleCurrent = 1f;
	private bool  glowScaleUp      = true;

	public int   FlowerIndex { get; set; }
	public float Maturity    { get; set; }

	public bool IsBlooming { get; protected set; }

	public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd) {
		base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);
		ScaleMultiplier = ThePlantProperties.sizeFlower;

		// With -1 the flower has no slot in the cell's maturity array, and OnTriggerEnter ignores
		// it until an index of 0 or more is set.
		FlowerIndex    = -1;
		// Vector3.back is (0,0,-1), so on the plant the bloom sits 70 units toward negative z;
		// PrepForShu moves it back to the origin.
		bloomObj.transform.localPosition = Vector3.back * 70f;

		SetColours();
		HideBloom();
		MyTransform.localScale = Vector3.one;

		// All three coloured groups return to the Flowers layer, undoing the Shu Blossoms layer
		// that PrepForShu sets.
		for (int a = 0; a < flowerColourASprites.Length; a++) {
			flowerColourASprites[a].gameObject.layer = LayerMask.NameToLayer("Flowers");
		}

		for (int a = 0; a < flowerColourBSprites.Length; a++) {
			flowerColourBSprites[a].gameObject.layer = LayerMask.NameToLayer("Flowers");
		}

		for (int a = 0; a < stemColourSprites.Length; a++) {
			stemColourSprites[a].gameObject.layer = LayerMask.NameToLayer("Flowers");
		}

		for (int a = 0; a < flowerGlowSprite.Length; a++) {
			flowerGlowSprite[a].gameObject.SetActive(true);
		}

		mySphereCollider.enabled = true;

		ForceSetScale(1f);
	}

	public void SetColours() {
		// Each group gets one hue-varied colour shared by all its sprites, while the stem colour
		// is used without variation.
		_glowColourHSL = new ColourHSL(ThePlantProperties.colourFlowerBlossomGlow).Vary(ThePlantProperties.colourFlowerHueRange);
		_colourAHSL = new ColourHSL(ThePlantProperties.colourFlowerA).Vary(ThePlantProperties.colourFlowerHueRange);
		_colourBHSL = new ColourHSL(ThePlantProperties.colourFlowerB).Vary(ThePlantProperties.colourFlowerHueRange);

		for (int a = 0; a < flowerColourASprites.Length; a++) {
			flowerColourASprites[a].SetColour(_colourAHSL.ToRGB());
		}

		for (int a = 0; a < flowerColourBSprites.Length; a++) {
			flowerColourBSprites[a].SetColour(_colourBHSL.ToRGB());
		}

		for (int a = 0; a < flowerGlowSprite.Length; a++) {
			flowerGlowSprite[a].SetColour(_glowColourHSL.ToRGB());
		}

		for (int a = 0; a < stemColourSprites.Length; a++) {
			stemColourSprites[a].SetColour(ThePlantProperties.colourStemThick);
		}
	}

	public override void SetLifeMineInstant(float life) {
		base.SetLifeMineInstant(life);

		// Blooms only at a Maturity of exactly 1 while the owning cell, if there is one, has not
		// marked the plant dead; a flower with no cell counts as alive.
		var fullGrown = Maturity == 1f && (MyRoot.OwningCell == null || !MyRoot.OwningCell.MyCellStatus.PlantDead);

		// Only a change of state calls ShowBloom or HideBloom.
		if (fullGrown && !IsBlooming) {
			ShowBloom();
		} else if (!fullGrown && IsBlooming) {
			HideBloom();
		}
	}

	/// <summary>
	/// The trigger radius is three times the scale, so 1 gives 3 and 0.1 gives 0.3.
	/// </summary>
	private void ForceSetScale(float scale) {
		bloomObj.transform.localScale = Vector3.one * scale;
		budObj.transform.localScale = Vector3.one * scale;
		mySphereCollider.radius = scale * 3f;
	}
	public override void Animate(float twistVal, float health) {
		base.Animate(twistVal, health);

		// While not blooming, the glow scale and its direction stay frozen.
		if (IsBlooming) {
			if (glowScaleUp) {
				glowScaleCurrent += Time.deltaTime * glowScaleRate;

				if (glowScaleCurrent >= glowScaleMax) {
					glowScaleCurrent = glowScaleMax;
					glowScaleUp      = false;
				}
			} else {
				glowScaleCurrent -= Time.deltaTime * glowScaleRate;

				if (glowScaleCurrent <= glowScaleMin) {
					glowScaleCurrent = glowScaleMin;
					glowScaleUp      = true;
				}
			}

			for (int a = 0; a < flowerGlowSprite.Length; a++) {
				flowerGlowSprite[a].SetRelativeScale(glowScaleCurrent);
			}
		}
	}

	public void PrepForShu() {
		bloomObj.transform.localPosition = Vector3.zero;

		for (int a = 0; a < flowerGlowSprite.Length; a++) {
			flowerGlowSprite[a].gameObject.SetActive(false);
		}

		mySphereCollider.enabled = false;

		ShowBloom();

		for (int a = 0; a < flowerColourASprites.Length; a++) {
			flowerColourASprites[a].gameObject.layer = LayerMask.NameToLayer("Shu Blossoms");
		}

		for (int a = 0; a < flowerColourBSprites.Length; a++) {
			flowerColourBSprites[a].gameObject.layer = LayerMask.NameToLayer("Shu Blossoms");
		}

		for (int a = 0; a < stemColourSprites.Length; a++) {
			stemColourSprites[a].gameObject.layer = LayerMask.NameToLayer("Shu Blossoms");
		}

		ForceSetScale(0.1f);
	}

	private void OnTriggerEnter(Collider c) {
		// The float check is exact, so only a maturity of exactly 1 can be collected.
		if (Maturity != 1f) {
			return;
		}

		var shu = c.GetComponent<Shu>();

		if (shu != null && MyRoot.OwningCell != null && FlowerIndex >= 0) {
			var cellStatus = MyRoot.OwningCell.MyWorldInstance.MyWorldStatus.CellStatus[MyRoot.OwningCell.CellIndex];

			// Maturity is zeroed in the world's cell status and here only when CollectBlossom
			// accepts the blossom.
			if (shu.CollectBlossom(ThePlantProperties.guid)) {
				cellStatus.PlantFlowerMaturity[FlowerIndex] = 0f;
				Maturity                                    = 0f;
				Hide();
			}
		}
	}

	/// <summary>
	/// Bud and bloom are shown one at a time, and IsBlooming mirrors which one is shown.
	/// </summary>
	protected void HideBloom() {
		bloomObj.SetActive(false);
		budObj.SetActive(true);

		IsBlooming = false;
	}

	protected void ShowBloom() {
		bloomObj.SetActive(true);
		budObj.SetActive(false);

		IsBlooming = true;
	}

	//There is no end flower event
	public override void EndLife() { }
}
