namespace EVVONEX.Core
{
    /// <summary>
    /// The local player's skills and auto combat.
    /// </summary>
    public class SkillsOnPlayerManager
    {
        private static SkillsOnPlayerManager instance;

        public static SkillsOnPlayerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SkillsOnPlayerManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Turns the player's auto combat (the AI button) on or off; isAuto is true when the game
        /// turns it on by itself at the end of a navigation, false when the navigation turns it off.
        /// </summary>
        public void ChangeAIState(bool isOn, bool isAuto)
        {
            Actor player = ActorManager.Instance.Player;
            if (player == null)
            {
                return;
            }
            PlayerAIAgent playerAI = player.aiAgent as PlayerAIAgent;
            if (playerAI != null)
            {
                playerAI.IsAIButtonActive = isOn;
            }
        }
    }
}
