namespace EVVONEX.Core
{
    // 文件字典对所在的路径类型
    public enum EPairType
    {
        InPackage,      // 安装包内
        Persistent,     // 持久化目录
        TempPersistent, // 临时下载目录
    }

    // 资源在文件字典对中的状态
    public enum EResPathType
    {
        None,
        sameHot,
        sameOp,
        sameHotPath,
        sameOpPath,
    }
}
