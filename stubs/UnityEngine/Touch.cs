// Stand-in for UnityEngine.Touch: one finger on the screen, as the host reports it (Host.SetTouch).
namespace UnityEngine
{
    public struct Touch
    {
        internal Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this()
        {
            this.fingerId = fingerId;
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
        }

        public int fingerId { get; private set; }

        public Vector2 position { get; private set; }

        public Vector2 deltaPosition { get; private set; }

        public TouchPhase phase { get; private set; }
    }
}
