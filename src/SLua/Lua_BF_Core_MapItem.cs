/*
 * Registers EVVONEX.Core.MapItem with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_MapItem : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.MapItem), "EVVONEX.Core.MapItem");
        }
    }
}
