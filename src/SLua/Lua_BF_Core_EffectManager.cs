/*
 * Registers EVVONEX.Core.EffectManager with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_EffectManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.EffectManager), "EVVONEX.Core.EffectManager");
        }
    }
}
