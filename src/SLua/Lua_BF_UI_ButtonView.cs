/*
 * Registers EVVONEX.UI.ButtonView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_ButtonView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.ButtonView), "EVVONEX.UI.ButtonView");
        }
    }
}
