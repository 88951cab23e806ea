// Stand-in for the Unity engine's immediate-mode GUI: the style types, and a Label that keeps the
// last text it was given and draws nothing.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The text of the last label drawn (host control, not Unity API).
        /// </summary>
        public static string lastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastLabel = text;
        }
    }
}
