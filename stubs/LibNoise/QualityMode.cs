// Stand-in for LibNoise.Unity's QualityMode: how gradient noise eases between lattice points.
namespace LibNoise.Unity
{
    /// <summary>
    /// Low eases linearly, Standard with the cubic s-curve, High with the quintic one (smooth
    /// slopes as well as values across lattice cells).
    /// </summary>
    public enum QualityMode
    {
        Low,
        Standard,
        High
    }
}
