/// <summary>
/// Three key states: just pressed, just released, or held down.
/// </summary>
public enum KeyStateType
{
    JustPressed,
    JustReleased,
    IsDown
}
