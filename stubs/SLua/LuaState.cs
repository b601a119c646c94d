// Stand-in for the SLua Lua host: a Lua state, handed on to a MoonSharp script. Binders get the
// state as a handle (IntPtr); LuaState.get turns the handle back into the state.
using System;
using System.Collections.Generic;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

namespace SLua
{
    public class LuaState
    {
        private static Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        public Script script = new Script();

        public IntPtr L { get; private set; }

        public LuaState()
        {
            // Like the host, objects of a type with no binder reach Lua as userdata.
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            L = new IntPtr(states.Count + 1);
            states[L] = this;
        }

        public static LuaState get(IntPtr l)
        {
            return states[l];
        }

        /// <summary>
        /// Runs a chunk and gives its first result as a C# value.
        /// </summary>
        public object doString(string chunk)
        {
            return script.DoString(chunk).ToObject();
        }
    }
}
