/// <summary>
/// One choice, PickRandomly, which is also the zero default value.
/// </summary>
public enum RobotSpawnOrder
{
    PickRandomly
}
