/*
 * Registers EVVONEX.UI.DynamicListView with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_DynamicListView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.DynamicListView), "EVVONEX.UI.DynamicListView");
        }
    }
}
