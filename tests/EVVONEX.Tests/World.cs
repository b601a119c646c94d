/*
 * Builds a fresh game world for tests. Reset drops the cached manager instances, removes leftover
 * target markers, re-inits the battle and catch managers, enters a map and waits for it to run,
 * then adds a level-30 player and sets the attack policy. Add gives each actor a new guid from a
 * static counter, and Frame advances the engine and then the managers in a fixed order.
 */
using System;
using System.Reflection;
using EVVONEX.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EVVONEX.Tests
{
    /// <summary>
    /// A fresh world for each test: new managers, a map, and actors put in by hand.
    /// </summary>
    internal static class World
    {
        /// <summary>
        /// Reset never sets this back, so guids keep rising from test to test within one run and
        /// two actors never share one.
        /// </summary>
        private static uint nextGuid = 1;

        public static Actor Player;

        public static void Reset(int map = 1001, EAttackPolicy policy = EAttackPolicy.peace)
        {
            ResetSingletons(typeof(ActorManager), typeof(BattleTargetManager), typeof(SimulateCatchManager)
                , typeof(LevelManager), typeof(NotificationManager), typeof(WorshipManager)
                , typeof(JumpPointManager), typeof(StoryManager), typeof(PrefabLab), typeof(WarningTextManager));
            GameObject marker;
            while ((marker = GameObject.Find(SelectTargetDrawer.markerName)) != null)
            {
                Object.Destroy(marker);
            }
            BattleTargetManager.Instance.Init();
            SimulateCatchManager.Instance.Init();
            LevelManager.Instance.EnterDup(map);
            // The player is added only after the level reports it is running.
            TestDirs.Step(() => LevelManager.Instance.IsRunning);
            Player = Add(new OnLinePlayerData { Level = 30 }, 0, 0);
            ActorManager.Instance.SetPlayer(Player);
            SetPolicy(policy);
        }

        /// <summary>
        /// Drops each singleton's instance, so the next use makes a new one.
        /// </summary>
        public static void ResetSingletons(params Type[] singletons)
        {
            foreach (Type t in singletons)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                {
                    // Only non-public static fields whose type is the class itself are cleared, so
                    // other static state on these classes survives.
                    if (f.FieldType == t)
                    {
                        f.SetValue(null, null);
                    }
                }
            }
        }

        public static void SetPolicy(EAttackPolicy policy)
        {
            // The policy is not stored here; it goes out as a notification carrying its byte value
            // widened to a double.
            NotificationManager.Instance.PostNotification(ENotificationInfo.atkmodechange, (double)(byte)policy);
        }

        public static Actor Add(ActorData data, float x, float z)
        {
            // Post-increment: the first actor gets guid 1 and the counter moves to 2.
            Actor actor = new Actor(nextGuid++, data);
            actor.Pos = new Vector3(x, 0, z);
            ActorManager.Instance.AddActor(actor);
            return actor;
        }

        public static Actor Monster(float x, float z, int bossId = 0)
        {
            return Add(new OnLineMonsterData { BossId = bossId }, x, z);
        }

        public static Actor OtherPlayer(float x, float z)
        {
            return Add(new OnLinePlayerData(), x, z);
        }

        /// <summary>
        /// One frame of the main loop's world part.
        /// </summary>
        public static void Frame()
        {
            // The engine steps first, then actors, then targets, then catch simulation.
            EngineLoop.Step();
            ActorManager.Instance.Update();
            BattleTargetManager.Instance.Update();
            SimulateCatchManager.Instance.Update();
        }
    }
}
