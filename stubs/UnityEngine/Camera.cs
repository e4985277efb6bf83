// Stand-in for UnityEngine.Camera (Unity 4 API): a view of the scene and the maths between world, viewport and
// screen points. The camera looks along its transform's forward (+Z, left-handed); a viewport point is (0..1,
// 0..1, distance in front of the camera), a screen point the same in pixels of the camera's part of the screen.
// Nothing is drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        bool orthographicValue;
        [SerializeField]
        float orthographicSizeValue = 5f;
        [SerializeField]
        float fieldOfViewValue = 60f;
        [SerializeField]
        Rect rectValue = new Rect(0f, 0f, 1f, 1f);
        [SerializeField]
        int cullingMaskValue = -1;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    foreach (Camera c in go.GetComponents<Camera>())
                    {
                        if (c.enabled) return c;
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return orthographicValue; }
            set { orthographicValue = value; }
        }

        // Half the view's height in world units, for an orthographic camera.
        public float orthographicSize
        {
            get { return orthographicSizeValue; }
            set { orthographicSizeValue = value; }
        }

        // The vertical field of view in degrees, for a perspective camera.
        public float fieldOfView
        {
            get { return fieldOfViewValue; }
            set { fieldOfViewValue = value; }
        }

        public int cullingMask
        {
            get { return cullingMaskValue; }
            set { cullingMaskValue = value; }
        }

        // The part of the screen drawn into, in viewport units (0..1).
        public Rect rect
        {
            get { return rectValue; }
            set { rectValue = value; }
        }

        Rect PixelRect()
        {
            float x0 = Mathf.Clamp01(rectValue.xMin), x1 = Mathf.Clamp01(rectValue.xMax);
            float y0 = Mathf.Clamp01(rectValue.yMin), y1 = Mathf.Clamp01(rectValue.yMax);
            return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
        }

        // Half the view's width and height at one unit in front (perspective) or overall (orthographic).
        Vector2 HalfExtent()
        {
            Rect pixels = PixelRect();
            float halfHeight = orthographicValue ? orthographicSizeValue : (float)System.Math.Tan(fieldOfViewValue * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * pixels.width / pixels.height, halfHeight);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent();
            float scale = orthographicValue ? 1f : view.z;
            return new Vector3(0.5f + view.x / (2f * half.x * scale), 0.5f + view.y / (2f * half.y * scale), view.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent();
            float scale = orthographicValue ? 1f : position.z;
            Vector3 view = new Vector3((position.x - 0.5f) * 2f * half.x * scale, (position.y - 0.5f) * 2f * half.y * scale, position.z);
            return transform.position + transform.rotation * view;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect pixels = PixelRect();
            return new Vector3(pixels.x + v.x * pixels.width, pixels.y + v.y * pixels.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = PixelRect();
            return ViewportToWorldPoint(new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z));
        }
    }
}
