/// <summary>
/// Six choices with no Nothing member, so zero is Billow.
/// </summary>
public enum NoiseType
{
    Billow,
    Cylinders,
    Perlin,
    RidgedMulti,
    Spheres,
    Voronoi
}
