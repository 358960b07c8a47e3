/*
 * Installs, checks and removes a version-check plugin for a standard-edition database folder,
 * working through the shared standardDatabasePath and scOrWm fields. PlatformPluginProcessing
 * stores the folder path, kills the running checker, then has CopyPluginFiles place the checker
 * executable and the menu XML, with LoadXmlPlugin appending the checker's menu row when it is
 * missing. When the plugin was not already present, it also copies an edition-specific XML and the
 * login executable and records the application directory in the registry. Other helpers compare
 * version strings, read the edition from the database and look up objects in sys.all_objects.
 */
using System;
using EvmeBex;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using ETRIMP_Common;
using Microsoft.Win32;
using System.IO;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// Folder under the application base directory that holds the bundled copies of the plugin
        /// files.
        /// </summary>
        private string PluginDirectoryName
        {
            get { return "Plugin"; }
        }

        //版本检查
        public bool Versionsvergleich(string sb_version, ref bool isCopy)
        {
            string WMS = (string)GlobalSystemParam.CurrentVersion;
            Version version2 = new Version(WMS);
            // Anything from the first "#" onward is dropped, so "1.2.3#x" is compared as 1.2.3;
            // new Version throws on a malformed string and nothing here catches it.
            string text = sb_version.Contains("#") ? sb_version.Substring(0, sb_version.IndexOf("#")) : sb_version;
            Version version = new Version(text);
            // A newer version with the same segment count is rejected, e.g. CurrentVersion "2.1.0"
            // against "2.2.0".
            if (version > version2 && WMS.Split('.').Length == text.Split('.').Length)
            {
                isCopy = false;
                return false;
            }
            // A version with fewer segments is rejected whatever its value, e.g. "2.1" against
            // "2.1.0".
            if (text.Split('.').Length < WMS.Split('.').Length)
            {
                isCopy = false;
                return false;
            }
            if (version == version2)
            {
                isCopy = false;
            }
            else
            {
                isCopy = true;
            }
            return true;
        }

        /// <summary>
        /// 更新插件
        /// </summary>
        /// <param name="sbPath">标版数据库路径</param>
        /// <param name="_IsCopyTssbExe">是否更新exe</param>
        /// <param name="_scOrWm">SC--生产，WM--外贸</param>
        /// <returns></returns>
        public bool PlatformPluginProcessing(string sbPath, bool _IsCopyTssbExe, string _scOrWm = "")
        {
            try
            {
                // Set first because CopyPluginFiles and every later path in this method read the
                // field.
                standardDatabasePath = sbPath;
                // The checker has to be stopped before its executable is overwritten.
                if (!CloseProcess("检测版本更新"))
                {
                    return false;
                }
                // A true result means the plugin counts as installed, so the XML copy, login copy
                // and registry write below are skipped.
                if (CopyPluginFiles())
                {
                    return true;
                }
                if (_IsCopyTssbExe)
                {
                    if (_scOrWm.Length == 0)
                    {
                        // An empty edition result makes the source folder plain "xml".
                        scOrWm = IsManufacturingOrForeignTrade(sbPath);
                    }
                    else
                    {
                        scOrWm = _scOrWm;
                    }
                    // Writes the edition-specific XML into the root of the standard folder,
                    // overwriting it, separate from the Menu copy handled by CopyPluginFiles.
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginDirectoryName, "xml" + scOrWm, "HscmXml.xml"), Path.Combine(standardDatabasePath, "HscmXml.xml"), true);
                }
                if (File.Exists(Path.Combine(standardDatabasePath, "tssbLogin.exe")))
                {
                    // Copies the login executable in the other direction, from the standard folder
                    // into the application directory.
                    File.Copy(Path.Combine(standardDatabasePath, "tssbLogin.exe"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tssbLogin.exe"), true);
                }
                // Its result is ignored, so a failed registry write still returns true.
                WriteBaseDirectory();
            }
            catch (Exception ex)
            {
                // Any exception from the copies, the edition query or process handling ends up
                // here as false.
                CommonFunctions.WriteExceptionLog(ex, "WMS系统启动异常");
                return false;
            }
            return true;
        }

        private bool CopyPluginFiles()
        {
            string pluginFile = Path.Combine(standardDatabasePath, "Bin", "检测版本更新.exe");
            string menuFile = Path.Combine(standardDatabasePath, "Menu\\HscmXml.xml");
            // True means nothing is copied and the caller stops early; every other path copies and
            // returns false.
            if (Directory.Exists(pluginFile) && File.Exists(menuFile))
            {
                return true;
            }
            if (!Directory.Exists(Path.Combine(standardDatabasePath, "Bin")))
            {
                Directory.CreateDirectory(Path.Combine(standardDatabasePath, "Bin"));
            }
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginDirectoryName, "Bin", "检测版本更新.exe"), pluginFile, true);
            // LoadXmlPlugin runs only when the menu file exists; if it cannot read a table, the
            // bundled menu replaces the file.
            if (!File.Exists(menuFile) || !LoadXmlPlugin(standardDatabasePath))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginDirectoryName, "Menu\\HscmXml.xml"), menuFile, true);
            }
            return false;
        }

        private bool WriteBaseDirectory()
        {
            try
            {
                RegistryKey currentUser = Registry.CurrentUser;
                // Opened writable so SetValue can store the value under this key of the current
                // user.
                RegistryKey registryKey = currentUser.OpenSubKey("Software\\BELMETRA\\Client", true);
                registryKey.SetValue("BaseDirectory", AppDomain.CurrentDomain.BaseDirectory);
                currentUser.Close();
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a missing key, is turned into false rather than thrown.
                return false;
            }
        }

        /// <summary>
        /// 卸载插件
        /// </summary>
        /// <param name="sbPath">标版数据库路径</param>
        /// <returns></returns>
        public bool PlatformPluginProcessingRemove(string sbPath)
        {
            try
            {
                // Stored in the shared field so the delete path is built from it, as in the
                // install method.
                standardDatabasePath = sbPath;
                if (!CloseProcess("检测版本更新"))
                {
                    return false;
                }
                string text = Path.Combine(standardDatabasePath, "Bin", "检测版本更新.exe");
                if (File.Exists(text))
                {
                    // Only the executable is removed; the menu row added by LoadXmlPlugin stays in
                    // the XML.
                    File.Delete(text);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "WMS系统启动异常");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断生产或外贸版本
        /// </summary>
        /// <returns></returns>
        public string IsManufacturingOrForeignTrade(string path = "")
        {
            object obj;
            // Reads the edition column; DoScalar yields the first value, so only one row is
            // consulted.
            string sql = "select sb_edition from sb";
            if (string.IsNullOrEmpty(path))
            {
                // An empty path uses DataOperate's default connection, while any other path
                // targets LocalBaseName at that location.
                obj = new DataOperate().DoScalar(sql);
            }
            else
            {
                obj = new DataOperate().DoScalar(path, GlobalSystemParam.LocalBaseName, sql);
            }
            if (obj == null || obj.ToString().Length == 0)
            {
                return "";
            }
            // Any value containing "WM" maps to WM, and every other non-empty value maps to SC.
            if (obj.ToString().Contains("WM"))
            {
                return "WM";
            }
            return "SC";
        }

        /// <summary>
        /// 关闭进程
        /// </summary>
        /// <param name="ProcessName"></param>
        /// <returns></returns>
        public bool CloseProcess(string ProcessName)
        {
            try
            {
                // An empty name kills nothing and reports success.
                if (string.IsNullOrEmpty(ProcessName))
                {
                    return true;
                }
                Process[] processes = Process.GetProcesses();
                for (int i = 0; i < processes.Length; i++)
                {
                    Process process = processes[i];
                    // Substring match on the name plus ".exe", so "检测版本更新" matches that executable
                    // and any process whose name contains it.
                    if ((process.ProcessName + ".exe").IndexOf(ProcessName) != -1)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception)
            {
                // The first exception, such as a refused Kill, stops the loop and leaves later
                // processes running.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 加载Xml插件
        /// </summary>
        /// <param name="pathTSSB"></param>
        /// <returns></returns>
        public bool LoadXmlPlugin(string pathTSSB)
        {
            DataSet dataSet = new DataSet();
            string path = pathTSSB + "\\Menu\\HscmXml.xml";
            if (File.Exists(path))
            {
                dataSet.ReadXml(path);
            }
            // A missing file and an XML without tables both give an empty DataSet and so false.
            if (dataSet.Tables.Count == 0)
            {
                return false;
            }
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                // An existing non-parent row for the checker means the file is left unwritten.
                if (row["LINKOPTRID"].ToString() == "检测版本更新.exe" && row["IS_PARENT"].ToString() == "否")
                {
                    return true;
                }
            }
            // Only this column is added when absent; the other columns set below are taken to
            // exist already.
            if (!dataSet.Tables[0].Columns.Contains("是否服务端权限"))
            {
                dataSet.Tables[0].Columns.Add(new DataColumn("是否服务端权限"));
            }
            DataRow dataRow = dataSet.Tables[0].NewRow();
            dataRow["是否系统"] = "是";
            dataRow["LINKOPTRID"] = "检测版本更新.exe";
            dataRow["IS_PARENT"] = "否";
            dataRow["是否打印定义"] = "否";
            // The new entry goes under the 系统设置 parent menu.
            dataRow["PARENTID"] = "系统设置";
            dataRow["OPTRNAME"] = "检测版本更新";
            dataRow["ICON"] = "";
            dataRow["是否服务端权限"] = "否";
            dataSet.Tables[0].Rows.Add(dataRow);
            // Rewrites the whole file from the DataSet, with the new row added at the end of the
            // first table.
            dataSet.WriteXml(path);
            return true;
        }

        /// <summary>
        /// 判断本机是否安装服务端或本机数据库为服务端数据库(该方法只能确定已安装服务端的本机数据库和安装在别的电脑上的服务端数据库,不能确定未安装服务端的本机数据库)
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dbName"></param>
        /// <returns>true为服务端,false为非服务端</returns>
        public bool IsIntegrationPlatFormDb(bool isWm, string path = "", string dbName = "")
        {
            object obj;
            string text;
            string text2;
            if (isWm)
            {
                text = "TSSB_WM";
            }
            else
            {
                text = "sb_special_cfg";
            }
            // The object name comes from the isWm choice alone, so both names the query can hold
            // are fixed text.
            text2 = "select name from sys.all_objects where name = '" + text + "'";
            if (string.IsNullOrEmpty(path))
            {
                obj = commonDataOperate.DoScalar(text2);
            }
            else
            {
                if (dbName == "")
                {
                    dbName = GlobalSystemParam.LocalBaseName;
                }
                // With a path given, an empty dbName falls back to LocalBaseName.
                obj = commonDataOperate.DoScalar(path, dbName, text2);
            }
            if (obj == null || obj.ToString().Length == 0)
            {
                return false;
            }
            // True only when the returned name contains the object name being looked for.
            if (obj.ToString().Contains(text))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断数据库中是否存在指定表
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public bool IsHaveTable(string tabName)
        {
            // Single quotes are doubled for the SQL literal, and null is searched as an empty
            // name.
            string text = "select name from sys.all_objects where name = '" + (tabName ?? "").Replace("'", "''") + "'";
            object obj = commonDataOperate.DoScalar(text);
            if (obj == null)
            {
                return false;
            }
            if (obj.ToString().Contains(tabName))
            {
                return true;
            }
            return false;
        }
    }
}
