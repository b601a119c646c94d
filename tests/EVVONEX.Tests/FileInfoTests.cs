/*
 * Checks the lists of resource files used for hot updates: reading an info text into hot and
 * optional entries, writing it back, comparing entries by path and MD5, deleting stale files, and
 * moving files from the temp folder into the base one. As the tests use it, an info text has a
 * 'version|package version' line, a free second line, then 'path MD5' lines, with an [op] line
 * starting the optional ones. Tests that touch the disk start from a fresh folder given by
 * TestDirs.NewPersistent.
 */
using System.Collections.Generic;
using System.IO;
using EVVONEX.Core;
using Xunit;

namespace EVVONEX.Tests
{
    public class FileInfoTests
    {
        /// <summary>
        /// Version 2.0.0 with package version 7, a second line, two hot entries and, after [op],
        /// one optional entry. WriteFile's output is compared with this exact string, trailing
        /// newline included.
        /// </summary>
        private const string Info = "2.0.0|7\nsecond\nui/a.ab aaa\nlua/b.lua bbb\n[op]\nsound/c.ab ccc\n";

        [Fact]
        public void PairReadsInfoWritesItBackAndReplacesStaleEntries()
        {
            TestDirs.NewPersistent();
            Core.Config.packageVersion = "7";
            Core.Config.versionSecondLine = "second";
            FileInfoDicPair pair = new FileInfoDicPair(EPairType.Persistent);
            pair.ReadFile(Info);
            FileInfoDicPair temp = new FileInfoDicPair(EPairType.TempPersistent);
            temp.ReadFile(Info);

            Assert.Equal(2, pair.GetHotInfoDic().Count);
            Assert.Equal(1, pair.GetOpListCount());
            Assert.True(pair.ContainPathInOp("sound/c.ab"));
            pair.WriteFile();
            temp.WriteFile();
            Assert.Equal(Info, File.ReadAllText(PathManager.BaseHotInfo()));
            Assert.Equal(Info, File.ReadAllText(PathManager.TempHotInfo()));

            // A stale copy of ui/a.ab is put on disk. The next read, whose MD5 for that path
            // differs, is expected to delete the file, replace the entry and keep lua/b.lua,
            // leaving two hot entries under a 2.0.1 header.
            Directory.CreateDirectory(PathManager.BaseInfoPath + "ui");
            File.WriteAllText(PathManager.BaseInfoPath + "ui/a.ab", "old");
            pair.ReadFile("2.0.1|7\nsecond\nui/a.ab zzz\n");

            Assert.False(File.Exists(PathManager.BaseInfoPath + "ui/a.ab"));
            Assert.Equal("zzz", pair.FindFileInfoData("ui/a.ab").MD5);
            Assert.Equal(2, pair.GetHotInfoDic().Count);
            Assert.StartsWith("2.0.1|7\n", pair.GetFileData().ToString());
        }

        /// <summary>
        /// The persistent pair is expected to leave alone a relative path that climbs out of the
        /// base folder. The temp pair deletes nothing, even a file that exists in the base folder.
        /// </summary>
        [Fact]
        public void OnlyThePersistentPairDeletesFilesAndNeverOutsideItsFolder()
        {
            string root = TestDirs.NewPersistent();
            File.WriteAllText(Path.Combine(root, "outside.txt"), "x");
            Directory.CreateDirectory(PathManager.BaseInfoPath);
            File.WriteAllText(PathManager.BaseInfoPath + "in.ab", "x");

            new FileInfoDicPair(EPairType.Persistent).DeleteFile(new FileInfoData("../outside.txt", "m", EResType.None));
            new FileInfoDicPair(EPairType.TempPersistent).DeleteFile(new FileInfoData("in.ab", "m", EResType.None));

            Assert.True(File.Exists(Path.Combine(root, "outside.txt")));
            Assert.True(File.Exists(PathManager.BaseInfoPath + "in.ab"));
        }

        /// <summary>
        /// Paths of different lengths can share a bucket, so lookups must still compare whole
        /// paths: five x's miss even though a five-character path is stored. Got answers same when
        /// path and MD5 match, samePath when only the path does, and None otherwise.
        /// </summary>
        [Fact]
        public void DicBucketsByPathLengthAndTellsSameFromSamePath()
        {
            FileInfoDic dic = new FileInfoDic();
            FileInfoData five = new FileInfoData("a/b.c", "m1", EResType.None);
            dic.Add(five);
            // 36 characters: the same bucket as 5.
            dic.Add(new FileInfoData(new string('x', 36), "m2", EResType.None));

            Assert.Equal(EFileInfoDataEqualType.same, dic.Got(new FileInfoData("a/b.c", "m1", EResType.None)));
            Assert.Equal(EFileInfoDataEqualType.samePath, dic.Got(new FileInfoData("a/b.c", "m9", EResType.None)));
            Assert.Equal(EFileInfoDataEqualType.None, dic.Got(new FileInfoData("a/b.d", "m1", EResType.None)));
            Assert.Equal(EFileInfoDataEqualType.None, dic.Got(new FileInfoData("ab", "m1", EResType.None)));
            Assert.True(dic.ContainPath(new string('x', 36)));
            Assert.False(dic.ContainPath(new string('x', 5)));

            dic.RemoveAt(0);
            Assert.False(dic.ContainPath("a/b.c"));
            Assert.Equal(1, dic.Count);
        }

