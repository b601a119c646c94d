/*
 * Registers EVVONEX.UI.UIComponent with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_UIComponent : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.UIComponent), "EVVONEX.UI.UIComponent");
        }
    }
}
