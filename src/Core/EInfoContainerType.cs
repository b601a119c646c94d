namespace EVVONEX.Core
{
    public enum EInfoContainerType
    {
        Base,   // 持久化目录的info
        Temp,   // 临时目录的info
        Cnd,    // 缓存的cdn info
    }
}
