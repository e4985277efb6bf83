/// <summary>
/// Names one of three axes: X, Y or Z.
/// </summary>
public enum AxisType
{
    X,
    Y,
    Z
}
