/*
 * Registers EVVONEX.UI.UICompInstance with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_UICompInstance : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.UICompInstance), "EVVONEX.UI.UICompInstance");
        }
    }
}
