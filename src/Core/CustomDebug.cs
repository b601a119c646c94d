/*
 * Log sinks that can be replaced and by default write to standard output and standard error.
 */
using System;

namespace EVVONEX.Core
{
    /// <summary>
    /// Log output.
    /// </summary>
    public static class CustomDebug
    {
        public static Action<object> Log = Console.WriteLine;
        public static Action<object> LogError = Console.Error.WriteLine;
    }
}
