/*
 * Declares a class in the core namespace with no members.
 */
namespace EVVONEX.Core
{
    public class PlayerIToAController
    {
    }
}
