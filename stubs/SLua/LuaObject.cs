// Stand-in for the SLua Lua host: what the generated binders call to register a C# type.
using System;
using MoonSharp.Interpreter;

namespace SLua
{
    public class LuaObject
    {
        /// <summary>
        /// Makes a C# type reachable from Lua under a dotted name, such as EVVONEX.Core.GameSetting:
        /// its public static members are read and called through that name.
        /// </summary>
        public static void register(IntPtr l, Type type, string name)
        {
            Script script = LuaState.get(l).script;
            UserData.RegisterType(type);
            string[] parts = name.Split('.');
            Table table = script.Globals;
            for (int i = 0; i < parts.Length - 1; ++i)
            {
                DynValue sub = table.Get(parts[i]);
                if (sub.Type != DataType.Table)
                {
                    sub = DynValue.NewTable(script);
                    table.Set(parts[i], sub);
                }
                table = sub.Table;
            }
            table.Set(parts[parts.Length - 1], UserData.CreateStatic(type));
        }
    }
}
