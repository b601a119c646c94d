// Stand-in for the Unity engine: how GUI text is drawn, and the enums GUI calls take.
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        private static GUIStyle noneStyle = new GUIStyle();

        public int fontSize;
        public TextAnchor alignment;

        public GUIStyle()
        {
            normal = new GUIStyleState();
        }

        public static GUIStyle none
        {
            get
            {
                return noneStyle;
            }
        }

        public GUIStyleState normal { get; private set; }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor
    {
        MiddleCenter,
    }

    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
    }
}
