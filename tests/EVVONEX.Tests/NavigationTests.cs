/*
 * Runs navigation, teleport and story playback through the game's real main loop against an
 * in-process game server. Each test gets a fresh world, server, connection and GameMain from the
 * constructor, and Dispose takes them down again. Console output is captured so the tests can find
 * the logged protocol requests, such as TransferSceneReq, TeleportReq and DupFinishNodeReq, by
 * text. Navigation callbacks all go through Done, which collects their results in call order for
 * the assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVVONEX.Core;
using EVVONEX.Net;
using EVVONEX.Scene;
using Server;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    /// <summary>
    /// Navigation, teleport and stories, run by the game's main loop against the game server
    /// stand-in in-process.
    /// </summary>
    public class NavigationTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put the console back after the test has captured it.
        /// </summary>
        private TextWriter consoleOut = Console.Out;
        private StringWriter output = new StringWriter();
        private GameObject gameMain;
        /// <summary>
        /// Every navigation or teleport callback appends its outcome here in call order.
        /// </summary>
        private List<bool> results = new List<bool>();
        /// <summary>
        /// The offset from the player where the following camera is expected to sit once no story
        /// holds it.
        /// </summary>
        private Vector3 followOffset = new Vector3(0, 10, -10);

        public NavigationTests()
        {
            // The synchronized wrapper serializes writes, so log lines from the server and the
            // client cannot interleave inside the StringWriter.
            Console.SetOut(TextWriter.Synchronized(output));
            World.Reset();
            int port = new Uri(StartTests.FreeUrl()).Port;
            // The server listens before the client connects, because the connect call targets this
            // port.
            GameServer.Start(port);
            NetworkManager.Instance.Connect(GameSetting.Get("server_host"), port, true);
            gameMain = new GameObject("GameMain");
            gameMain.AddComponent<GameMain>();
            EngineLoop.Step();
            // Tests start only once the level runs, so every test begins in map 1001 with the
            // player placed.
            TestDirs.Step(() => LevelManager.Instance.IsRunning);
        }

        public void Dispose()
        {
            StoryManager.Instance.StopStory();
            // Reconnecting is turned off before the disconnect, so the client does not try to
            // reach the server that is about to stop.
            NetworkManager.Instance.SetNeedReconnectState(false);
            NetworkManager.Instance.Disconnect();
            UnityEngine.Object.Destroy(gameMain);
            GameServer.Stop();
            Console.SetOut(consoleOut);
        }

        private void Done(bool result)
        {
            results.Add(result);
        }

        private static JumpPointManager Jump
        {
            get { return JumpPointManager.Instance; }
        }

        private int Count(string text)
        {
            // Counts how often the text appears in the captured output: n matches split the output
            // into n + 1 pieces, so "a X b X" split on "X" gives 3 pieces and a count of 2.
            return output.ToString().Split(text).Length - 1;
        }

        [Fact]
        public void WalkToAPointInTheMapCallsBackOnArrival()
        {
            // The test expects a target at the origin to start no walk and, as the final two
            // results show, to make no callback.
            Jump.AddNavigationPos(Vector3.zero, Done);
            Assert.False(Jump.IsJumping);

            // The first arrival's callback starts the walk to the next point.
            Vector3 point = new Vector3(6, 0, 8);
            Vector3 next = new Vector3(-6, 0, 8);
            Jump.AddNavigationPos(point, ok =>
            {
                Done(ok && Vector3.Distance(World.Player.Pos, point) < 1);
                // The next walk is started from inside the callback. Results reach two only when
                // this second walk calls back, which is why the player must then be at the second
                // point.
                Jump.AddNavigationPos(next, Done);
            });
            bool walked = false;
            TestDirs.Step(() =>
            {
                // Sampled every frame, because the move state lasts only while walking and is over
                // by the time the loop ends.
                walked |= World.Player.ActStateControl.currentState == CusProtobuf.ECharactorStateECont.MoveState;
                return results.Count > 1;
            });
            Assert.Equal(new[] { true, true }, results);
            Assert.True(walked);
            Assert.True(Vector3.Distance(World.Player.Pos, next) < 1);
            Assert.False(Jump.IsJumping);
        }

        /// <summary>
        /// The player is moved to a distance before the point along its path: 0.9 m before counts
        /// as arrived, 1.5 m before does not, and 1.5 m past does.
        /// </summary>
        [Theory]
        [InlineData(0.9f, true)]
        [InlineData(1.5f, false)]
        [InlineData(-1.5f, true)]
        public void PointIsReachedWithinOneMeterOrTwoOncePassed(float beforePoint, bool reached)
        {
            Vector3 point = new Vector3(0, 0, 8);
            Jump.AddNavigationPos(point, Done);
            // The player is moved by hand only once it is walking, so the check runs against an
            // active navigation.
            TestDirs.Step(() => World.Player.ActStateControl.currentState == CusProtobuf.ECharactorStateECont.MoveState);

            World.Player.Pos = point - Vector3.forward * beforePoint;
            // One frame is enough: either the arrival check fires in it or it does not.
            EngineLoop.Step();
            Assert.Equal(reached, results.Count == 1);
        }

        [Fact]
        public void TaskWalksToANodeTransfersToTheNextMapAndWalksOn()
        {
            // Expected to walk in 1001, transfer exactly once to 1002, then walk on and end near
            // (-8, 0, 6) with a single true result.
            Jump.AddNavigationTask(new int[] { 1001, 100101, 1002, 100203 }, Done);
            TestDirs.Step(() => results.Count > 0);

            Assert.Equal(new[] { true }, results);
            Assert.Equal(1, Count("TransferSceneReq (1001)"));
            // The regex matches the server's log line for the request, so it checks the arguments
            // sent and not just the request name.
            Assert.Matches(@"TransferSceneReq \(1001\) index \d+: sceneId=1002 serverId=0", output.ToString());
            Assert.Equal(1002, LevelManager.Instance.CurrentDupID);
            Assert.True(Vector3.Distance(World.Player.Pos, new Vector3(-8, 0, 6)) < 1);
        }

        [Fact]
        public void MapChangeDrawsTheLoadingImageThenRunsTheMapWithTheOldTargetsCleared()
        {
            // A target is locked first, so the test can show that the map change clears it.
            BattleTargetManager.Instance.HandSelectLockedTarget(World.Monster(3, 3));
            Vector3 point = new Vector3(-8, 0, 6);
            Jump.AddNavigationPos(1002, point, Done);
            bool drawnWhileLoading = false;
            TestDirs.Step(() =>
            {
                // The loading image has to be seen in a frame where the level is not running,
                // which proves it was drawn during the load and not afterwards.
                drawnWhileLoading |= !LevelManager.Instance.IsRunning && GUI.FrameTextures.Exists(t => t.name.StartsWith("loading_"));
                return results.Count > 0;
            });

            Assert.Equal(new[] { true }, results);
            Assert.True(drawnWhileLoading);
            // The loading object has to be gone once the new map runs.
            Assert.Null(GameObject.Find("LoadingBetweenScene"));
            Assert.Null(BattleTargetManager.Instance.LockedTarget);
            Assert.True(Vector3.Distance(World.Player.Pos, point) < 1);
        }

        [Fact]
        public void NpcNodeIsApproachedToBothRadiiAndTheNpcSelected()
        {
            // With the NPC's radius at 0.8, the expected stop distance of about 1.3 m is roughly
            // 0.5 m beyond that radius.
            Actor npc = World.Add(new NPCData { npcID = 3001, Radius = 0.8f }, 10, 10);
            List<object> clicked = new List<object>();
            // Low priority, so this listener only records what the game's own ClickNpc handling
            // receives.
            NotificationManager.Instance.AddListener(ENotificationInfo.ClickNpc, (id, content) => clicked.Add(content), EListenerPriority.Low);

            Jump.AddNavigationTask(new int[] { 1001, 100102 }, Done);
            TestDirs.Step(() => results.Count > 0);

            Assert.Equal(new[] { true }, results);
            // The callback may come before the player has stopped, so the distance is read only
            // after the move state ends.
            TestDirs.Step(() => World.Player.ActStateControl.currentState != CusProtobuf.ECharactorStateECont.MoveState);
            Assert.InRange(Vector3.Distance(World.Player.Pos, npc.Pos), 1.29f, 1.31f);
            // The NPC is expected to be selected exactly once, with its ActData as the payload.
            Assert.Equal(new object[] { npc.ActData }, clicked);
        }

        // A map the client cannot ask for fails the task; one the server refuses cancels it.
        [Theory]
        [InlineData(new int[] { 1001 }, false, false, null)]
        [InlineData(new int[] { 9999, 1 }, false, true, null)]
        [InlineData(new int[] { 2001, 1 }, false, true, "This map is closed")]
        [InlineData(new int[] { 3001, 1 }, true, false, null)]
        public void TaskIntoAnotherMapIsRefusedOrAsked(int[] ids, bool asked, bool failed, string warning)
        {
            Jump.AddNavigationTask(ids, Done);
            int frames = 0;
            // Waits more than 50 frames, so a late callback or server answer has time to show up
            // before the checks.
            TestDirs.Step(() => ++frames > 50 && !Jump.IsJumping);

            Assert.Equal(asked, Count("TransferSceneReq") == 1);
            Assert.False(Jump.IsJumping);
            Assert.Equal(failed ? new[] { false } : new bool[0], results);
            Assert.Equal(1001, LevelManager.Instance.CurrentDupID);
            // Contains(null) is false, so rows without a warning check that nothing was drawn for
            // it.
            Assert.Equal(warning != null, GUI.FrameLabels.Contains(warning));
        }

        [Theory]
        [InlineData(NoticeCommand.LOGIN_SUCCEED)]
        [InlineData(NoticeCommand.TRANSFER_SCENE_FAIL)]
        public void LoginOrFailedTransferCancelsTheTask(string command)
        {
            Jump.AddNavigationTask(new int[] { 1001, 100101 }, Done);
            NotificationManager.Instance.PostCommand(command);
            // Checked with no frame stepped, so the notification has to cancel the task within the
            // PostCommand call.
            Assert.False(Jump.IsJumping);
        }

        [Fact]
        public void TeleportLandsOnTheNodeTheServerAnswers()
        {
            // A node the table lacks gets no answer, so only the second request calls back.
            Jump.SendTeleportTask(1001, 999999, Done);
            // A dupId of 0 is still logged as dupId=1001, so the current map stands in for 0.
            Jump.SendTeleportTask(0, 100102, Done);
            Assert.True(Jump.HasNavMission());
            TestDirs.Step(() => results.Count > 0);

            Assert.Equal(new[] { true }, results);
            Assert.Matches(@"TeleportReq \(1003\) index \d+: dupId=1001 pointId=999999", output.ToString());
            Assert.Matches(@"TeleportReq \(1003\) index \d+: dupId=1001 pointId=100102", output.ToString());
            // An exact comparison: the player is placed on the answered node's position, not
            // walked there.
            Assert.Equal(new Vector3(10, 0, 10), World.Player.Pos);
            // The nav mission is cleared once the teleport has finished.
            Assert.False(Jump.HasNavMission());
        }

        [Theory]
        [InlineData(2.9f, 0, true)]
        [InlineData(3.1f, 0, false)]
        [InlineData(0f, 490, true)]
        [InlineData(0f, 510, false)]
        public void TeleportNeedsALandingUnderThreeMetersInUnderTenSeconds(float offset, int frames, bool success)
        {
            // With no connection the teleport gets no server answer, so only the landings reported
            // below decide the result.
            NetworkManager.Instance.Disconnect();
            Jump.SendTeleportTask(1001, 100101, Done);
            // 490 frames fall inside the time limit and 510 past it.
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
            }
            // The offset is the distance under test: 2.9 m lands and 3.1 m fails.
            Jump.OnFinishTeleportActor(new Vector3(12, 5, offset));
            // A second landing report must not add a result, because each row expects exactly one.
            Jump.OnFinishTeleportActor(Vector3.zero);
            Assert.Equal(new[] { success }, results);
        }

        [Theory]
        [InlineData(100101, 2.5f, true)]
        [InlineData(100101, 1.5f, false)]
        [InlineData(0, 0f, false)]
        public void NodeIsNearbyWithinTheConstantTableDistance(int nodeID, float x, bool nearby)
        {
            // Only x varies between the rows: 2.5 is expected nearby and 1.5 not, and node 0 is
            // never nearby.
            World.Player.Pos = new Vector3(x, 7, 0);
            Assert.Equal(nearby, Jump.IsNearby(nodeID));
        }

        [Fact]
        public void AiPositionWinsClickPositionNeedsNoTargetAndBothAreCleared()
        {
            Vector3 ai = new Vector3(1, 0, 1);
            Vector3 click = new Vector3(2, 0, 2);
            Jump.TargetPosInDup = click;
            // With no target locked, the clicked position is what to do next.
            Assert.Equal(click, Jump.GetToDoPos());
            BattleTargetManager.Instance.HandSelectLockedTarget(World.Monster(3, 3));
            // A locked target hides the clicked position, so the result is zero.
            Assert.Equal(Vector3.zero, Jump.GetToDoPos());
            Jump.CacheAINavPos = ai;
            // The cached AI position wins even with a target locked.
            Assert.Equal(ai, Jump.GetToDoPos());

            // Resetting with the AI position clears only the AI cache and leaves the click
            // position as it was.
            Jump.ResetTargetPos(ai);
            Assert.Equal(Vector3.zero, Jump.CacheAINavPos);
            Assert.Equal(click, Jump.TargetPosInDup);
            Jump.CacheAINavPos = ai;
            // Entering another map clears both positions.
            LevelManager.Instance.EnterDup(1002);
            Assert.Equal(Vector3.zero, Jump.CacheAINavPos);
            Assert.Equal(Vector3.zero, Jump.TargetPosInDup);
        }

        private static bool CameraOn(Vector3 pos)
        {
            // A tolerance of 0.001 so a camera the story has placed counts as on its node despite
            // float rounding.
            return Vector3.Distance(CamManager.Instance.MainCam.transform.position, pos) < 0.001f;
        }

        [Fact]
        public void StoryPlaysOncePastItsTimestampReportsItsNodeAndIsReleased()
        {
            int storyStates = 0;
            NotificationManager.Instance.AddListener(ENotificationInfo.BossStoryState, (id, content) => storyStates++, EListenerPriority.Low);
            // The story is expected to start part-way through: the animator reads about 0.5 of its
            // normalized time in its first frame, and about 45 to 55 more frames play before it
            // ends.
            StoryManager.Instance.PlayStory("1", 100101, 1, 0, null);
            GameObject story = null;
            TestDirs.Step(() => (story = GameObject.Find("story_1")) != null);

            UnityEngine.Object asset = Resources.Load(PathManager.StoryPath("1"));
            Assert.True(StoryManager.Instance.IsPlaying());
            Assert.Equal(0.5f, story.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 0.02f);
            // While the story runs, the camera is set to a fixed position.
            Assert.True(OCTreeManager.Instance.IsCamPosState);
            // One more frame is needed before the camera has moved onto the story's camnode.
            EngineLoop.Step();
            Assert.True(CameraOn(story.transform.Find("camnode").position));
            Assert.Equal(45f, CamManager.Instance.MainCam.fieldOfView);

            int frames = 0;
            TestDirs.Step(() =>
            {
                frames++;
                return !StoryManager.Instance.IsPlaying();
            });
            Assert.InRange(frames, 45, 55);
            // The DupFinishNodeReq goes to the server after the story ends, so the test waits for
            // it in the log.
            TestDirs.Step(() => Count("DupFinishNodeReq") > 0);
            Assert.Null(GameObject.Find("story_1"));
            Assert.Matches(@"DupFinishNodeReq \(1005\) index \d+: nodeId=100101", output.ToString());
            // The boss story state is posted exactly once per story.
            Assert.Equal(1, storyStates);
            Assert.False(OCTreeManager.Instance.IsCamPosState);
            Assert.True(CameraOn(World.Player.Pos + followOffset));
            Assert.Equal(60f, CamManager.Instance.MainCam.fieldOfView);
            // A fresh Resources.Load returning a different object shows the story's asset was
            // unloaded.
            Assert.NotSame(asset, Resources.Load(PathManager.StoryPath("1")));
        }

        /// <summary>
        /// The player's ID is 7. Outside battle the story always takes the camera; in battle it
        /// takes it only when the player is one of the two story players.
        /// </summary>
        [Theory]
        [InlineData(false, 0, 0, true)]
        [InlineData(true, 7, 0, true)]
        [InlineData(true, 1, 2, false)]
        public void StoryCameraIsTakenOutsideBattleOrByTheStoryPlayers(bool inBattle, long id1, long id2, bool storyCam)
        {
            World.Player.ActData.PlayerID = 7;
            StoryActorInfoData info = inBattle ? new StoryActorInfoData { playerId1 = id1, playerId2 = id2 } : null;
            StoryManager.Instance.PlayStory("1", 0, 0, 0, info);
            GameObject story = null;
            TestDirs.Step(() => (story = GameObject.Find("story_1")) != null);
            EngineLoop.Step();
            StoryCamNode node = story.transform.Find("camnode").gameObject.GetComponent<StoryCamNode>();

            Assert.Equal(storyCam, CameraOn(node.transform.position));
            Assert.Equal(!storyCam, CameraOn(World.Player.Pos + followOffset));
            // Disabling the node always puts the follow camera and a 60° field of view back,
            // whatever the row.
            new StoryCamDealer().DealCamEnable(node, false);
            Assert.True(CameraOn(World.Player.Pos + followOffset));
            Assert.Equal(60f, CamManager.Instance.MainCam.fieldOfView);
            new StoryCamDealer().DealCamEnable(node, true);
            Assert.Equal(storyCam, CameraOn(node.transform.position));

            // Stopping the story restores the follow camera and keeps the MainCamera object alive.
            StoryManager.Instance.StopStory();
            Assert.True(CameraOn(World.Player.Pos + followOffset));
            Assert.Equal(60f, CamManager.Instance.MainCam.fieldOfView);
            Assert.NotNull(GameObject.Find("MainCamera"));
        }
    }
}
