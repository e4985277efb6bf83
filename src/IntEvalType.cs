/// <summary>
/// Five integer comparisons: equal, greater, less, and their or-equal forms.
/// </summary>
public enum IntEvalType
{
    Equal,
    GreaterThan,
    LessThan,
    GreaterThanOrEqual,
    LessThanOrEqual
}
