/*
 * Runs a self-update check and install. CheckNeedUpdate records the application base directory,
 * tries version initialisation, sets ConfigState.IsInitialized from IsSystemReady, and runs the
 * system check only when that flag is true. CompareSysVersions compares CurrSysVersion with
 * NewSysVersion segment by segment and stores the result in FrameworkInfomation.FlagIsUpdate.
 * UpdateProgram needs a non-empty DsSysVar; it copies that into SharedDataSet, and Loading reads
 * the download path, checksum text and URL for the new version from it. NewUpdate then unpacks the
 * package, moves the updater executable into the application base, deletes the package and
 * launches the updater with joined arguments.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.IO;


namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>
        /// Version table source shared by UpdateProgram and Loading; the parameterless Loading
        /// reads its "sysVar" table, so this must be assigned before that call.
        /// </summary>
        private static DataSet SharedDataSet;
        /// <summary>
        /// Receives the VerMd5 column of the row matched for the new version.
        /// </summary>
        private static string DefaultText;
        /// <summary>
        /// 检查更新
        /// </summary>

        public static void CheckNeedUpdate()
        {
            // Set first because the path builders below all start from AppBase.
            FrameworkInfomation.AppBase = AppDomain.CurrentDomain.BaseDirectory;
            TryInitVersions();
            // The flag must be set before ApplyPendingUpdate reads it.
            SetUpdateFlag();
            ApplyPendingUpdate();
        }
        /// <summary>
        /// 获取更新版本信息
        /// </summary>
        /// <returns></returns>
        public static bool UpdVerDB()
        {
            // Any failure while selecting or storing the version XML is turned into false, so
            // callers learn only success or failure.
            try
            {
                string Ver = FrameworkInfomation.NewSysVersion;
                string xml = SelectVersionXml(Ver);
                UpdSoftwareVersioning(xml);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        /// <summary>
        /// 获取本地版本信息
        /// </summary>
        /// <returns></returns>
        public static bool CheckVer()
        {
            try
            {
                // Returns false instead of throwing when the local version cannot be read;
                // CurrSysVersion is left unchanged in that case.
                FrameworkInfomation.CurrSysVersion = GetSoftwareVersioning();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 读取文本值
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ReadTxt(string path)
        {
            // Lines are joined with no separator, so a file holding "1.2" and "3" on two lines
            // yields "1.23".
            string sz = string.Empty;
            StreamReader sr = new System.IO.StreamReader(path, Encoding.Default);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                sz = sz + (line.ToString());
            }
            return sz;
        }
        /// <summary>
        /// 更新程序版本
        /// </summary>
        public static void WriteTxt(string path, string ver, string xmlPath)
        {
            try
            {
                // FileMode.Create truncates an existing file, so the file ends up holding only the
                // bytes of ver.
                FileStream aFile = new FileStream(path, FileMode.Create);
                byte[] b = Encoding.Default.GetBytes(ver);
                aFile.Write(b, 0, b.Length);
                aFile.Flush();
                aFile.Close();
            }
            catch (Exception ex)
            {

                // The original exception is replaced by a plain Exception that carries only its
                // message.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs whether or not the write succeeded, so xmlPath is removed in both cases; an
                // empty xmlPath skips the deletion.
                if (xmlPath != "")
                {
                    if (File.Exists(xmlPath))
                        File.Delete(xmlPath);
                }
            }

        }

        private static void SetUpdateFlag()
        {
            if (IsSystemReady())
                ConfigState.IsInitialized = true;
            else
                ConfigState.IsInitialized = false;
        }
        private static void ApplyPendingUpdate()
        {
            if (ConfigState.IsInitialized)
            {
                RunSystemCheck();
            }
        }

        private static void TryInitVersions()
        {

            // Exceptions from either step are swallowed; if CheckSystemVersion throws,
            // RunBusinessInit is skipped.
            try
            {
                CheckSystemVersion();
                RunBusinessInit();
            }
            catch (Exception ex)
            {
            }
        }
        private static void CompareSysVersions()
        {

            // FlagIsUpdate is written only when both versions are non-empty and differ; otherwise
            // it keeps its earlier value.
            if (!(FrameworkInfomation.CurrSysVersion == string.Empty))
            {
                if (!(FrameworkInfomation.NewSysVersion == string.Empty))
                {
                    if (!(FrameworkInfomation.CurrSysVersion == FrameworkInfomation.NewSysVersion))
                    {
                        try
                        {
                            bool isUpdate = false;
                            string[] CurVersion = FrameworkInfomation.CurrSysVersion.Split('.');
                            string[] NewVersion = FrameworkInfomation.NewSysVersion.Split('.');
                            // Walks the segments of the new version. For current "1.2.3" and new
                            // "1.3", segment 0 compares 1 with 1, then segment 1 finds 2 < 3 and
                            // flags an update. For current "1.2" and new "1.2.1", the current
                            // version has no third segment, so an update is flagged.
                            for (int i = 0; i < NewVersion.Length; i++)
                            {
                                if (CurVersion.Length > i)
                                {
                                    int c;
                                    int n;
                                    try { c = int.Parse(CurVersion[i]); }
                                    catch { c = int.Parse(CurVersion[i].Substring(0, CurVersion[i].IndexOf('_'))); }
                                    try { n = int.Parse(NewVersion[i]); } catch { n = int.Parse(NewVersion[i].Substring(0, NewVersion[i].IndexOf('_'))); }
                                    if (c < n)
                                    {
                                        isUpdate = true;
                                        break;
                                    }
                                }
                                else { isUpdate = true; break; }
                            }
                            FrameworkInfomation.FlagIsUpdate = isUpdate;
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新主体
        /// </summary>
        public static void UpdateProgram()
        {
            // Returns silently when DsSysVar is null or has no tables, so SharedDataSet keeps its
            // previous value.
            if (FrameworkInfomation.DsSysVar != null)
            {
                if (FrameworkInfomation.DsSysVar.Tables.Count > 0)
                {
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // Loading reads this copy, so it is assigned before ShowLoading and StartNewUpdate
            // run.
            SharedDataSet = FrameworkInfomation.DsSysVar;
            ShowLoading();
            StartNewUpdate();
        }
        public static void Loading()
        {
            try
            {
                // With no internet connection, none of the version fields are touched.
                if (BusinessDataBiz.IsConnectedInternet())
                {
                    try
                    {
                        SharedDataSet.Tables["sysVar"].Select("CurrSysVersion=" + FrameworkInfomation.CurrSysVersion + "");
                    }
                    catch (System.Exception ex)
                    {
                    }
                    // The version string is placed unquoted into the DataTable.Select filter. If
                    // no row matches, dr[0] throws, the outer catch absorbs it, and none of the
                    // three fields below are assigned.
                    DataRow[] dr = SharedDataSet.Tables["sysVar"].Select("CurrSysVersion=" + FrameworkInfomation.NewSysVersion + "");
                    FrameworkInfomation.sysDownloadPath = dr[0]["sysDownloadP"].ToString();
                    DefaultText = dr[0]["VerMd5"].ToString();
                    FrameworkInfomation.NewSysVerUrl = dr[0]["NewSysVerUrl"].ToString();
                    SysBusinessLogic.GetSysVerInfo(FrameworkInfomation.NewSysVerFol).Replace(LookupString(1506), LookupString(1514)).TrimStart(new char[] { });
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same steps as the parameterless overload, but SharedDataSet is first replaced by
        /// ds_temp.
        /// </summary>
        public static void Loading(DataSet ds_temp)
        {
            try
            {
                EnterpriceCheck.SharedDataSet = ds_temp;
                if (BusinessDataBiz.IsConnectedInternet())
                {
                    try
                    {
                        SharedDataSet.Tables["sysVar"].Select("CurrSysVersion=" + FrameworkInfomation.CurrSysVersion + "");
                    }
                    catch (System.Exception ex)
                    {
                    }
                    DataRow[] dr = SharedDataSet.Tables["sysVar"].Select("CurrSysVersion=" + FrameworkInfomation.NewSysVersion + "");
                    FrameworkInfomation.sysDownloadPath = dr[0]["sysDownloadP"].ToString();
                    DefaultText = dr[0]["VerMd5"].ToString();
                    FrameworkInfomation.NewSysVerUrl = dr[0]["NewSysVerUrl"].ToString();
                    SysBusinessLogic.GetSysVerInfo(FrameworkInfomation.NewSysVerFol).Replace(LookupString(1506), LookupString(1514)).TrimStart(new char[] { });
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

            }
        }

        #region 文件下载
        public static void NewUpdate()
        {
            object[] obj;
            object[] para;
            string[] files;
            para = new object[2];
            // para[0] is the package path, built by concatenating AppBase, LocalFilePathName,
            // LookupString(820), NewSysVerUrl and LookupString(1520); para[1] is the extraction
            // folder.
            para[0] = string.Concat(new string[] { FrameworkInfomation.AppBase, FrameworkInfomation.LocalFilePathName, LookupString(820), FrameworkInfomation.NewSysVerUrl, LookupString(1520) });
            para[1] = FrameworkInfomation.AppBase + FrameworkInfomation.LocalFilePathName;
            UnzipSystemFiles(para);

            string UpdateFile = FrameworkInfomation.AppBase + FrameworkInfomation.LocalFilePathName + LookupString(820) + FrameworkInfomation.UpdateSysAppName;
            // The extracted updater overwrites any copy in the application base, then is removed
            // from the extraction folder.
            if (File.Exists(UpdateFile))
            {
                System.IO.File.Copy(UpdateFile, FrameworkInfomation.AppBase + LookupString(820) + FrameworkInfomation.UpdateSysAppName, true);
                File.Delete(UpdateFile);
            }

            files = new string[5];
            files[0] = FrameworkInfomation.AppBase;
            files[1] = FrameworkInfomation.LocalFilePathName;
            files[2] = LookupString(820);
            files[3] = FrameworkInfomation.NewSysVerUrl;
            files[4] = LookupString(1520);
            // Deletes the same package path that was passed as para[0], rebuilt from the same five
            // parts.
            File.Delete(string.Concat(files));

            obj = new object[3];
            obj[0] = FrameworkInfomation.AppBase + FrameworkInfomation.LocalFilePathName;
            obj[1] = Process.GetCurrentProcess().ProcessName;
            obj[2] = FrameworkInfomation.AppBase + LookupString(510);
            // The updater receives the extraction folder, this process's name and AppBase plus
            // LookupString(510). Its own path is taken from SetupInformation.ApplicationBase, not
            // from AppBase.
            StartProcess(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + FrameworkInfomation.UpdateSysAppName, obj);
        }


        public static void GetObjectPartly2(string bucketName, string key, string localFilePath, long fileLength)
        {
            // Downloads in 10240-byte ranges. For fileLength 25000 the ranges are 0–10239,
            // 10240–20479 and 20480–24999, because the last part takes min(10240, 4520) = 4520
            // bytes.
            FileStream fs = new FileStream(localFilePath, FileMode.Create);
            try
            {
                BufferedStream bfs = new BufferedStream(fs);
                int times = SysBusinessLogic.CalPartCount(fileLength, 10240L);
                for (int i = 0; i < times; i++)
                {
                    int startBytes = 10240 * i;
                    long endBytes = 10240 * i + (10240L < fileLength - startBytes ? 10240L : fileLength - startBytes) - 1;
                    SysBusinessLogic.Download(bfs, startBytes, endBytes, localFilePath, bucketName, key);
                }
                // Flushes the buffered stream before fs is disposed, so buffered bytes reach the
                // file.
                bfs.Flush();
            }
            finally
            {
                if (fs != null)
                    fs.Dispose();
            }
        }
        public static bool StartProcess(string path, object[] param)
        {
            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = path;
                // UseShellExecute false lets CreateNoWindow take effect, and path is started
                // directly as an executable.
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                string _param = string.Empty;
                if (param != null && param.Length > 0)
                {
                    _param = "";
                    foreach (var o in param)
                    {
                        // Each argument is followed by the marker "*#=.=#*", so {"a","b"} becomes
                        // "a*#=.=#*b*#=.=#*", passed as a single Arguments string.
                        _param = _param + o.ToString() + @"*#=.=#*";
                    }
                    _param = _param.TrimEnd(';');
                }
                if (_param != string.Empty && _param != "")
                    proc.StartInfo.Arguments = _param;
                return proc.Start();
            }
            catch (System.Exception ex)
            {
                // Any failure to start, such as a missing file, returns false instead of throwing.
                return false;
            }
        }
        /// <summary>
        /// 判断是否运行实例
        /// </summary>
        /// <param name="ProcessName">进程名称</param>
        /// <returns>是否有匹配的进程在运行</returns>
        public static bool RunningInstance(string ProcessName)
        {
            Process[] processes;
            Process instance;
            bool res = false;

            processes = Process.GetProcesses();


            for (int i = 0; i < processes.Length; i++)
            {
                instance = processes[i];
                // This is a case-sensitive substring test on the running name with
                // LookupString(634) appended. The loop stops at the first match, so any partial
                // name match counts as running.
                if ((instance.ProcessName + LookupString(634)).IndexOf(ProcessName) != -1)
                {//系统进程
                    res = true;
                    break;
                }
                else
                {
                    continue;
                }
            }
            return res;
        }

        #endregion

    }


}
