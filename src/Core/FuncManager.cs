/*
 * Declares a class in the core namespace that has no fields or methods.
 */
namespace EVVONEX.Core
{
    public class FuncManager
    {
    }
}
