/*
 * Registers EVVONEX.Core.ActorData with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_ActorData : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.ActorData), "EVVONEX.Core.ActorData");
        }
    }
}
