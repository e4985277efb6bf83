/// <summary>
/// Same five names as Noise2Modifier, but a distinct type; zero is Off.
/// </summary>
public enum NoiseModifier
{
    Off,
    Abs,
    Clamp,
    Invert,
    Exponent
}
