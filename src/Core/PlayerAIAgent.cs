/*
 * While its AI switch is on, gives the owner one move command per way point, in the order the
 * points were added, whenever the owner is not in the move state.
 */
using System.Collections.Generic;
using UnityEngine;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Agent of a player: with the AI button on, it walks the player through its way points.
    /// </summary>
    public class PlayerAIAgent : AIAgent
    {
        private bool isAIButtonActive;
        private List<Vector3> wayPoints = new List<Vector3>();

        public PlayerAIAgent(Actor owner) : base(owner)
        {
        }

        public bool IsAIButtonActive
        {
            get { return isAIButtonActive; }
            set { isAIButtonActive = value; }
        }

        public void AddWayPoint(Vector3 pos)
        {
            wayPoints.Add(pos);
        }

        public override void Update()
        {
            // When the switch is off, no points remain or the owner is dead, nothing happens and
            // any remaining way points stay queued.
            if (!isAIButtonActive || wayPoints.Count == 0 || owner.IsDead)
            {
                return;
            }
            if (owner.ActStateControl.currentState == ECharactorStateECont.MoveState)
            {
                return;
            }
            MoveMotionCommand moveCmd = new MoveMotionCommand();
            moveCmd.basePos = owner.Pos;
            // The delta is measured from the current position, so the point is reached even if the
            // actor moved after it was added.
            moveCmd.deltaPos = wayPoints[0] - owner.Pos;
            wayPoints.RemoveAt(0);
            owner.EnqueueCommand(moveCmd);
        }
    }
}
