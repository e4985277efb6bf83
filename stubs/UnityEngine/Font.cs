// Stand-in for UnityEngine.Font: a font asset, referenced by the game's UI only.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
