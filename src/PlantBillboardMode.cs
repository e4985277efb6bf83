/// <summary>
/// A single choice, Normal, which is also the zero default value.
/// </summary>
public enum PlantBillboardMode
{
    Normal
}
