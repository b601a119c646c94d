/*
 * An empty class with no members, which SLua still registers for Lua.
 */
namespace EVVONEX.UI
{
    public class MsgBoxManager
    {
    }
}
