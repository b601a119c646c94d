/*
 * Declares ExpressionTable as a public class with no fields or methods.
 */
namespace EVVONEX.Core
{
    public class ExpressionTable
    {
    }
}
