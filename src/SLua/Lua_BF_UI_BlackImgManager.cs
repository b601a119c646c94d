/*
 * Registers EVVONEX.UI.BlackImgManager with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_BlackImgManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.BlackImgManager), "EVVONEX.UI.BlackImgManager");
        }
    }
}
