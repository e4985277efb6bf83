/// <summary>
/// Three choices numbered 0 to 2; an unset value reads Off.
/// </summary>
public enum NoiseSelector
{
    Off,
    Blend,
    Select
}
