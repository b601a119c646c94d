namespace EVVONEX.Core
{
    /// <summary>
    /// Cross-server state: the local server, and the scene the player is in.
    /// </summary>
    public class CrossManager
    {
        private static CrossManager instance;

        public int serverId;// the local server
        public int serverType;// > 0 in a cross-server activity scene
        public int crossServerId;// the server of the cross-server scene
        public bool invadeState;// an invasion is going on

        public static CrossManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CrossManager();
                }
                return instance;
            }
        }

        public bool EqualServerId(int a, int b)
        {
            return a == b;
        }

        /// <summary>
        /// The server whose scene the player is in.
        /// </summary>
        public int GetCurrentServerId()
        {
            if (serverType > 0)
            {
                return crossServerId;
            }
            return serverId;
        }

        public bool IsInvadeState()
        {
            return invadeState;
        }

        public bool IsLocalServer(int serverId)
        {
            return EqualServerId(serverId, this.serverId);
        }
    }
}
