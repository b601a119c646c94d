/*
 * Registers List<int> with Lua under a name that spells the arity and argument with underscores.
 */
using System;

namespace SLua
{
    public class Lua_System_Collections_Generic_List_1_int : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(System.Collections.Generic.List<int>), "System.Collections.Generic.List_1_int");
        }
    }
}
