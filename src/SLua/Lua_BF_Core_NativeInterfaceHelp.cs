/*
 * Registers EVVONEX.Core.NativeInterfaceHelp with Lua through LuaObject.register under its full
 * type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_NativeInterfaceHelp : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.NativeInterfaceHelp), "EVVONEX.Core.NativeInterfaceHelp");
        }
    }
}
