/*
 * Starts the game once and checks that the Lua state can reach every type in the custom bind list,
 * plus actor objects whose type has no binder of its own. The network is shut down with
 * reconnecting disabled, so only the Lua side stays in use.
 */
using EVVONEX.Core;
using EVVONEX.Net;
using EVVONEX.UI;
using SLua;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    public class LuaBindTests
    {
        [Fact]
        public void StartingTheGameBindsEveryListedTypeForLua()
        {
            GameObject go = new GameObject("GameMain");
            go.AddComponent<GameMain>();
            EngineLoop.Step();
            // Reconnecting is turned off first, so the disconnect that follows does not start a
            // new connection.
            NetworkManager.Instance.SetNeedReconnectState(false);
            NetworkManager.Instance.Disconnect();
            Object.Destroy(go);

            LuaState state = LuaSvr.mainState;
            // Lua numbers are expected back as double, hence the casts on the C# side.
            Assert.Equal((double)GameSetting.GetShowTitle(), state.doString("return EVVONEX.Core.GameSetting.GetShowTitle()"));
            Assert.Equal((double)UIRoot.ScaleFactorBaseOn720, state.doString("return EVVONEX.UI.UIRoot.ScaleFactorBaseOn720"));
            foreach (System.Action<System.IntPtr> reg in BindCustom.GetBindList())
            {
                // Turns a binder's declaring type name into the Lua path of the type it binds: the
                // first four characters are dropped, then the underscore prefixes become
                // namespaces. For example, a name whose fifth character on is "BF_UI_UIRoot"
                // becomes "EVVONEX.UI.UIRoot".
                string name = reg.Method.DeclaringType.Name.Substring(4).Replace("BF_Core_", "EVVONEX.Core.").Replace("BF_UI_", "EVVONEX.UI.").Replace("System_Collections_Generic_", "System.Collections.Generic.").Replace("System_String", "System.String");
                Assert.Equal("userdata", state.doString("return type(" + name + ")"));
            }

            // objects of a type with no binder, such as Actor, reach Lua too
            World.Reset();
            Actor other = World.OtherPlayer(1, 0);
            string chunk = "local m = EVVONEX.Core.ActorManager.Instance return m.Player.GUID .. ' ' .. m:GetActorByUID({0}).GUID .. ' ' .. m:GetActorByUID({1}).GUID .. ' ' .. tostring(m:GetActorByUID(999999))";
            // The player's GUID appears twice, once through Player and once by lookup, and an
            // unknown UID is expected to give nil.
            Assert.Equal(World.Player.GUID + " " + World.Player.GUID + " " + other.GUID + " nil", state.doString(string.Format(chunk, World.Player.GUID, other.GUID)));
        }
    }
}
