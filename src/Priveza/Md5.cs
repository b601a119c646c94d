using System.Security.Cryptography;
using System.Text;

namespace Priveza
{
    public static class Md5
    {
        public static bool NeedMD5 = false;

        /// <summary>
        /// Request signature: MD5 of the UTF-8 text, lower-case hex.
        /// </summary>
        public static string GetResInfoMd5(string s)
        {
            return GetMd5(Encoding.UTF8.GetBytes(s));
        }

        public static string GetMd5(byte[] bytes)
        {
            return System.Convert.ToHexStringLower(MD5.HashData(bytes));
        }
    }
}
