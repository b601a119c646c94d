namespace Priveza
{
    /// <summary>
    /// Resource encryption flags, set from the second line of the version service's reply.
    /// </summary>
    public static class AES
    {
        public static bool NeedAES = false;
        public static EncodeCodeType EncodeCode = EncodeCodeType.None;
        // key code from characters 10-11 of a 12-character second line
        public static string NewVersionKey;

        // what is encrypted
        public enum EncodeCodeType
        {
            None,
            LuaExcel,   // Lua scripts and tables
            AllRes,     // every resource
        }
    }
}
