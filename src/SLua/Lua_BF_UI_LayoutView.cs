/*
 * Registers EVVONEX.UI.LayoutView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_LayoutView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.LayoutView), "EVVONEX.UI.LayoutView");
        }
    }
}
