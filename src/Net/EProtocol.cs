namespace EVVONEX.Net
{
    /// <summary>
    /// Protocol ids sent in each frame; a message's name is the name of its contract class.
    /// </summary>
    public enum EProtocol : ushort
    {
        HeartBeat = 1,
        TransferSceneReq = 1001,
        TeleportReq = 1003,
    }
}
