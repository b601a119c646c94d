using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// The main camera and its mode.
    /// </summary>
    public class CamManager
    {
        private static CamManager instance;
        private Camera mainCam;
        // Follow keeps the camera at this offset above and behind the player
        private Vector3 followOffset = new Vector3(0, 10, -10);
        // Follow's own field of view, which a story camera node changes
        private float followFieldOfView = 60f;

        public static CamManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CamManager();
                }
                return instance;
            }
        }

        public Camera MainCam
        {
            get
            {
                return mainCam;
            }
        }

        /// <summary>
        /// Creates the main camera; the game's main loop calls this when the game starts.
        /// </summary>
        public void Init()
        {
            if (mainCam == null)
            {
                mainCam = new GameObject("MainCamera").AddComponent<Camera>();
            }
            ChangeCamMode(ECamType.Follow);
        }

        /// <summary>
        /// Follow puts the camera under the player's node, looking down at it; Story leaves it to
        /// the story's camera node.
        /// </summary>
        public void ChangeCamMode(ECamType camType)
        {
            Actor player = ActorManager.Instance.Player;
            if (camType == ECamType.Follow && mainCam != null && player != null)
            {
                mainCam.transform.SetParent(player.Trans);
                mainCam.transform.localPosition = followOffset;
                mainCam.transform.localRotation = Quaternion.FromToRotation(Vector3.forward, Vector3.zero - followOffset);
                mainCam.fieldOfView = followFieldOfView;
            }
        }

        public void HideMainCam()
        {
            if (mainCam != null)
            {
                mainCam.enabled = false;
            }
        }

        public void ShowMainCam()
        {
            if (mainCam != null)
            {
                mainCam.enabled = true;
            }
        }
    }

    public enum ECamType
    {
        Follow,
        Story,
    }
}
