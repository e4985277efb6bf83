/*
 * Drives the look of one Shu: Init must run first, because it stores the Shu and transform that
 * every other method reads. Init tints the renderers and sprites from the Shu's properties and
 * gives both quill dispersers their colours. It then sets up the tail renderer and the two mesh
 * instantiators, and hands each instantiator to its quill manager. Most other methods play a named
 * animation from the properties on every animator in an array. ShouldRotateFace and DoRotateFace
 * are a two-step pair: the first picks and stores a face angle, and the second applies it.
 */
using UnityEngine;

public class ShuBody : MonoBehaviour {
	private Shu myShu;
	
	public MeshInstantiator quillInstance;
	public ShuQuillDispersalMB quillDispersal;
	
	public MeshInstantiator tailQuillInstance;
	public ShuQuillDispersalMB tailQuillDispersal;
	public Rigidbody tailRB;
	
	public QuillManager mainQuillManager;
	public QuillManager tailQuillManager;
	
	public tk2dSprite[] mainBodyColourSprites;
	public tk2dSprite[] secondaryBodyColourSprites;
	
	public tk2dSprite[] freckleColourSprites;
	
	public Renderer[] mainBodyColourRenderer;
	public tk2dSpriteAnimator[] spikes;
	public tk2dSpriteAnimator[] mouth;
	public tk2dSpriteAnimator[] eyes;
	public tk2dSpriteAnimator[] eyeGlints;
	public tk2dSpriteAnimator[] freckles;
	
	public tk2dSprite[] flySpikes;
	
	public ShuTailRenderer tailRenderer;
	public Transform faceTransform;
	
	/// <summary>
	/// Angle in degrees of the face's current slot. ShouldRotateFace only ever assigns 0, 120 or
	/// -120. It starts at 0, so the first check skips the upright case.
	/// </summary>
	private float faceRotation = 0.0f;
	
	private Material quillMat;
	
	private Transform myTransform;
	
	/// <summary>
	/// Target chosen by ShouldRotateFace and applied by DoRotateFace. It stays identity until a
	/// rotation is first chosen.
	/// </summary>
	private Quaternion newRotation = Quaternion.identity;
	
	// Use this for initialization
	public void Init (Shu shu) {
		myTransform = transform;
		myShu = shu;
		foreach (Renderer r in mainBodyColourRenderer) {
			// Setting the colour on sharedMaterial changes every object that uses that material,
			// not only this renderer.
			r.sharedMaterial.SetColor("_Colour", shu.Properties.MainBodyColour);
		}
		foreach (tk2dSprite s in mainBodyColourSprites) {
			s.color = shu.Properties.MainBodyColour;
		}
		foreach (tk2dSprite s in secondaryBodyColourSprites) {
			s.color = shu.Properties.SecondaryBodyColour;
		}
		foreach (tk2dSprite s in freckleColourSprites) {
			s.color = shu.Properties.FreckleColour;
		}
		
		// Each disperser gets its own new array of three colours: main, tertiary and freckle. The
		// secondary colour is not offered to the quills.
		quillDispersal.colourChoices = new Color[]{shu.Properties.MainBodyColour, shu.Properties.TertiaryBodyColour, shu.Properties.FreckleColour};
		tailQuillDispersal.colourChoices = new Color[]{shu.Properties.MainBodyColour, shu.Properties.TertiaryBodyColour, shu.Properties.FreckleColour};
		
		tailRenderer.Init(shu.Properties.TertiaryBodyColour, shu.Properties.TailThickness);
		
		// Both instantiators are initialised here, before they are passed to the managers below.
		// Main quills attach to the Shu's own rigidbody, and tail quills attach to tailRB.
		quillInstance.Init();
		tailQuillInstance.Init();
		mainQuillManager.Init(myShu.rigidbody, quillInstance, myShu);
		tailQuillManager.Init(tailRB, tailQuillInstance, myShu);
	}
	
	public void FlexSpikes() {
		foreach (tk2dSpriteAnimator anim in spikes) {
			anim.Play(myShu.Properties.SpikeOpenAnimationName);
		}
	}
	
	public void FlySpikeActivate() {
		foreach (tk2dSprite spike in flySpikes) {
			spike.gameObject.SetActive(true);
			// Every activation resets each spike to the same fixed sprite, whatever frame it
			// showed before it was hidden.
			spike.SetSprite("Shu Bits_2. Spike 00");
		}
	}
	
	public void FlySpikeDeactivate() {
		foreach (tk2dSprite spike in flySpikes) {
			spike.gameObject.SetActive(false);
		}
	}
	
