/*
 * Shared colour strings for UI text. Each plain field holds hex digits, and the matching S field
 * holds the same digits with a leading '#'. Some entries have eight digits, where the extra pair
 * is alpha.
 */
namespace EVVONEX.UI
{
	/// <summary>
	/// ui颜色数据和接口.
	/// </summary>
    public  sealed class ColorString
    {
        /// <summary>
        /// These are public static fields rather than constants, so any code can reassign them at
        /// runtime for every later reader.
        /// </summary>
        public static string white = "fcf7f6";
        public static string whiteS = "#fcf7f6";

        public static string blue = "2a94f7";
        public static string blueS = "#2a94f7";

        public static string purple = "cc54f9";
        public static string purpleS = "#cc54f9";

        public static string orange = "fccc26";
        public static string orangeS = "#fccc26";

        public static string red = "eb3838";
        public static string redS = "#eb3838";

        public static string pink = "fb53d2";
        public static string pinkS = "#fb53d2";

        public static string yellow = "f4e499";
        public static string yellowS = "#f4e499";

        public static string green = "32DE52";
        public static string greenS = "#32DE52";

        public static string cyan = "36f8ff";
        public static string cyanS = "#36f8ff";

        public static string yellow2 = "FFF392FF";
        public static string yellow2S = "#FFF392FF";

        public static string white2 = "FFFFFFFF";
        public static string white2S = "#FFFFFFFF";
        public static string greyTextColor = "FFFFFF99";


        /// <summary>
        /// These two, marryColorS and yellow3S exist only in the '#' form, while greyTextColor and
        /// maskColor exist only without it.
        /// </summary>
        public static string buleGrey = "#6584ab";
        public static string buleHL = "#bcd2ee";

        public static string maskColor = "383838FF";//item遮罩颜色
        public static string grey = "a4a4a4FF";
        public static string greyS = "#a4a4a4FF";
        public static string marryColorS = "#ff5ed9FF";
        public static string yellow3S = "#f6ef9d";

    }
}
