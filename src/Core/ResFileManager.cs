/*
 * Loads and parses the resource info files used for hot updates. StartLoadLocalInfo reads the
 * local opinfo.txt, then info.txt, feeding both to LoadResPolicy, and hands the caller the first
 * two lines of info.txt. LoadCdnOpInfo and LoadCdnInfo fetch the CDN opinfo and hot info and parse
 * them with ReadFileData into hot and optional entry lists; the hot info is cached on disk and
 * reused while its version matches Config.version. Each load kind keeps one pending callback and
 * one FileInfoData in fields, which the retry path in DoWhenSingleResFail reuses. Directory
 * helpers list, copy and delete resource files.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace EVVONEX.Core
{
    public class ResFileManager
    {
        /// <summary>
        /// Created on first read of Instance, with no locking.
        /// </summary>
        private static ResFileManager instance;

        private const string infoName = "info.txt";
        private const string opinfoName = "opinfo.txt";

        /// <summary>
        /// Receives the first line and the second line of the local info.txt.
        /// </summary>
        private BaseDelegate<string, string> loadInfoCallback;
        /// <summary>
        /// Request data for the CDN opinfo download, kept so a retry can reuse its path and type.
        /// </summary>
        private FileInfoData opinfoFileData;
        /// <summary>
        /// Pending CDN opinfo callback; it is cleared after being invoked, so it fires at most once
        /// per request.
        /// </summary>
        private BaseDelegate<FileInfoDic> loadCdnOpInfoCallback;
        /// <summary>
        /// Request data for the CDN hot info download, reused by retries.
        /// </summary>
        private FileInfoData infoFileData;
        private BaseDelegate<FileInfoDic> loadCdnInfoCallback;

        public static ResFileManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ResFileManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// 加载文件信息
        /// </summary>
        public void StartLoadLocalInfo(BaseDelegate<string,string> callback)
        {
            // Stored here because the result arrives later, in OnCurInfoFinish, after two chained
            // loads.
            this.loadInfoCallback = callback;

            // opinfo is loaded first; its completion handler starts the info.txt load.
            string path = PathManager.GetDataDownPath(opinfoName);
            LoadController.Instance.LoadTextContentFileAsset(path, LoadOpInfoFinish);
        }

        private void LoadOpInfoFinish(string resName, object obj)
        {
            var retBytes = obj  as byte[];
            if (retBytes != null && retBytes.Length > 0)
            {
                string retStr = Encoding.UTF8.GetString(retBytes);
                LoadResPolicy.ReadPairFileData(EPairType.InPackage,retStr);
            }

            // Runs even when opinfo is missing or empty, so the chain always reaches the callback.
            LoadCurInfo();
        }

        private void LoadCurInfo()
        {
            string path = PathManager.GetDataDownPath(infoName);
            LoadController.Instance.LoadTextContentFileAsset(path, OnCurInfoFinish);
        }
        private void OnCurInfoFinish(string resName, object obj)
        {
            var retBytes = obj as byte[];
            // These stay empty strings when info.txt is missing. A one-line file still yields null
            // for both values, because of the line-count checks in the helpers.
            string version = string.Empty;
            string commonResVer = string.Empty;
            if (retBytes != null && retBytes.Length > 0)
            {
                string retStr = Encoding.UTF8.GetString(retBytes);
                LoadResPolicy.ReadPairFileData(EPairType.InPackage, retStr);
                // This is the whole first line, not split on '|'. With CRLF files it keeps the
                // trailing '\r'.
                version = GetVersionFromString(retStr);
                commonResVer = GetSecondLineFromString(retStr);
            }

            if (loadInfoCallback != null)
                loadInfoCallback(version,commonResVer);
        }

        /// <summary>
        /// 第一行为版本信息
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string GetVersionFromString(string str)
        {
            // Needs at least two parts. "1.0" with no newline gives one part, so the result is
            // null.
            string[] strArray = str.Split(new char[] { '\n' });
            if (strArray.Length > 1)
            {
                string version = strArray[0];
                return version;
            }

            return null;
        }

        /// <summary>
        /// 获取第二行信息，用于通用资源信息解析
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string GetSecondLineFromString(string str)
        {
            string[] strArray = str.Split(new char[] { '\n' });
            // Needs three parts. "v\nc" gives two parts and returns null, while "v\nc\n" returns
            // "c".
            if (strArray.Length > 2)
            {
                string line = strArray[1];
                return line;
            }

            return null;
        }

        /// <summary>
        /// 清空res
        /// </summary>
        public void DeleteFiles(string path)
        {
            // Deletes this directory's files first, then recurses into the subdirectories, then
            // removes the directory itself. Only the final Directory.Delete has its exceptions
            // swallowed; a failing File.Delete still throws.
            if (!Directory.Exists(path))
                return;

            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            FileInfo[] fileInfos = directoryInfo.GetFiles();
            for (int i = 0; i < fileInfos.Length; i++)
            {
                if (File.Exists(fileInfos[i].FullName))
                {
                    File.Delete(fileInfos[i].FullName);
                }
            }

            DirectoryInfo[] childDir = directoryInfo.GetDirectories();
            if (childDir != null && childDir.Length > 0)
            {
                for (int j = 0; j < childDir.Length; j++)
                {
                    DeleteFiles(childDir[j].FullName);
                }
            }

            // Subdirectories were already removed by the recursion, so this deletes what remains
            // of this level.
            if (Directory.Exists(directoryInfo.FullName))
            {
                try
                {
                    Directory.Delete(directoryInfo.FullName, true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        public void GetFiles(string path, ref List<string> list)
        {
            // Appends full paths depth-first, listing a directory's files before those of its
            // subdirectories. The list must be non-null; a missing path adds nothing.
            if (!Directory.Exists(path))
                return;

            string[] files = Directory.GetFiles(path);
            for (int i = 0; i < files.Length; i++)
            {
                list.Add(files[i]);
            }

            string[] dirs = Directory.GetDirectories(path);
            for (int j = 0; j < dirs.Length; j++)
            {
                GetFiles(dirs[j], ref list);
            }
        }

        /// <summary>
        /// Maps each source path by replacing every "resHot" with "res", so ".../resHot/ui/a.ab"
        /// becomes ".../res/ui/a.ab". It creates the target folder and then overwrites any existing
        /// file.
        /// </summary>
        public void CopyFiles(List<string> filePaths)
        {
            for (var i = 0; i < filePaths.Count; i++)
            {
                var value = filePaths[i];
                var newValue = value.Replace("resHot", "res");
                var dir = Path.GetDirectoryName(newValue);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.Copy(value, newValue, true);
            }
        }

        #region Opinfo
        /// <summary>
        /// 加载cdn中可选下载信息
        /// </summary>
        public void LoadCdnOpInfo(BaseDelegate<FileInfoDic> callback)
        {
            this.loadCdnOpInfoCallback = callback;
            // The empty md5 and EResType.Op route any retry back to DownOptionalResFinish.
            this.opinfoFileData = new FileInfoData(PathManager.OpInfoUrl, string.Empty, EResType.Op);
            LoadController.Instance.LoadTextContentFileAsset(this.opinfoFileData.RelatePath, this.DownOptionalResFinish);
        }

        /// <summary>
        ///  获取服务器opinfo信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="obj"></param>
        private void DownOptionalResFinish(string id, object obj)
        {
            if (obj != null)
            {
                byte[] retBytes = obj as byte[];
                string content = Encoding.UTF8.GetString(retBytes);
                if (this.loadCdnOpInfoCallback != null)
                {
                    var hotList = new FileInfoDic();
                    var opList = new FileInfoDic();
                    string version = string.Empty;
                    // Only the entries after the "[op]" marker are delivered; hotList and version
                    // are discarded.
                    ReadFileData(content, ref hotList,ref opList,ref version);
                    this.loadCdnOpInfoCallback(opList);
                    this.loadCdnOpInfoCallback = null;
                }
            }
            else
            {
                // Marks the failure before retrying, because DoWhenSingleResFail decides by
                // FailtureTime.
                this.opinfoFileData.SetFinishState(false);

                DoWhenSingleResFail(this.opinfoFileData);
            }
        }

        #endregion

        #region 热更info
        /// <summary>
        /// 加载cdn中热更信息
        /// </summary>
        public void LoadCdnInfo(BaseDelegate<FileInfoDic> callback)
        {
            this.loadCdnInfoCallback = callback;
            var path = PathManager.CndHotInfo();
            if (File.Exists(path))
            {
                InfoContainer cont = new InfoContainer(EInfoContainerType.Cnd);

                // The stored copy is used only when its version equals Config.version; otherwise
                // the info is downloaded again.
                var isSameVersion = string.Equals(cont.Version, Config.version);
                if (isSameVersion)
                {
                    AnalyseInfoData(cont.Content, true);
                }
                else
                {
                    ReqLoadCndInfo();
                }
            }
            else
            {
                ReqLoadCndInfo();
            }
        }
        
        private void ReqLoadCndInfo()
        {
            // Derives the hot info URL from the opinfo URL, so ".../optional/opinfo.txt" becomes
            // ".../hot/info.txt". Replace changes every occurrence of each word.
            string path = PathManager.OpInfoUrl.Replace("opinfo", "info");
            path = path.Replace("optional", "hot");
            this.infoFileData = new FileInfoData(path, string.Empty, EResType.Hot);
            // EResType.Hot makes retries go to DownServerHotInfoResFinish.
            LoadController.Instance.LoadTextContentFileAsset(this.infoFileData.RelatePath, this.DownServerHotInfoResFinish);
        }

        /// <summary>
        /// 下载info文件完成
        /// </summary>
        private void DownServerHotInfoResFinish(string id, object obj)
        {
            if (obj != null)
            {
                byte[] retBytes = obj as byte[];
                string content = Encoding.UTF8.GetString(retBytes);

                AnalyseInfoData(content, false);
            }
            else
            {
                this.infoFileData.SetFinishState(false);

                DoWhenSingleResFail(this.infoFileData);
            }
        }

        /// <summary>
        /// bexict is true when the content came from the cached file, which skips rewriting it. The
        /// content is published to LoadResPolicy even when no callback is pending.
        /// </summary>
        private void AnalyseInfoData(string content,bool bexict)
        {
            LoadResPolicy.hotinfofromsevContent = content;

            if (this.loadCdnInfoCallback != null)
            {
                var hotList = new FileInfoDic();
                var opList = new FileInfoDic();
                string version = string.Empty;
                ReadFileData(content, ref hotList,ref opList,ref version);


                if (!bexict)
                {
                    // Only downloaded content is written, so the cache is refreshed after a
                    // version change.
                    CreateDirectoryIfNotExist(PathManager.BaseInfoPath);
                    string path = PathManager.CndHotInfo();
                    File.WriteAllText(path, content, Encoding.UTF8);
                }
                // Only the entries before "[op]" are delivered to the hot info caller.
                this.loadCdnInfoCallback(hotList);
                this.loadCdnInfoCallback = null;
            }

        }

        #endregion

        #region private

        /// <summary>
        /// Opinfo或者info下载失败后重新下载
        /// </summary>
        /// <param name="fileInfoData"></param>
        private void DoWhenSingleResFail(FileInfoData fileInfoData)
        {
            // Retries with the same RelatePath while FailtureTime is below 5, and ResType chooses
            // the completion handler.
            if (fileInfoData.FailtureTime < 5)
            {
                if (fileInfoData.ResType == EResType.Op)
                {
                    LoadController.Instance.LoadTextContentFileAsset(fileInfoData.RelatePath, this.DownOptionalResFinish);
                }
                else
                {
                    LoadController.Instance.LoadTextContentFileAsset(fileInfoData.RelatePath, this.DownServerHotInfoResFinish);
                }
            }
            else
            {
                // After giving up, the pending callback of the file that failed receives null.
                if (fileInfoData.ResType == EResType.Op && this.loadCdnOpInfoCallback != null)
                {
                    this.loadCdnOpInfoCallback(null);
                    this.loadCdnOpInfoCallback = null;
                }
                else if (fileInfoData.ResType != EResType.Op && this.loadCdnInfoCallback != null)
                {
                    this.loadCdnInfoCallback(null);
                    this.loadCdnInfoCallback = null;
                }
                
                // Logs which of the two files gave up, together with its failure count.
                if (fileInfoData.ResType == EResType.Op)
                {
                    CustomDebug.LogError("#hotRes cdn的opinfo文件下载失败:" + fileInfoData.RelatePath + ",fileInfoData.FailtureTime :" + fileInfoData.FailtureTime);
                }
                else
                {

                    CustomDebug.LogError("#hotRes cdn的info文件下载失败:" + fileInfoData.RelatePath + ",fileInfoData.FailtureTime :" + fileInfoData.FailtureTime);
                }
            }
        }




        /// <summary>
        /// 解析info/opinfo文本读取条目
        /// </summary>
        public void ReadFileData(string orgString, ref FileInfoDic hotList,ref FileInfoDic opList,ref string version)
        {
            // Expected format: the first line holds version fields separated by '|', the second
            // line is skipped, and later lines are "key md5". Entries go to hot until a line
            // "[op]", then to op. For example, "1.2|x\nL\na.ab 11\n[op]\nb.ab 22" gives version
            // "1.2", hot {a.ab} and op {b.ab}.
            FileInfoDic hotInfoList = new FileInfoDic();
            FileInfoDic opInfoList = new FileInfoDic();
            // On null or empty input the ref arguments are left exactly as the caller passed them.
            if (String.IsNullOrEmpty(orgString))
                return;

            bool isHotDown = true;

            string[] strArray = orgString.Split(new char[] { '\n' });
            // With fewer than three lines, both lists are replaced with empty ones and version is
            // left unchanged.
            if (strArray.Length > 2)
            {
                string[] strM = GetVersionFromString(strArray);
                version =  strM[0];
                for (var i = 2; i < strArray.Length; i++)
                {
                    string line = strArray[i];
                    // Columns after the second are ignored. On CRLF input the md5 keeps its
                    // trailing '\r'.
                    string[] l = line.Split(new char[] { ' ' });
                    if (l.Length > 1)
                    {
                        string key = l[0];
                        // A line that starts with a space has an empty key and is skipped.
                        if (String.IsNullOrEmpty(key))
                            continue;

                        string md5 = l[1];
                        FileInfoData d = new FileInfoData(key, md5, EResType.None);

                        if (isHotDown)
                        {
                            hotInfoList.Add(d);
                        }
                        else
                        {
                            opInfoList.Add(d);
                        }
                    }
                    else
                    {
                        // Single-token lines such as blank lines are ignored, except "[op]". The
                        // switch to op is one-way.
                        string l0 = l[0].Replace("\r", string.Empty);
                        if (l0 == "[op]")
                        {
                            isHotDown = false;
                        }
                    }
                }
            }
            hotList = hotInfoList;
            opList = opInfoList;
        }

        /// <summary>
        /// 第一行信息中读取版本信息
        /// </summary>
        public string[] GetVersionFromString(string[] strArray)
        {
            // ReadFileData calls this only with more than two lines, so it never gets null there;
            // the first element is the version.
            if (strArray.Length > 1)
            {
                string version = strArray[0];
                string[] strVersion = version.Split('|');
                return strVersion;
            }
            return null;
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        public void CreateDirectoryIfNotExist(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        #endregion
    }
}
