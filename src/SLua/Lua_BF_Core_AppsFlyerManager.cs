/*
 * Registers EVVONEX.Core.AppsFlyerManager with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_AppsFlyerManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.AppsFlyerManager), "EVVONEX.Core.AppsFlyerManager");
        }
    }
}
