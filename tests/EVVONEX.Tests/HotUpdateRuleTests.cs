/*
 * Checks the hot-update rules in isolation: how the second line of the server's version file sets
 * encryption and load policy, how the file list splits into downloads and deletions, how a failed
 * download is reported and retried, and how the loading view shows and closes its tips. Private
 * dealer methods and fields are reached through reflection by the two helpers. The static state
 * these tests touch is set before each call: the policy and version key for the second-line rule,
 * and a fresh persistent directory for the download test. The two tip tests build the view through
 * NewView so the tip texts are loaded first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EVVONEX.Core;
using Priveza;
using Server;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    /// <summary>
    /// The rules the hot update rests on.
    /// </summary>
    public class HotUpdateRuleTests
    {
        /// <summary>
        /// Looks up only non-public instance methods by name on the target's runtime type, so a
        /// public method name would not be found here.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Reads a private Queue&lt;FileInfoData&gt; field by name and renders each entry as "path
        /// md5" in queue order, so a test can compare it against the file lines it fed in.
        /// </summary>
        private static string[] Entries(PhpReqResDealer dealer, string queue)
        {
            Queue<FileInfoData> q = (Queue<FileInfoData>)typeof(PhpReqResDealer).GetField(queue, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dealer);
            return Array.ConvertAll(q.ToArray(), d => d.RelatePath + " " + d.MD5);
        }

        [Theory]
        [InlineData("10000000", PolicyType.OnlineTemp, true, AES.EncodeCodeType.LuaExcel, PolicyType.FileAndTemp, null)]
        [InlineData("10000101", PolicyType.FileAndTemp, true, AES.EncodeCodeType.AllRes, PolicyType.OnlineTemp, null)]
        [InlineData("10000202", PolicyType.OnlineTemp, false, AES.EncodeCodeType.None, PolicyType.OnlineTemp, null)]
        [InlineData("100099010077", PolicyType.FileAndTemp, false, AES.EncodeCodeType.None, PolicyType.OnlineTemp, "77")]
        public void SecondLineSetsEncryptionAndPolicy(string line, PolicyType before, bool needAes, AES.EncodeCodeType code, PolicyType after, string key)
        {
            // The policy and version key are static, so each row sets them first; otherwise a row
            // would see the values left by the row before it.
            LoadResPolicy.SetPolicy(before);
            AES.NewVersionKey = null;

            Call(new PhpReqResDealer(null, null, null), "AnalyseSecondLine", line);

            // Every row, with or without AES, expects MD5 checking to be switched on.
            Assert.True(Md5.NeedMD5);
            Assert.Equal(needAes, AES.NeedAES);
            Assert.Equal(code, AES.EncodeCode);
            // The policy is read from its private static field, so the assertion sees exactly what
            // AnalyseSecondLine stored. For example, "10000000" with OnlineTemp before is expected
            // to give AES with LuaExcel and FileAndTemp after.
            Assert.Equal(after, typeof(LoadResPolicy).GetField("policy", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            Assert.Equal(key, AES.NewVersionKey);
        }

        [Fact]
        public void LinesBeforeTheDashAreDownloadedAndAfterItDeleted()
        {
            PhpReqResDealer dealer = new PhpReqResDealer(null, null, null);

            // Splitting on '\n' alone leaves a trailing '\r' on each line and an empty last
            // element. The first two lines are not entries, and the expected entries have no '\r',
            // so the method has to trim and skip them.
            Call(dealer, "LinesToAddOrDelete", (object)"1.0.1\r\n10000200\r\na.ab 1f\r\nc.ab 3c\r\n-\r\nb.ab 2e\r\n".Split('\n'));

            Assert.Equal(new string[] { "a.ab 1f", "c.ab 3c" }, Entries(dealer, "hotToAddQueue"));
            Assert.Equal(new string[] { "b.ab 2e" }, Entries(dealer, "hotToDelQueue"));
        }

        [Fact]
        public void FailedDownloadIsReportedAndLoadedAgainOnOnFailLoad()
        {
            TestDirs.NewPersistent();
            // No server listens on this URL yet, so the first download is bound to fail.
            string url = StartTests.FreeUrl();
            PathManager.DKMPHPAdress = new Uri(new Uri(url), "/res/").ToString();
            byte[] bytes = File.ReadAllBytes(Path.Combine(StartTests.ContentDir, "hot", "ui", "login.ab"));
            Queue<FileInfoData> queue = new Queue<FileInfoData>();
            queue.Enqueue(new FileInfoData("ui/login.ab", Md5.GetMd5(bytes), EResType.Hot));
            ResFromServerDealer dealer = new ResFromServerDealer();
            List<FileInfoData> failed = new List<FileInfoData>();
            bool finished = false;
            dealer.StartLoadRes(queue, () => finished = true, failed.Add);

            // A negative Update result ends the wait as well, so a broken dealer cannot loop
            // forever.
            TestDirs.Step(() => dealer.Update() < 0 || failed.Count > 0);
            Assert.Single(failed);
            Assert.Equal(1, failed[0].FailtureTime);
            // After the only file has failed, progress is expected to read 0.
            Assert.Equal(0f, dealer.Update());

            // The file is served from the same URL only now, so the retry started by OnFailLoad is
            // the one that succeeds.
            VersionService.Start(url, StartTests.ContentDir);
            try
            {
                dealer.OnFailLoad();
                TestDirs.Step(() => dealer.Update() < 0 || finished);
            }
            finally
            {
                VersionService.Stop();
            }
            Assert.True(finished);
            Assert.Equal(1f, dealer.Update());
            // The downloaded bytes have to land under TempInfoPath at the entry's relative path,
            // byte for byte.
            Assert.Equal(bytes, File.ReadAllBytes(PathManager.TempInfoPath + "ui/login.ab"));
        }

        /// <summary>
        /// The second value names a static GameTips method whose text must be drawn; null means no
        /// tip window is expected, so the title must be absent.
        /// </summary>
        [Theory]
        [InlineData(LoadingView.ELoadTipType.LoadHotInfoFail, "ResHotFail")]
        [InlineData(LoadingView.ELoadTipType.PhpFile, "PhpFile")]
        [InlineData(LoadingView.ELoadTipType.ForcePhpFile, "PhpFile")]
        [InlineData(LoadingView.ELoadTipType.ForceReaTip, "ForceResTip")]
        [InlineData(LoadingView.ELoadTipType.Memery, "Memery")]
        [InlineData(LoadingView.ELoadTipType.DealRes, "NoNetwork")]
        [InlineData(LoadingView.ELoadTipType.VerifyRes, null)]
        [InlineData(LoadingView.ELoadTipType.NewVersion, null)]
        public void ShowTipShowsTheTextOfItsType(LoadingView.ELoadTipType tipType, string tipGetter)
        {
            LoadingView view = NewView();

            view.ShowTip(tipType);
            EngineLoop.Step();
            // The view is destroyed only after the frame has been stepped, so GUI.FrameLabels
            // still holds what that frame drew.
            UnityEngine.Object.Destroy(view.gameObject);

            if (tipGetter == null)
            {
                Assert.DoesNotContain(GameTips.Tip_Title(), GUI.FrameLabels);
            }
            else
            {
                Assert.Contains(GameTips.Tip_Title(), GUI.FrameLabels);
                // The getter is called by its name, so a row naming a method GameTips lacks fails
                // with a null reference rather than a false assertion.
                Assert.Contains((string)typeof(GameTips).GetMethod(tipGetter).Invoke(null, null), GUI.FrameLabels);
            }
        }

        [Fact]
        public void ConfirmRunsItsCallbackOnceAndATipWithoutOneStays()
        {
            LoadingView view = NewView();
            int calls = 0;

            view.ShowTip(LoadingView.ELoadTipType.PhpFile, () => ++calls);
            ClickConfirm();
            // The second click finds the tip already closed, so the count stays at 1.
            ClickConfirm();
            Assert.Equal(1, calls);
            Assert.DoesNotContain(GameTips.Tip_Title(), GUI.FrameLabels);

            // Without a callback, confirm leaves the tip open and its title is still drawn.
            view.ShowTip(LoadingView.ELoadTipType.PhpFile);
            ClickConfirm();
            UnityEngine.Object.Destroy(view.gameObject);
            Assert.Contains(GameTips.Tip_Title(), GUI.FrameLabels);
        }

        private static LoadingView NewView()
        {
            // Tip texts have to be loaded before the view is built, because ShowTip reads them
            // through GameTips.
            GameTips.Instance.Init();
            LoadingView view = new GameObject("LoadingView").AddComponent<LoadingView>();
            view.Init();
            return view;
        }

        private static void ClickConfirm()
        {
            GUI.QueueClick(660, 528);   // the confirm button, at 1280x720
            EngineLoop.Step();
        }
    }
}
