/*
 * Registers EVVONEX.UI.UIRoot with Lua through LuaObject.register under its name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_UIRoot : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.UIRoot), "EVVONEX.UI.UIRoot");
        }
    }
}
