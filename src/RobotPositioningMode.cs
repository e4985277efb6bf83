/// <summary>
/// One choice, SpacedFromPathEnd, which is also the zero default value.
/// </summary>
public enum RobotPositioningMode
{
    SpacedFromPathEnd
}
