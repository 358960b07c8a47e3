/*
 * Runs an application update from a WPF window and then restarts the application. The constructor
 * starts Loading on a background task. Loading stops matching processes, copies the update folder
 * over the application base with CopyDir, deletes that folder with DelDir, and runs two
 * EnterpriceCheck steps. For versions at or below a threshold, it rebuilds Start menu and desktop
 * shortcuts and rewrites a config value through IcoChange. It then starts the main executable and
 * kills its own process. Work on the background thread reaches the tb_msg and Progre controls only
 * through Application.Current.Dispatcher.Invoke.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using static WelriVel.EnterpriceCheck;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using File = System.IO.File;

namespace WelriVel
{
    /// <summary>
    /// InstallUpdates.xaml 的交互逻辑
    /// </summary>
    public partial class InstallUpdates : Window
    {
        /// <summary>
        /// Static and backed by FrameworkInfomation.NewSysVersion, so every instance and other code
        /// that uses that class see the same version string. Loading reads it to decide whether
        /// IcoChange runs.
        /// </summary>
        public static string NewVersion { get { return FrameworkInfomation.NewSysVersion; } set { FrameworkInfomation.NewSysVersion = value; } }
        /// <summary>
        /// Set from the registry inside IcoChange. CreateLnk does not use this field; it reads the
        /// registry key again.
        /// </summary>
        private string InstallPath;
        /// <summary>
        /// Stays null until IcoChange opens it. CreateLnk calls GetValue on it, so CreateLnk may
        /// only run after IcoChange has set this field.
        /// </summary>
        private RegistryKey regInstallPath;

        /// <summary>
        /// InitializeComponent must run before InstallUpdatesViewModel, because the background
        /// Loading task writes to tb_msg and Progre, which are created by it.
        /// </summary>
        public InstallUpdates()
        {
            InstallPath = string.Empty;
            InitializeComponent();
            InstallUpdatesViewModel();
        }

        /// <summary>
        /// Records the application base in shared state and hands the update work to a thread-pool
        /// task, so the window stays responsive. Loading catches and logs its own exceptions, and
        /// StartNew returns without waiting for it.
        /// </summary>
        public void InstallUpdatesViewModel()
        {
            // Must be set before Loading starts. Loading builds the update source path and the
            // relaunch path from AppBase.
            FrameworkInfomation.AppBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            try
            {
                Task.Factory.StartNew(new Action(Loading));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the whole update in a fixed order: stop processes, wait, copy files, run the two
        /// EnterpriceCheck steps, adjust shortcuts for older versions, relaunch, and kill itself.
        /// Each failing step throws, so the remaining steps are skipped and control goes straight
        /// to the catch block. In both the success path and the failure path, the current process
        /// is killed at the end.
        /// </summary>
        public void Loading()
        {
            string[] strArray;
            List<string> list;
            try
            {
                list = new List<string>();

                // Names of the processes to stop before their files are overwritten. CloseProcess
                // matches each name as a substring, so an entry with an extension can still match
                // a running process.
                list.Add("EnterpriceCheck.dll");
                list.Add("ETRIMP.exe");
                list.Add("ETRIMP.exe.config");
                list.Add(GetResourceString(262));
                list.Add(GetResourceString(312));
                list.Add(GetResourceString(376));
                list.Add(GetResourceString(418));

                // Index 0 is the folder that holds the downloaded update, under the application
                // base. Index 1 is a further name to stop. Index 2 is the executable started once
                // the update succeeds.
                strArray = new string[] { FrameworkInfomation.AppBase + FrameworkInfomation.LocalFilePathName, @"ETRIMP_ Old\", FrameworkInfomation.AppBase + "ETRIMP.exe" };
                CloseProcess(strArray[1]);
                foreach (string fileName in list)
                {
                    CloseProcess(fileName);
                }
                // Process.Kill returns without waiting for the process to exit. The three-second
                // pause gives the killed processes time to release their files before
                // CopyUpdateFile overwrites them.
                Thread.Sleep(3000);
                // Returns false only when the update folder is missing. Copy errors are rethrown
                // by CopyUpdateFile and also end in the catch block below.
                if (!CopyUpdateFile(strArray[0]))
                {
                    throw new Exception("无法复制更新文件!");
                }
                if (!EnterpriceCheck.CheckVer())
                {
                    throw new Exception("校验程序错误!");
                }
                if (!EnterpriceCheck.UpdVerDB())
                {
                    throw new Exception("无法升级数据库!");
                }
                // Strips the dots and reads the remainder as one integer. For example, "1.2.3"
                // becomes 123, which is below the threshold, so IcoChange runs. A version with
                // non-digits, or one whose digits exceed Int32, makes Convert.ToInt32 throw, and
                // the update goes to the catch block.
                string str = NewVersion.Replace(".", "");

                if (Convert.ToInt32(str) <= 103170220)
                {
                    // The bool result is ignored. IcoChange catches its own errors and returns
                    // false, so a failed shortcut change does not stop the relaunch.
                    IcoChange();
                }

                // Starts the executable with no arguments. A false return from StartProcess is not
                // checked.
                StartProcess(strArray[2], null);
                // The updater's own name matches itself, so this kills the current process. Any
                // other process whose name contains it is killed too, and nothing after this line
                // runs.
                CloseProcess(Process.GetCurrentProcess().ProcessName);
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex);
                // Loading runs on a pool thread, so the text box must be updated through the UI
                // dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(delegate {
                    tb_msg.Text = "重启更新程序...";
                }), new object[0]);
                // Keeps the message on screen for five seconds before the process kills itself.
                System.Threading.Thread.Sleep(5000);
                CloseProcess(Process.GetCurrentProcess().ProcessName);
            }
        }

        /// <summary>
        /// Kills every running process whose name, with a resource suffix appended, contains
        /// ProcessName as a substring. A name therefore matches more than exact hits. A null or
        /// empty name returns at once and kills nothing. Any failure, such as a process that can't
        /// be killed, shows a message box and rethrows, which in Loading leads to the failure path.
        /// </summary>
        public static void CloseProcess(string ProcessName)
        {
            try
            {
                Process[] processes;
                if (string.IsNullOrEmpty(ProcessName))
                {
                    return;
                }
                processes = Process.GetProcesses();

                for (int i = 0; i < processes.Length; i++)
                {
                    Process process = processes[i];
                    // IndexOf here is case-sensitive. The suffix is appended before matching, so a
                    // search string that includes it can still match the bare process name.
                    if ((process.ProcessName + GetResourceString(634)).IndexOf(ProcessName) == -1)
                    {
                        continue;
                    }
                    process.Kill();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("无法关闭进程" + ProcessName);
                throw;
            }
            
        }

        /// <summary>
        /// Starts the file at path directly, without the shell and without a window. Each
        /// parameter's ToString is appended, followed by a space. Only trailing ';' characters are
        /// trimmed, so the trailing space stays. Returns false when Start reports no new process or
        /// when any exception is thrown, so callers never see the exception.
        /// </summary>
        public static bool StartProcess(string path, object[] param)
        {
            bool flag;
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = path;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                string str = string.Empty;
                // With null or empty param, str stays empty, and no Arguments value is assigned.
                if ((param != null) && (param.Length > 0))
                {
                    str = "";
                    object[] objArray = param;
                    for (int i = 0; i < objArray.Length; i++)
                    {
                        object str2 = objArray[i];
                        str = str + str2.ToString() + " ";
                    }
                    str = str.TrimEnd(new char[] { ';' });
                }
                if (str != string.Empty)
                {
                    process.StartInfo.Arguments = str;
                }
                if (process.Start())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the whole update folder over the application base, then removes the update
        /// folder. Returns false, and shows a note in tb_msg, only when the folder does not exist.
        /// Any copy exception is shown in a message box and rethrown to the caller. DelDir swallows
        /// its own errors, so true can come back even when some of the update folder is left
        /// behind.
        /// </summary>
        public bool CopyUpdateFile(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    CopyDir(path, AppDomain.CurrentDomain.SetupInformation.ApplicationBase);

                    DelDir(path);

                    return true;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate {
                        this.tb_msg.Text = "没有找到更新程序"; }), new object[0]);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                throw;
            }
        }
        //复制原文件夹内的所有文件和子文件夹到新目录

        private void CopyDir(string srcPath, string aimPath)
        {
            string[] fileList;
            try
            {
                // Ensures a trailing separator so that the file names concatenated below form
                // paths inside aimPath.
                if (aimPath[aimPath.Length - 1] !=
                    Path.DirectorySeparatorChar)
                {
                    //结尾没有\，添加后再调用
                    aimPath += Path.DirectorySeparatorChar;
                }

                if (!Directory.Exists(aimPath))
                {
                    //目标目录不存在则创建
                    Directory.CreateDirectory(aimPath);
                }

                //获得源文件下所有文件
                fileList =
                    Directory.GetFileSystemEntries(
                    srcPath);
                // Each entry adds 100 / count to the bar, using integer division. With 3 entries,
                // each adds 33, then the final assignment sets 100. With more than 100 entries,
                // each adds 0. Recursive calls add to the same bar and also set it to 100 when
                // they finish.
                foreach (string strFile in fileList)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate {
                        Progre.Value += 100 / fileList.Length; }), new object[0]);
                    //如果是子目录，递归
                    if (Directory.Exists(strFile))
                    {
                        // The subfolder keeps its name under the target, so the source tree is
                        // rebuilt one level at a time.
                        CopyDir(strFile, aimPath + Path.GetFileName(strFile));
                    }
                    else//如果是文件，复制
                    {
                        // The overwrite flag is true, so existing application files are replaced.
                        // A file still locked by a running process makes File.Copy throw, and the
                        // exception is rethrown.
                        File.Copy(strFile,
                            aimPath + Path.GetFileName(strFile), true);
                    }
                }

                Application.Current.Dispatcher.Invoke(new Action(delegate {
                    Progre.Value = 100; }), new object[0]);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the update folder bottom-up. Files are removed directly, empty subfolders are
        /// deleted, and non-empty ones are handled by recursion. The folder itself is deleted last,
        /// and only if it ends up empty. Every exception is swallowed, so one failure stops the
        /// rest silently and can leave part of the tree on disk.
        /// </summary>
        private void DelDir(string srcPath)
        {
            try
            {
                // Ensures a trailing separator so that srcPath plus an entry name gives that
                // entry's full path.
                if (srcPath[srcPath.Length - 1] !=
                    System.IO.Path.DirectorySeparatorChar)
                {
                    srcPath += System.IO.Path.DirectorySeparatorChar;
                }

                if (!Directory.Exists(srcPath))
                {
                    return;
                }

                string[] fileList = Directory.GetFileSystemEntries(srcPath);

                if (fileList.Length > 0)
                {
                    //遍历所有的文件和目录
                    foreach (string file in fileList)
                    {
                        //先当作目录处理如果存在这个目录就递归Delete该目录下面的文件
                        if (Directory.Exists(file))
                        {
                            DirectoryInfo dirll = new DirectoryInfo(file);
                            if ((dirll.GetFiles().Length+dirll.GetDirectories().Length)==0)
                            {
                                Directory.Delete(file);                   
                            }
                            else
                            {
                                // srcPath plus the entry's name equals the entry path itself, so
                                // this recurses into that subfolder.
                                DelDir(srcPath + System.IO.Path.GetFileName(file));
                            }
                        }
                        else
                        {
                            File.Delete(file);                        
                        }
                    }
                }

                // Checks the folder again after the loop. It is deleted only if every entry inside
                // it could be removed.
                DirectoryInfo aa = new DirectoryInfo(srcPath);
                if((aa.GetFiles().Length+aa.GetDirectories().Length)==0)
                {
                    Directory.Delete(srcPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 修改已创建的桌面快捷方式的图标
        /// </summary>
        /// <returns></returns>
        public bool IcoChange()
        {
            try
            {
                // Opened writable and kept in regInstallPath for CreateLnk. If the key or its
                // InstallPath value is missing, the resulting NullReferenceException makes
                // IcoChange return false before any file changes.
                this.regInstallPath = Registry.CurrentUser.OpenSubKey(@"Software\\ETRIMP", true);
                InstallPath = this.regInstallPath.GetValue("InstallPath").ToString();

                string productName = "iETRIMP";
                string appName1 = "iETRIMP";
                string appLinkName1 = appName1 + ".lnk";
                string oriFolderName = GetResourceString(826);
                string newFolderName = GetResourceString(840);
                string desktopLinkFoldPath;
                string startOriLinkFilePath;
                string startLinkNewFilePath;
                string programsPath;

                // Defaults to the all-users desktop. It is replaced below by the current user's
                // desktop when an iETRIMP shortcut exists there, and the final shortcut is created
                // in whichever folder was chosen last.
                desktopLinkFoldPath = GetAllUsersDesktopFolderPath();

                //所有用户的开始菜单
                startOriLinkFilePath = GetAllUsersStartMenuPath() + "\\" + productName + oriFolderName;
                // Renames the all-users Start menu folder from one resource-named suffix to
                // another. Any folder already at the new name is deleted first, so the move can't
                // fail on an existing target. The shortcut inside the productName folder is then
                // removed, recreated, and passed to ModifyLnk.
                if (Directory.Exists(startOriLinkFilePath))
                {
                    startLinkNewFilePath = GetAllUsersStartMenuPath() + "\\" + productName + newFolderName;
                    if (Directory.Exists(startLinkNewFilePath))
                    {
                        Directory.Delete(startLinkNewFilePath, true);
                    }
                    Directory.Move(startOriLinkFilePath, startLinkNewFilePath);

                    //删除开始菜单快捷方式
                    DelLnk(GetAllUsersStartMenuPath() + "\\" + productName + "\\" + appLinkName1);

                    //开始菜单创建快捷方式
                    CreateLnk(GetAllUsersStartMenuPath() + "\\" + productName + "\\" + appLinkName1);

                    //修改开始菜单快捷方式
                    ModifyLnk(GetAllUsersStartMenuPath() + "\\" + productName + "\\" + appLinkName1);
                }

                // Removes an existing all-users desktop shortcut. A new one is created near the
                // end of this method.
                if (File.Exists(GetAllUsersDesktopFolderPath() + "\\" + appLinkName1))
                {
                    desktopLinkFoldPath = GetAllUsersDesktopFolderPath();
                    //删除桌面快捷方式
                    DelLnk(desktopLinkFoldPath + "\\" + appLinkName1);
                }

                //当前用户的开始菜单
                programsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                // Repeats the Start menu rename and the shortcut rebuild for the current user's
                // Programs folder.
                startOriLinkFilePath = programsPath + "\\" + productName + oriFolderName;
                if (Directory.Exists(startOriLinkFilePath))
                {
                    startLinkNewFilePath = programsPath + "\\" + productName + newFolderName;
                    if (Directory.Exists(startLinkNewFilePath))
                    {
                        Directory.Delete(startLinkNewFilePath, true);
                    }
                    Directory.Move(startOriLinkFilePath, startLinkNewFilePath);

                    //删除开始菜单快捷方式
                    DelLnk(programsPath + "\\" + productName + "\\" + appLinkName1);

                    //开始菜单创建快捷方式
                    CreateLnk(programsPath + "\\" + productName + "\\" + appLinkName1);

                    //修改开始菜单快捷方式
                    ModifyLnk(programsPath + "\\" + productName + "\\" + appLinkName1);
                }

                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + appLinkName1))
                {
                    desktopLinkFoldPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    //删除桌面快捷方式
                    DelLnk(desktopLinkFoldPath + "\\" + appLinkName1);
                }

                // A second folder rename with resource-provided paths. The same rule applies: an
                // existing target is deleted before the move.
                string oriDirPath = GetResourceString(870);
                string newDirPath = GetResourceString(896);
                if (Directory.Exists(oriDirPath))
                {
                    if (Directory.Exists(newDirPath))
                    {
                        Directory.Delete(newDirPath, true);
                    }
                    Directory.Move(oriDirPath, newDirPath);
                }

                //写入配置文件
                SaveDataExportValue(@"SOFTWARE\Classes\iETRIMP\shell\open\command");

                //删除桌面快捷方式
                DelLnk(desktopLinkFoldPath + "\\" + appLinkName1);

                //桌面创建快捷方式
                CreateLnk(desktopLinkFoldPath + "\\" + appLinkName1);

                //刷新桌面，快速响应桌面快捷方式的预览图标
                DeskRef();

                // Returns true only when every step above completes. Any exception stops the
                // remaining steps and returns false, without undoing the folder moves already
                // made.
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }

        }
        #region===全局函数区==========================================
        /// <summary>
        /// Older shell folder API. It fills a caller-supplied buffer with the path for a CSIDL
        /// folder id.
        /// </summary>
        [DllImport("shfolder.dll", CharSet = CharSet.Auto)]
        private static extern int SHGetFolderPath(IntPtr hwndOwener, int nForlder, IntPtr hToken, int dwFlag, StringBuilder lpszPath);
        /// <summary>
        /// 获取所有用户的桌面目录
        /// </summary>
        /// <returns></returns>
        public static string GetAllUsersDesktopFolderPath()
        {
            // 260 characters is the Windows MAX_PATH size this API expects. The HRESULT is
            // ignored, so on failure the method returns the empty buffer as an empty string.
            StringBuilder tmpString = new StringBuilder(260);
            SHGetFolderPath(IntPtr.Zero, 0X0019, IntPtr.Zero, 0, tmpString);
            return tmpString.ToString();
        }
        /// <summary>
        /// 获取所有用户的开始菜单目录
        /// </summary>
        /// <returns></returns>
        public static string GetAllUsersStartMenuPath()
        {
            StringBuilder tmpString = new StringBuilder(260);
            // 0x0017 is CSIDL_COMMON_PROGRAMS, the all-users Programs folder. 0x0019, used above,
            // is CSIDL_COMMON_DESKTOPDIRECTORY.
            SHGetFolderPath(IntPtr.Zero, 0X0017, IntPtr.Zero, 0, tmpString);
            return tmpString.ToString();
        }
        /// <summary>
        /// 改变图标后桌面刷新
        /// </summary>
        public static void DeskRef()
        {
            // Sends an association-changed notice with no item pointers, which prompts the shell
            // to reload icons, including those of the new shortcuts.
            SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// 删除快捷方式
        /// </summary>
        /// <param name="lnkPath">快捷方式路径</param>
        public void DelLnk(string lnkPath)
        {
            // Checking first means a missing shortcut is not an error. The caller can delete
            // unconditionally.
            if (File.Exists(lnkPath))
            {
                File.Delete(lnkPath);
            }
        }
        /// <summary>
        /// 创建快捷方式
        /// </summary>
        /// <param name="lnkPath">快捷方式路径</param>
        private void CreateLnk(string lnkPath)
        {
            //193.安装目录
            string str2;
            WshShell shell;
            IWshShortcut shortcut;
          
            // Needs regInstallPath, which only IcoChange sets. Calling this method on its own
            // throws a NullReferenceException.
            str2 = this.regInstallPath.GetValue("InstallPath").ToString();

            // An existing shortcut is left untouched, so callers delete first when they want it
            // replaced.
            if (File.Exists(lnkPath))
            {
                return;
            }

            // Uses the Windows Script Host COM object to write the .lnk file. The target is
            // iETRIMP.exe inside the registry install path, and window style 1 opens it as a
            // normal window.
            shell = new WshShellClass();
            shortcut = (IWshShortcut)shell.CreateShortcut(lnkPath);
            shortcut.TargetPath = str2 + "\\" + "iETRIMP.exe";
            shortcut.WindowStyle = 1;
            shortcut.Save();
        }
        /// <summary>
        /// 修改快捷方式
        /// </summary>
        /// <param name="linkPath">快捷方式路径</param>
        private void ModifyLnk(string linkPath)
        {
            // Renames an existing shortcut in its own folder. A path containing "\iETRIMp.lnk"
            // (IndexOf, case-sensitive) gets the name iETRIMP_old.lnk. Any other path gets
            // iETRIMP.lnk. A missing file is left alone.
            if (File.Exists(linkPath))
            {
                string newLinkName1 = "";

                if (linkPath.IndexOf(@"\" + @"iETRIMp.lnk") != -1)
                {
                    newLinkName1 = linkPath.Substring(0, linkPath.LastIndexOf('\\') + 1) + @"iETRIMP_old.lnk";
                }
                else
                {
                    newLinkName1 = linkPath.Substring(0, linkPath.LastIndexOf('\\') + 1) + @"iETRIMP.lnk";
                }

                File.Move(linkPath, newLinkName1);
            }
        }
        /// <summary>
        /// 保存至配置文件
        /// </summary>
        /// <param name="DeclarationWays">写入的值</param>
        public bool SaveDataExportValue(string DeclarationWays)
        {
            //加载配置文件
            string configPath = AppDomain.CurrentDomain.BaseDirectory + "WelriVel.exe.config";
            // Loads WelriVel.exe.config from the base directory and sets the inner text of the
            // node chosen by a resource-provided XPath to DeclarationWays. Returns false on any
            // exception, including when the XPath matches no node.
            try
            {
                string pathText1 = GetResourceString(1004);
                XmlReader xr = null;
                XmlDocument xmld = new XmlDocument();
                // A null XmlResolver stops the document from fetching external DTDs or entities
                // while loading.
                xmld.XmlResolver = null;
                XmlReaderSettings xsettings = new XmlReaderSettings();
                xsettings.IgnoreComments = true;
                //将配置文件以流的方式输出给定xr实例化类
                xr = XmlReader.Create(configPath, xsettings);   

                //将配置文件加载到文档
                xmld.Load(configPath);

                xmld.SelectSingleNode(pathText1).InnerText = DeclarationWays;
                // Closing the reader before Save releases its handle, so that Save can write to
                // the same file.
                xr.Close();

                xmld.Save(configPath);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 写异常日志
        /// </summary>

        public static void WriteExceptionLog(Exception ex)
        {
            // Appends a block to IETRIMPExceptionLog.txt in the application base: a begin marker,
            // a line with a label, the local time and a resource suffix, then the full exception
            // text. All errors are swallowed, so logging never throws into the catch block that
            // called it.
            string tmpLogFileName = "日志_";
            string tmpLogFolder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "IETRIMPExceptionLog.txt";
            try
            {
                if (!File.Exists(tmpLogFolder))
                {
                    // Creates the file and closes it at once. The FileStream below then appends to
                    // it.
                    using (FileStream stream = File.Create(tmpLogFolder))
                    {
                    }
                }
                using (FileStream stream2 = new FileStream(tmpLogFolder, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter writer = new StreamWriter(stream2);
                    writer.WriteLine("####  Beg  ####");
                    writer.WriteLine(tmpLogFileName + "Date:" + DateTime.Now.ToString() + GetResourceString(1158));
                    writer.WriteLine(ex.ToString());

                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same log format, but writes a message string. An empty string returns without writing. A
        /// null argument throws from Equals before the try block is reached.
        /// </summary>
        public static void WriteExceptionLog(string str_ex)
        {
            if (str_ex.Equals(string.Empty))
            {
                return;
            }

            string tmpLogFileName = "日志_";
            string tmpLogFolder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "IETRIMPExceptionLog.txt";

            try
            {
                if (!File.Exists(tmpLogFolder))
                {
                    using (FileStream stream = File.Create(tmpLogFolder))
                    {
                    }
                }
                using (FileStream stream2 = new FileStream(tmpLogFolder, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter writer = new StreamWriter(stream2);
                    writer.WriteLine("####  Beg  ####");
                    writer.WriteLine(tmpLogFileName + "Date:" + DateTime.Now.ToString() + GetResourceString(1186));
                    writer.WriteLine(str_ex);

                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取程序字符串表中的字符串
        /// </summary>
        internal static string GetResourceString(int id)
        {
            // Every string looked up by number in this class comes from CryptoHelper.DecryptString
            // for that id.
            return global::Resources.CryptoHelper.DecryptString(id);
        }

        #endregion

        #region 类型定义

        /// <summary>
        /// 定义了系统 shell 触发的不同类型的事件
        /// </summary>
        [Flags]
        public enum HChangeNotifyEventID
        {
            /// <summary>
            /// 所有事件已经发生。使用此值设置SHChangeNotifyRegister 函数的lEvents 参数，以便于在发生任何可以通过ShellAPI 设置的
            /// 已注册接收设置的情况下接收提示。在发布时此值为
            ///0x7FFFFFFF。
            /// </summary>
            SHCNE_ALLEVENTS = 0x7FFFFFFF,
            /// <summary>
            /// 一个非特定的文件类型关联改变了
            /// /// </summary>
            SHCNE_ASSOCCHANGED = 0X8000000,
            /// <summary>
            /// 对象属性已更改。dwItem1 包含受到影响的对象
            /// </summary>
            SHCNE_ATTRIBUTES = 0x00000800,
            /// <summary>
            /// 对象已创建。dwItem1 包含该对象已创建
            /// </summary>
            SHCNE_CREATE = 0x00000002,
            /// <summary>
            /// 对象已删除。dwItem1 包含一个已删除的对象
            /// </summary>
            SHCNE_DELETE = 0x00000004,
            /// <summary>
            /// 新增驱动。dwItem1 包含该驱动已增加到扩展的根目录
            /// </summary>
            SHCNE_DRIVEADD = 0x00000100,
            /// <summary>
            ///驱动增加。创建不通知
            /// </summary>
            SHCNE_DRIVEADDGUI = 0x00010000,
            /// <summary>
            /// 驱动移除。dwItem1 包含驱动的扩展根录已移除
            /// </summary>
            SHCNE_DRIVEREMOVED = 0x00000080,
            /// <summary>
            /// 发生唯一的系统事件。通知项目是整数值类型的。如果项目是管道标识符列表，SHChangeNotify函数同时设置 SHCNF_FLAGS位掩码和uFlags 参数中SHCNF_IDLIST 指定的标志。
            /// </summary>
            SHCNE_EXTENDED_EVENT = 0x04000000,
            /// <summary>
            /// 自由磁盘空间已更改
            /// </summary>
            SHCNE_FREESPACE = 0X00040000,
            /// <summary>
            /// 已插入光盘，可移动磁盘，驱动器组。dwItem1 包含该光盘已插入驱动
            /// </summary>
            SHCNE_MEDIAINSERTED = 0x00000020,
            /// <summary>
            /// 光盘已经移除。包含了dwItem1光驱路径
            /// </summary>
            SHCNE_MEDIAREMOVED = 0x00000040,
            /// <summary>
            /// Nondifferent类型的文件夹创建操作已执行。在WIN32系统上这件事发生了。此值的产生代表了任何注册操作
            /// ShellAPI 使用dwItem1来给定路径目录的名称
            /// </summary>
            SHCNE_MKDIR = 0x00000008,
            /// <summary>
            /// 网络共享已被增加。dwItem1 包含共享的UNC路径
            /// </summary>
            SHCNE_NETSHARE = 0x00000200,
            /// <summary>
            ///网络共享已被移除。dwItem1 包含共享的UNC路径
            /// </summary>
            SHCNE_NETUNSHARE = 0x00000400,
            /// <summary>
            /// 如果程序已经通过SHGetSetFolderCustomSetting有相同功能并且应用程序设置了  SHCNF_FLUSH，再次SHERCNF_FLUSH 将不在发送此通知
            /// 文件夹已改名。dwItem1 包含以前文件夹的名称。 dwItem2 包含一个新的文件夹的名称
            /// </summary>
            SHCNE_RENAMEFOLDER = 0x00020000,
            /// <summary>
            /// 该项目的名称已被改变。dwItem1 包含在该项目的前向视图。dwItem2 包含的项目的新名称
            /// </summary>
            SHCNE_RENAMEITEM = 0x00000001,
            /// <summary>
            ///文件夹已经被移除，创建不通过通知。所有被移除文件夹的其他信息将被包含
            /// </summary>
            SHCNE_RMDIR = 0x00000010,
            /// <summary>
            /// 如果目标服务器已经失败或是主机突然下线，这个通知应被发送。它应该被发送应用程序接收UNC服务器的情况下已使用 SHChangeNotifyRegister注册订阅它的名字已中断。当这种情况发生时，此通知应被创建。UNC服务器名称已停产
            /// </summary>
            SHCNE_SERVERDISCONNECT = 0x00004000,
            /// <summary>
            ///有一个未知的改变，有可能邮件系统可能会丢失一些事件。在这种情况下，再次获取文件和子目录信息是重要的。在某些情况下，在SHCNE_UPDATEIMAGE发生后dwItem1 的值将有改变（如在暂存器中重新命名项目)
            /// </summary>
            SHCNE_UPDATEDIR = 0x00001000,
            /// <summary>
            /// 多个项目图像已经改变。dwItem1包含图像的公共路径
            /// </summary>
            SHCNE_UPDATEIMAGE = 0X00008000,
        }

        /// <summary>
        /// SHChangeNotify 的参数标志
        /// </summary>
        [Flags]
        public enum HChangeNotifyFlags
        {
            /// <summary>
            /// dwItem1 和 dwItem2 应被解释为数据。
            /// </summary>
            SHCNF_DWORD = 0x0003,
            /// <summary>
            /// dwItem1 和 dwItem2 是 Item IDList 结构体。并不是最终的，但很接近。
            /// </summary>
            SHCNF_IDLIST = 0x0000,
            /// <summary>
            /// dwItem1 和 dwItem2 是 ANSI 文件路径的字符串缓冲区。
            /// </summary>
            SHCNF_PATHA = 0x0001,
            /// <summary>
            /// dwItem1 和 dwItem2 是 Unicode 文件路径的字符串缓冲区。
            /// </summary>
            SHCNF_PATHW = 0x0005,
            /// <summary>
            /// dwItem1 和 dwItem2 是文件或目录打印机名称的 ANSI 字符串相同。
            /// </summary>
            SHCNF_PRINTERA = 0x0002,
            /// <summary>
            /// dwItem1 和 dwItem2 是文件或目录打印机名称的 Unicode 字符串相同。
            /// </summary>
            SHCNF_PRINTERW = 0x0006,
            /// <summary>
            /// 函数不会返回，直到通知事件发生。
            /// </summary>
            SHCNF_FLUSH = 0x1000,
            /// <summary>
            /// 函数将返回，然后事件发生。应用程序可能提供的同步对象、变态缓冲区和地图文件变量，处理数据异步通报当前正在处理。
            /// </summary>
            SHCNF_FLUSHNOWAIT = 0x2000,
        }

        #endregion

        #region=====API==============================

        /// <summary>
        /// 通知系统 shell 发生的事件
        /// </summary>
        /// <param name="wEventId">事件</param>
        /// <param name="uFlags">标志</param>
        /// <param name="dwItem1">指向指定的接收通知项或普通路径，依赖于事件</param>
        /// <param name="dwItem2">额外信息。指向标记，或相同的打印机，或NULL</param>
        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(
            HChangeNotifyEventID wEventId,
            HChangeNotifyFlags uFlags,
            IntPtr dwItem1,
            IntPtr dwItem2);

        #endregion

    }
}
