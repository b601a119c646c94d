using UnityEngine;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Plays a hit on an actor: at each hurt time it turns to the hit centre in HurtState, and
    /// a frame after the last one it goes back to idle.
    /// </summary>
    public class ActorHurtSimulate
    {
        private Actor actor;
        private CatchResultVO result;
        private float[] hurtDT;
        private float startTime;
        private int hurtIndex;

        public ActorHurtSimulate(Actor a, CatchResultVO r, float[] hurtDT)
        {
            actor = a;
            result = r;
            this.hurtDT = hurtDT;
            startTime = Time.time;
        }

        /// <summary>
        /// One frame; true when every hurt time has passed.
        /// </summary>
        public bool Update()
        {
            if (actor.IsDead)
            {
                return true;
            }
            float passTime = Time.time - startTime;
            bool hurtThisFrame = false;
            while (hurtDT != null && hurtIndex < hurtDT.Length && passTime >= hurtDT[hurtIndex])
            {
                Vector3 dir = new Vector3(result.forceCenterPos.x - actor.Pos.x, 0, result.forceCenterPos.y - actor.Pos.z);
                if (dir.x != 0 || dir.z != 0)
                {
                    actor.ToFaceDir = dir;
                }
                actor.ActStateControl.ChangeState(ECharactorStateECont.HurtState);
                hurtIndex++;
                hurtThisFrame = true;
            }
            // The last hurt is shown for a frame before the actor goes idle.
            if (hurtThisFrame)
            {
                return false;
            }
            if (hurtDT == null || hurtIndex >= hurtDT.Length)
            {
                if (actor.ActStateControl.currentState == ECharactorStateECont.HurtState)
                {
                    actor.ActStateControl.ChangeState(ECharactorStateECont.IdleState);
                }
                return true;
            }
            return false;
        }
    }
}
