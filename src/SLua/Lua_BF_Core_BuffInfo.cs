/*
 * Registers EVVONEX.Core.BuffInfo with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_BuffInfo : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.BuffInfo), "EVVONEX.Core.BuffInfo");
        }
    }
}
