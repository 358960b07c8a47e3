/*
 * Update-check helpers for EnterpriceCheck: they read the local and online versions, decide
 * whether an update is needed, then download the update archive and unpack it. The steps share
 * state through static FrameworkInfomation fields. CheckSystemVersion writes CurrSysVersion,
 * IsSystemReady reads FlagIsUpdate after CompareSysVersions runs, and StartNewUpdate builds its
 * download path from AppBase, LocalFilePathName and NewSysVerUrl. The nested
 * BusinessDataBiz.DecodeCBCFile decrypts a file in place and reports success as a bool.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WelriVel
{
    /// <summary>
    /// Members that EnterpriceCheck's update check calls but that the first commit declares
    /// nowhere, written from their callers (CheckNeedUpdate, UpdateProgram, NewUpdate).
    /// </summary>
    public partial class EnterpriceCheck
    {
        /// <summary>
        /// Resolves a fixed index to its string through Resources.CryptoHelper.DecryptString; the
        /// download path below is built from two of these.
        /// </summary>
        internal static string LookupString(int index)
        {
            return global::Resources.CryptoHelper.DecryptString(index);
        }

        //本地版本
        private static void CheckSystemVersion()
        {
            // Stores the local version in shared static state, where the later comparison step can
            // read it.
            FrameworkInfomation.CurrSysVersion = GetSoftwareVersioning();
        }

        //在线版本
        private static void RunBusinessInit()
        {
            SysBusinessLogic.SystemVersionCheck();
        }

        //是否需要更新
        private static bool IsSystemReady()
        {
            // The comparison runs before the flag is read, so the returned value is whatever
            // FlagIsUpdate holds after CompareSysVersions.
            CompareSysVersions();
            return FrameworkInfomation.FlagIsUpdate;
        }

        private static void RunSystemCheck()
        {
            UpdateProgram();
        }

        //取得升级包信息
        private static void ShowLoading()
        {
            Loading();
        }

        //下载升级包并启动更新程序
        private static void StartNewUpdate()
        {
            // The pieces are joined with no separators added, so the values themselves must carry
            // any path separators.
            string zipFile = string.Concat(new string[] { FrameworkInfomation.AppBase, FrameworkInfomation.LocalFilePathName, LookupString(820), FrameworkInfomation.NewSysVerUrl, LookupString(1520) });
            // CreateDirectory also creates missing parent folders and does nothing when the folder
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(zipFile));
            // The object size is fetched first because the partial download is given the total
            // length.
            long fileLength = SysBusinessLogic.GetObjectSize(FrameworkInfomation.BucketName, FrameworkInfomation.sysDownloadPath);
            GetObjectPartly2(FrameworkInfomation.BucketName, FrameworkInfomation.sysDownloadPath, zipFile, fileLength);
            // NewUpdate starts only after GetObjectPartly2 has returned, so it runs against the
            // finished download.
            NewUpdate();
        }

        /// <summary>
        /// 解压升级包：objPam[0] 压缩文件，objPam[1] 解压目录（同名文件覆盖）
        /// </summary>
        private static void UnzipSystemFiles(object[] objPam)
        {
            // objPam[0] is the archive path and objPam[1] the target folder; both go through
            // ToString, so a null element throws.
            string target = objPam[1].ToString();
            using (ZipArchive zip = ZipFile.OpenRead(objPam[0].ToString()))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string path = Path.Combine(target, entry.FullName);
                    // An entry with an empty Name is a directory entry (its FullName ends in a
                    // slash), so only the folder is created.
                    if (entry.Name.Length == 0)
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    // Parent folders are created for every file because an archive need not list
                    // its directories; passing true to ExtractToFile overwrites existing files.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                }
            }
        }

        public partial class BusinessDataBiz
        {
            /// <summary>
            /// 3DES(CBC) 解密文件(覆盖原文件)，失败返回false且不改动文件
            /// </summary>
            public static bool DecodeCBCFile(string filePath, string key)
            {
                try
                {
                    // The key string is used as UTF-8 bytes with an 8-byte IV, and the whole file
                    // is read into memory.
                    byte[] plain = Des3DecodeCBC(Encoding.UTF8.GetBytes(key), new byte[8], File.ReadAllBytes(filePath));
                    // A null result returns false before the file is opened for writing, so the
                    // original stays unchanged.
                    if (plain == null)
                    {
                        return false;
                    }
                    int length = plain.Length;
                    // Trailing zero bytes are trimmed. For example, a 16-byte result ending in
                    // three zeros writes 13 bytes. Zeros that belong to the content at the end are
                    // dropped as well.
                    while (length > 0 && plain[length - 1] == 0)
                    {
                        length--;
                    }
                    // FileMode.Create truncates the existing file, and this happens only after
                    // decryption has produced a result.
                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        fs.Write(plain, 0, length);
                    }
                    return true;
                }
                catch (Exception)
                {
                    // Any exception, such as a missing file or a key the decryptor rejects, is
                    // reported as false.
                    return false;
                }
            }
        }
    }
}
