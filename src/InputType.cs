/// <summary>
/// Five input kinds: keyboard, mobile, two named controllers, generic joystick.
/// </summary>
public enum InputType
{
    Keyboard,
    Mobile,
    OuyaController,
    XBoxController,
    GenericJoystick
}
