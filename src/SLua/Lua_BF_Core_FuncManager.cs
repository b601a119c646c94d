/*
 * Registers EVVONEX.Core.FuncManager with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_FuncManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.FuncManager), "EVVONEX.Core.FuncManager");
        }
    }
}
