/*
 * Checks that GameTips takes its texts line by line from the Loading/hot_tip resource, turns #n
 * into a line break, and keeps its built-in texts when the file is too short.
 */
using System.IO;
using EVVONEX.Core;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    public class GameTipsTests
    {
        /// <summary>
        /// The cached asset is unloaded before Init so that Init reads the new text. The shipped
        /// text is then written back and unloaded again, so later tests load the original file.
        /// </summary>
        private static void InitWith(string text)
        {
            string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Loading", "hot_tip.txt");
            string shipped = File.ReadAllText(path);
            Resources.UnloadAsset(Resources.Load("Loading/hot_tip"));
            File.WriteAllText(path, text);
            GameTips.Instance.Init();
            File.WriteAllText(path, shipped);
            Resources.UnloadAsset(Resources.Load("Loading/hot_tip"));
        }

        [Fact]
        public void EachGetterReturnsItsLineOfTheFile()
        {
            string[] lines = new string[15];
            for (int i = 0; i < lines.Length; ++i)
            {
                lines[i] = "tip" + i;
            }
            // Entry 13 carries the #n escape that ForceResTip is expected to turn into a newline.
            lines[13] = "a#nb";
            InitWith(string.Join("\n", lines));

            Assert.Equal("tip0", GameTips.Loading_Req());
            Assert.Equal("tip3", GameTips.Warning());
            Assert.Equal("tip11", GameTips.NoNetwork());
            Assert.Equal("tip12", GameTips.DealRes());
            Assert.Equal("a\nb", GameTips.ForceResTip());
            Assert.Equal("tip14", GameTips.VerifyRes());
        }

        [Fact]
        public void FewerThanTwelveLinesKeepTheBuiltInTexts()
        {
            InitWith("a\nb\nc");

            Assert.NotEqual("a", GameTips.Loading_Req());
            Assert.Contains("#n", GameTips.ForceResTip());
        }
    }
}