	public void MouthAh() {
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthAhAnimationName);
		}
	}
	
	public void MouthO() {
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthOAnimationName);
		}
	}
	
	public void MouthOWide() {
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthOWideAnimationName);
		}
	}
	
	public void MouthFull() {
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthStuffedAnimationName);
		}
	}
	
	public void MouthFullCannotEat() {
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthStuffedShakeNoAnimationName);
		}
	}
	
	public void MouthSmile() {
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthSmileAnimationName);
		}
	}
	
	public void StartSquint() {
		foreach (tk2dSpriteAnimator anim in eyes) {
			// The glints play their hide animation while the eyes squint. FaceHide uses the same
			// glint animation.
			anim.Play(myShu.Properties.EyesSquintShakeAnimation);
		}
		foreach (tk2dSpriteAnimator glint in eyeGlints) {
			glint.Play(myShu.Properties.EyesGlintHideAnimationName);
		}
	}
	
	public void Blink() {
		foreach (tk2dSpriteAnimator anim in eyes) {
			anim.Play(myShu.Properties.BlinkAnimationName);
		}
		foreach (tk2dSpriteAnimator glint in eyeGlints) {
			glint.Play(myShu.Properties.EyesGlintBlinkAnimationName);
		}
	}
	
	public void EyesShakeNo() {
		foreach (tk2dSpriteAnimator anim in eyes) {
			anim.Play(myShu.Properties.EyesShakeNoAnimationName);
		}
		foreach (tk2dSpriteAnimator glint in eyeGlints) {
			glint.Play(myShu.Properties.EyesGlintShakeNoAnimationName);
		}
	}
	
	/// <summary>
	/// Checks three face angles about z in order: 0, +120, then -120. Each angle is premultiplied
	/// onto the body's world rotation and compared with OrientedToWorldPositionedToMe. The first
	/// angle that is not the current one and is under 60 degrees away is stored, and the method
	/// returns true. Example: faceRotation is 0 and the +120 candidate is 30 degrees off, so
	/// faceRotation becomes 120 and the result is true. If no other angle is within 60 degrees,
	/// nothing changes and it returns false.
	/// </summary>
	public bool ShouldRotateFace() {
		Quaternion normalRotation = Quaternion.Euler(0, 0, 0);
		Quaternion positiveRotation = Quaternion.Euler(0, 0, 120);
		Quaternion negativeRotation = Quaternion.Euler(0, 0, -120);
		
		bool shouldRotate = false;
		
		// The faceRotation test stops the method from reporting a move to the angle already in
		// use, so a true result always means a change.
		if (faceRotation != 0.0f && Quaternion.Angle(normalRotation*myTransform.rotation, myShu.OrientedToWorldPositionedToMe.rotation) < 60.0f) {
			faceRotation = 0.0f;
			shouldRotate = true;
			newRotation = normalRotation;
		} else if (faceRotation != 120.0f && Quaternion.Angle(positiveRotation*myTransform.rotation, myShu.OrientedToWorldPositionedToMe.rotation) < 60.0f) {
			faceRotation = 120.0f;
			shouldRotate = true;
			newRotation = positiveRotation;
		} else if (faceRotation != -120.0f && Quaternion.Angle(negativeRotation*myTransform.rotation, myShu.OrientedToWorldPositionedToMe.rotation) < 60.0f) {
			faceRotation = -120.0f;
			shouldRotate = true;
			newRotation = negativeRotation;
		}
		
		return shouldRotate;
	}
	
	/// <summary>
	/// Applies the last stored target as the face's local rotation. Calling it without a true
	/// result from ShouldRotateFace just applies the previous target again, or identity.
	/// </summary>
	public void DoRotateFace() {
		faceTransform.localRotation = newRotation;
	}
	
	public void FaceAppear() {
		foreach (tk2dSpriteAnimator anim in eyes) {
			anim.Play(myShu.Properties.EyesShowAnimationName);
		}
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthShowAnimationName);
		}
		foreach (tk2dSpriteAnimator anim in freckles) {
			anim.Play(myShu.Properties.FrecklesShowAnimationName);
		}
		foreach (tk2dSpriteAnimator glint in eyeGlints) {
			glint.Play(myShu.Properties.EyesGlintShowAnimationName);
		}
	}
	
	public void FaceHide() {
		foreach (tk2dSpriteAnimator anim in eyes) {
			anim.Play(myShu.Properties.EyesHideAnimationName);
		}
		foreach (tk2dSpriteAnimator anim in mouth) {
			anim.Play(myShu.Properties.MouthHideAnimationName);
		}
		foreach (tk2dSpriteAnimator anim in freckles) {
			anim.Play(myShu.Properties.FrecklesHideAnimationName);
		}
		foreach (tk2dSpriteAnimator glint in eyeGlints) {
			glint.Play(myShu.Properties.EyesGlintHideAnimationName);
		}
	}
}
