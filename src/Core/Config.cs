namespace EVVONEX.Core
{
    /// <summary>
    /// 全局配置。
    /// </summary>
    public static class Config
    {
        // 当前资源版本
        public static string version = string.Empty;
        // 热更目标版本
        public static string targetVersion = string.Empty;
        // 安装包版本
        public static string packageVersion = string.Empty;
        // 版本信息第二行(加密,资源加载方式等)
        public static string versionSecondLine = string.Empty;
    }
}
