/*
 * Registers EVVONEX.Core.ExpressionTable with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_ExpressionTable : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.ExpressionTable), "EVVONEX.Core.ExpressionTable");
        }
    }
}
