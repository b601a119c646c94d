/*
 * A Unity component that starts the game once and then drives the managers each frame. Start sets
 * up the Lua runtime, opens the server connection from the settings, initialises the managers and
 * enters the first map. The frame callbacks then forward to the managers in a fixed order.
 */
using System.Net;
using EVVONEX.Net;
using EVVONEX.UI;
using SLua;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// The game's main loop, added when the hot update ends and the game is entered.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        private FullScreenUIWatcher fullScreenUIWatcher = new FullScreenUIWatcher();

        private void Start()
        {
            new LuaSvr().init();
            string host = GameSetting.Get("server_host");
            IPAddress address;
            NetworkManager.Instance.SetNeedReconnectState(true);
            // The third argument is true when server_host is a literal IP address and false for a
            // host name. A missing or non-numeric server_port throws.
            NetworkManager.Instance.Connect(host, int.Parse(GameSetting.Get("server_port")), IPAddress.TryParse(host, out address));
            CamManager.Instance.Init();
            BattleTargetManager.Instance.Init();
            SimulateCatchManager.Instance.Init();
            JumpPointManager.Instance.Init();
            fullScreenUIWatcher.Init();
            LevelManager.Instance.EnterDup(int.Parse(GameSetting.Get("first_map")));
        }

        private void Update()
        {
            NetworkManager.Instance.Update();
            ActorManager.Instance.Update();
            BattleTargetManager.Instance.Update();
            SimulateCatchManager.Instance.Update();
            JumpPointManager.Instance.Update();
            PrefabLab.Instance.Update();
            StoryManager.Instance.Update();
        }

        private void LateUpdate()
        {
            // LateUpdate runs after every Update call of the frame, so the HUD work sees the
            // positions the actors reached this frame.
            HUDManager.Instance.LateUpdate();
        }

        private void OnGUI()
        {
            WarningTextManager.Instance.OnGUI();
        }

        private void OnDestroy()
        {
            fullScreenUIWatcher.Destroy();
        }

        private void OnApplicationQuit()
        {
            NetworkManager.Instance.OnApplicationQuit();
        }
    }
}
