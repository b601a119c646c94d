using System;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// The start: the first script the host creates. It shows the loading screen, runs the hot
    /// update and, when that ends, enters the game.
    /// </summary>
    public class MainUpdate : MonoBehaviour
    {
        private static MainUpdate instance;

        // seconds the CDN info may stay loading before the user is asked to load it again
        private const float cndInfoWaitTime = 10f;

        private LoadingView loadingView;
        private PhpReqResDealer phpReqResDealer;
        // last time the CDN info was not loading, or was asked for again
        private float cndInfoCheckTime = 0;

        public static MainUpdate Instance
        {
            get
            {
                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            GameTips.Instance.Init();
            loadingView = gameObject.AddComponent<LoadingView>();
            loadingView.Init();
            StartUpdate();
        }

        private void Update()
        {
            if (phpReqResDealer == null)
            {
                return;
            }
            loadingView.SetProgress(phpReqResDealer.GetResPercent());
            if (phpReqResDealer.CheckCndInfoSuccess() == ELoadCndInfoState.Active)
            {
                if (Time.time - cndInfoCheckTime > cndInfoWaitTime)
                {
                    cndInfoCheckTime = Time.time;
                    phpReqResDealer.ReqCndInfoLoad();
                }
            }
            else
            {
                cndInfoCheckTime = Time.time;
            }
        }

        /// <summary>
        /// Saves what the update has recorded so far.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (phpReqResDealer != null)
            {
                phpReqResDealer.WriteHotResServerReport();
            }
        }

        /// <summary>
        /// Clears the downloaded resources and runs the update again from the package's version.
        /// </summary>
        public void RepairRes()
        {
            ResFileManager.Instance.DeleteFiles(PathManager.BaseInfoPath);
            ResFileManager.Instance.DeleteFiles(PathManager.TempInfoPath);
            StartUpdate();
        }

        private void StartUpdate()
        {
            ResFileManager.Instance.StartLoadLocalInfo(OnLocalInfoLoaded);
        }

        /// <summary>
        /// The package's info is read; the stored info wins when its version is newer.
        /// </summary>
        private void OnLocalInfoLoaded(string version, string secondLine)
        {
            // the first line is "version|packageVersion"
            string[] versions = version.Split('|');
            Config.version = versions[0];
            if (versions.Length > 1)
            {
                Config.packageVersion = versions[1];
            }
            Config.versionSecondLine = secondLine;

            InfoContainer baseInfo = new InfoContainer(EInfoContainerType.Base);
            if (baseInfo.Content != null)
            {
                if (baseInfo.Version != null && new Version(baseInfo.Version) > new Version(Config.version))
                {
                    Config.version = baseInfo.Version;
                    Config.versionSecondLine = baseInfo.SecondLine;
                }
                LoadResPolicy.ReadPairFileData(EPairType.Persistent, baseInfo.Content);
            }
            InfoContainer tempInfo = new InfoContainer(EInfoContainerType.Temp);
            if (tempInfo.Content != null)
            {
                LoadResPolicy.ReadPairFileData(EPairType.TempPersistent, tempInfo.Content);
            }

            phpReqResDealer = new PhpReqResDealer(tempInfo.Version, OnUpdateFinish, OnTip);
            phpReqResDealer.StartPhpReq();
        }

        /// <summary>
        /// Shows a tip of the update, with the dealer's answer to its confirm button.
        /// </summary>
        private void OnTip(LoadingView.ELoadTipType tipType)
        {
            switch (tipType)
            {
                case LoadingView.ELoadTipType.LoadHotFail:
                    loadingView.ShowTip(tipType, phpReqResDealer.HotResUpdateFailCallBack);
                    break;
                case LoadingView.ELoadTipType.LoadOpInfoFail:
                    loadingView.ShowTip(tipType, phpReqResDealer.OpInfoUpdateFailCallback);
                    break;
                case LoadingView.ELoadTipType.LoadHotInfoFail:
                    loadingView.ShowTip(tipType, phpReqResDealer.InfoUpdateFailCallback);
                    break;
                case LoadingView.ELoadTipType.PhpFile:
                case LoadingView.ELoadTipType.ForcePhpFile:
                    loadingView.ShowTip(tipType, phpReqResDealer.OnPhpReqFailTipCallBack);
                    break;
                case LoadingView.ELoadTipType.DealRes:
                    // ShowTip has no text for DealRes; the screen keeps showing the update
                    break;
                default:
                    // NewVersion, VerifyRes and ReadyEnter only set the screen's state; the others
                    // ask the user to act outside the game, so they have no confirm answer
                    loadingView.ShowTip(tipType);
                    break;
            }
        }

        /// <summary>
        /// The update has ended and the resources are verified: the game starts.
        /// </summary>
        private void OnUpdateFinish()
        {
            loadingView.OnLoadHotFinish();
            CustomDebug.Log("Ready to enter the game, version " + Config.version);
            new GameObject("GameMain").AddComponent<GameMain>();
        }
    }
}
