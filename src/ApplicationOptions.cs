/*
 * Copies inspector settings into static fields and engine settings once at Start, so other code
 * can read options such as GameMode or Platform without a reference to this component. Start also
 * sets Universe.Rhythm to the starting value. UpdateInputType picks the static InputType from
 * Platform and the connected joysticks. Update reruns it whenever the joystick count changes, so
 * plugging in or unplugging a pad switches input on the next frame.
 */
using UnityEngine;

public class ApplicationOptions : MonoBehaviour
{
    public int targetFPS = 60;
    public int sleepTimeout = -1;
    public bool runInBackground = true;

    public float startingUniverseRhythm = 0.25f;

    public GameMode gameMode;
    /// <summary>
    /// Each public instance field here is paired with a static one. The static value is filled in
    /// only by Start, so code that reads it earlier sees the type's default.
    /// </summary>
    public static GameMode GameMode;

    public CellInstanceMode cellInstanceMode;
    public static CellInstanceMode CellInstanceMode;

    public PlantGrowthMode plantGrowthMode;
    public static PlantGrowthMode PlantGrowthMode;

    public PlantBillboardMode plantBillboardMode;
    public static PlantBillboardMode PlantBillboardMode;

    public bool showChildCounts;
    public static bool ShowChildCounts;

    public bool showCellDebug;
    public static bool ShowCellDebug;

    public bool worldAlwaysHealthy;
    public static bool WorldAlwaysHealthy;

    public bool alwaysClearSkies;
    public static bool AlwaysClearSkies;

    public bool alwaysFullAtmosphere;
    public static bool AlwaysFullAtmosphere;

    public static InputType InputType = InputType.Keyboard;

    public PlatformType platform;
    public static PlatformType Platform;
    /// <summary>
    /// Joystick count seen by the last UpdateInputType call; Update compares against it to detect
    /// connects and disconnects.
    /// </summary>
    private static int joystickCount;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = this.targetFPS;
        Screen.sleepTimeout = this.sleepTimeout;
        Application.runInBackground = this.runInBackground;

        GameMode = this.gameMode;
        PlantGrowthMode = this.plantGrowthMode;
        PlantBillboardMode = this.plantBillboardMode;
        ShowChildCounts = this.showChildCounts;
        CellInstanceMode = cellInstanceMode;
        ShowCellDebug = showCellDebug;
        Universe.Rhythm = this.startingUniverseRhythm;
        WorldAlwaysHealthy = this.worldAlwaysHealthy;
        AlwaysClearSkies = this.alwaysClearSkies;
        AlwaysFullAtmosphere = this.alwaysFullAtmosphere;
        Platform = this.platform;

        UpdateInputType();
    }

    public static void UpdateInputType()
    {
        joystickCount = Input.GetJoystickNames().Length;

        // For any Platform value other than the three cases below, InputType keeps its previous
        // value, which is Keyboard at first.
        switch (Platform)
        {
            case PlatformType.Mobile: 
                InputType = InputType.Mobile;
                break;

            case PlatformType.Ouya: 
                InputType = InputType.OuyaController;
                break;

            case PlatformType.PCMac:
                bool joystickChecked = false;
                // A name containing "Xbox" wins in any position. A name without it, including an
                // empty one, sets GenericJoystick only if nothing matched earlier. With no names
                // at all the input falls back to Keyboard.
                foreach (string s in Input.GetJoystickNames())
                {
                    if (s.Contains("Xbox"))
                    {
                        InputType = InputType.XBoxController;
                        joystickChecked = true;
                    }
                    else if (!joystickChecked)
                    {
                        InputType = InputType.GenericJoystick;
                        joystickChecked = true;
                    }
                }
                if (!joystickChecked)
                {
                    InputType = InputType.Keyboard;
                }
                break;
        }

        Debug.Log("Input type set to " + InputType);
    }

    void Update()
    {
        if (joystickCount != Input.GetJoystickNames().Length)
        {
            UpdateInputType();
        }
    }
}
