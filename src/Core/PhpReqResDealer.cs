/*
 * Drives one hot-update pass: posts a signed version query and, on a success reply, loads the CDN
 * op info. It then parses the reply into files to download and files to delete, downloads them
 * through ResFromServerDealer, promotes temporary data to the persistent location and verifies the
 * result before invoking callback. Each step hands over to the next through a callback or a
 * coroutine on MainUpdate. Failures go to tipCallback with a tip type, and the view resumes the
 * flow through a matching public method such as OnPhpReqFailTipCallBack, HotResUpdateFailCallBack
 * or InfoUpdateFailCallback.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Priveza;

namespace EVVONEX.Core
{
    /// <summary>
    /// php中的查询请求结果检索器。
    /// </summary>
    public class PhpReqResDealer
    {
        // 起始的版本号信息
        private string orgVersion;
        // 临时的版本信息
        private string tempVersion;
        // 服务器上的第二行版本(加密,资源加载方式等)
        private string hotSecondLine;
        // 服务器上的版本信息
        private string hotVersion;

        // php返回的数据
        private string phpdata;

        // php请求次数
        private int phpReqCount = 0;
        // php 是否已经请求成功
        private int isPhpReqSuccess = -1;
        /// <summary>
        /// Set to Active when CheckRes starts and to Success once the CDN info list arrives;
        /// CheckCndInfoSuccess reports it.
        /// </summary>
        private ELoadCndInfoState loadCndInfoState;
        /// <summary>
        /// Set only inside EndUpdateRes; it decides whether WriteHotResServerReport writes the
        /// temporary or the persistent report.
        /// </summary>
        private bool isHotUpdateEnd = false;
        // 待下载的热更资源
        private Queue<FileInfoData> hotToAddQueue = new Queue<FileInfoData>();
        // 待删除的热更资源
        private Queue<FileInfoData> hotToDelQueue = new Queue<FileInfoData>();

        private StringBuilder hotResContent;
        // 下载出错的资源
        private FileInfoData fileInfoData = null;
        // 服务器文件处理者
        private ResFromServerDealer resFromServerDealer;
        // 回调函数
        private BaseDelegate callback;
        private BaseDelegate<LoadingView.ELoadTipType> tipCallback;
        public PhpReqResDealer(string tempVersion, BaseDelegate callback, BaseDelegate<LoadingView.ELoadTipType> tipCallback) {
            // The target version starts as the local one, so a reply with no data ends the pass
            // with the version unchanged.
            orgVersion = Config.version;
            hotVersion = Config.version;
            hotSecondLine = Config.versionSecondLine;
            this.tempVersion = tempVersion;
            this.callback = callback;
            this.tipCallback = tipCallback;
        }
        /// <summary>
        /// 获取资源更新进度。
        /// </summary>
        /// <returns></returns>
        public float GetResPercent() {
            float resPercent = 0;
            if (resFromServerDealer != null) {
                // Progress comes from the downloader's Update, which this call drives; while no
                // downloader exists, 0 is returned.
                resPercent = resFromServerDealer.Update();
            }
            return resPercent;
        }
        // 准备好之后，就可以进行php去询问操作了
        public void StartPhpReq() {
            // A value of 0 marks a request as in flight so that its reply gets handled;
            // DealOnPhpReturn sets 1 and ignores any later reply until another request starts.
            isPhpReqSuccess = 0;
            MainUpdate.Instance.StartCoroutine(RequestResInfo());
        }
        /// <summary>
        /// 网络状态检测。
        /// </summary>
        public void NetworkNotReachable(bool isNetwork) {
            if (resFromServerDealer != null) {
                resFromServerDealer.OnNetWorkRecover(isNetwork);
            }
        }
        /// <summary>
        /// 处理无网络状态。
        /// </summary>
        public void OnPhpReqFailTipCallBack() {
            // Starts a fresh request but keeps phpReqCount, so once the retry limit has been
            // reached, one more failure goes straight back to the tip.
            StartPhpReq();
        }
        /// <summary>
        /// 资源更新出错。
        /// </summary>
        /// <param name="fid"></param>
        private void HotResUpdateFail(FileInfoData fid) {
            // The failing record is kept, and the download resumes only when the view calls
            // HotResUpdateFailCallBack.
            fileInfoData = fid;
            tipCallback(LoadingView.ELoadTipType.LoadHotFail);
        }
        /// <summary>
        /// 提示框回调函数（处理热更资源下载出错）。
        /// </summary>
        public void HotResUpdateFailCallBack() {
            if (resFromServerDealer != null) {
                resFromServerDealer.OnFailLoad();
            }
        }
        /// <summary>
        /// 必更资源更新出错。
        /// </summary>
        public void OpInfoUpdateFailCallback() {
            ResFileManager.Instance.LoadCdnOpInfo(OnLoadOpInfoCallBack);
        }
        /// <summary>
        /// 信息更新失败(加载必更时)。
        /// </summary>
        public void InfoUpdateFailCallback() {
            ResFileManager.Instance.LoadCdnInfo(OnLoadInfoCallBack);
        }
        /// <summary>
        /// 热更资源更新完毕后，资源报告生成。
        /// </summary>
        public void WriteHotResServerReport() {
            if (!isHotUpdateEnd) {
                LoadResPolicy.WriteTempPersistenToLocal();
            }
            else {
                LoadResPolicy.WritePersistenToLocal();
            }
        }
        // 请求最新资源的版本信息
        IEnumerator RequestResInfo() {
            ++phpReqCount;
            CustomDebug.Log("#hotRes  向php请求最新版本，本地orgVersion:" + orgVersion + ",phpReqCount:" + phpReqCount);
            // The sign is an MD5 of the method and version field names and values joined into one
            // string, sent alongside those fields.
            string sign = Md5.GetResInfoMd5("methodsource.get_source_list&version" + orgVersion);
            WWWForm wwwf = new WWWForm();
            wwwf.AddField("version", orgVersion, Encoding.UTF8);
            wwwf.AddField("method", "source.get_source_list", Encoding.UTF8);
            wwwf.AddField("sign", sign, Encoding.UTF8);
            string phpAdd = PathManager.DKMPHPPort;
            UnityWebRequest wReq = UnityWebRequest.Post(phpAdd, wwwf);
            // Times out after 25 seconds; any non-empty error, a timeout included, goes to the
            // retry path instead of the parser.
            wReq.timeout = 25;
            yield return wReq.Send();
            if (wReq.error != null && wReq.error.Length > 0) {
                CustomDebug.LogError("#hotRes  wReq.error: " + wReq.error + ",wReq.timeout:" + wReq.timeout);
                DealPhpFailedData();
            }
            else {
                string data = wReq.downloadHandler.text;
                DealOnPhpReturn(data);
            }
            wReq.Dispose();
            wReq = null;
        }
        // 只响应最先请求到的数据信息
        private void DealOnPhpReturn(string content) {
            if (isPhpReqSuccess == 1) {
                return;
            }
            isPhpReqSuccess = 1;
            CustomDebug.Log("#hotRes  php 数据返回:" + content.Length + ",content:" + content);
            HttpRspInfo hri;
            try {
                hri = JsonUtility.FromJson<HttpRspInfo>(content);
            }
            catch (Exception) {
                // A reply that is not JSON has no state, so it is retried like any unknown state.
                hri = new HttpRspInfo();
            }
            // "failed" and any other state go to the retry path. "success" stores the server URLs
            // and reply data, then loads the CDN op info before the data is analysed.
            switch (hri.state) {
                case "failed": {
                        DealPhpFailedData();
                        break;
                    }
                case "success": {
                        NotificationManager.Instance.PostCommand(NoticeCommand.HOT_RES_DATA_BACK);
                        PathManager.DKMPHPAdress = hri.url;
                        PathManager.OpInfoUrl = hri.opurl;
                        this.phpdata = hri.data;
                        // 1.先加载必更信息，加载完毕后再分析php返回的数据(包括:版本号 第二行版本 将要添加 将要删除)
                        ResFileManager.Instance.LoadCdnOpInfo(OnLoadOpInfoCallBack);
                        break;
                    }
                default: {
                        CustomDebug.LogError("#hotRes  php.error" + content);
                        DealPhpFailedData();
                        break;
                    }
            }
        }
        private void OnLoadOpInfoCallBack(FileInfoDic list) {
            // A null list means the op info failed to load; the view is told and may call
            // OpInfoUpdateFailCallback to try again.
            if (list != null) {
                LoadResPolicy.AnalyseOptionalList(list);
                // 2.分析这些数据
                AnalysePhpData(phpdata);
            }
            else {
                tipCallback(LoadingView.ELoadTipType.LoadOpInfoFail);
            }
        }
        // 分析php返回的数据
        private void AnalysePhpData(string data) {
            // Empty data means there is nothing to update, so the pass goes straight to
            // EndUpdateRes with the local version.
            if (data == null || data.Length == 0) {
                tipCallback(LoadingView.ELoadTipType.NewVersion);
                MainUpdate.Instance.StartCoroutine(EndUpdateRes());
            }
            else {
                string[] lines = data.Split('\n');
                // Fewer than two lines is treated like empty data. Otherwise the first two lines
                // each lose their last character, which drops a trailing '\r', so "1.2.3\r"
                // becomes "1.2.3".
                if (lines == null || lines.Length < 2) {
                    tipCallback(LoadingView.ELoadTipType.NewVersion);
                    MainUpdate.Instance.StartCoroutine(EndUpdateRes());
                }
                else {
                    // 热更版本信息
                    hotVersion = lines[0].Substring(0, lines[0].Length - 1);
                    // 热更二级目录
                    hotSecondLine = lines[1].Substring(0, lines[1].Length - 1);
                    Config.targetVersion = hotVersion;
                    // The temporary folder is kept only when it was recorded for this same target
                    // version; otherwise its info is destroyed before the new downloads are
                    // recorded.
                    if (NeedDeleteTempHotFiles()) {
                        DeleteTempHotFiles();
                    }
                    // 更新临时文件存储数据中的版本信息
                    LoadResPolicy.UpdateTempPersistenVersion(hotVersion);
                    LinesToAddOrDelete(lines);
                    StartDownloadRes();
                }
            }
        }
        // 处理php查询的资源重载
        private void DealPhpFailedData() {
            // phpReqCount counts every request, so the first three failures retry and the fourth
            // one (count 4) shows the tip.
            if (phpReqCount > 3) {
                tipCallback(LoadingView.ELoadTipType.PhpFile);
            }
            else {
                StartPhpReq();
            }
        }
        // 根据关键信息，确定哪些资源需要更新，哪些需要删除
        private void LinesToAddOrDelete(string[] lines) {
            // Lines from the third on are "path md5" rows. They are queued for download until a
            // lone "-" row, and later rows are queued for deletion. For rows "a.ab m1", "-", "b.ab
            // m2", a.ab is downloaded and b.ab deleted. Other single-token rows, blank lines
            // included, are skipped.
            bool canAdd = true;
            for (int i = 2; i < lines.Length; ++i) {
                string[] row = lines[i].Split(' ');
                if (row.Length > 1) {//更新资源
                    string abPath = row[0];
                    string md5 = row[1].Replace("\r", string.Empty);
                    FileInfoData info = new FileInfoData(abPath, md5, EResType.Hot);
                    if (canAdd) {
                        hotToAddQueue.Enqueue(info);
                    }
                    else {
                        hotToDelQueue.Enqueue(info);
                    }
                    // Every add or delete row is also reported to CSharpDllLoadHelp, along with
                    // whether it is an addition.
                    CSharpDllLoadHelp.Instance.CheckDllUpdate(info.RelatePath, canAdd);
                }
                else {//删除资源
                    string abPath = row[0].Replace("\r", string.Empty);
                    if (abPath == "-") {
                        canAdd = false;
                    }
                }
            }
        }
        // 删除不需要的缓存文件
        private void DeleteUnneedRes() {
            while (hotToDelQueue.Count > 0) {
                FileInfoData fid = hotToDelQueue.Dequeue();
                LoadResPolicy.RemovePersistentHotResInfo(fid);
            }
        }
        // 开始下载资源
        private void StartDownloadRes() {
            // Only one downloader is created per dealer; a second call while one exists is logged
            // and ignored.
            if (resFromServerDealer == null) {
                resFromServerDealer = new ResFromServerDealer();
                resFromServerDealer.StartLoadRes(hotToAddQueue, HotResUpdateFinish, HotResUpdateFail);
            }
            else {
                CustomDebug.Log("#hotRes 已有下载器,不能重复创建");
            }
        }
        // 表示资源下载完毕
        private void HotResUpdateFinish() {
            CustomDebug.Log("#hotRes   必更资源下载完毕");
            tipCallback(LoadingView.ELoadTipType.DealRes);
            if (resFromServerDealer != null) {
                // Clearing the downloader makes GetResPercent return 0 and NetworkNotReachable do
                // nothing from here on.
                resFromServerDealer = null;
            }

            MainUpdate.Instance.StartCoroutine(EndUpdateRes());
        }
        /// <summary>
        /// 资源更新后的清理工作。
        /// </summary>
        private IEnumerator EndUpdateRes() {
            CustomDebug.Log("#hotRes   处理热更流程完毕后的数据  ");
            // The new version and second line are applied and parsed first, then deletions and the
            // persistent version update. isHotUpdateEnd is set before WriteHotResServerReport so
            // that the persistent report is written. The copy from the temporary folder uses the
            // second line saved before it was replaced.
            Config.version = hotVersion;
            Config.targetVersion = hotVersion;

            string oldSecondline = Config.versionSecondLine;
            Config.versionSecondLine = hotSecondLine;
            AnalyseSecondLine(hotSecondLine);
            DeleteUnneedRes();
            // 更新持久化数据中的版本信息
            LoadResPolicy.UpdatePersistenVersion(hotVersion);
            // 执行文件转移行为
            LoadResPolicy.SaveTempToPersistent();
            isHotUpdateEnd = true;
            // Waits one frame before the temporary folder is copied.
            yield return null;
            CopyFilesFromTempRes(oldSecondline);
            WriteHotResServerReport();
            CSharpDllLoadHelp.Instance.CheckDllDirty(OnDllGotResult);
        }
        private void OnDllGotResult() {
            CheckRes();
        }
        // 资源验证
        public void CheckRes()
        {
            // The state stays Active if the CDN info load fails, since only a received list sets
            // Success.
            loadCndInfoState = ELoadCndInfoState.Active;
            tipCallback(LoadingView.ELoadTipType.VerifyRes);
            ResFileManager.Instance.LoadCdnInfo(OnLoadInfoCallBack);
        }
        /// <summary>
        /// cdn文件信息加载完毕回调。
        /// </summary>
        private void OnLoadInfoCallBack(FileInfoDic list)
        {
            if (list != null)
            {
                loadCndInfoState = ELoadCndInfoState.Success;
                // A bad DLL check or a failed resource check both lead to RepairRes. Optional
                // resources load and callback runs only when both checks pass and callback is set.
                bool dllIsGood = CSharpDllLoadHelp.Instance.CheckDllRes();
                if (!dllIsGood) {
                    RepairRes();
                    return;
                }
                bool checkSuccess = ResUpdateCheck.Instance.Check(list);
                if (checkSuccess)
                {
                    LoadResPolicy.OnLoadOptionalRes();
                    if (callback != null)
                    {
                        tipCallback(LoadingView.ELoadTipType.ReadyEnter);
                        callback();
                    }
                }
                else
                {
                   RepairRes();
                }
            }
            else
            {
                tipCallback(LoadingView.ELoadTipType.LoadHotInfoFail);
            }
        }
        public ELoadCndInfoState CheckCndInfoSuccess()
        {
            return loadCndInfoState;
        }
        public void ReqCndInfoLoad()
        {
            tipCallback(LoadingView.ELoadTipType.LoadHotInfoFail);
        }
        /// <summary>
        /// 热更资源修复，通过重启客户端方式修复资源。
        /// </summary>
        private void RepairRes()
        {
            MainUpdate.Instance.RepairRes();
        }
        /// <summary>
        /// 对服务器返回第二行数据进行分析。
        /// </summary>
        /// <param name="typeString"></param>
        private void AnalyseSecondLine(string typeString)
        {
            // Reads fixed two-character fields, so typeString needs at least 8 characters or
            // Substring throws. Characters 4-5 pick AES: "00" gives LuaExcel, "01" gives AllRes,
            // anything else turns it off. Characters 6-7 pick the load policy, and a 12-character
            // line also supplies characters 10-11 as the new key. For "abcd0100wxyz", AES is
            // AllRes, the policy is FileAndTemp and the key is "yz".
            string secretString = typeString.Substring(4, 2);
            Md5.NeedMD5 = true;
            if (secretString == "00") {
                AES.NeedAES = true;
                AES.EncodeCode = AES.EncodeCodeType.LuaExcel;
            } else if (secretString == "01") {
                AES.NeedAES = true;
                AES.EncodeCode = AES.EncodeCodeType.AllRes;
            }
            else {
                AES.NeedAES = false;
                AES.EncodeCode = AES.EncodeCodeType.None;
            }
            if (typeString.Length == 12)
            {
                string newKeyString = typeString.Substring(10, 2);
                AES.NewVersionKey = newKeyString;
            }
            string clineResString = typeString.Substring(6, 2);
            DealResLoadMethod(clineResString);
        }
        private void DealResLoadMethod(string clineResString)
        {
            // Any other value leaves the current policy unchanged.
            switch (clineResString)
            {
                case "00": {
                        LoadResPolicy.SetPolicy(PolicyType.FileAndTemp);
                        break;
                    }
                case "01": {
                        LoadResPolicy.SetPolicy(PolicyType.OnlineTemp);
                        break;
                    }
            }
        }
        // 从临时资源中拷贝文件数据
        private void CopyFilesFromTempRes(string secondline) {
            string tempInfoPath = PathManager.TempInfoPath;
            if (Directory.Exists(tempInfoPath) == false) {
                return;
            }
            string op = string.Empty;
            List<string> fileList = new List<string>();
            // Only a 12-character line can select "02" at characters 6-7. That moves the whole
            // temporary folder over the base folder; otherwise the temporary files are copied and
            // the temporary info is destroyed.
            if (secondline.Length == 12) {
                op = secondline.Substring(6, 2);
            }
            if (op == "02") {
                string baseInfoPath = PathManager.BaseInfoPath;
                if (Directory.Exists(baseInfoPath) == true) {
                    Directory.Delete(baseInfoPath, true);
                }
                Directory.Move(tempInfoPath, baseInfoPath);
                // Base文件夹已被替换，重新初始化声音数据
                SoundMsgManager.Instance.Init();
            } else {
                ResFileManager.Instance.GetFiles(tempInfoPath, ref fileList);
                ResFileManager.Instance.CopyFiles(fileList);
                LoadResPolicy.OnDestroyTempPersistInfo();
            }
        }
        /// <summary>
        /// 判断是否需要删除热更资源临时文件夹中的文件。
        /// 只判断版本信息是否一致，若不一致就删除。
        /// </summary>
        private bool NeedDeleteTempHotFiles() {
            if (tempVersion == null || tempVersion == string.Empty) {
                return true;
            }
            if (!string.Equals(tempVersion, hotVersion)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 开始删除热更资源的文件夹。
        /// </summary>
        private void DeleteTempHotFiles() {
            // 删除版本信息记录文件
            LoadResPolicy.OnDestroyTempPersistInfo();
        }
        public void OnDestroy() {
            hotToAddQueue = null;
            hotToDelQueue = null;
            callback = null;
            tipCallback = null;
        }
    }
}
