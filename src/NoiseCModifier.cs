/// <summary>
/// Five choices numbered 0 to 4; an unset value reads Off.
/// </summary>
public enum NoiseCModifier
{
    Off,
    Abs,
    Clamp,
    Invert,
    Exponent
}
