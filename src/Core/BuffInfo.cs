/*
 * Declares a class in the core namespace that has no members.
 */
namespace EVVONEX.Core
{
    public class BuffInfo
    {
    }
}
