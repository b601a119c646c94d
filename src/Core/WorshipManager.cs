namespace EVVONEX.Core
{
    /// <summary>
    /// Guild worship: the worship statues (stone actors) of the camps.
    /// </summary>
    public class WorshipManager
    {
        private static WorshipManager instance;
        private Actor selecActor;

        public static WorshipManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WorshipManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The worship statue the player has chosen, or null.
        /// </summary>
        public Actor SelecActor
        {
            get { return selecActor; }
        }

        /// <summary>
        /// Follows the player's choice: a chosen stone is the selected statue, anything else
        /// clears it.
        /// </summary>
        public void UpdateSelecActor()
        {
            Actor manual = BattleTargetManager.Instance.GetManualTarget;
            if (manual != null && manual.ActData.ActorType == EActorType.Stone)
            {
                selecActor = manual;
            }
            else
            {
                selecActor = null;
            }
        }
    }
}
