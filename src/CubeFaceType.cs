/// <summary>
/// The six cube faces: positive and negative along Z, X and Y.
/// </summary>
public enum CubeFaceType
{
    Zpos,
    Zneg,
    Xpos,
    Xneg,
    Ypos,
    Yneg
}
