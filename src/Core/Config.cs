namespace EVVONEX.Core
{
    /// <summary>
    /// Global settings.
    /// </summary>
    public static class Config
    {
        // current resource version
        public static string version = string.Empty;
        // version the hot update goes to
        public static string targetVersion = string.Empty;
        // package version
        public static string packageVersion = string.Empty;
        // second line of the version info (encryption, load policy ...)
        public static string versionSecondLine = string.Empty;
        // how far the player looks for battle targets
        public static float playerAutoFindTargetDis = 15f;
        // extra height of the overhead labels on a rider or when transformed
        public static float riderHeight = 1f;
    }
}
