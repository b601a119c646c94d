using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// The state an actor is in.
    /// </summary>
    public class ActorStateControl
    {
        private Actor owner;
        private ECharactorStateECont state = ECharactorStateECont.IdleState;

        public ActorStateControl(Actor owner)
        {
            this.owner = owner;
        }

        public ECharactorStateECont currentState
        {
            get { return state; }
        }

        public void ChangeState(ECharactorStateECont newState)
        {
            state = newState;
        }

        /// <summary>
        /// Goes back into the auto battle when the AI button is on and the actor stands idle.
        /// </summary>
        public void StartCheckOLBattle()
        {
            PlayerAIAgent playerAI = owner.aiAgent as PlayerAIAgent;
            if (playerAI != null && playerAI.IsAIButtonActive && state == ECharactorStateECont.IdleState)
            {
                ChangeState(ECharactorStateECont.BattleState);
            }
        }
    }
}
