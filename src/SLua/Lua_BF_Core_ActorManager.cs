/*
 * Registers EVVONEX.Core.ActorManager with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_ActorManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.ActorManager), "EVVONEX.Core.ActorManager");
        }
    }
}
