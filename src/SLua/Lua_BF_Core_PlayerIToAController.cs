/*
 * Registers EVVONEX.Core.PlayerIToAController with Lua through LuaObject.register under its full
 * type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_PlayerIToAController : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.PlayerIToAController), "EVVONEX.Core.PlayerIToAController");
        }
    }
}
