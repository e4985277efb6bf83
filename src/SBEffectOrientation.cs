/// <summary>
/// Two choices; WithVelocity is zero and so the default value.
/// </summary>
public enum SBEffectOrientation
{
    WithVelocity,
    AlwaysUp
}
