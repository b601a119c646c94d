// Stand-in for the SLua Lua host: marks a class whose GetBindList gives the binders to run, and
// its place in the order.
using System;

namespace SLua
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LuaBinderAttribute : Attribute
    {
        public int order;

        public LuaBinderAttribute(int order)
        {
            this.order = order;
        }
    }
}
