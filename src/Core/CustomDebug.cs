using System;

namespace EVVONEX.Core
{
    /// <summary>
    /// 日志输出。
    /// </summary>
    public static class CustomDebug
    {
        public static Action<object> Log = Console.WriteLine;
        public static Action<object> LogError = Console.Error.WriteLine;
    }
}
