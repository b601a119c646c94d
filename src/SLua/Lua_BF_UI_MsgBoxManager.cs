/*
 * Registers EVVONEX.UI.MsgBoxManager with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_MsgBoxManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.MsgBoxManager), "EVVONEX.UI.MsgBoxManager");
        }
    }
}
