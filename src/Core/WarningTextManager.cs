using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// A warning text shown in the middle of the screen for a short time.
    /// </summary>
    public class WarningTextManager
    {
        private static WarningTextManager instance;
        private const float showTime = 2f;
        private string text;
        private float startTime;

        public static WarningTextManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WarningTextManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Shows the text, in place of the last one.
        /// </summary>
        public void Show(string text)
        {
            this.text = text;
            startTime = Time.time;
        }

        /// <summary>
        /// Draws the text while it shows; the game's main loop calls this from its OnGUI.
        /// </summary>
        public void OnGUI()
        {
            if (text != null && Time.time - startTime < showTime)
            {
                GUI.Label(new Rect(Screen.width * 0.5f - 200, Screen.height * 0.5f - 15, 400, 30), text, GUIStyle.none);
            }
        }
    }
}
