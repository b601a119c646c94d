/*
 * Registers string with Lua through LuaObject.register under the name System.String.
 */
using System;

namespace SLua
{
    public class Lua_System_String : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(string), "System.String");
        }
    }
}
