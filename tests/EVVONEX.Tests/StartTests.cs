/*
 * Runs the client's start-up in process: a MainUpdate object is stepped until the log shows "Ready
 * to enter the game", with CustomDebug's log hooks sent into a list and each frame's GUI labels
 * collected. VersionService serves the content directory under the build output, and every test
 * gets a fresh persistent directory with both configured versions cleared, so a first run sees an
 * older install and downloads. Tests cover the first download, a second start that skips it,
 * repair of a damaged file, retries when the version service is down or answers with non-JSON, and
 * the image drawn between scenes. Dispose restores the hooks and destroys every GameMain left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EVVONEX.Core;
using Priveza;
using Server;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    /// <summary>
    /// The start against the version service and file server stand-in, run in-process.
    /// </summary>
    public class StartTests : IDisposable
    {
        internal static readonly string ContentDir = Path.Combine(AppContext.BaseDirectory, "content");

        private List<string> logs = new List<string>();
        private Action<object> log = CustomDebug.Log;
        private Action<object> logError = CustomDebug.LogError;
        private GameObject main;
        private bool serverStarted = false;

        public StartTests()
        {
            // Errors go into the same list, so Ready and the error counts search one log.
            CustomDebug.Log = o => logs.Add(o.ToString());
            CustomDebug.LogError = o => logs.Add(o.ToString());
            TestDirs.NewPersistent();
            Core.Config.version = string.Empty;
            Core.Config.targetVersion = string.Empty;
        }

        public void Dispose()
        {
            CustomDebug.Log = log;
            CustomDebug.LogError = logError;
            UnityEngine.Object.Destroy(main);
            GameObject game;
            // Find returns one object at a time, so the loop runs until no GameMain is left.
            while ((game = GameObject.Find("GameMain")) != null)
            {
                UnityEngine.Object.Destroy(game);
            }
            if (serverStarted)
            {
                VersionService.Stop();
            }
        }

        /// <summary>
        /// The settings' version-service URL on a free port of its host.
        /// </summary>
        internal static string FreeUrl()
        {
            // Keeps the scheme, host and path of php_url and swaps in a port just found free.
            UriBuilder url = new UriBuilder(GameSetting.Get("php_url"));
            TcpListener free = new TcpListener(IPAddress.Parse(url.Host), 0);
            free.Start();
            url.Port = ((IPEndPoint)free.LocalEndpoint).Port;
            // Released so VersionService can bind the port itself.
            free.Stop();
            return url.Uri.ToString();
        }

        private void StartServer(string url)
        {
            // The client reaches the version service through DKMPHPPort.
            PathManager.DKMPHPPort = url;
            VersionService.Start(url, ContentDir);
            serverStarted = true;
        }

        private bool Ready()
        {
            return logs.Exists(l => l.StartsWith("Ready to enter the game"));
        }

        /// <summary>
        /// Starts the client and runs it until it is ready; returns every label the screen showed.
        /// </summary>
        private HashSet<string> RunStart()
        {
            // Objects from an earlier run are removed so only the new MainUpdate drives this
            // start.
            UnityEngine.Object.Destroy(main);
            GameObject game;
            while ((game = GameObject.Find("GameMain")) != null)
            {
                UnityEngine.Object.Destroy(game);
            }
            logs.Clear();
            HashSet<string> seen = new HashSet<string>();
            main = new GameObject("MainUpdate");
            main.AddComponent<MainUpdate>();
            TestDirs.Step(() =>
            {
                // Unioned on every step so labels shown for only some frames are still counted.
                seen.UnionWith(GUI.FrameLabels);
                return Ready();
            });
            // TestDirs.Step can return without its condition holding, so readiness is asserted
            // again.
            Assert.True(Ready());
            return seen;
        }

        [Fact]
        public void FirstStartDownloadsTheUpdateAndIsReady()
        {
            StartServer(FreeUrl());

            HashSet<string> seen = RunStart();

            Assert.Contains(GameTips.Loading_Req(), seen);
            Assert.Contains(GameTips.Loading_Update(), seen);
            Assert.Contains(string.Format(GameTips.Cur_version(), "1.0.0"), seen);
            Assert.Contains(string.Format(GameTips.Target_Version(), "1.0.1"), seen);
            byte[] served = File.ReadAllBytes(Path.Combine(ContentDir, "hot", "ui", "login.ab"));
            // The downloaded file must equal the served one byte for byte.
            Assert.Equal(served, File.ReadAllBytes(PathManager.BaseInfoPath + "ui/login.ab"));
            string info = File.ReadAllText(PathManager.BaseHotInfo());
            // The written info starts with the new version line and the second line, and lists
            // each file as its path, a space and its MD5.
            Assert.StartsWith("1.0.1|100\n10000200\n", info);
            Assert.Contains("ui/login.ab " + Md5.GetMd5(served) + "\n", info);
            Assert.True(File.Exists(PathManager.CndHotInfo()));
            // The temporary download directory must be gone once the update is applied.
            Assert.False(Directory.Exists(PathManager.TempInfoPath));
        }

        [Fact]
        public void SecondStartIsReadyWithoutDownload()
        {
            StartServer(FreeUrl());
            RunStart();

            HashSet<string> seen = RunStart();

            Assert.DoesNotContain(GameTips.Loading_Update(), seen);
            Assert.DoesNotContain(string.Format(GameTips.Cur_version(), "1.0.0"), seen);
            // Checked against the last frame's labels, not the collected set.
            Assert.Contains(GameTips.Loading_Finish(), GUI.FrameLabels);
        }

        [Fact]
        public void DamagedResourceIsRepairedByUpdatingAgain()
        {
            StartServer(FreeUrl());
            RunStart();
            // The file no longer matches its recorded MD5, so the next start updates from 1.0.0
            // again.
            File.WriteAllText(PathManager.BaseInfoPath + "ui/login.ab", "damaged");

            HashSet<string> seen = RunStart();

            Assert.Contains(string.Format(GameTips.Cur_version(), "1.0.0"), seen);
            Assert.Equal(File.ReadAllBytes(Path.Combine(ContentDir, "hot", "ui", "login.ab")), File.ReadAllBytes(PathManager.BaseInfoPath + "ui/login.ab"));
        }

        [Theory]
        [InlineData(null, "wReq.error")]
        [InlineData("not json", "php.error")]
        public void VersionServiceDownOrUnreadableIsAskedFourTimesThenAgainFromTheTip(string reply, string error)
        {
            string url = FreeUrl();
            TestHttp http = null;
            if (reply != null)
            {
                http = new TestHttp();
                // The empty key matches the root path once its leading slash is trimmed.
                http.Files[""] = reply;
                url = http.Url;
            }
            PathManager.DKMPHPPort = url;
            main = new GameObject("MainUpdate");
            main.AddComponent<MainUpdate>();
            // Clears labels an earlier test left in GUI.FrameLabels, so the wait below sees only
            // this test's frames.
            EngineLoop.Step();// drops the labels an earlier test left

            TestDirs.Step(() => GUI.FrameLabels.Contains(GameTips.PhpFile()));
            // Exactly four failed attempts are logged before the PhpFile tip is shown.
            Assert.Equal(4, logs.FindAll(l => l.Contains(error)).Count);

            if (http != null)
            {
                // The TestHttp is closed first so VersionService can take over the same URL and
                // port.
                http.Dispose();
            }
            StartServer(url);
            GUI.QueueClick(660, 528);   // the confirm button, at 1280x720
            // After the click the start is asked again and must now reach readiness.
            TestDirs.Step(Ready);
            Assert.True(Ready());
        }

        [Fact]
        public void LoadingBetweenSceneDrawsTheConfiguredImageOrTheDefault()
        {
            // With the shipped table, a "loading_" texture is drawn.
            Assert.Contains(DrawnBetweenScenes(), t => t.name.StartsWith("loading_"));

            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "LoadingTable.txt");
            string table = File.ReadAllText(path);
            // The table is emptied and the cached asset unloaded so the next Load rereads the
            // file; finally restores both.
            File.WriteAllText(path, string.Empty);
            Resources.UnloadAsset(Resources.Load("Config/LoadingTable"));
            try
            {
                List<Texture> drawn = DrawnBetweenScenes();
                Assert.Contains(drawn, t => t.name == "tex_login_bg");
                Assert.DoesNotContain(drawn, t => t.name.StartsWith("loading_"));
            }
            finally
            {
                File.WriteAllText(path, table);
                Resources.UnloadAsset(Resources.Load("Config/LoadingTable"));
            }
        }

        /// <summary>
        /// Steps one frame with a LoadingBetweenScene and returns the textures drawn in that frame.
        /// </summary>
        private static List<Texture> DrawnBetweenScenes()
        {
            GameObject go = new GameObject("LoadingBetweenScene");
            go.AddComponent<LoadingBetweenScene>();
            EngineLoop.Step();
            UnityEngine.Object.Destroy(go);
            return GUI.FrameTextures;
        }
    }
}
