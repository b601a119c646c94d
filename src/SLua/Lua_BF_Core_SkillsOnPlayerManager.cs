/*
 * Registers EVVONEX.Core.SkillsOnPlayerManager with Lua through LuaObject.register under its full
 * type name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_SkillsOnPlayerManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.SkillsOnPlayerManager), "EVVONEX.Core.SkillsOnPlayerManager");
        }
    }
}
