/// <summary>
/// Holds a single cell instance mode, Normal, and no other.
/// </summary>
public enum CellInstanceMode
{
    Normal
}
