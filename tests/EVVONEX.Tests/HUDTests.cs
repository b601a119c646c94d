/*
 * Checks the overhead HUDs shown above actors: the texts and sprites each kind of actor's HUD
 * shows, where its widgets sit on screen, how HUD instances are pooled and handed out again, how
 * an atlas answers sprite requests, and how a full-screen UI hides HUDs and the main camera. Tests
 * rebuild the world with Reset and advance it with Frames. They reach an actor's HUD through
 * reflection on HUDManager's private hudDic and HUDUIComp's hudComp, then read widgets by view ID.
 * Where a sprite comes from an atlas load, they call TestDirs.Step with a condition before reading
 * it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CusProtobuf;
using EVVONEX.Core;
using EVVONEX.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace EVVONEX.Tests
{
    public class HUDTests
    {
        /// <summary>
        /// Resets the singletons a HUD test touches so nothing carries over from an earlier test.
        /// It also initialises the camera that places HUDs on screen and makes server 1 the local
        /// one, so an actor on server 2 counts as being from another server.
        /// </summary>
        private static void Reset()
        {
            World.ResetSingletons(typeof(HUDManager), typeof(UICompInstanceManager), typeof(CamManager), typeof(CrossManager)
                , typeof(TaskManager), typeof(BossManager), typeof(BlackImgManager));
            World.Reset();
            CamManager.Instance.Init();
            CrossManager.Instance.serverId = 1;
        }

        // frames of the game loop with the HUD's late update
        private static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                World.Frame();
                HUDManager.Instance.LateUpdate();
            }
        }

        /// <summary>
        /// Gives null when HUDManager holds no HUD for the actor, as for a plain ActorData actor or
        /// one already destroyed.
        /// </summary>
        private static UICompInstance Hud(Actor actor)
        {
            Dictionary<Actor, OverHeadHUDEntity> dic = (Dictionary<Actor, OverHeadHUDEntity>)typeof(HUDManager)
                .GetField("hudDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HUDManager.Instance);
            if (!dic.ContainsKey(actor))
            {
                return null;
            }
            return (UICompInstance)typeof(HUDUIComp).GetField("hudComp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dic[actor].hudUI);
        }

        private static GameObject View(UICompInstance ui, string id)
        {
            return ui.GetViewByID(id).gameObject;
        }

        private static string Text(UICompInstance ui, string id)
        {
            return View(ui, id).GetComponent<Text>().text;
        }

        /// <summary>
        /// Null while the Image has no sprite yet, which is what the Step conditions wait on.
        /// </summary>
        private static string SpriteName(UICompInstance ui, string id)
        {
            Sprite sp = View(ui, id).GetComponent<Image>().sprite;
            return sp == null ? null : sp.name;
        }

        /// <summary>
        /// Expected stacking: txt_hang, playerhudtext, marry_txt, ghtext and txt_server_name sit
        /// 25, 50, 75, 100 and 125 units, each times ScaleFactorBaseOn720, above the head's screen
        /// point, and ghtext is centred on its x. The bubble is judged by when it was made: content
        /// dated 3000 ms back is hidden after a frame, while content dated 2000 ms back is shown.
        /// Level 110 gives peak_2 markup, and honorID 1 gives the sprite 1600001.
        /// </summary>
        [Fact]
        public void PlayerHudShowsItsLinesStackedAndTheBubbleHides3000msAfterItWasMade()
        {
            Reset();
            Actor bob = World.Add(new OnLinePlayerData { NickName = "Bob", titleName = "Hero", Level = 110, guildName = "Lions", marryState = 1
                , partnerName = "Amy", serverId = 2, serverName = "S2", hangup = 1, dropOwner = 1, honorID = 1, intrusionState = 1 }, 2, 0);
            bob.Bubble.SetContent("hi", TimeManager.Instance.NowTime);
            Frames(1);
            UICompInstance ui = Hud(bob);
            // The energy sprite comes from an atlas, so the test waits for it before reading any
            // widget.
            TestDirs.Step(() => SpriteName(ui, "energy_img") != null);

            Assert.Equal("<color=#FFFFFFFF>[013#01#Hero#s]Bob[015#01#peak_2#s]</color>", Text(ui, "playerhudtext"));
            Assert.Equal("[Guild]Lions", Text(ui, "ghtext"));
            Assert.Equal("Amy", Text(ui, "marry_txt"));
            Assert.Equal("<color='#2a94f7'>[Other server]S2</color>", Text(ui, "txt_server_name"));
            Assert.Equal("hi", Text(ui, "txt_bubble"));
            Assert.Equal("1600001", SpriteName(ui, "img_honor"));
            Assert.Equal("energy_1", SpriteName(ui, "energy_img"));
            foreach (string id in new[] { "txt_hang", "marry_txt", "img_honor", "drop_1", "drop_2", "drop_3", "energy_img", "txt_bubble", "img_bubble" })
            {
                Assert.True(View(ui, id).activeSelf, id);
            }
            // bottom to top above the actor's head (drop_3 adds no height over drop_2)
            string[] order = { "txt_hang", "playerhud", "marry_txt", "ghtext", "txt_server_name", "img_honor", "drop_1", "drop_3", "energy_img" };
            for (int i = 1; i < order.Length; i++)
            {
                Assert.True(View(ui, order[i]).transform.position.y > View(ui, order[i - 1]).transform.position.y, order[i]);
            }
            Vector3 head = CamManager.Instance.MainCam.WorldToScreenPoint(bob.Pos + new Vector3(0, bob.ActData.Height, 0));
            Assert.Equal(head.x, View(ui, "ghtext").transform.position.x, 3);
            for (int i = 0; i < 5; i++)
            {
                string id = new[] { "txt_hang", "playerhudtext", "marry_txt", "ghtext", "txt_server_name" }[i];
                Assert.Equal(head.y + 25 * (i + 1) * UIRoot.ScaleFactorBaseOn720, View(ui, id).transform.position.y, 3);
            }

            // A changed title is expected in the name line after a single frame, on the same HUD
            // instance.
            bob.ActData.titleName = "King";
            Frames(1);
            Assert.Equal("<color=#FFFFFFFF>[013#01#King#s]Bob[015#01#peak_2#s]</color>", Text(ui, "playerhudtext"));

            bob.Bubble.SetContent("old", TimeManager.Instance.NowTime - 3000);
            Frames(1);
            Assert.False(View(ui, "txt_bubble").activeSelf);
            bob.Bubble.SetContent("again", TimeManager.Instance.NowTime - 2000);
            Frames(1);
            Assert.True(View(ui, "txt_bubble").activeSelf);
            Assert.Equal("again", Text(ui, "txt_bubble"));
        }

        /// <summary>
        /// Expected contents: quality 2 colours the item name #2a94f7, and NPC 7's finished task
        /// gives sprite 1500011, then 1500010@2 once task 2 is acceptable. 250 of 1000 HP sizes the
        /// bar to 25. A grave with 3725.5 seconds left and a boss refreshing in 3725500 ms both
        /// show 01:02:05, which is 1 h 2 min 5 s with the half second dropped. The stone shows
        /// nothing until worship info for its camp 3 arrives.
        /// </summary>
        [Fact]
        public void OtherHudsFillTheirWidgetsFromDataAndTablesAndFollowTheirActors()
        {
            Reset();
            Actor item = World.Add(new OnLineItemData { NickName = "Sword", quality = 2 }, 1, 0);
            Actor npc = World.Add(new NPCData { NickName = "Elder", npcID = 7 }, -1, 0);
            Actor monster = World.Add(new OnLineMonsterData { NickName = "Wolf", HP = 250, MaxHP = 1000 }, 0, 1);
            Actor stone = World.Add(new ActorData { ActorType = EActorType.Stone, NickName = "Statue", campID = 3 }, 0, -1);
            // This totem's text is expected to allow five occupants, while totemId 2 in the last
            // test allows three.
            Actor totem = World.Add(new CollectionData { NickName = "Totem", totemId = 1, totemOccupantNum = 2, collectBossId = 9 }, 2, 2);
            Actor grave = World.Add(new CountDownActorData { NickName = "Grave", toDestroyTime = Time.time + 3725.5f }, -2, 2);
            BossManager.Instance.SetRefreshTime(9, TimeManager.Instance.NowTime + 3725500);
            TaskManager.Instance.SetTask(1, 7, ETaskState.Finished);
            Frames(1);
            TestDirs.Step(() => SpriteName(Hud(npc), "npcstate") != null);

            Assert.Equal("<color=#2a94f7>Sword</color>", Text(Hud(item), "playerhudtext"));
            Assert.Equal("Elder", Text(Hud(npc), "npcname"));
            Assert.Equal("1500011", SpriteName(Hud(npc), "npcstate"));
            Assert.Equal(25f, View(Hud(monster), "monstargetpic").GetComponent<Image>().size.x, 3);
            Assert.Equal("", Text(Hud(stone), "guild_name_txt"));
            Assert.False(View(Hud(stone), "honor_img").activeSelf);
            Assert.Equal("Held by 2/5", Text(Hud(totem), "state_txt"));
            Assert.Equal("Boss refreshes in 01:02:05", Text(Hud(totem), "time_txt"));
            Assert.Equal("Grave", Text(Hud(grave), "nametext"));
            Assert.Equal("01:02:05 until it fades", Text(Hud(grave), "timetext"));

            TaskManager.Instance.SetTask(2, 7, ETaskState.Acceptable);
            WorshipManager.Instance.SetInfo(new PWorshipGuild { campId = 3, guildName = "Lions", ownerInfo = new PWorshipOwner { playerName = "Bob" }
                , signature = "Hail", serverName = "S1", imageId = 1700001 });
            // After the actors move and one frame runs, each HUD's root widget, named here per
            // actor, is expected to sit exactly at the screen point above its actor's head.
            Dictionary<Actor, string> roots = new Dictionary<Actor, string> { { item, "playerhudtext" }, { npc, "npchud" }, { monster, "monstertargethud" }
                , { stone, "daily_worship_view" }, { totem, "common_collect_hud" }, { grave, "tombstone" } };
            foreach (Actor a in roots.Keys)
            {
                a.Pos += new Vector3(0.5f, 0, 0.5f);
            }
            Frames(1);

            Assert.Equal("1500010@2", SpriteName(Hud(npc), "npcstate"));
            Assert.Equal(new[] { "Lions", "Bob", "Hail", "S1", "1700001" }, new[] { Text(Hud(stone), "guild_name_txt"), Text(Hud(stone), "player_name_txt")
                , Text(Hud(stone), "guild_desc_txt"), Text(Hud(stone), "server_txt"), SpriteName(Hud(stone), "honor_img") });
            foreach (KeyValuePair<Actor, string> pair in roots)
            {
                Vector3 head = CamManager.Instance.MainCam.WorldToScreenPoint(pair.Key.Pos + new Vector3(0, pair.Key.ActData.Height, 0));
                Vector3 at = View(Hud(pair.Key), pair.Value).transform.position;
                Assert.Equal(head.x, at.x, 3);
                Assert.Equal(head.y, at.y, 3);
            }
        }

        /// <summary>
        /// A released instance returns to the pool for its layout name only once, however often it
        /// is released. The next default request for npchud reuses it and shows its root again, but
        /// a request with the flag false, a request for another layout, and a second default
        /// request all get new instances. An unknown layout gives null. The callback runs before
        /// RequestRes returns, since loaded[0] is read right after.
        /// </summary>
        [Fact]
        public void AReleasedInstanceIsHandedOutAgainForItsNameAndFlagAndNeverTwice()
        {
            World.ResetSingletons(typeof(UICompInstanceManager));
            List<UICompInstance> loaded = new List<UICompInstance>();
            UICompLoadedCallback cb = (name, uic) => loaded.Add(uic);
            UICompInstanceManager pool = UICompInstanceManager.Instance;
            UICompInstance first = pool.RequestRes("npchud", cb);
            Assert.Same(first, loaded[0]);
            Assert.NotNull(first.GetImageViewByID("npcstate"));

            pool.ReleaseRes(first);
            pool.ReleaseRes(first);
            Assert.False(View(first, "npchud").activeSelf);
            Assert.NotSame(first, pool.RequestRes("npchud", cb, false));
            Assert.NotSame(first, pool.RequestRes("tombstone", cb));
            Assert.Same(first, pool.RequestRes("npchud", cb));
            Assert.True(View(first, "npchud").activeSelf);
            Assert.NotSame(first, pool.RequestRes("npchud", cb));
            Assert.Null(pool.RequestRes("no_such_layout", cb));
        }

        /// <summary>
        /// Requests cached before loading are answered once the atlas has loaded and a few engine
        /// loop steps have run, and a missing name is answered with null. A sprite named 1500010@2
        /// is kept under its short name 1500010 and cannot be fetched by the full name.
        /// IsThisOneByFullName is expected to accept only this atlas's name followed by a slash and
        /// a sprite.
        /// </summary>
        [Fact]
        public void AtlasKeepsOneSpritePerShortNameAndAnswersTheCachedRequestsOnce()
        {
            AtlasElement atlas = new AtlasElement("common");
            List<string> answers = new List<string>();
            atlas.CacheRequest("1500010", sp => answers.Add(sp == null ? "none" : sp.name));
            atlas.CacheRequest("missing", sp => answers.Add(sp == null ? "none" : sp.name));
            atlas.StartLoadRes();
            TestDirs.Step(() => atlas.IsLoaded);
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.Step();
            }

            Assert.Equal(new[] { "1500010@2", "none" }, answers);
            Assert.Equal(9, atlas.spriteIndex);
            Assert.Equal("1500010@2", atlas.GetSpriteElement("1500010").sprite.name);
            Assert.Null(atlas.GetSpriteElement("1500010@2"));
            Assert.True(atlas.IsThisOneByFullName("common/1500011"));
            Assert.False(atlas.IsThisOneByFullName("common"));
            Assert.False(atlas.IsThisOneByFullName("other/1500011"));
        }

        /// <summary>
        /// The first FULL_SCREEN_UI_OPEN is expected to force exactly one generation-2 collection,
        /// and a repeated open none, so the counts bracket each post. While the UI is open, HUDs
        /// (including one made meanwhile) and the player's HUD root are hidden, the main camera is
        /// off and BlackImgManager checks; closing reverses all of it. With the AI button on, the
        /// player ends in BattleState after closing. After Destroy, the watcher ignores both
        /// notices.
        /// </summary>
        [Fact]
        public void FullScreenUIHidesTheHudAndCameraOnceAndCloseReversesIt()
        {
            Reset();
            FullScreenUIWatcher watcher = new FullScreenUIWatcher();
            watcher.Init();
            Actor npc = World.Add(new NPCData { NickName = "Elder" }, 1, 0);
            ((PlayerAIAgent)World.Player.aiAgent).IsAIButtonActive = true;
            Frames(1);
            NotificationManager notices = NotificationManager.Instance;

            int gcs = GC.CollectionCount(2);
            notices.PostCommand(NoticeCommand.FULL_SCREEN_UI_OPEN);
            Assert.Equal(gcs + 1, GC.CollectionCount(2));
            notices.PostCommand(NoticeCommand.FULL_SCREEN_UI_OPEN);
            Assert.Equal(gcs + 1, GC.CollectionCount(2));
            Assert.True(watcher.IsFullScreenUIOpen());
            Assert.False(View(Hud(npc), "npchud").activeSelf);
            Assert.False(((GameObject)typeof(UICompInstance).GetField("go", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hud(World.Player))).activeSelf);
            Assert.False(CamManager.Instance.MainCam.enabled);
            Assert.True(BlackImgManager.Instance.IsChecking);
            // a HUD made behind the full-screen UI stays hidden
            Actor wolf = World.Monster(0, 2);
            Frames(1);
            Assert.False(View(Hud(wolf), "monstertargethud").activeSelf);

            notices.PostCommand(NoticeCommand.FULL_SCREEN_UI_ClOSE);
            Assert.False(watcher.IsFullScreenUIOpen());
            Assert.True(View(Hud(npc), "npchud").activeSelf);
            Assert.True(View(Hud(wolf), "monstertargethud").activeSelf);
            Assert.True(CamManager.Instance.MainCam.enabled);
            Assert.False(BlackImgManager.Instance.IsChecking);
            Assert.Equal(ECharactorStateECont.BattleState, World.Player.ActStateControl.currentState);

            notices.PostCommand(NoticeCommand.CHAT_VIEW_OPEN);
            Assert.True(watcher.IsChatViewOpen());
            notices.PostCommand(NoticeCommand.CHAT_VIEW_CLOSE);
            Assert.False(watcher.IsChatViewOpen());

            watcher.Destroy();
            notices.PostCommand(NoticeCommand.FULL_SCREEN_UI_OPEN);
            notices.PostCommand(NoticeCommand.CHAT_VIEW_OPEN);
            Assert.False(watcher.IsFullScreenUIOpen());
            Assert.False(watcher.IsChatViewOpen());
            Assert.True(CamManager.Instance.MainCam.enabled);
        }

        /// <summary>
        /// Reset makes server 1 local, so serverId 2 counts as another server. During an invasion
        /// even a same-server actor is tagged [Local].
        /// </summary>
        [Theory]
        [InlineData(0, false, 1, "")]// own server, no invasion: no server line
        [InlineData(0, false, 2, "<color='#2a94f7'>[Other server]S</color>")]
        [InlineData(0, true, 1, "<color='#2a94f7'>[Local]S</color>")]
        [InlineData(1, false, 2, "S")]// cross-server scene: no tag
        public void ServerLineFollowsCrossServerAndInvasion(int serverType, bool invade, int serverId, string expected)
        {
            Reset();
            CrossManager.Instance.serverType = serverType;
            CrossManager.Instance.invadeState = invade;
            Actor other = World.Add(new OnLinePlayerData { NickName = "Bob", serverId = serverId, serverName = "S" }, 2, 0);
            Frames(1);
            Assert.Equal(expected, Text(Hud(other), "txt_server_name"));
        }

        /// <summary>
        /// Expected name line: white by default, green for the own player, and #FF4141 for a red
        /// name. A title adds the title markup, and levels 100 and 110 add peak_1 and peak_2, while
        /// levels 1 and 99 add none. Honour icons are expected for IDs 1 and 2 but not for 3.
        /// </summary>
        [Theory]
        [InlineData(false, 0, null, 1, 1, "<color=#FFFFFFFF>Bob</color>", true)]
        [InlineData(true, 0, null, 99, 3, "<color=#49FF70FF>Bob</color>", false)]// title without icon
        [InlineData(true, 1, "Ace", 100, 2, "<color=#FF4141>[012#01#Ace#s]Bob[015#01#peak_1#s]</color>", true)]
        public void NameLineColourTitleAndPeakMarkupAndHonourIcon(bool own, int redName, string title, int level, int honorID, string expected, bool honourShown)
        {
            Reset();
            Actor bob = World.Add(new OnLinePlayerData { NickName = "Bob", showRedname = redName, titleName = title, Level = level, honorID = honorID }, 2, 0);
            if (own)
            {
                ActorManager.Instance.SetPlayer(bob);
            }
            Frames(1);
            Assert.Equal(expected, Text(Hud(bob), "playerhudtext"));
            Assert.Equal(honourShown, View(Hud(bob), "img_honor").activeSelf);
        }

        /// <summary>
        /// Among NPC 7's tasks, Acceptable wins over Processing and Processing over Finished,
        /// giving 1500010@2 and 1500012; Finished alone gives 1500011, as the test above shows.
        /// With no task the icon is hidden. The acceptable task of NPC 8 must not count. Task IDs
        /// start at 1 because of the pre-increment.
        /// </summary>
        [Theory]
        [InlineData("Finished Processing", "1500012")]
        [InlineData("Processing Acceptable Finished", "1500010@2")]
        [InlineData("", null)]
        public void NpcIconPrefersAcceptableThenProcessingThenFinished(string states, string expected)
        {
            Reset();
            int taskID = 0;
            foreach (string state in states.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                TaskManager.Instance.SetTask(++taskID, 7, Enum.Parse<ETaskState>(state));
            }
            TaskManager.Instance.SetTask(++taskID, 8, ETaskState.Acceptable);// another NPC's task
            Actor npc = World.Add(new NPCData { NickName = "Elder", npcID = 7 }, 1, 0);
            Frames(1);
            // No sprite arrives when none is expected, so in that case the wait ends at once.
            TestDirs.Step(() => expected == null || SpriteName(Hud(npc), "npcstate") != null);
            Assert.Equal(expected != null, View(Hud(npc), "npcstate").activeSelf);
            if (expected != null)
            {
                Assert.Equal(expected, SpriteName(Hud(npc), "npcstate"));
            }
        }

        /// <summary>
        /// A refresh time already in the past shows 00:00:00. The totem text is expected to update
        /// on the SetRefreshTime notice alone, before any frame runs. Once the actor is destroyed,
        /// the next frame drops its HUD, hides the instance and returns it to the pool, so the next
        /// request for that layout gets the same instance.
        /// </summary>
        [Fact]
        public void HudOfAGoneActorIsReleasedAndTotemTextFollowsRefreshNotices()
        {
            Reset();
            Actor totem = World.Add(new CollectionData { NickName = "Totem", totemId = 2, collectBossId = 9 }, 2, 2);
            Actor none = World.Add(new ActorData { NickName = "Nobody" }, 1, 1);
            BossManager.Instance.SetRefreshTime(9, TimeManager.Instance.NowTime - 5000);
            Frames(1);
            UICompInstance ui = Hud(totem);
            Assert.Null(Hud(none));
            Assert.Equal("Nobody holds it", Text(ui, "state_txt"));
            Assert.Equal("Boss refreshes in 00:00:00", Text(ui, "time_txt"));

            ((CollectionData)totem.ActData).totemOccupantNum = 1;
            BossManager.Instance.SetRefreshTime(9, TimeManager.Instance.NowTime + 60000);
            Assert.Equal("Held by 1/3", Text(ui, "state_txt"));

            totem.IsDestroy = true;
            Frames(1);
            Assert.Null(Hud(totem));
            Assert.False(View(ui, "common_collect_hud").activeSelf);
            Assert.Same(ui, UICompInstanceManager.Instance.RequestRes("common_collect_hud", (name, uic) => { }));
        }
    }
}
