/*
 * Holds the file records of one storage location in two FileInfoDic slots, slot 0 for hot and slot
 * 1 for op resources, together with a version string. Records enter through AddHot or AddOp. Both
 * first ask GotRes whether either slot already knows the file or its path, drop that older entry,
 * and for a persistent pair delete the stale file on disk. ReadFile replays a parsed info file
 * through those same adders. GetFileData turns the pair back into text, which WriteFile saves to
 * the place chosen by pairType.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Priveza;

namespace EVVONEX.Core {
    /// <summary>
    /// 文件信息字典集合。
    /// </summary>
    public class FileInfoDicPair {
        /// <summary>
        /// The slot meaning is fixed across the class: index 0 is hot and index 1 is op.
        /// </summary>
        private const int typeCount = 2;                // 最大分类数
                                                        // 文件字典对所在的路径类型
        private EPairType pairType;
        // 文件信息集合(热更和必更两个部分)
        private FileInfoDic[] fileInfoDicArray;
        // 记录版本
        private string version;
        public FileInfoDicPair(EPairType pairType) {
            this.pairType = pairType;
            fileInfoDicArray = new FileInfoDic[typeCount];
            for (int i = 0; i < typeCount; ++i) {
                fileInfoDicArray[i] = new FileInfoDic();
            }
        }
        /// <summary>
        /// Empties both slots by replacing them with new dictionaries, except for an InPackage
        /// pair, whose records are kept.
        /// </summary>
        public void Reset() {
            switch (pairType) {
                case EPairType.InPackage: {
                    break;
                }
                default: {
                    fileInfoDicArray = new FileInfoDic[typeCount];
                    for (int i = 0; i < typeCount; ++i) {
                        fileInfoDicArray[i] = new FileInfoDic();
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// 添加文件。
        /// </summary>
        /// <param name="fileInfoData"></param>
        public void AddHot(FileInfoData fileInfoData) {
            // GotRes reports at most one match and checks hot before op. When both slots hold the
            // path, only the hot entry is removed and the op entry stays. A match in the op slot
            // is removed here too, before the record goes into the hot slot.
            EResPathType resPathType = GotRes(fileInfoData);
            switch (resPathType) {
                case EResPathType.sameHot: {
                        RemoveHot(fileInfoData);
                        break;
                    }
                case EResPathType.sameOp: {
                        RemoveOp(fileInfoData);
                        break;
                    }
                // On a samePath match the old entry is removed and, for a persistent pair, its
                // file is also deleted from disk before the new record is added.
                case EResPathType.sameHotPath: {
                        RemoveHot(fileInfoData);
                        DeleteFile(fileInfoData);
                        break;
                    }
                case EResPathType.sameOpPath: {
                        RemoveOp(fileInfoData);
                        DeleteFile(fileInfoData);
                        break;
                    }
            }
            int index = 0;
            Add(index, fileInfoData);
        }
        /// <summary>
        /// Reconciles against both slots exactly as AddHot does, then puts the record in the op
        /// slot.
        /// </summary>
        public void AddOp(FileInfoData fileInfoData) {
            EResPathType resPathType = GotRes(fileInfoData);
            switch (resPathType) {
                case EResPathType.sameHot: {
                        RemoveHot(fileInfoData);
                        break;
                    }
                case EResPathType.sameOp: {
                        RemoveOp(fileInfoData);
                        break;
                    }
                case EResPathType.sameHotPath: {
                        RemoveHot(fileInfoData);
                        DeleteFile(fileInfoData);
                        break;
                    }
                case EResPathType.sameOpPath: {
                        RemoveOp(fileInfoData);
                        DeleteFile(fileInfoData);
                        break;
                    }

            }
            int index = 1;
            Add(index, fileInfoData);
        }

        private void Add(int index, FileInfoData fileInfoData) {
            FileInfoDic fileDic = fileInfoDicArray[index];
            fileDic.Add(fileInfoData);
        }
        /// <summary>
        /// 移除文件
        /// </summary>
        /// <param name="fileInfoData"></param>
        public void RemoveHot(FileInfoData fileInfoData) {
            int index = 0;
            Remove(index, fileInfoData);
        }
        public void RemoveOp(FileInfoData fileInfoData) {
            int index = 1;
            Remove(index, fileInfoData);
        }

        /// <summary>
        /// Scans from the end and removes only the last entry whose RelatePath matches by ordinal
        /// string equality; other fields of the argument are ignored.
        /// </summary>
        private void Remove(int index, FileInfoData fileInfoData) {
            FileInfoDic fileDic = fileInfoDicArray[index];
            if (fileDic != null) {
                for (int i = fileDic.Count - 1; i >= 0; --i) {
                    FileInfoData mData = fileDic[i];
                    if (string.Equals(mData.RelatePath, fileInfoData.RelatePath)) {
                        fileDic.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 删除持久化目录中对应的文件（同路径不同MD5时，旧文件应删除）。
        /// </summary>
        /// <param name="fid"></param>
        public void DeleteFile(FileInfoData fid) {
            // Only a Persistent pair touches disk. The target is the base info path joined to
            // RelatePath, and it is deleted only if it resolves inside that base directory and
            // exists.
            switch (pairType) {
                case EPairType.Persistent: {
                        string path = PathManager.BaseInfoPath + fid.RelatePath;
                        if (IsUnderBasePath(PathManager.BaseInfoPath, path) && File.Exists(path)) {
                            File.Delete(path);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Resolves both paths to full form and accepts the file only when its full path is
        /// strictly longer than the base and starts with it, compared ordinally. A base given with
        /// a trailing slash keeps a trailing separator after resolution. For base /data/res/, the
        /// path /data/res/a.ab passes, while /data/resx/a.ab and /data/res/../b.ab do not. An
        /// exception during resolution counts as outside.
        /// </summary>
        private static bool IsUnderBasePath(string basePath, string path) {
            try {
                bool endsWithSeparator = string.IsNullOrEmpty(basePath)
                    || basePath.EndsWith("/") || basePath.EndsWith("\\");
                string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
                if (endsWithSeparator && !baseFull.EndsWith(Path.DirectorySeparatorChar.ToString())
                    && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString())) {
                    baseFull += Path.DirectorySeparatorChar;
                }
                string fileFull = Path.GetFullPath(path);
                return fileFull.Length > baseFull.Length
                    && fileFull.StartsWith(baseFull, StringComparison.Ordinal);
            }
            catch (Exception) {
                return false;
            }
        }


        /// <summary>
        /// 读取服务器文件后，此函数有效。
        /// </summary>
        /// <param name="orgString"></param>
        public void ReadFile(string orgString) {
            // Parses into two fresh dictionaries, then replays each record through AddHot and
            // AddOp. Duplicates in the text and overlaps with records already held are therefore
            // reconciled like single additions. ReadFileData gets version by reference and may
            // overwrite this pair's version.
            FileInfoDic tempHotDic = new FileInfoDic();
            FileInfoDic tempOpDic = new FileInfoDic();
            ResFileManager.Instance.ReadFileData(orgString, ref tempHotDic, ref tempOpDic, ref version);
            for (int i = 0; i < tempHotDic.Count; ++i) {
                FileInfoData fileData = tempHotDic[i];
                AddHot(fileData);
            }
            for (int i = 0; i < tempOpDic.Count; ++i) {
                FileInfoData fileData = tempOpDic[i];
                AddOp(fileData);
            }
        }
        /// <summary>
        /// 向磁盘中写入文件。
        /// </summary>
        public void WriteFile() {
            StringBuilder recorder = GetFileData();
            string fileString = recorder.ToString();
            string filePath = string.Empty;
            if (fileString == string.Empty) {
                return;
            }
            // Only Persistent and TempPersistent pairs are written; each creates its info
            // directory if needed and overwrites its info file as UTF-8, while an InPackage pair
            // writes nothing.
            switch (pairType) {
                case EPairType.Persistent: {
                        ResFileManager.Instance.CreateDirectoryIfNotExist(PathManager.BaseInfoPath);
                        filePath = PathManager.BaseHotInfo();
                        File.WriteAllText(filePath, fileString, Encoding.UTF8);
                        break;
                    }
                case EPairType.TempPersistent: {
                        ResFileManager.Instance.CreateDirectoryIfNotExist(PathManager.TempInfoPath);
                        filePath = PathManager.TempHotInfo();
                        File.WriteAllText(filePath, fileString, Encoding.UTF8);
                        break;
                    }
            }
        }
        /// <summary>
        /// 获取文件数据流。
        /// </summary>
        public StringBuilder GetFileData() {
            // The text is built in a fixed order: a two-line header, the hot entries, an [op]
            // marker and the op entries. For hot a.ab with MD5 m1 and op b.ab with MD5 m2, the
            // lines are version|packageVersion, the second line, a.ab m1, [op] and b.ab m2.
            StringBuilder recorder = WriteDownPrefixResInfo();
            recorder = WriteDownHotResInfo(recorder);
            recorder = WriteDownOptionalFlag(recorder);
            recorder = WriteDownOpResInfo(recorder);
            return recorder;
        }

        /// <summary>
        /// 信息文件第一行记录基本信息，目前记录了版本信息。
        /// </summary>
        public StringBuilder WriteDownPrefixResInfo() {
            StringBuilder recorder = new StringBuilder();

            // A null or empty version falls back to Config.version, and that value is kept in the
            // field, so later headers reuse it.
            if (version == null || version == string.Empty) {
                version = Config.version;
            }
            recorder.Append(version);
            recorder.Append("|");
            recorder.Append(Config.packageVersion);
            recorder.Append("\n");
            recorder.Append(Config.versionSecondLine);
            recorder.Append("\n");
            return recorder;
        }
        /// <summary>
        /// 写入描述必更的标记文件
        /// </summary>
        /// <param name="recorder"></param>
        public StringBuilder WriteDownOptionalFlag(StringBuilder recorder) {
            // A null recorder passes through unchanged; the marker line is what separates hot
            // entries from op entries in the text.
            if (recorder != null) {
                recorder.Append("[op]");
                recorder.Append("\n");
            }
            return recorder;
        }
        /// <summary>
        /// 写入热更资源数据信息文件。
        /// </summary>
        /// <param name="recorder"></param>
        public StringBuilder WriteDownHotResInfo(StringBuilder recorder) {
            int index = 0;
            WriteDownInfo(index, recorder);
            return recorder;
        }
        /// <summary>
        /// 写入必更资源数据信息文件。
        /// </summary>
        public StringBuilder WriteDownOpResInfo(StringBuilder recorder) {
            int index = 1;
            WriteDownInfo(index, recorder);
            return recorder;
        }
        /// <summary>
        /// 向记录中写入信息数据。
        /// </summary>
        /// <param name="recorder"></param>
        private void WriteDownInfo(int index, StringBuilder recorder) {
            // A null slot writes nothing; otherwise each record becomes "RelatePath MD5" on its
            // own line, in insertion order.
            FileInfoDic fileDic = fileInfoDicArray[index];
            if (fileDic != null) {
                int dicLength = fileDic.Count;
                for (int i = 0; i < dicLength; ++i) {
                    FileInfoData fileInfoData = fileDic[i];
                    recorder.Append(fileInfoData.RelatePath);
                    recorder.Append(" ");
                    recorder.Append(fileInfoData.MD5);
                    recorder.Append("\n");
                }
            }
        }

        /// <summary>
        /// 更新当前字典信息中的版本信息（在读取文件中生成版本对象时）。
        /// </summary>
        /// <param name="version"></param>
        public void UpdateVersion(string version) {
            this.version = version;
        }
        /// <summary>
        /// 查找资源
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public FileInfoData FindFileInfoData(string name) {
            // Hot is searched before op, so a path held in both slots returns the hot record.
            for (int i = 0; i < typeCount; ++i) {
                FileInfoDic fileDic = fileInfoDicArray[i];
                FileInfoData fd = fileDic.FindFileInfoData(name);
                if (fd != null) {
                    return fd;
                }
            }
            return null;
        }
        /// <summary>
        /// 获得热更文件字典。
        /// </summary>
        public FileInfoDic GetHotInfoDic() {
            FileInfoDic hotDic = fileInfoDicArray[0];
            return hotDic;
        }
        /// <summary>
        /// 获得必更文件字典。
        /// </summary>
        public FileInfoDic GetOpInfoDic() {
            FileInfoDic opDic = fileInfoDicArray[1];
            return opDic;
        }
        /// <summary>
        /// 指定路径的文件是否存在于热更资源中。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ContainPathInHot(string path) {
            int index = 0;
            bool isSame = ContainPath(index, path);
            return isSame;
        }
        /// <summary>
        /// 指定路径的文件是否存在于必更资源中。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ContainPathInOp(string path) {
            int index = 1;
            bool isSame = ContainPath(index, path);
            return isSame;
        }
        public bool ContainPathInAll(string path) {
            bool isContain = ContainPathInHot(path);
            if (!isContain) {
                isContain = ContainPathInOp(path);
            }
            return isContain;
        }

        private bool ContainPath(int index, string path) {
            FileInfoDic fileDic = fileInfoDicArray[index];
            if (fileDic != null) {
                bool isSame = fileDic.ContainPath(path);
                return isSame;
            }
            return false;
        }
        /// <summary>
        /// 查看指定资源的状态。
        /// </summary>
        /// <param name="fileInfoData"></param>
        /// <returns></returns>
        public EResPathType GotRes(FileInfoData fileInfoData) {
            // Returns the first match, checking hot before op. Within a slot, the dictionary's
            // result decides between an identical record (same) and only a shared path (samePath).
            // None means neither slot knows the file.
            for (int i = 0; i < typeCount; ++i) {
                FileInfoDic fileDic = fileInfoDicArray[i];
                EFileInfoDataEqualType equalType = fileDic.Got(fileInfoData);
                if (equalType == EFileInfoDataEqualType.same) {
                    if (i == 0) {
                        return EResPathType.sameHot;
                    }
                    else if (i == 1) {
                        return EResPathType.sameOp;
                    }
                }
                else if (equalType == EFileInfoDataEqualType.samePath) {
                    if (i == 0) {
                        return EResPathType.sameHotPath;
                    }
                    else if (i == 1) {
                        return EResPathType.sameOpPath;
                    }
                }
            }
            return EResPathType.None;
        }

        public int GetOpListCount() {
            int count = 0;
            FileInfoDic fileDic = fileInfoDicArray[1];
            if (fileDic != null) {
                count = fileDic.Count;
            }
            return count;
        }

        /// <summary>
        /// 检查已经加载信息文件中的热更资源是否存在。
        /// </summary>
        /// <returns></returns>
        public bool CheckHotResIsExist() {
            // For a Persistent pair, each hot record must exist as a file under the base info
            // path. The first missing one is logged and gives false, and an empty hot slot gives
            // true. An InPackage pair always passes, and any other pair type or a null hot slot
            // gives false.
            switch (pairType) {
                case EPairType.Persistent: {
                        FileInfoDic fileDic = fileInfoDicArray[0];
                        if (fileDic != null) {
                            for (int i = fileDic.Count - 1; i >= 0; --i) {
                                FileInfoData mData = fileDic[i];
                                string filePath = PathManager.BaseInfoPath + mData.RelatePath;
                                if (!File.Exists(filePath)) {
                                    CustomDebug.LogError("#hotRes CheckHotResIsExist 本地丢失文件:" + mData.RelatePath);
                                    return false;
                                }
                            }
                            return true;
                        }
                        break;
                    }
                case EPairType.InPackage: {
                        return true;
                    }
            }
            return false;
        }
        public void OnOverInstall() {
            // For Persistent and TempPersistent pairs, deletes the files under that pair's info
            // directory and drops both slots; an InPackage pair is left untouched.
            switch (pairType) {
                case EPairType.Persistent: {
                        ResFileManager.Instance.DeleteFiles(PathManager.BaseInfoPath);
                        fileInfoDicArray = null;
                        break;
                    }
                case EPairType.TempPersistent: {
                        ResFileManager.Instance.DeleteFiles(PathManager.TempInfoPath);
                        fileInfoDicArray = null;
                        break;
                    }
            }
        }
    }
}
