using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// 游戏主循环，热更结束进入游戏时添加。
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
