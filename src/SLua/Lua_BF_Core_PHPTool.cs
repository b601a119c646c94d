/*
 * Registers EVVONEX.Core.PHPTool with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_PHPTool : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.PHPTool), "EVVONEX.Core.PHPTool");
        }
    }
}