        /// <summary>
        /// Adding a path to the optional list after the hot one moves it out of hot. GotRes then
        /// reports sameOp for a matching MD5 and sameOpPath for a different one.
        /// </summary>
        [Fact]
        public void PairAddMovesAnEntryBetweenHotAndOptional()
        {
            FileInfoDicPair pair = new FileInfoDicPair(EPairType.InPackage);
            pair.AddHot(new FileInfoData("x.ab", "m", EResType.None));
            pair.AddOp(new FileInfoData("x.ab", "m", EResType.None));

            Assert.False(pair.ContainPathInHot("x.ab"));
            Assert.True(pair.ContainPathInOp("x.ab"));
            Assert.Equal(EResPathType.sameOp, pair.GotRes(new FileInfoData("x.ab", "m", EResType.None)));
            Assert.Equal(EResPathType.sameOpPath, pair.GotRes(new FileInfoData("x.ab", "n", EResType.None)));
        }

        /// <summary>
        /// The cnd info's first line has no '|', so its package version is expected to be null. The
        /// other two lines split at '|' into version and package version.
        /// </summary>
        [Fact]
        public void InfoContainerReadsEachStoredInfo()
        {
            TestDirs.NewPersistent();
            Directory.CreateDirectory(PathManager.BaseInfoPath);
            Directory.CreateDirectory(PathManager.TempInfoPath);
            File.WriteAllText(PathManager.BaseHotInfo(), "1.0.1|5\nbase\n");
            File.WriteAllText(PathManager.TempHotInfo(), "1.0.2|6\ntemp\nx.ab m\n");
            File.WriteAllText(PathManager.CndHotInfo(), "1.0.3\ncnd\n");

            InfoContainer b = new InfoContainer(EInfoContainerType.Base);
            InfoContainer t = new InfoContainer(EInfoContainerType.Temp);
            InfoContainer c = new InfoContainer(EInfoContainerType.Cnd);

            Assert.Equal(new[] { "1.0.1", "5", "base" }, new[] { b.Version, b.PackageVerion, b.SecondLine });
            Assert.Equal(new[] { "1.0.2", "6", "temp" }, new[] { t.Version, t.PackageVerion, t.SecondLine });
            Assert.Equal(new[] { "1.0.3", null, "cnd" }, new[] { c.Version, c.PackageVerion, c.SecondLine });
        }

        /// <summary>
        /// With CRLF line ends the [op] marker is still expected to split the lists. The line that
        /// starts with a space is not taken as an entry, which leaves one hot entry, and the
        /// optional entry's MD5 is expected to keep its trailing carriage return.
        /// </summary>
        [Fact]
        public void ReadFileDataSplitsAtACrlfOpMarker()
        {
            FileInfoDic hot = null;
            FileInfoDic op = null;
            string version = null;
            ResFileManager.Instance.ReadFileData("3.0|1\r\nline\r\n a b\r\nh.ab m1\r\n[op]\r\no.ab m2\r\n", ref hot, ref op, ref version);

            Assert.Equal("3.0", version);
            Assert.Equal(1, hot.Count);
            Assert.Equal("h.ab", hot[0].RelatePath);
            Assert.Equal("m2\r", op[0].MD5);
        }

        /// <summary>
        /// GetFiles appends every file under the folder, subfolders included, to the list it is
        /// given, which is why the placeholder is removed first. CopyFiles is expected to recreate
        /// ui/sub under the base folder, and DeleteFiles to remove the temp folder itself.
        /// </summary>
        [Fact]
        public void TempFilesAreListedCopiedToResAndDeleted()
        {
            TestDirs.NewPersistent();
            Directory.CreateDirectory(PathManager.TempInfoPath + "ui/sub");
            File.WriteAllText(PathManager.TempInfoPath + "a.ab", "a");
            File.WriteAllText(PathManager.TempInfoPath + "ui/sub/b.ab", "b");
            List<string> files = new List<string> { "keep" };

            ResFileManager.Instance.GetFiles(PathManager.TempInfoPath, ref files);
            files.RemoveAt(0);
            ResFileManager.Instance.CopyFiles(files);
            ResFileManager.Instance.DeleteFiles(PathManager.TempInfoPath);

            Assert.Equal(2, files.Count);
            Assert.Equal("b", File.ReadAllText(PathManager.BaseInfoPath + "ui/sub/b.ab"));
            Assert.Equal("a", File.ReadAllText(PathManager.BaseInfoPath + "a.ab"));
            Assert.False(Directory.Exists(PathManager.TempInfoPath));
        }
    }
}
