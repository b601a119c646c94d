namespace EVVONEX.Core
{
    public enum EInfoContainerType
    {
        Base,   // info of the persistent folder
        Temp,   // info of the temp folder
        Cnd,    // cached CDN info
    }
}
