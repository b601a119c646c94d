/*
 * Registers EVVONEX.UI.TextView with Lua through LuaObject.register under its type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_TextView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.TextView), "EVVONEX.UI.TextView");
        }
    }
}
