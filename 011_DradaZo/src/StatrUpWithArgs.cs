/*
 * Static fields hold startup arguments and settings that any code can read without an instance.
 */
using System.Collections.Generic;

namespace DradaZo
{
    /// <summary>
    /// 应用程序启动时带参数启动
    /// </summary>
    public class StatrUpWithArgs
    {
        public static string[] para = null;
        public static bool SJZS = false;
        /// <summary>
        /// Stays null until some code assigns a dictionary to it.
        /// </summary>
        public static Dictionary<string, string> SysStartPam;
    }
}
