/*
 * Registers EVVONEX.UI.DynamicQueueView with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_DynamicQueueView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.DynamicQueueView), "EVVONEX.UI.DynamicQueueView");
        }
    }
}
