/*
 * Registers EVVONEX.UI.ImageView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_ImageView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.ImageView), "EVVONEX.UI.ImageView");
        }
    }
}
