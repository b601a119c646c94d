/*
 * Registers EVVONEX.Core.SoundMsgManager with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_Core_SoundMsgManager : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.Core.SoundMsgManager), "EVVONEX.Core.SoundMsgManager");
        }
    }
}
