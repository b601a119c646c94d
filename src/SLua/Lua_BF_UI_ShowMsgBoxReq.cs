/*
 * Registers EVVONEX.UI.ShowMsgBoxReq with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_ShowMsgBoxReq : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.ShowMsgBoxReq), "EVVONEX.UI.ShowMsgBoxReq");
        }
    }
}
