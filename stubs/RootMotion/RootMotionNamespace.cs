// Stand-in for the RootMotion namespace. Five camera scripts say `using RootMotion;` and use nothing from it, and a
// C# namespace exists only while it holds a type: this empty class is that type.
namespace RootMotion
{
    internal static class RootMotionNamespace
    {
    }
}
