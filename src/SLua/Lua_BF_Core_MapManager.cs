/*
 * Registers EVVONEX.Core.MapManager with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_MapManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.MapManager), "EVVONEX.Core.MapManager");
        }
    }
}
