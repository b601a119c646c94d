/*
 * Registers EVVONEX.UI.InputFieldView with Lua through LuaObject.register under its full type
 * name.
 */
using System;

namespace SLua
{
    public class Lua_BF_UI_InputFieldView : LuaObject
    {
        public static void reg(IntPtr l)
        {
            register(l, typeof(EVVONEX.UI.InputFieldView), "EVVONEX.UI.InputFieldView");
        }
    }
}
