namespace EVVONEX.Core
{
    // how far the CDN info load has got
    public enum ELoadCndInfoState
    {
        None,
        Active,     // loading
        Success,    // loaded
    }
}
