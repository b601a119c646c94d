/*
 * Registers Dictionary<int, string> with Lua under a name that spells the arity and type arguments
 * with underscores.
 */
using System;

namespace SLua
{
    public class Lua_System_Collections_Generic_Dictionary_2_int_string : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(System.Collections.Generic.Dictionary<int, string>), "System.Collections.Generic.Dictionary_2_int_string");
        }
    }
}
