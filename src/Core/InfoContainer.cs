/*
 * Reads one info file, chosen by container type, as soon as it is constructed. It exposes the raw
 * text plus the version, package version and second line parsed from the header. These values stay
 * null when the file is missing or too short.
 */
using System.IO;

namespace EVVONEX.Core
{
    public class InfoContainer
    {
        private string infoPath;
        private EInfoContainerType curType;
        private string version;
        private string packageVerion;
        private string secondLine;
        private string content;

        public InfoContainer(EInfoContainerType ty)
        {
            curType = ty;
            // A type outside the three cases leaves infoPath null; File.Exists then returns false
            // and nothing is read.
            switch (curType)
            {
                case EInfoContainerType.Base:
                    infoPath = PathManager.BaseHotInfo();
                    break;
                case EInfoContainerType.Temp:
                    infoPath = PathManager.TempHotInfo();
                    break;
                case EInfoContainerType.Cnd:
                    infoPath = PathManager.CndHotInfo();
                    break;
                default:
                    break;
            }
            ReadContent();
        }
        public string Version
        {
            get
            {
                return version;
            }
        }
        public string PackageVerion
        {
            get
            {
                return packageVerion;
            }
        }
        public string SecondLine
        {
            get
            {
                return secondLine;
            }
        }
        public string Content
        {
            get
            {
                return content;
            }
        }
        private void ReadContent()
        {
            if (File.Exists(infoPath))
            {
                content = File.ReadAllText(infoPath);
            }
            if (content != null)
            {
                string[] strArray = content.Split('\n');
                // The text must split into more than two parts on newlines before any header field
                // is read; "v|p\nline\nbody" gives three. Shorter text leaves the version fields
                // null while Content still holds it.
                if (strArray.Length > 2)
                {
                    // The first element of the returned array becomes the version, and the second,
                    // when present, the package version.
                    string[] infoArray = ResFileManager.Instance.GetVersionFromString(strArray);
                    version = infoArray[0];
                    if (infoArray.Length > 1)
                    {
                        packageVerion = infoArray[1];
                    }
                    secondLine = GetSecondLineFromString(strArray);
                }
            }
        }
        private string GetSecondLineFromString(string[] strArray)
        {
            if (strArray.Length > 2)
            {
                return strArray[1];
            }
            return null;
        }
    }
}
