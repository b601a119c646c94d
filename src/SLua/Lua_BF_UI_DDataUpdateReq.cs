/*
 * Registers EVVONEX.UI.DDataUpdateReq with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_DDataUpdateReq : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.DDataUpdateReq), "EVVONEX.UI.DDataUpdateReq");
        }
    }
}
