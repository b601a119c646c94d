namespace EVVONEX.UI
{
    /// <summary>
    /// An empty class with no members, which SLua still registers for Lua.
    /// </summary>
    public class DDataUpdateReq
    {
    }
}
