// Stand-in for the SLua Lua host: creates the Lua state and runs the game's binders on it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SLua
{
    public class LuaSvr
    {
        public static LuaState mainState;

        public LuaState luaState;

        public LuaSvr()
        {
            luaState = new LuaState();
            mainState = luaState;
        }

        /// <summary>
        /// Finds every [LuaBinder] class in the loaded assemblies and runs its GetBindList on the
        /// state, lower orders first.
        /// </summary>
        public void init()
        {
            List<KeyValuePair<int, Type>> binders = new List<KeyValuePair<int, Type>>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    if (reference.Name != "SLua")
                    {
                        continue;
                    }
                    foreach (Type type in assembly.GetTypes())
                    {
                        LuaBinderAttribute attr = type.GetCustomAttribute<LuaBinderAttribute>();
                        if (attr != null)
                        {
                            binders.Add(new KeyValuePair<int, Type>(attr.order, type));
                        }
                    }
                }
            }
            binders.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<int, Type> binder in binders)
            {
                Action<IntPtr>[] list = (Action<IntPtr>[])binder.Value.GetMethod("GetBindList").Invoke(null, null);
                foreach (Action<IntPtr> reg in list)
                {
                    reg(luaState.L);
                }
            }
        }
    }
}
