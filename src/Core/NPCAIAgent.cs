using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Agent of an NPC.
    /// </summary>
    public class NPCAIAgent : AIAgent
    {
        public NPCAIAgent(Actor owner) : base(owner)
        {
        }

        /// <summary>
        /// A clicked NPC turns to face the player.
        /// </summary>
        public void OnClick()
        {
            Actor player = ActorManager.Instance.Player;
            if (player == null)
            {
                return;
            }
            Vector3 dir = player.Pos - owner.Pos;
            if (dir.x != 0 || dir.z != 0)
            {
                owner.ToFaceDir = new Vector3(dir.x, 0, dir.z);
            }
        }
    }
}
