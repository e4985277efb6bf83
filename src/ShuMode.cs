/// <summary>
/// Four choices numbered 0 to 3; an unset value reads RollBounce.
/// </summary>
public enum ShuMode
{
    RollBounce,
    GreenThumb,
    Free,
    AirShip
}
