/// <summary>
/// Two choices; Normal is zero and so the default value.
/// </summary>
public enum PlantGrowthMode
{
    Normal,
    Oscillate
}
