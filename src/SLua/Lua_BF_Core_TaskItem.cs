/*
 * Registers EVVONEX.Core.TaskItem with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_TaskItem : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.TaskItem), "EVVONEX.Core.TaskItem");
        }
    }
}
