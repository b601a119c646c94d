/*
 * Registers EVVONEX.Core.PlayerActorInfo with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_PlayerActorInfo : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.PlayerActorInfo), "EVVONEX.Core.PlayerActorInfo");
        }
    }
}
