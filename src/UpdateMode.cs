/// <summary>
/// Three choices numbered 0 to 2; an unset value reads AllCellsPerFrame.
/// </summary>
public enum UpdateMode
{
    AllCellsPerFrame,
    OneCellPerFrame,
    ConstantTime
}
