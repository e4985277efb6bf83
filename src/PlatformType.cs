/// <summary>
/// Four choices numbered 0 to 3; an unset value reads Mobile.
/// </summary>
public enum PlatformType
{
    Mobile,
    PC,
    PCMac,
    Ouya
}
