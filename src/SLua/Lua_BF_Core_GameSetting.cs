/*
 * Registers EVVONEX.Core.GameSetting with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_GameSetting : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.GameSetting), "EVVONEX.Core.GameSetting");
        }
    }
}
