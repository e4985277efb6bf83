/// <summary>
/// Two choices; RandomSide is zero and so the default value.
/// </summary>
public enum PlantDetailSideSelection
{
    RandomSide,
    BestForOrientation
}
