using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// The game's main loop, added when the hot update ends and the game is entered.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        private void Start()
        {
            BattleTargetManager.Instance.Init();
            SimulateCatchManager.Instance.Init();
            LevelManager.Instance.EnterDup(int.Parse(GameSetting.Get("first_map")));
        }

        private void Update()
        {
            ActorManager.Instance.Update();
            BattleTargetManager.Instance.Update();
            SimulateCatchManager.Instance.Update();
        }
    }
}
