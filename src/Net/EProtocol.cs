namespace EVVONEX.Net
{
    /// <summary>
    /// Protocol ids sent in each frame; a message's name is the name of its contract class.
    /// </summary>
    public enum EProtocol : ushort
    {
        HeartBeat = 1,
        TransferSceneReq = 1001,
        TransferSceneRsp = 1002,
        TeleportReq = 1003,
        TeleportRsp = 1004,
        DupFinishNodeReq = 1005,
    }
}
