/*
 * Registers EVVONEX.Core.TaskManager with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_TaskManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.TaskManager), "EVVONEX.Core.TaskManager");
        }
    }
}
