using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// The marker under the chosen target.
    /// </summary>
    public class SelectTargetDrawer
    {
        public const string markerName = "select_target_marker";

        private GameObject marker;
        private Actor target;

        public void ResetData()
        {
            if (marker == null)
            {
                marker = new GameObject(markerName);
            }
            target = null;
            marker.SetActive(false);
        }

        /// <summary>
        /// Puts the marker on the actor; null hides it.
        /// </summary>
        public void DrawTarget(Actor a)
        {
            target = a;
            marker.SetActive(a != null);
            DrawUpdate();
        }

        /// <summary>
        /// Keeps the marker at the target's feet as it moves.
        /// </summary>
        public void DrawUpdate()
        {
            if (target != null)
            {
                marker.transform.position = target.Pos;
            }
        }
    }
}
