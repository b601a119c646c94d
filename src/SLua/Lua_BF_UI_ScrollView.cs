/*
 * Registers EVVONEX.UI.ScrollView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_ScrollView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.ScrollView), "EVVONEX.UI.ScrollView");
        }
    }
}
