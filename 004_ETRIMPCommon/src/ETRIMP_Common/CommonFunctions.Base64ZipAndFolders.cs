/*
 * Provides static helpers for byte-width string padding, Base64 decoding, zipping the top-level
 * files of a folder, reading a file into memory, hashing every file under a folder tree, and
 * deleting or copying folders. PadString measures width through CountMatchingChars and
 * IsAsciiChar. ZipFile hands its file list to AddFilesToZip, GetFilesMd5Value gathers paths
 * through GetFolderFiles before hashing each one, and CopyDirectory calls itself for each
 * subfolder. Paths are split and joined with the separator text from GetLocalizedText(145396), and
 * most failures are written through WriteExceptionLog instead of being thrown.
 */
using System;
using System.Management;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using Entities;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace ETRIMP_Common
{
    /// <summary>
    /// 公共功能类
    /// </summary>
    public static partial class CommonFunctions
    {
        #region 字符数据处理
        /// <summary>
        /// 按字节宽度在字符串右侧补齐指定字符
        /// </summary>
        /// <param name="value">原字符串</param>
        /// <param name="stringLength">补齐后的字节宽度</param>
        /// <param name="c">补齐用的字符</param>
        /// <returns>补齐后的字符串</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string PadString(object value, int stringLength, char c)
        {
            // A null value counts as empty, so its width is 0 and the result is made only of
            // padding characters.
            if (value == null)
            {
                value = "";
            }
            // Width counts ASCII as 1 and anything else as 2: "ab中" measures 1+1+2 = 4.
            int length = CountMatchingChars(value);
            if (length >= stringLength)
            {
                // A value that is already wide enough is returned unchanged and never truncated;
                // the cast needs value to be a string.
                return (string)value;
            }
            StringBuilder b = new StringBuilder();
            b.Append(value);
            // One padding character is appended per missing width unit: "ab中" padded to 6 gets 6-4
            // = 2 copies of c.
            for (int i = 0; i < stringLength - length; i++)
            {
                b.Append(c);
            }
            return b.ToString();
        }

        /// <summary>
        /// 计算字节长度
        /// </summary>
        /// <param name="ptr">字符串</param>
        /// <returns>ASCII字符计1，其他字符计2的长度</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int CountMatchingChars(object ptr)
        {
            if (ptr == null)
            {
                return 0;
            }
            // The cast needs a sequence of chars, which a string is; any other object type throws
            // InvalidCastException here.
            char[] chars = ((IEnumerable<char>)ptr).ToArray();
            int count = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                count++;
                // Non-ASCII characters add a second unit, so "a中" gives 3.
                if (!IsAsciiChar(chars[i]))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 判断是否为ASCII字符
        /// </summary>
        /// <param name="c">字符</param>
        /// <returns>小于128时为true</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsAsciiChar(char c)
        {
            // char is unsigned, so integer division by 128 is zero only for codes 0 to 127: 'A'
            // (65) gives 0, while a code of 200 gives 1.
            return c / 128 == 0;
        }
        #endregion

        #region 加密解密

        #region Base64加密解密

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="encodeType">编码方式</param>
        /// <param name="result">Base64字符串</param>
        /// <returns>解密后的字符串，失败时为null</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string Base64Decode(Encoding encodeType, string result)
        {
            string decode = string.Empty;
            // This conversion sits outside the try, so malformed Base64 or a null string throws to
            // the caller instead of producing null.
            byte[] b = Convert.FromBase64String(result);
            try
            {
                // Only a failure inside DecodeBytes is turned into a null result.
                decode = (string)DecodeBytes(encodeType, b);
            }
            catch
            {
                decode = null;
            }
            return decode;
        }
        #endregion

        #endregion

        #region 文件和文件夹操作相关

        /// <summary>
        /// 将文件压缩为zip格式文件
        /// </summary>
        /// <param name="strDirectory">需要压缩的文件目录</param>
        /// <param name="zipedFile">压缩成的文件</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ZipFile(string strDirectory, string zipedFile)
        {
            try
            {
                // The method returns without doing anything if the source folder is missing or the
                // zip already exists, so an existing archive is never overwritten.
                if (!Directory.Exists(strDirectory) || File.Exists(zipedFile)) return;
                // Only files directly in the folder are listed; subfolders and their contents are
                // not zipped.
                string[] filenames = Directory.GetFiles(strDirectory);
                if (filenames == null || filenames.Length == 0) return;
                // The inner using disposes the zip stream first, which finishes the archive before
                // the file stream underneath is closed.
                using (FileStream zipFileStream = File.Create(zipedFile))
                {
                    using (ZipOutputStream ZipStream = new ZipOutputStream(zipFileStream))
                    {
                        AddFilesToZip(filenames, ZipStream);
                    }
                }
            }
            catch (Exception exc)
            {
                // After a failure the partly written zip is deleted, because a leftover file would
                // make every later call return early at the existence check.
                WriteExceptionLog(exc, GetLocalizedText(148358));
                try
                {
                    if (File.Exists(zipedFile)) File.Delete(zipedFile);
                }
                catch (Exception delExc)
                {
                    WriteExceptionLog(delExc, GetLocalizedText(148358));
                }
            }
        }
        /// <summary>
        /// 将指定的文件列表压缩
        /// </summary>
        /// <param name="filenames">文件列表</param>
        /// <param name="ZipStream">压缩后的文件</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddFilesToZip(string[] filenames, ZipOutputStream ZipStream)
        {
            for (int i = 0; i < filenames.Length; i++)
            {
                string file = filenames[i];
                using (FileStream Statik = File.OpenRead(file))
                {
                    // Each file is buffered whole with a single Read call, so its size is bounded
                    // by what a byte array can hold.
                    byte[] buffer = new byte[Statik.Length];
                    Statik.Read(buffer, 0, buffer.Length);
                    // The entry name is the text after the last separator; if no separator is
                    // found, LastIndexOf gives -1, +1 gives 0, and the full path becomes the name.
                    string filename = file.Substring(file.LastIndexOf(GetLocalizedText(145396)) + 1);
                    ZipEntry entry = new ZipEntry(filename);
                    entry.DateTime = DateTime.Now;
                    // The size is set before PutNextEntry so that the entry header is written with
                    // it.
                    entry.Size = Statik.Length;
                    // Closing early is harmless because the contents are already in the buffer,
                    // and the later dispose by using has no further effect.
                    Statik.Close();
                    ZipStream.PutNextEntry(entry);
                    ZipStream.Write(buffer, 0, buffer.Length);
                }
            }
        }
        /// <summary>
        /// 获取一个文件指定的字节数组输出
        /// </summary>
        /// <param name="path">需要读取的文件</param>
        /// <returns>字节数据</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] GetBytesByPath(string path)
        {
            // The stream is opened outside the try, so a missing or locked path throws to the
            // caller; only failures while reading are logged, and then null is returned.
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] buffur = null;
            try
            {
                BinaryReader br = new BinaryReader(fs);
                // ReadBytes takes an int count, so the long length is cast down.
                buffur = br.ReadBytes((int)fs.Length);
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, GetLocalizedText(148370));
            }
            finally
            {
                fs.Flush();
                fs.Close();
            }

            return buffur;
        }
        /// <summary>
        /// 获取path下文件的所有文件名及md5值
        /// </summary>
        /// <param name="strPath">文件夹路径</param>
        /// <returns>文件路径与md5值的合集，出错时为null</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetFilesMd5Value(string strPath)
        {
            var diyDic = new Dictionary<string, string>();
            try
            {
                List<string> allfiles = new List<string>();
                // All paths are collected first, recursively, before any file is opened.
                GetFolderFiles(strPath, allfiles);
                int returncode;
                string md5;
                string path;
                foreach (string strfilePath in allfiles)
                {
                    returncode = 0;
                    // Read access lets read-only files be hashed. Any other failure, such as a
                    // locked file, makes the method log the error and return null.
                    using (FileStream fs = new FileStream(strfilePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] filebt = new byte[fs.Length];//定义字节数组来存储读取内容
                        fs.Read(filebt, 0, (int)fs.Length);
                        // GetMD5Str signals success with 0; its path output is not used here.
                        returncode = GetMD5Str(filebt, out md5, out path);
                    }
                    // A non-zero code is stored as an empty string, so a file whose hash fails
                    // still gets an entry.
                    if (returncode == 0)
                    {
                        diyDic.Add(strfilePath, md5);
                    }
                    else
                        diyDic.Add(strfilePath, "");
                }
                return diyDic;
            }
            catch (Exception exp)
            {
                // Any exception, including one from GetFolderFiles, throws away the partial
                // dictionary and returns null.
                CommonFunctions.WriteExceptionLog(exp, ResourceStrings.StringTable.Get(148388));
                return null;
            }
        }
        /// <summary>
        /// 获取文件夹下所有文件的完整路径
        /// </summary>
        /// <param name="strPath">文件夹路径</param>
        /// <param name="listfile">文件路径的合集</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GetFolderFiles(string strPath, List<string> listfile)
        {
            // Paths are appended to the caller's list, which is not cleared first; a missing
            // folder makes GetFiles throw.
            DirectoryInfo folder = new DirectoryInfo(strPath);

            FileInfo[] files = folder.GetFiles();
            foreach (FileInfo fileinfo in files)
            {
                listfile.Add(fileinfo.FullName);
            }
            // Each direct subfolder has its own files added here, and each of its subfolders is
            // handled by a recursive call, so every depth is covered. For a/x, a/b/y and a/b/c/z,
            // the list gets x, then y, then z from the call on c.
            DirectoryInfo[] subfolders = folder.GetDirectories();
            foreach (DirectoryInfo item in subfolders)
            {
                FileInfo[] subfiles = item.GetFiles();
                if (subfiles != null && subfiles.Length > 0)
                {
                    foreach (FileInfo fileinfo in subfiles)
                    {
                        listfile.Add(fileinfo.FullName);
                    }
                }
                DirectoryInfo[] subsubfolders = item.GetDirectories();
                if (subsubfolders != null && subsubfolders.Length > 0)
                {
                    foreach (DirectoryInfo subitem in subsubfolders)
                    {
                        GetFolderFiles(subitem.FullName, listfile);
                    }
                }
            }
        }
        /// <summary>
        /// 删除非空文件夹
        /// </summary>
        /// <param name="path">文件夹路径</param>
        /// <param name="recursive">是否删除子文件夹及文件</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DeleteDirectory(string path, bool recursive)
        {
            try
            {
                // A folder that does not exist counts as already deleted and returns true.
                if (!Directory.Exists(path))
                {
                    return true;
                }
                // With recursive false, a folder that is not empty throws IOException, which is
                // logged and returns false.
                Directory.Delete(path, recursive);
                return true;
            }
            catch (Exception exp)
            {
                WriteExceptionLog(exp, GetLocalizedText(148408));
                return false;
            }
        }
        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="obj">要复制的文件夹、目标文件夹、需复制的文件列表（可为空）</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CopyDirectory(object[] obj)
        {
            // obj needs at least three elements: source folder, target parent folder, and either
            // null or a List<khda_info>.
            string dir = obj[0].ToString();
            string targetPath = obj[1].ToString();
            List<string> fileList = new List<string>();
            if (obj[2] != null)
            {
                // Each filter name is file_name joined with file_ext; an empty list leaves
                // fileList empty, which disables filtering just as null does.
                foreach (khda_info info in (List<khda_info>)obj[2])
                {
                    fileList.Add(string.Concat(info.file_name, info.file_ext));
                }
            }
            // folderName is the last path segment of the source, and the copy is placed under the
            // target with that name.
            string folderName = dir.Substring(dir.LastIndexOf(GetLocalizedText(145396)) + 1);
            string targetPathAndFolderName;
            // If the target already ends with the separator, the separator is not added again.
            if (targetPath.LastIndexOf(GetLocalizedText(145396)) == targetPath.Length - 1)
            {
                targetPathAndFolderName = string.Concat(targetPath, folderName);
            }
            else
            {
                targetPathAndFolderName = string.Concat(targetPath, GetLocalizedText(145396), folderName);
            }
            string[] entries = Directory.GetFileSystemEntries(dir);
            for (int i = 0; i < entries.Length; i++)
            {
                string file = entries[i];
                // The relative name is the entry path minus the source folder and one separator.
                // This check also applies to subfolder entries, so when a filter is given, a
                // subfolder is copied only if its name is in the list.
                if (fileList.Count > 0 && !fileList.Contains(file.Substring(dir.Length + 1, file.Length - dir.Length - 1)))
                {
                    continue;
                }
                if (!Directory.Exists(file))
                {
                    string targetFile = string.Concat(targetPathAndFolderName, GetLocalizedText(145396), file.Substring(file.LastIndexOf(GetLocalizedText(145396)) + 1));
                    // The target folder is created only when the first file is copied into it.
                    if (!Directory.Exists(targetPathAndFolderName))
                    {
                        Directory.CreateDirectory(targetPathAndFolderName);
                    }
                    // Existing target files are overwritten.
                    File.Copy(file, targetFile, true);
                }
                else
                {
                    string targetFolder = string.Concat(targetPathAndFolderName, GetLocalizedText(145396), file.Substring(file.LastIndexOf(GetLocalizedText(145396)) + 1));
                    if (!Directory.Exists(targetFolder))
                    {
                        // The subfolder is created here, so empty source subfolders still appear
                        // in the target.
                        Directory.CreateDirectory(targetFolder);
                    }
                    // obj[2] is left null, so the recursive call copies the subfolder unfiltered.
                    // Passing targetPathAndFolderName as the parent makes that call's own target
                    // equal to targetFolder.
                    object[] directionary = new object[3];
                    directionary[0] = file;
                    directionary[1] = targetPathAndFolderName;
                    CopyDirectory(directionary);
                }
            }
        }
        #endregion
    }
}
