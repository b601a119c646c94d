/*
 * Draws the startup and hot-update loading screen with immediate-mode GUI. Init must run first: it
 * loads the textures and lays out every rect, scaled from a 1280x720 reference. After that,
 * outside code drives the screen through SetProgress, SetObbState, OnLoadHotFinish and
 * ShowTip/HideTip. The flags these set (loadObb, progressValue, bResUpdate, bFinish, loadTipType,
 * bShowTip) together decide which status line, progress bar and modal tip OnGUI draws. Pressing
 * the modal's confirm button runs the stored callback once and then clears it.
 */
using UnityEngine;
using EVVONEX.Core;
/*
/// <summary>
/// 功能详述:启动界面
/// 创建时间：2014-8-30
/// </summary>
*/
namespace EVVONEX.Core
{
    public class LoadingView : MonoBehaviour
    {
        private float lastShowTime;     // 上次刷新时间
        private float cdTime = 0.5f;    // 刷新时间间隔
        public bool IsRunning { get; set; }     // 运行标记

        /// <summary>
        /// Ratio of the real screen to the reference size, e.g. a 1920x1080 screen gives scaleX =
        /// 1920 / 1280 = 1.5 and scaleY = 1080 / 720 = 1.5.
        /// </summary>
        private float scaleX;
        private float scaleY;

        /// <summary>
        /// 屏幕宽度
        /// </summary>
        private float screenWidth = 1280.0f;
        /// <summary>
        /// 屏幕高度
        /// </summary>
        private float screenHight = 720.0f;

        /// <summary>
        /// 进度宽度
        /// </summary>
        private float progressWidth = 993;
        /// <summary>
        /// 字体大小
        /// </summary>
        private int fontSize = 20;
        /// <summary>
        /// Progress fraction, 0 to 1
        /// </summary>
        private float progressValue = 0;

        /// <summary>
        /// Loaded from Resources in Init and released in OnDestroy; OnGUI needs Init to have run
        /// before these are drawn.
        /// </summary>
        private Texture bgTexture;
        private Texture loadingBg;
        private Texture loadingImg;
        private Texture tipBgImg;
        private Texture sureBgImg;

        private Rect bgRect = new Rect();
        private Rect rectText = new Rect();
        private Rect rectTextTip = new Rect();
        private Rect rectOptionTextTip = new Rect();
        private Rect rectBgProgress = new Rect();
        private Rect rectProgress = new Rect();
        private Rect rectGameTip = new Rect();
        private Rect rectCurVersion = new Rect();
        private Rect rectTargetVersion = new Rect();
        private Rect rectTipBg = new Rect();
        private Rect rectSureBg = new Rect();
        private Rect rectTipTitle = new Rect();
        private Rect rectTipContent = new Rect();

        private GUIStyle txtStyle;
        private GUIStyle bloodStyle;

        string progressText = "0%";
        string optionalTip = string.Empty;
        string tipContent = string.Empty;

        private bool bShowTip = false;
        /// <summary>
        /// Set by OnLoadHotFinish; once true, SetProgress ignores further calls, so the bar stays
        /// at full.
        /// </summary>
        private bool bFinish = false;
        /// <summary>
        /// True only when the last progress was above 0 and the tip type is not NewVersion; it
        /// gates drawing the bar and percentage text.
        /// </summary>
        bool bResUpdate = false;
        bool loadObb = false;   // 是否是加载obb

        /// <summary>
        /// The last type passed to ShowTip. It is kept even after the modal closes, because
        /// SetProgress and the finished-state label still read it.
        /// </summary>
        private ELoadTipType loadTipType;
        // 加载提示类型
        public enum ELoadTipType : byte
        {
            Memery,        // 内存不足
            LoadHotFail,   // 下载资源失败
            LoadOpInfoFail,
            LoadHotInfoFail,   // 下载资源失败
            PhpFile,        // 访问异常
            ForcePhpFile,   // 强制访问异常
            ForceReaTip,    // 强制重新安装
            NewVersion,     // 正常更新
            DealRes,        // 处理资源
            VerifyRes,      // 校验资源
            ReadyEnter,     // 即将进入游戏
            NoNetwork       // 网络未连接
        }

        /// <summary>
        /// Confirm-button callback. It is cleared after it runs, or by HideTip without running.
        /// </summary>
        public BaseDelegate onFinish;

