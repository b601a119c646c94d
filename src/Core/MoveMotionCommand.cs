/*
 * Moves an actor in a straight line. Start places it at basePos, turns it toward the move and
 * enters the move state, and Execute steps it each call, returning true on arrival.
 */
using UnityEngine;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Walks the actor from basePos by deltaPos at its speed, in MoveState until it arrives.
    /// </summary>
    public class MoveMotionCommand : ActorCommand
    {
        public Vector3 basePos;
        public Vector3 deltaPos;

        public override void Start(Actor actor)
        {
            actor.Pos = basePos;
            // A purely vertical delta has no flat direction, so the current facing is kept.
            if (deltaPos.x != 0 || deltaPos.z != 0)
            {
                actor.ToFaceDir = new Vector3(deltaPos.x, 0, deltaPos.z);
            }
            actor.ActStateControl.ChangeState(ECharactorStateECont.MoveState);
        }

        public override bool Execute(Actor actor)
        {
            Vector3 target = basePos + deltaPos;
            // MoveTowards never overshoots: at speed 6 and 0.1 s a frame the actor moves 0.6
            // units, and the last step lands exactly on target, which makes the test below true.
            actor.Pos = Vector3.MoveTowards(actor.Pos, target, actor.ActData.Speed * Time.deltaTime);
            if (actor.Pos == target)
            {
                actor.ActStateControl.ChangeState(ECharactorStateECont.IdleState);
                return true;
            }
            return false;
        }
    }
}
