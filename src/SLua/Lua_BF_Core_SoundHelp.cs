/*
 * Registers EVVONEX.Core.SoundHelp with Lua through LuaObject.register under its full type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_SoundHelp : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.SoundHelp), "EVVONEX.Core.SoundHelp");
        }
    }
}
