/// <summary>
/// Six choices numbered 0 to 5; an unset value reads Flower.
/// </summary>
public enum PlantBudType
{
    Flower,
    PotentialFlower,
    Leaf,
    Root,
    StemContinued,
    StemOffshoot
}
