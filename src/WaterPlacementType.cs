/// <summary>
/// Three choices numbered 0 to 2; an unset value reads Anywhere.
/// </summary>
public enum WaterPlacementType
{
    Anywhere,
    NotInWater,
    OnlyInWater
}
