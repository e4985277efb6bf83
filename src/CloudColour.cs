/// <summary>
/// Holds a single cloud colour, White, and no other.
/// </summary>
public enum CloudColour
{
    White
}
