using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// ShuProperties - a collection of shu's physical traits and properties
/// </summary>
[System.Serializable]
public class ShuProperties {	
	// smallsize / larg size - the range of sizes that shu's scale can take
	// small mass / large mass - mass limits at those respective sizes
	// max torque / rotation limit - values as above, for stopper force applied to shu
	// max left/right and rotational thrusters - force values for when shu is rolling around

	public float SmallSize = 1.5f;
	public float LargeSize = 3f;
	public float SmallMass = 8f;
	/// <summary>
	/// By default the small size is the heavier one: 8 against 3.
	/// </summary>
	public float LargeMass = 3f;
	
	public float MaxTorqueWhenLarge = 200f;
	public float MaxTorqueWhenSmall = 35f;
	public float RotationLimitWhenLarge = 13f;
	public float RotationLimitWhenSmall = 27f;
	
	public float MaxUpDownPush;
	public float MaxLeftRightPush = 9f;	
	
	public float SpeedLimitX = 26f;
	public float SpeedLimitY = 80f;
	
	//jump info
	public float TotalChargeTime = 1.5f;
	public float TotalChargeReleaseTime = 0.1f;
	public float JumpUpwardSkew = 0.2f; //anything above this added to y axis of jump
	public float MinJumpVelocity = 16f;
	public float MaxJumpVelocity = 22f;
	
	public float TimeAfterCollisionWeCanJump = 0.25f; //relative to both Time.deltaTime frame time and shu's physics time
	public float TimeBeforeCollisionWeCanPrepJump = 0.15f; //same deal as above
	
	public float BouncinessWhenSmall;
	public float BouncinessWhenLarge = 0.2f;
	
	public float DynamicFrictionWhenSmall = 0.4f;
	public float DynamicFrictionWhenLarge = 0.4f;
	public float StaticFrictionWhenSmall = 0.4f;
	public float StaticFrictionWhenLarge = 0.4f;
	
	public float DragWhenSmall;
	public float DragWhenLarge = 0.4f;
	
	public float DragWhenEating = 0.6f;
	
	public float GravMultSmall = 4f;
	public float GravMultLarge = 1f;
	
	public float StoppingPowerSmall = 45f;
	
	public float StoppingPowerLarge = 45f;
	
	public float FullStopThresholdRot = 0.2f; // if stationary, velocity lower than this will be zeroed
	public float FullStopThresholdLin = 1f;
	public float OnGroundTimeThresh = 0.001f; // time after collision for shu to allow full stop (turn off upforces)
	
	public Color MainBodyColour = new Color(0.3f, 0.7f, 0.1f, 1f);
	public Color SecondaryBodyColour = new Color(0.8f, 0.95f, 0.7f, 1f);
	public Color TertiaryBodyColour = new Color(0.8f, 0.95f, 0.7f, 1f);
	public Color FreckleColour = new Color(0.95f, 0.75f, 0.6f, 1f);
	
	public float TailThickness = 2f;
	
	//animations
	public string SpikeOpenAnimationName = "Spike Open";
	
	public string MouthAhAnimationName = "Mouth Ah";
	public string MouthOAnimationName = "Mouth O";
	public string MouthOWideAnimationName = "Mouth O Wide";
	public string MouthStuffedAnimationName = "Mouth Stuffed";
	public string MouthStuffedShakeNoAnimationName = "Mouth Stuffed Shake No";
	public string MouthSmileAnimationName = "Mouth Smile";
	
	public string BlinkAnimationName = "Eyes Blink";
	public string EyesShowAnimationName = "Eyes Show";
	public string EyesHideAnimationName = "Eyes Hide";
	public string EyesShakeNoAnimationName = "Eyes Shake No";
	public string EyesSquintShakeAnimation = "Eyes Squint Shake";
	
	public string EyesGlintShowAnimationName = "Eyes Glint Show";
	public string EyesGlintBlinkAnimationName = "Eyes Glint Blink";
	public string EyesGlintHideAnimationName = "Eyes Glint Hide";
	public string EyesGlintShakeNoAnimationName = "Eyes Glint Shake No";
	
	public string MouthShowAnimationName = "Mouth Show";
	public string MouthHideAnimationName = "Mouth Hide";
	
	public string FrecklesShowAnimationName = "Freckles Show";
	public string FrecklesHideAnimationName = "Freckles Hide";
	
	// blinking
	public float BlinkTimeMin = 0.2f;
	public float BlinkTimeMax = 3f;
	
	/// <summary>
	/// Save the ShuProperties instance to file.
	/// </summary>
	/// <param name='propertiesFile'>
	/// The name of the file in the Shu Properties folder to save to.
	/// </param>
	public void Save (string propertiesFile) {
		// Writes into the project's Resources folder, which Load reads back through
		// Resources.Load. The name gets ".xml" here, while Load passes it bare because Resources
		// paths omit the extension. File.Create overwrites any existing file.
		Stream savefile = File.Create("Assets/Resources/Shu Properties/" + propertiesFile + ".xml");
		XmlSerializer serializer = new XmlSerializer(typeof(ShuProperties));
		serializer.Serialize(savefile, this);
		savefile.Close();
	}
	
	/// <summary>
	/// Load the specified ShuProperties from a file.
	/// </summary>
	/// <returns>
	/// The properties filled with values from the file.
	/// </returns>
	/// <param name='propertiesFile'>
	/// Location of the file in the Resources folder.
	/// </param>
	public static ShuProperties Load (string propertiesFile) {
		ShuProperties loadedProperties;
		
		TextAsset prop = Resources.Load("Shu Properties/" + propertiesFile) as TextAsset;
		if (prop != null) {
			StringReader propertiesReader = new StringReader(prop.ToString());
			XmlTextReader propertiesText = new XmlTextReader(propertiesReader);
			// With no resolver, DTDs and external entities referenced by the XML are not fetched.
			propertiesText.XmlResolver = null;
			XmlSerializer propertiesSerializer = new XmlSerializer(typeof(ShuProperties));
			loadedProperties = (ShuProperties)propertiesSerializer.Deserialize(propertiesText);
		} else {
			Debug.LogWarning("The asset Shu Properties/'" + propertiesFile + "' was not found or could not be loaded.");
			loadedProperties = Default();
		}
		
		return loadedProperties;
	}
	
	/// <summary>
	/// Returns an instance of Shu Properties using default values.
	/// </summary>
	/// <returns>
	/// A ShuProperties instance using default values.
	/// </returns>
	public static ShuProperties Default () {
		// Each call returns a fresh instance, so edits to one never alter what later calls return.
		return new ShuProperties();
	}
}
