namespace EVVONEX.Core
{
    /// <summary>
    /// Numeric notification ids.
    /// </summary>
    public static class ENotificationInfo
    {
        public const int atkmodechange = 1001;          // attack mode changed, payload a double
        public const int ClickNpc = 1002;               // NPC clicked, payload its ActorData
        public const int BossHurt = 1003;               // boss hit, payload its BossId
        public const int BossStoryState = 1004;         // boss story state
        public const int BossRefreshTimeUpdate = 1005;  // boss refresh time changed
        public const int UpdateIfShowHonor = 1006;      // honour display changed
    }

    /// <summary>
    /// String commands.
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
