/// <summary>
/// Five choices; the default value, zero, is Off, the first member.
/// </summary>
public enum Noise2Modifier
{
    Off,
    Abs,
    Clamp,
    Invert,
    Exponent
}
