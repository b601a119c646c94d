/*
 * Registers EVVONEX.UI.RawImageView with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_RawImageView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.RawImageView), "EVVONEX.UI.RawImageView");
        }
    }
}
