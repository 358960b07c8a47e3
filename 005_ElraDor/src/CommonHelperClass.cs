/*
 * File system and string helpers.
 */
using System;
using System.IO;

namespace ElraDor
{
    /// <summary>
    /// 公共帮助方法
    /// </summary>
    public static class CommonHelperClass
    {
        /// <summary>
        /// 删除目录下的全部文件；includeSubDirectories 为 true 时子目录及其内容也一并删除（目录本身保留）
        /// </summary>
        public static void DeleteAllFile(string path, bool includeSubDirectories)
        {
            if (!Directory.Exists(path))
                return;
            foreach (string file in Directory.GetFiles(path))
            {
                // Clearing attributes first lets read-only files be deleted.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            if (includeSubDirectories)
            {
                foreach (string dir in Directory.GetDirectories(path))
                {
                    // Each subdirectory is emptied recursively first, because Directory.Delete
                    // without recursion fails on a non-empty directory.
                    DeleteAllFile(dir, true);
                    Directory.Delete(dir);
                }
            }
        }

        /// <summary>
        /// 两个字符串逐字符相等（区分大小写；两个 null 相等）
        /// </summary>
        public static bool CharEquals(string left, string right)
        {
            // Ordinal comparison, so culture rules play no part and one null operand gives false.
            return string.Equals(left, right, StringComparison.Ordinal);
        }
    }
}
