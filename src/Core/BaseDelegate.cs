/*
 * Void callback types that take zero, one or two generic arguments.
 */
namespace EVVONEX.Core
{
    public delegate void BaseDelegate();
    public delegate void BaseDelegate<T>(T arg);
    public delegate void BaseDelegate<T1, T2>(T1 arg1, T2 arg2);
}
