/// <summary>
/// Two choices; OppositeCurve is zero and so the default value.
/// </summary>
public enum OffshootAngleType
{
    OppositeCurve,
    RandomChoice
}
