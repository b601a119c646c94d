/*
 * Tests ResFileManager's reading of the packaged local version info and of the CDN file lists,
 * stepping the engine through TestDirs.Step until a callback fires. CDN files come from a
 * TestHttp, and a fresh persistent directory keeps cached info from leaking between tests. The hot
 * list is written to CndHotInfo once fetched, and a later LoadCdnInfo answers from that copy
 * without another request. A download that keeps failing is requested exactly five times before
 * the callback gets null.
 */
using System.IO;
using EVVONEX.Core;
using Xunit;

namespace EVVONEX.Tests
{
    public class ResFileManagerTests
    {
        [Fact]
        public void LocalInfoIsReadFromThePackage()
        {
            string version = null;
            string second = null;
            ResFileManager.Instance.StartLoadLocalInfo((v, s) => { version = v; second = s; });
            TestDirs.Step(() => version != null);

            // These values come from the info file packaged with the tests.
            Assert.Equal("1.0.0|100", version);
            Assert.Equal("10000200", second);
        }

        [Fact]
        public void CdnListsAreFetchedAndTheHotInfoIsCached()
        {
            TestDirs.NewPersistent();
            // Matches the "5.0" version at the head of both served lists.
            Core.Config.version = "5.0";
            using (TestHttp http = new TestHttp())
            {
                // After the header lines, the op list marks its entries with an [op] line; each
                // entry is a path and its hash.
                http.Files["optional/opinfo.txt"] = "5.0|1\nx\n[op]\no.ab m1\n";
                http.Files["hot/info.txt"] = "5.0|1\nx\nh.ab m2\ni.ab m3\n";
                PathManager.OpInfoUrl = http.Url + "optional/opinfo.txt";
                FileInfoDic opList = null;
                FileInfoDic hotList = null;

                ResFileManager.Instance.LoadCdnOpInfo(list => opList = list);
                ResFileManager.Instance.LoadCdnInfo(list => hotList = list);
                TestDirs.Step(() => opList != null && hotList != null);

                Assert.Equal("o.ab", opList[0].RelatePath);
                Assert.Equal(2, hotList.Count);
                // The cached copy must equal the served text exactly.
                Assert.Equal(http.Files["hot/info.txt"], File.ReadAllText(PathManager.CndHotInfo()));

                int requests = http.Requests;
                hotList = null;
                // No stepping before the asserts, so the callback must run before LoadCdnInfo
                // returns, with no new request made.
                ResFileManager.Instance.LoadCdnInfo(list => hotList = list);
                Assert.Equal(2, hotList.Count);
                Assert.Equal(requests, http.Requests);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AFailingDownloadIsTriedFiveTimesThenAnsweredWithNull(bool hotInfo)
        {
            TestDirs.NewPersistent();
            using (TestHttp http = new TestHttp())
            {
                PathManager.OpInfoUrl = http.Url + "optional/opinfo.txt";
                bool answered = false;
                // Starts non-null so Assert.Null proves the callback was handed null.
                FileInfoDic list = new FileInfoDic();
                BaseDelegate<FileInfoDic> callback = l => { answered = true; list = l; };

                if (hotInfo)
                {
                    ResFileManager.Instance.LoadCdnInfo(callback);
                }
                else
                {
                    ResFileManager.Instance.LoadCdnOpInfo(callback);
                }
                TestDirs.Step(() => answered);

                Assert.Null(list);
                // Files is empty, so every request is a 404 and counted.
                Assert.Equal(5, http.Requests);
            }
        }
    }
}
