using UnityEngine;

namespace EVVONEX.Scene
{
    /// <summary>
    /// The scene's culling: around the player, or around the camera while a story's camera plays.
    /// Nothing is rendered here, so only that state is kept.
    /// </summary>
    public class OCTreeManager
    {
        private static OCTreeManager instance;
        private float camPosEndTime;

        public static OCTreeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new OCTreeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// True while the scene is culled around the camera.
        /// </summary>
        public bool IsCamPosState
        {
            get
            {
                return Time.time < camPosEndTime;
            }
        }

        /// <summary>
        /// Culls around the camera for len seconds (the story's length).
        /// </summary>
        public void StartCamPosState(float len)
        {
            camPosEndTime = Time.time + len;
        }

        public void ForceEndStroyCamPosState()
        {
            camPosEndTime = 0;
        }
    }
}
