/*
 * Registers EVVONEX.UI.PanelView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_PanelView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.PanelView), "EVVONEX.UI.PanelView");
        }
    }
}
