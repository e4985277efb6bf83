/// <summary>
/// Five choices; Unknown is last (4), so an unset value reads Left.
/// </summary>
public enum RandomWalkDirection
{
    Left,
    Right,
    Up,
    Down,
    Unknown
}
