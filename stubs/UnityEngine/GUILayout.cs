// Stand-in for UnityEngine.GUILayout (automatic-layout GUI): nothing is drawn; sliders keep their value.
namespace UnityEngine
{
    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void Label(string text)
        {
        }

        public static void Label(string text, GUIStyle style)
        {
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue)
        {
            return value;
        }
    }
}
