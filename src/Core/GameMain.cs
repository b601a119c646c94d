using SLua;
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
            new LuaSvr().init();
        }

        private void Update()
        {
        }
    }
}
