using UnityEngine;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Stops the actor and puts it idle at idlePos.
    /// </summary>
    public class StopMotionCommand : ActorCommand
    {
        public Vector3 idlePos;

        public override void Start(Actor actor)
        {
            actor.Pos = idlePos;
            actor.ActStateControl.ChangeState(ECharactorStateECont.IdleState);
        }
    }
}
