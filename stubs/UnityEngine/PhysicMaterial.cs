// Stand-in for UnityEngine.PhysicMaterial: a collider's friction and bounce, kept as values (nothing simulates them).
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;
    }
}
