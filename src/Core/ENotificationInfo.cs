namespace EVVONEX.Core
{
    /// <summary>
    /// 数字通知id。
    /// </summary>
    public static class ENotificationInfo
    {
        public const int atkmodechange = 1001;          // 攻击模式改变, 内容为double
        public const int ClickNpc = 1002;               // 点击NPC, 内容为NPC的ActorData
        public const int BossHurt = 1003;               // 击中boss, 内容为BossId
        public const int BossStoryState = 1004;         // boss剧情状态
        public const int BossRefreshTimeUpdate = 1005;  // boss刷新时间更新
        public const int UpdateIfShowHonor = 1006;      // 是否显示称号
    }

    /// <summary>
    /// 字符串命令。
    /// </summary>
    public static class NoticeCommand
    {
        public const string FULL_SCREEN_UI_OPEN = "FULL_SCREEN_UI_OPEN";
        public const string FULL_SCREEN_UI_ClOSE = "FULL_SCREEN_UI_ClOSE";
        public const string CHAT_VIEW_OPEN = "CHAT_VIEW_OPEN";
        public const string CHAT_VIEW_CLOSE = "CHAT_VIEW_CLOSE";
        public const string LOGIN_SUCCEED = "LOGIN_SUCCEED";
        public const string TRANSFER_SCENE_FAIL = "TRANSFER_SCENE_FAIL";
        public const string HOT_RES_DATA_BACK = "HOT_RES_DATA_BACK";
        public const string OFF_LINE_PLAYER_HIT = "OFF_LINE_PLAYER_HIT";
        public const string LV_DIFF_TOO_MUCH = "LV_DIFF_TOO_MUCH";
    }
}