        public void Init()
        {
            bgTexture = Resources.Load("Loading/tex_hot_loading") as Texture;
            loadingBg = Resources.Load("Loading/background_yinliangtiao") as Texture;
            loadingImg = Resources.Load("Loading/sign_yinliangtiao") as Texture;
            tipBgImg = Resources.Load("Loading/tipbg") as Texture;
            sureBgImg = Resources.Load("Loading/surebg") as Texture;

            txtStyle = new GUIStyle();
            txtStyle.normal.textColor = Color.white;
            this.IsRunning = true;

            scaleX = Screen.width / screenWidth;
            scaleY = Screen.height / screenHight;

            // Font size follows the horizontal scale only, e.g. 20 * 1.5 = 30 at 1920 wide.
            txtStyle.fontSize = (int)(fontSize * scaleX);   // 字体大小需要等比例改变
            txtStyle.alignment = TextAnchor.MiddleCenter;
            float halfWidth = Screen.width * 0.5f;
            float halfHigh = Screen.height * 0.5f;

            bgRect = new Rect(0, 0, Screen.width, Screen.height);
            rectText = new Rect(halfWidth + 550 * scaleX, halfHigh + 260 * scaleY, 60 * scaleX, 60 * scaleY);
            rectTextTip = new Rect(halfWidth, halfHigh + 260 * scaleY, 60 * scaleX, 60 * scaleY);
            rectBgProgress = new Rect(120 * scaleX, halfHigh + 280 * scaleY, 1000 * scaleX, 22 * scaleY);
            // The bar width is progress times the scaled full width; SetProgress later rewrites
            // only this width, and the position stays fixed.
            rectProgress = new Rect(123 * scaleX, halfHigh + 283 * scaleY, progressWidth * scaleX * progressValue, 16 * scaleY);

            rectCurVersion = new Rect(halfWidth + 220 * scaleX, halfHigh + 286 * scaleY, 60 * scaleX, 60 * scaleY);
            rectTargetVersion = new Rect(halfWidth + 480 * scaleX, halfHigh + 286 * scaleY, 60 * scaleX, 60 * scaleY);
            rectOptionTextTip = new Rect(halfWidth + 480 * scaleX, halfHigh + 286 * scaleY, 60 * scaleX, 60 * scaleY);

            rectGameTip = new Rect(125 * scaleX, halfHigh + 330 * scaleY, 1000 * scaleX, 28 * scaleY);

            rectTipBg = new Rect(halfWidth - 240 * scaleX, halfHigh - 177 * scaleY, 486 * scaleX, 312 * scaleY);
            rectSureBg = new Rect(halfWidth - 65 * scaleX, halfHigh + 83 * scaleY, 170 * scaleX, 170 * scaleY);
            rectTipTitle = new Rect(halfWidth - 50 * scaleX, halfHigh - 180 * scaleY, 100 * scaleX, 60 * scaleY);
            rectTipContent = new Rect(halfWidth - 190 * scaleX, halfHigh - 160 * scaleY, 420 * scaleX, 250 * scaleY);
        }

        private void OnGUI()
        {
            GUI.DrawTexture(bgRect, bgTexture, ScaleMode.ScaleAndCrop);

            // 设置游戏提示
            GUI.Label(rectGameTip, GameTips.Warning(), txtStyle);

            // The bar, its fill and the percentage are drawn only while bResUpdate holds, whatever
            // the status text below.
            if (bResUpdate)
            {
                GUI.DrawTexture(rectBgProgress, loadingBg);
                GUI.DrawTexture(rectProgress, loadingImg);
                GUI.Label(rectText, progressText, txtStyle);
            }

            // 根据不同状态来展示
            if (loadObb)
            {
                // OBB loading takes precedence over every progress state, so this text shows even
                // when progress is set.
                GUI.Label(rectTextTip, GameTips.DealRes(), txtStyle);
            }
            else if (progressValue == 0)
            {
                GUI.Label(rectTextTip, GameTips.Loading_Req(), txtStyle);
            }
            else if (progressValue > 0 && progressValue < 1)
            {
                // Covers progress strictly between 0 and 1, e.g. 0.42. A non-empty optionalTip
                // replaces the generic update text and is drawn at its own rect.
                if (optionalTip == string.Empty)
                    GUI.Label(rectTextTip, GameTips.Loading_Update(), txtStyle);
                else
                    GUI.Label(rectOptionTextTip, optionalTip, txtStyle);
            }
            else if (bResUpdate)
            {
                // Reached only when progress is at least 1 with bResUpdate set, because
                // SetProgress clears bResUpdate for anything not above 0. After OnLoadHotFinish,
                // the tip type chooses the label: VerifyRes and ReadyEnter get their own text, and
                // any other type shows the resource-processing text.
                if (bFinish)
                {
                    if (loadTipType == ELoadTipType.VerifyRes)
                        GUI.Label(rectTextTip, GameTips.VerifyRes(), txtStyle);
                    else if (loadTipType == ELoadTipType.ReadyEnter)
                        GUI.Label(rectTextTip, GameTips.Loading_Finish(), txtStyle);
                    else
                        GUI.Label(rectTextTip, GameTips.DealRes(), txtStyle);
                }
                else
                {
                    // Progress reached 1 through SetProgress without OnLoadHotFinish having been
                    // called.
                    GUI.Label(rectTextTip, GameTips.Loading_Finish(), txtStyle);
                }
            }
            else
            {
                // Remaining cases: progress above 0 while the tip type is NewVersion (bResUpdate
                // stays false), or a negative progress.
                GUI.Label(rectTextTip, GameTips.New_Version_Tip(), txtStyle);
            }

            // 版本
            if (Config.version != string.Empty)
                GUI.Label(rectCurVersion, string.Format(GameTips.Cur_version(), Config.version), txtStyle);
            // Each version label appears only when its Config string is non-empty; the text is the
            // GameTips pattern formatted with that version.
            if (Config.targetVersion != string.Empty)
                GUI.Label(rectTargetVersion, string.Format(GameTips.Target_Version(), Config.targetVersion), txtStyle);

            if (bShowTip)
            {
                GUI.DrawTexture(rectTipBg, tipBgImg);
                GUI.Label(rectTipContent, tipContent, txtStyle);
                GUI.Label(rectTipTitle, GameTips.Tip_Title(), txtStyle);
                // With no callback, a click does nothing and the modal stays up. Otherwise the
                // modal is hidden before the callback runs, and the callback is cleared
                // afterwards, so one ShowTip fires it at most once.
                if (GUI.Button(rectSureBg, sureBgImg, GUIStyle.none))
                {
                    if (onFinish != null)
                    {
                        bShowTip = false;
                        onFinish();
                        onFinish = null;
                    }
                }
            }
        }

