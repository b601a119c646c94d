namespace EVVONEX.Core
{
    // where a FileInfoDicPair's files are
    public enum EPairType
    {
        InPackage,      // in the package
        Persistent,     // the persistent folder
        TempPersistent, // the temp download folder
    }

    // how an entry stands in a FileInfoDicPair
    public enum EResPathType
    {
        None,
        sameHot,
        sameOp,
        sameHotPath,
        sameOpPath,
    }
}
