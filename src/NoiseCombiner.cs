/// <summary>
/// Six choices numbered 0 to 5; an unset value reads Off.
/// </summary>
public enum NoiseCombiner
{
    Off,
    Add,
    Max,
    Min,
    Multiply,
    Power
}