        public void SetObbState(bool obb)
        {
            loadObb = obb;
        }

        /// <summary>
        /// 设置加载进度
        /// </summary>
        /// <param name="progress"></param>
        public void SetProgress(float progress)
        {
            // After OnLoadHotFinish, later progress reports cannot move the bar back from full.
            if (bFinish)
                return;
            progressValue = progress;
            // Standard percent format, e.g. 0.5 gives about 50.00 %; the symbol and spacing follow
            // the current culture.
            progressText = progress.ToString("P");
            // E.g. with scaleX 1.5 and progress 0.5: 993 * 1.5 * 0.5 = 744.75 pixels.
            rectProgress.width = progressWidth * scaleX * progressValue;
            // A NewVersion tip keeps the bar hidden even while progress is reported.
            if (progress > 0 && loadTipType != ELoadTipType.NewVersion)
                bResUpdate = true;
            else
                bResUpdate = false;
        }

        public void OnLoadHotFinish()
        {
            // Must precede setting bFinish, since SetProgress returns early once bFinish is true.
            SetProgress(1);
            bFinish = true;
        }

        public void ShowTip(ELoadTipType tipType, BaseDelegate Okfunc = null)
        {
            // The modal is shown by default, and the switch turns it off again for the types that
            // need no modal.
            bShowTip = true;
            onFinish = Okfunc;
            loadTipType = tipType;
            switch (tipType)
            {
                case ELoadTipType.Memery:
                    tipContent = GameTips.Memery();
                    break;
                case ELoadTipType.LoadHotFail:
                case ELoadTipType.LoadOpInfoFail:
                case ELoadTipType.LoadHotInfoFail:
                    tipContent = GameTips.ResHotFail();
                    break;
                case ELoadTipType.PhpFile:
                    tipContent = GameTips.PhpFile();
                    break;
                case ELoadTipType.ForcePhpFile:
                    tipContent = GameTips.PhpFile();
                    break;
                case ELoadTipType.NoNetwork:
                    tipContent = GameTips.NoNetwork();
                    break;
                case ELoadTipType.ForceReaTip:
                    tipContent = GameTips.ForceResTip();
                    break;
                // A new version shows no modal and hides the bar; later SetProgress calls keep it
                // hidden while this type stays current.
                case ELoadTipType.NewVersion:
                    bShowTip = false;
                    bResUpdate = false;
                    break;
                // These only record loadTipType for the finished-state label; tipContent keeps its
                // previous text.
                case ELoadTipType.VerifyRes:
                case ELoadTipType.ReadyEnter:
                    bShowTip = false;
                    break;
                // DealRes has no case of its own, so it lands here and shows the no-network text,
                // as does any value outside the enum.
                default:
                    tipContent = GameTips.NoNetwork();
                    break;
            }
        }
        /// <summary>
        /// Closes the modal and drops the callback without running it.
        /// </summary>
        public void HideTip()
        {
            bShowTip = false;
            onFinish = null;
        }

        /// <summary>
        /// Only clears IsRunning; the component and its textures remain until Unity destroys it,
        /// when OnDestroy unloads them.
        /// </summary>
        public void TryDestroy()
        {
            IsRunning = false;
        }

        private void OnDestroy()
        {
            // Releases each texture that Init loaded from Resources, skipping any that failed to
            // load.
            if (bgTexture != null)
                Resources.UnloadAsset(bgTexture);
            if (loadingBg != null)
                Resources.UnloadAsset(loadingBg);
            if (loadingImg != null)
                Resources.UnloadAsset(loadingImg);
            if (tipBgImg != null)
                Resources.UnloadAsset(tipBgImg);
            if (sureBgImg != null)
                Resources.UnloadAsset(sureBgImg);
            if (txtStyle != null)
                txtStyle = null;
        }
    }   // class End
}
