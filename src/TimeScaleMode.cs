/// <summary>
/// Two choices; Normal is zero, so an unset value reads Normal.
/// </summary>
public enum TimeScaleMode
{
    Normal,
    Paused
}
