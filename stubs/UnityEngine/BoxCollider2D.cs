// Stand-in for UnityEngine.BoxCollider2D (Unity 4.3 API): a box's size and centre in the object's plane, kept as
// values (2D physics is not simulated).
namespace UnityEngine
{
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 center;
    }
}
