// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn; a button is clicked only when the host clicks
// it (Host.ClickGUIButton), sliders keep their value, a window's contents are laid out (its function called) where it stands.
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static Color contentColor { get; set; } = Color.white;

        public static void Label(Rect position, string text)
        {
        }

        // The text of the button the host clicks during this frame.
        internal static string clicked;

        public static bool Button(Rect position, string text)
        {
            if (clicked == null || clicked != text) return false;
            clicked = null;
            return true;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return value;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }
    }
}
