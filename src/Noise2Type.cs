/// <summary>
/// Nine choices numbered 0 to 8; an unset value reads Nothing.
/// </summary>
public enum Noise2Type
{
    Nothing,
    Billow,
    Checkerboard,
    Const,
    Cylinders,
    Perlin,
    RidgedMulti,
    Spheres,
    Voronoi
}
