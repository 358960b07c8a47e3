/*
 * Two file-name helpers: one takes the file name from a full path, the other tests a name's ending
 * against an extension, ignoring case.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace ETRIMP_Common
{
    /// <summary>
    /// 通用文件检查
    /// </summary>
    public static class CommonCheckPublic
    {
        /// <summary>
        /// 从完整路径取得文件名
        /// </summary>
        public static string GetFileNameFromFilePath(string filePath)
        {
            // Returns the part after the last directory separator, so "dir\data.xml" gives
            // "data.xml"; a null path gives null.
            return Path.GetFileName(filePath);
        }

        /// <summary>
        /// 文件名是否以指定扩展名结尾(不区分大小写)
        /// </summary>
        public static bool RegexIsRealityFile(string fileName, string extension)
        {
            // Regex.Escape makes a dot in extension literal and $ anchors it at the end, so
            // ("DATA.XML", ".xml") is true.
            return Regex.IsMatch(fileName ?? string.Empty, Regex.Escape(extension) + "$", RegexOptions.IgnoreCase);
        }
    }
}
