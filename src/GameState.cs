/// <summary>
/// Global modes read by input, cameras and UI. Whoever changes a mode sets the field directly.
/// </summary>
public static class GameState
{
    public enum InputMode
    {
        ShuControl,
        NoControl,
        MenuControl,
        PlayerControl
    }

    public enum ShuCurrentPower
    {
        None,
        Bigness,
        Bounciness,
        Speediness
    }

    public enum UITouchMode
    {
        TouchCharge,
        SoundPond,
        CameraTouchControls
    }

    public static InputMode inputMode;
    public static ShuCurrentPower shuCurrentPower;
    public static UITouchMode uiTouchMode;
}
