/*
 * Packs folders into zip archives and unpacks them, mostly through SharpZipLib streams, plus two
 * static wrappers around native DLL entry points that turn an integer result into a bool.
 * ZipFromFolder hands off to CompressDirectory, which walks the tree recursively through
 * zipOutputDirectory, sharing one output stream and one buffer. ZipFileDirectory and ZipFileDir
 * archive only the top-level files of a folder through the two zip overloads, and ZipFileDir can
 * set a password. Extract, unshfkZipFile and unZipFile read entries in archive order, drop any
 * name that LeavesTargetFolder rejects, create folders and copy each entry's bytes out.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ETRIMP_Common
{
    public class FolderZip
    {
        /// <summary>
        /// 压缩文件夹（云备份）：sourcePath 下的全部文件压入 savePath；isConvert 为真时用最高压缩级别
        /// </summary>
        public void ZipFromFolder(string sourcePath, string savePath, bool isConvert = false)
        {
            // Maps the flag to a SharpZipLib level: true gives 9, the highest, and false gives 6.
            CompressDirectory(sourcePath, savePath, isConvert ? 9 : 6);
        }


        /// <summary>
        /// The two entry points live in two different DLL files and are resolved only when first
        /// called; the wrappers zipfile and unzipfile below catch any exception this raises.
        /// </summary>
        [DllImport("zipunzipdll1.dll", EntryPoint = "unzipShBZip")]
        public static extern int unzipShBZip(string m_zipfile, string m_source_path);

        [DllImport("zipunzipdll.dll", EntryPoint = "zipShenBao")]
        public static extern int zipShenBao(string m_source_path, string m_zipfile);


        /// <summary>  
        /// 压缩文件夹  
        /// </summary>  
        public void CompressDirectory(string dirPath, string fileName, int level, int bufferSize = 4096)
        {
            // One buffer is allocated here and reused for every file in the recursion.
            byte[] bytes = new byte[bufferSize];
            // File.Create overwrites an existing archive; it runs before the try, so if it throws
            // there is no stream to dispose.
            ZipOutputStream zipoutputstream = new ZipOutputStream(File.Create(fileName));
            try
            {
                zipoutputstream.SetLevel(level);
                zipOutputDirectory(dirPath, dirPath, zipoutputstream, bytes);
                // Finish writes the archive's closing directory, which must happen after every
                // entry; Close then also closes the file stream.
                zipoutputstream.Finish();
                zipoutputstream.Close();
            }
            finally
            {
                // Releases the file handle when zipOutputDirectory throws part way through.
                if (zipoutputstream != null)
                    zipoutputstream.Dispose();
            }
        }

        /// <summary>  
        /// 压缩文件夹  
        /// </summary>  
        private void zipOutputDirectory(string rootPath, string dirPath, ZipOutputStream zipoutputstream, byte[] bytes)
        {
            // Files of this folder are written before its subfolders, so in each folder file
            // entries come ahead of folder entries.
            string[] strArray1 = Directory.GetFiles(dirPath);
            string[] strArray3 = Directory.GetDirectories(dirPath);
            // Removes rootPath from the folder path, so the root folder itself yields "" and its
            // files get bare names.
            string relativePath = dirPath.Replace(rootPath, "");
            if (relativePath != "")
            {
                // For a subfolder, the remainder is rewritten through string-table entries 70 and
                // 64, and entry 64 is appended so the file name follows it.
                relativePath = relativePath.Replace(ResourceStrings.StringTable.Get(70), ResourceStrings.StringTable.Get(64)) + ResourceStrings.StringTable.Get(64);
            }
            int index1;
            for (index1 = 0; index1 < strArray1.Length; ++index1)
            {
                string s = strArray1[index1];
                ZipEntry zipEntry = new ZipEntry(relativePath + Path.GetFileName(s));
                // Stamps each entry with the current time, not the file's own modification time.
                zipEntry.DateTime = DateTime.Now;
                zipoutputstream.PutNextEntry(zipEntry);
                using (FileStream fileStream = File.OpenRead(s))
                {
                    bool flag;
                    do
                    {
                        // Copies in buffer-sized chunks and writes only the bytes actually read;
                        // the loop ends when Read returns 0.
                        int count = fileStream.Read(bytes, 0, bytes.Length);
                        if (count > 0)
                        {
                            zipoutputstream.Write(bytes, 0, count);
                        }
                        flag = count > 0;
                    } while (flag);
                }
            }
            int index;
            for (index = 0; index < strArray3.Length; ++index)
            {
                string str1 = strArray3[index];
                string str2 = str1.Replace(rootPath, "");
                // A named entry is added for each subfolder before its contents, so an empty
                // subfolder still leaves an entry in the archive.
                ZipEntry zipEntry = new ZipEntry(str2.Replace(ResourceStrings.StringTable.Get(70), ResourceStrings.StringTable.Get(64)) + ResourceStrings.StringTable.Get(64));
                zipoutputstream.PutNextEntry(zipEntry);
                // Passes the same rootPath down, so names at every depth stay relative to the top
                // folder.
                zipOutputDirectory(rootPath, str1, zipoutputstream, bytes);
            }
        }


        /// <summary>  
        /// 解压zip文件  
        /// </summary>  
        /// <param name="zipFilePath">zip压缩文件路径</param>  
        /// <param name="extractPath">解压目标路径</param>  
        /// <param name="bufferSize">文件读写缓冲区大小</param>  
        public void Extract(string zipFilePath, string extractPath, int bufferSize = 4096)
        {
            byte[] buffer = null;
            int len;
            ZipInputStream zipInputStream;

            // Trims every trailing '/' and adds exactly one, e.g. "D:\out//" becomes "D:\out/", so
            // the concatenations below get a separator.
            extractPath = extractPath.TrimEnd(new[] { '/' }) + '/';
            buffer = new byte[bufferSize];
            zipInputStream = new ZipInputStream(File.OpenRead(zipFilePath));

            try
            {
                ZipEntry zipEntry;
                // GetNextEntry returns null after the last entry, which ends the loop.
                while ((zipEntry = zipInputStream.GetNextEntry()) != null)  
                {
                    // Skips rooted names and names with ".." segments so nothing is written
                    // outside extractPath.
                    if (LeavesTargetFolder(zipEntry.Name)) continue;
                    string directoryName = Path.GetDirectoryName(zipEntry.Name);
                    string fileName = Path.GetFileName(zipEntry.Name);
                    bool flag = directoryName.Length > 0;
                    if (flag)  
                    {
                        // CreateDirectory makes every missing level and does nothing when the
                        // folder exists.
                        Directory.CreateDirectory(extractPath + directoryName);  
                    }
                    // An empty file name marks a folder entry, which needs only the folder created
                    // above.
                    flag = fileName != string.Empty;
                    if (flag)  
                    {
                        // Read on ZipInputStream returns the current entry's decompressed bytes
                        // and returns 0 at that entry's end.
                        using (FileStream fileStream = File.Create(extractPath + zipEntry.Name.Replace(ResourceStrings.StringTable.Get(64), ResourceStrings.StringTable.Get(70))))  
                        {
                            bool flag2;
                            do
                            {
                                len = zipInputStream.Read(buffer, 0, buffer.Length);
                                flag2 = (len > 0);
                                if (flag2)
                                {
                                    fileStream.Write(buffer, 0, len);
                                }
                            } while (flag2);
                        }
                    }
                }  
            }
            finally
            {
                if (zipInputStream != null)
                    zipInputStream.Dispose();
            }
        }

        /// <summary>  
        /// 压缩文件夹  
        /// </summary>  
        public void ZipFileDirectory(string strDirectory, string zipedFile)
        {
            // The inner using disposes the zip stream first, which completes the archive before
            // the file closes.
            using (FileStream fsOut = File.Create(zipedFile))
            {
                using (ZipOutputStream zipoutputstream = new ZipOutputStream(fsOut))
                {
                    // An empty prefix places every file at the archive root.
                    zip(strDirectory, zipoutputstream, "");
                }
            }
        }

        /// <summary>  
        /// 压缩文件夹下的文件（不含子文件夹）  
        /// </summary>  
        /// <param name="parentPath">压缩包内文件名前缀</param>  
        private void zip(string dirPath, ZipOutputStream zipoutputstream, string parentPath)
        {
            // Ensures a trailing separator; an empty dirPath makes Substring throw because the
            // start index is -1.
            if (dirPath.Substring(dirPath.Length - 1) != System.IO.Path.DirectorySeparatorChar.ToString())
                dirPath += System.IO.Path.DirectorySeparatorChar.ToString();
            // Returns files and folders, but the Directory.Exists test skips folders, so subfolder
            // contents are not archived.
            string[] strArray = Directory.GetFileSystemEntries(dirPath);
            foreach (string s in strArray)
            {
                if (!Directory.Exists(s))
                {
                    using (FileStream fileStream = File.OpenRead(s))
                    {
                        // The whole file is loaded into memory, so memory use grows with the
                        // largest file.
                        byte[] numArray = new byte[fileStream.Length];
                        fileStream.Read(numArray, 0, numArray.Length);
                        string str = parentPath + Path.GetFileName(s);
                        ZipEntry entry = new ZipEntry(str);
                        entry.DateTime = DateTime.Now;
                        // Size is set before PutNextEntry so the entry header can carry it.
                        entry.Size = fileStream.Length;
                        // Closing early is harmless because the bytes are already in numArray, and
                        // the using disposes it again.
                        fileStream.Close();
                        zipoutputstream.PutNextEntry(entry);
                        zipoutputstream.Write(numArray, 0, numArray.Length);
                    }
                }
            }
        }

        /// <summary>  
        /// 用SharpZipLib库压缩文件夹  
        /// </summary>  
        /// <param name="strDirectory">需压缩文件夹</param>  
        /// <param name="zipedFile">压缩后生成的文件的路径</param>  
        /// <param name="type">为false时使用密码压缩</param>  
        public void ZipFileDir(string strDirectory, string zipedFile, bool type)
        {
            string[] filenames = null;
            // Files are listed only if the folder exists and the target name is not blank;
            // otherwise filenames stays null.
            if (Directory.Exists(strDirectory) && !string.IsNullOrWhiteSpace(zipedFile))
            {
                filenames = Directory.GetFiles(strDirectory);
            }
            // A missing folder, a blank target or a folder with no top-level files returns without
            // creating any archive.
            if (filenames == null || filenames.Length == 0)
            {
                return;
            }
            using (FileStream fileStream = File.Create(zipedFile))
            {
                using (ZipOutputStream zos = new ZipOutputStream(fileStream))
                {
                    if (!type)
                    {
                        // The password is set before any entry is written, so every entry is
                        // encrypted with it.
                        zos.Password = GlobalSystemParam.RsaPassword;
                    }
                    zip(filenames, zos);
                }
            }
        }

        /// <summary>  
        /// 用SharpZipLib库快速压缩文件夹  
        /// </summary>  
        /// <param name="strDirectory">需压缩文件夹</param>  
        /// <param name="zipedFile">压缩后生成的文件的路径</param>  
        /// <param name="type">为false时使用密码压缩</param>  
        public void ZipFileDirQuickly(string strDirectory, string zipedFile, bool type)
        {
            FastZip fastZip;
            // Same guard as ZipFileDir, but an empty folder still gets an archive here.
            if (!Directory.Exists(strDirectory) || string.IsNullOrWhiteSpace(zipedFile))
            {
                return;
            }

            fastZip = new FastZip();

            if (!type)
            {
                fastZip.Password = GlobalSystemParam.RsaPassword;
            }
            // recurse is false and the filter null, so FastZip takes every top-level file and no
            // subfolders.
            fastZip.CreateZip(zipedFile, strDirectory, false, null);
        }

        /// <summary>  
        /// 压缩文件列表  
        /// </summary>  
        private void zip(string[] filenames, ZipOutputStream zipoutputstream)
        {
            int index1 = 0;
            string[] strArray = filenames;
            for (; index1 < strArray.Length; ++index1)
            {
                string s = strArray[index1];
                using (FileStream fileStream = File.OpenRead(s))
                {
                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);

                    // Keeps the text after the last backslash, e.g. "C:\in\a.txt" gives "a.txt"; a
                    // path with no backslash is kept whole.
                    string name = s.Substring(s.LastIndexOf(@"\") + 1);
                    ZipEntry entry = new ZipEntry(name);
                    entry.DateTime = DateTime.Now;
                    entry.Size = fileStream.Length;

                    fileStream.Close();
                    zipoutputstream.PutNextEntry(entry);

                    zipoutputstream.Write(buffer, 0, buffer.Length);
                }
            }
        }

        /// <summary>  
        /// 调用本地库压缩文件夹  
        /// </summary>  
        /// <param name="filepath">需压缩的路径</param>  
        /// <param name="zipfilename">压缩后生成的文件的路径</param>  
        public static bool zipfile(string filepath, string zipfilename)
        {
            try
            {
                // Any result other than 0 and -256 counts as success, e.g. 1 gives true; an
                // exception is logged and gives false.
                int result = zipShenBao(filepath, zipfilename);
                if (result != 0 && result != -256)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "zipfile");
                return false;
            }
        }

        /// <summary>  
        /// 调用本地库解压ZIP文件到指定目录.  
        /// </summary>  
        /// <param name="zipfile">ZIP文件.[物理路径]</param>  
        /// <param name="unziptopath">目标目录</param>  
        public static bool unzipfile(string zipfile, string unziptopath)
        {
            try
            {
                // Uses the same result rule as zipfile, but an exception returns false without
                // logging.
                int result = unzipShBZip(zipfile, unziptopath);
                if (result != 0 && result != -256)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The password that unshfkZipFile and unZipFile set when their flag is true.
        /// </summary>
        public static string RsaPassword => "QTmss41HK";

        /// <summary>
        /// 创建解压用的工作文件夹(临时目录下的新文件夹)
        /// </summary>
        /// <returns>文件夹路径</returns>
        public static string CreateWorkFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call yields a new folder
            // under the temp path.
            string workFolder = Path.Combine(GlobalSystemParam.StorTempFilePath, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workFolder);
            return workFolder;
        }

        /// <summary>
        /// 判断压缩包条目名是否为绝对路径或包含上级目录
        /// </summary>
        private static bool LeavesTargetFolder(string entryName)
        {
            // A null or empty name is not rejected here.
            if (string.IsNullOrEmpty(entryName)) return false;
            if (Path.IsPathRooted(entryName)) return true;
            // Splits on both separator styles and trims each part, e.g. "a/../b.txt" or "a\ ..\b"
            // returns true.
            foreach (string part in entryName.Split('/', '\\'))
            {
                if (part.Trim() == "..") return true;
            }
            return false;
        }

        /// <summary>
        /// 解压流压缩包
        /// </summary>
        /// <returns>返回原压缩包中得文件名列表</returns>
        public static List<string> unshfkZipFile(string TargetFile, string fileDir, bool flag = false)
        {
            List<string> filelist = new List<string>();
            // The path is trimmed before opening; the stream is closed only by the Close call
            // after the loop.
            ZipInputStream inputStream = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
            if (flag)
            {
                // The password has to be set before the first GetNextEntry so encrypted entries
                // can be decrypted.
                inputStream.Password = RsaPassword;
            }
            // outSubDir keeps its value between entries and changes only in the branches below, so
            // an entry whose folder already exists can land in the folder chosen for an earlier
            // entry.
            string outSubDir = fileDir;
            ZipEntry entry;
            string root = "";
            while ((entry = inputStream.GetNextEntry()) != null)
            {
                //跳过文件夹
                if (".".Equals(entry.Name)) continue;
                if (LeavesTargetFolder(entry.Name)) continue;
                // root is the entry's folder cut to its first segment plus a backslash when it has
                // more than one, e.g. "a\b\c.txt" gives "a\", while "a\c.txt" gives "a".
                root = Path.GetDirectoryName(entry.Name);
                if (root.IndexOf("\\") >= 0)
                {
                    root = root.Substring(0, root.IndexOf("\\") + 1);
                }
                string directoryName = Path.GetDirectoryName(entry.Name);
                string fileName = Path.GetFileName(entry.Name);

                // A folder that does not exist yet is created and becomes the output folder.
                if (directoryName != "")
                {
                    if (!Directory.Exists(fileDir + "\\" + directoryName))
                    {
                        outSubDir = fileDir + "\\" + directoryName;
                        Directory.CreateDirectory(outSubDir);
                    }
                }
                else if (directoryName == "" && fileName != "")
                {
                    outSubDir = fileDir;
                    // Only files at the archive root go into the returned list; nested files are
                    // extracted but not listed.
                    filelist.Add(fileName);
                }
                else if (directoryName != "" && fileName != "")
                {
                    if (directoryName.IndexOf("\\") > 0)
                    {
                        outSubDir = fileDir + "\\" + directoryName;
                    }
                }


                // For a one-level folder such as "a\c.txt", directoryName equals root "a", so
                // output goes to fileDir\a whether or not that folder already existed.
                if (directoryName == root)
                {
                    outSubDir = fileDir + "\\" + root;
                }

                if (fileName != String.Empty)
                {
                    // File.Create overwrites existing files; the entry is copied in 2048-byte
                    // chunks until Read returns 0.
                    FileStream fs = File.Create(outSubDir + "\\" + fileName);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        size = inputStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            fs.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                    fs.Close();
                }
            }
            inputStream.Close();
            // Returns root-level file names in archive order, or an empty list if there are none.
            return filelist;
        }

        /// <summary>
        /// 解压流压缩包
        /// </summary>
        /// <returns>返回原压缩包中得文件名列表</returns>
        public static List<string> unZipFile(string TargetFile, string fileDir, bool flag = false)
        {
            List<string> filelist = new List<string>();
            // Works like unshfkZipFile, but the using disposes the input stream even when
            // extraction throws.
            using (ZipInputStream inputStream = new ZipInputStream(File.OpenRead(TargetFile.Trim())))
            {
                if (flag)
                {
                    // The password is applied before reading entries, as in unshfkZipFile.
                    inputStream.Password = RsaPassword;
                }
                string outSubDir = fileDir;
                ZipEntry entry;
                string root = "";
                while ((entry = inputStream.GetNextEntry()) != null)
                {
                    //跳过文件夹
                    if (".".Equals(entry.Name)) continue;
                    // Rooted names and names with ".." are skipped before any folder or file is
                    // created.
                    if (LeavesTargetFolder(entry.Name)) continue;
                    // root is cut to its first segment the same way as in unshfkZipFile.
                    root = Path.GetDirectoryName(entry.Name);
                    if (root.IndexOf("\\") >= 0)
                    {
                        root = root.Substring(0, root.IndexOf("\\") + 1);
                    }
                    string directoryName = Path.GetDirectoryName(entry.Name);
                    string fileName = Path.GetFileName(entry.Name);

                    if (directoryName != "")
                    {
                        if (!Directory.Exists(fileDir + "\\" + directoryName))
                        {
                            outSubDir = fileDir + "\\" + directoryName;
                            Directory.CreateDirectory(outSubDir);
                        }
                    }
                    else if (directoryName == "" && fileName != "")
                    {
                        outSubDir = fileDir;
                        // Only root-level file names are collected for the result.
                        filelist.Add(fileName);
                    }
                    else if (directoryName != "" && fileName != "")
                    {
                        if (directoryName.IndexOf("\\") > 0)
                        {
                            outSubDir = fileDir + "\\" + directoryName;
                        }
                    }


                    // A one-level folder entry is sent to fileDir plus root, as in unshfkZipFile.
                    if (directoryName == root)
                    {
                        outSubDir = fileDir + "\\" + root;
                    }

                    if (fileName != String.Empty)
                    {
                        // Each file is opened with File.Create, overwriting any existing copy, and
                        // filled from the current entry.
                        FileStream fs = File.Create(outSubDir + "\\" + fileName);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            size = inputStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                fs.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        fs.Close();
                    }
                }
                // Close runs inside the using, and the Dispose that follows has nothing left to
                // release.
                inputStream.Close();
            }
            // Returns the root-level file names that were collected.
            return filelist;
        }
    }
}
