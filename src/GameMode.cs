/// <summary>
/// Three game modes: Normal and two debug levels, limited and internal.
/// </summary>
public enum GameMode
{
    Normal,
    LimitedDebug,
    InternalDebug
}
