// Stand-in for Vectrosity's LineType: how a VectorLine joins its points (the game draws continuous lines).
namespace Vectrosity
{
    public enum LineType
    {
        Continuous
    }
}
