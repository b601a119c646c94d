// Stand-in for the Unity engine: immediate-mode GUI. Nothing is rendered: what a frame draws is
// recorded for the host, and a button reports a click the host queued inside it.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class GUI
    {
        private static List<string> labels = new List<string>();
        private static List<Texture> textures = new List<Texture>();
        private static List<float[]> queuedClicks = new List<float[]>();
        private static List<float[]> frameClicks = new List<float[]>();

        /// <summary>
        /// Texts of the last frame's labels, with "[click X Y]" for each button at its centre.
        /// </summary>
        public static List<string> FrameLabels
        {
            get
            {
                return labels;
            }
        }

        /// <summary>
        /// Textures the last frame drew, in order.
        /// </summary>
        public static List<Texture> FrameTextures
        {
            get
            {
                return textures;
            }
        }

        /// <summary>
        /// A click at screen point (x, y) for the next frame; may be called from any thread.
        /// </summary>
        public static void QueueClick(float x, float y)
        {
            lock (queuedClicks)
            {
                queuedClicks.Add(new float[] { x, y });
            }
        }

        internal static void BeginFrame()
        {
            labels = new List<string>();
            textures = new List<Texture>();
            lock (queuedClicks)
            {
                frameClicks = new List<float[]>(queuedClicks);
                queuedClicks.Clear();
            }
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            DrawTexture(position, image, ScaleMode.StretchToFill);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            textures.Add(image);
        }

        /// <summary>
        /// True when a click of this frame lies inside the button; the click is used up.
        /// </summary>
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            labels.Add(string.Format(CultureInfo.InvariantCulture, "[click {0} {1}]", position.x + position.width / 2, position.y + position.height / 2));
            foreach (float[] click in frameClicks)
            {
                if (position.Contains(click[0], click[1]))
                {
                    frameClicks.Remove(click);
                    return true;
                }
            }
            return false;
        }
    }
}
