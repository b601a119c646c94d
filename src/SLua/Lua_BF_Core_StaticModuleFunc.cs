/*
 * Registers EVVONEX.Core.StaticModuleFunc with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_StaticModuleFunc : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.StaticModuleFunc), "EVVONEX.Core.StaticModuleFunc");
        }
    }
}
