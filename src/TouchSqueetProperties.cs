/*
 * Tuning values for the touch-controlled character, with their defaults in the field initializers.
 * Save writes every public field to an XML file in the working directory, and Load reads that file
 * back, falling back to a default instance when the file is absent. XmlSerializer builds the
 * object with the parameterless constructor before it applies the file, so any field missing from
 * the XML keeps its initializer value.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class TouchSqueetProperties
{
  /// <summary>
  /// A relative path, so it resolves against the process's current working directory.
  /// </summary>
  const string _propertiesFile = "TouchSqueetProperties.xml";

  public float SmallSize = 1.5f;
  public float LargeSize = 3f;
  public float SmallMass = 8f;
  public float LargeMass = 3f;
  public float MaxTorqueWhenLarge = 200f;
  public float MaxTorqueWhenSmall = 35f;
  public float RotationLimitWhenLarge = 13f;
  public float RotationLimitWhenSmall = 27f;
  public float MaxLeftRightPush = 9f;
  public float SpeedLimitX = 26f;
  public float SpeedLimitY = 80f;
  public float TotalChargeTime = 1.5f;
  public float TotalChargeReleaseTime = 0.1f;
  public float JumpUpwardSkew = 0.2f;
  public float MinJumpVelocity = 16f;
  public float MaxJumpVelocity = 22f;
  public float TimeAfterCollisionWeCanJump = 0.2f;
  public float TimeBeforeCollisionWeCanPrepJump = 0.1f;
  public float DirectionInputExtent = 0.3f;
    
  public void Save ()
  {
    // File.Create truncates any existing file, so each save fully replaces the previous contents.
    Stream stream = File.Create(_propertiesFile);
    var serializer = new XmlSerializer(typeof(TouchSqueetProperties));
    serializer.Serialize(stream, this);
    stream.Close();
  }
  
  public static TouchSqueetProperties Load ()
  {
    TouchSqueetProperties loadedProperties;

    if (File.Exists(_propertiesFile))
    {
      Stream stream = File.OpenRead(_propertiesFile);
      var serializer = new XmlSerializer(typeof(TouchSqueetProperties));
      // Only the fields present in the XML overwrite the defaults from the constructor.
      loadedProperties = (TouchSqueetProperties)serializer.Deserialize(stream);
      stream.Close();
    }
    else
    {
      loadedProperties = Default();
    }

    return loadedProperties;
  }

  /// <summary>
  /// Returns a fresh instance on each call, so callers never share one defaults object.
  /// </summary>
  public static TouchSqueetProperties Default ()
  {
    return new TouchSqueetProperties();
  }
}
