/*
 * Registers EVVONEX.Core.SDKManager with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_SDKManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.SDKManager), "EVVONEX.Core.SDKManager");
        }
    }
}
