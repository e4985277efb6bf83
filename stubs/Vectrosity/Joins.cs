// Stand-in for Vectrosity's Joins: how a VectorLine's segments meet (the game fills the gaps).
namespace Vectrosity
{
    public enum Joins
    {
        Fill
    }
}
