/*
 * Registers EVVONEX.UI.ToggleView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_ToggleView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.ToggleView), "EVVONEX.UI.ToggleView");
        }
    }
}
