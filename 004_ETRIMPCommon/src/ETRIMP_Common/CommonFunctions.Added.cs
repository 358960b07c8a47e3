/*
 * Static helpers used across the program, mostly thin wrappers over .NET calls. Strings are
 * 3DES-CBC encrypted to Base64 and back with a UTF-8 key, and files are decrypted in place. The
 * many logging and message entry points all funnel into WriteExceptionLog, WriterTestLog or a WPF
 * MessageBox. Path helpers root names at AppDomain.CurrentDomain.BaseDirectory. The public static
 * fields hold settings that any caller may read or overwrite for the whole process.
 * localSqlLiteInterOp holds InitInfo's result between OpenLocalSqlLiteInterOpConnect and
 * DeleteSQLiteConnect.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Entities.PlatFormEntities;
using Newtonsoft.Json;

namespace ETRIMP_Common
{
    /// <summary>
    /// Members of CommonFunctions that this library and its callers use and that no piece held.
    /// </summary>
    public static partial class CommonFunctions
    {
        #region 序列号/授权

        /// <summary>
        /// Handle of the SQLite.Interop key library, opened by OpenLocalSqlLiteInterOpConnect.
        /// </summary>
        private static IntPtr localSqlLiteInterOp = IntPtr.Zero;

        /// <summary>
        /// 打开本地SQLite.Interop连接(读取初始化信息)
        /// </summary>
        public static void OpenLocalSqlLiteInterOpConnect()
        {
            // Each call overwrites the field with whatever InitInfo returns.
            localSqlLiteInterOp = InitInfo();
        }

        /// <summary>
        /// 释放本地SQLite.Interop连接
        /// </summary>
        public static void DeleteSQLiteConnect()
        {
            // Only resets the field to IntPtr.Zero; no other call is made.
            localSqlLiteInterOp = IntPtr.Zero;
        }

        /// <summary>
        /// 保存授权记录(LocalLicName 文件)，空串即清除授权
        /// </summary>
        public static void SaveLicenseManage(string content)
        {
            // The whole file is overwritten; null content is written the same as an empty string.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalLicName), content ?? string.Empty);
        }

        /// <summary>
        /// 当前序列号的到期日(CurrentSerialCertificate.yx_info_json 的 end_date)
        /// </summary>
        public static DateTime GetEndDateOfEntitySerialNo()
        {
            // Throws when no certificate is set or yx_info_json cannot be deserialized into a
            // CertificateInfo whose end_date Convert.ToDateTime accepts.
            CertificateInfo info = JsonConvert.DeserializeObject<CertificateInfo>(GlobalSystemParam.CurrentSerialCertificate.yx_info_json);
            return Convert.ToDateTime(info.end_date);
        }

        #endregion

        #region 加密解密

        /// <summary>
        /// 3DES(CBC) 加密字符串，返回Base64
        /// </summary>
        public static string EncodeCBCstr(string content, string key)
        {
            // The key is the UTF-8 bytes of key and the IV a new eight-byte array, built the same
            // way as in DecodeCBCstr, so only the key must match for a round trip. A null result
            // from Des3EncodeCBC is returned as null.
            byte[] data = Des3EncodeCBC(Encoding.UTF8.GetBytes(key), new byte[8], Encoding.UTF8.GetBytes(content));
            return data == null ? null : Convert.ToBase64String(data);
        }

        /// <summary>
        /// 3DES(CBC) 解密Base64字符串
        /// </summary>
        public static string DecodeCBCstr(string content, string key)
        {
            byte[] data = Des3DecodeCBC(Encoding.UTF8.GetBytes(key), new byte[8], Convert.FromBase64String(content));
            // Convert.FromBase64String throws on text that is not Base64 before any decryption;
            // trailing NUL characters are trimmed from the decoded text.
            return data == null ? null : Encoding.UTF8.GetString(data).TrimEnd('\0');
        }

        /// <summary>
        /// 3DES(CBC) 解密文件(覆盖原文件)，密钥不对返回false
        /// </summary>
        public static bool DecodeCBCFile(string filePath, string key)
        {
            try
            {
                // The whole file is read into memory and overwritten only after
                // TransformFinalBlock succeeds, so a failed decryption leaves the file as it was.
                byte[] data = File.ReadAllBytes(filePath);
                using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
                {
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform decryptor = des.CreateDecryptor(Encoding.UTF8.GetBytes(key), new byte[8]))
                    {
                        // With PKCS7 padding, a wrong key usually fails the padding check and
                        // throws CryptographicException, which becomes false. A key whose UTF-8
                        // form is not 16 or 24 bytes throws as well.
                        byte[] plain = decryptor.TransformFinalBlock(data, 0, data.Length);
                        File.WriteAllBytes(filePath, plain);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, "DecodeCBCFile");
                return false;
            }
        }

        #endregion

        #region 日志/提示

        /// <summary>
        /// ExceptionProcess, LogError and WriteLog(Exception) all end in WriteExceptionLog.
        /// WriteLog(string), WriteToLogFile and WriteErrorLog all end in WriterTestLog, so each
        /// group goes through one method.
        /// </summary>
        public static void ExceptionProcess(Exception ex, string appName = "")
        {
            WriteExceptionLog(ex, appName);
        }

        public static void LogError(Exception ex, string appName = "")
        {
            WriteExceptionLog(ex, appName);
        }

        public static void WriteLog(string log)
        {
            WriterTestLog(log);
        }

        public static void WriteLog(Exception ex)
        {
            WriteExceptionLog(ex, string.Empty);
        }

        public static void WriteToLogFile(string log)
        {
            WriterTestLog(log);
        }

        public static void WriteErrorLog(string log)
        {
            WriterTestLog(log);
        }

        public static void AppendTxt(string text, string path)
        {
            // File.AppendAllText creates the file when it is missing, but not its folder.
            File.AppendAllText(path, text);
        }

        public static void ShowMsg(string msg)
        {
            System.Windows.MessageBox.Show(msg);
        }

        public static void ShowError(Exception ex, string msg)
        {
            // Logs first, then blocks on the WPF message box; ShowExceptionMsg,
            // ShowMessageBoxError and ShowLogForm only forward here.
            WriteExceptionLog(ex, msg);
            System.Windows.MessageBox.Show(msg);
        }

        public static void ShowExceptionMsg(Exception ex, string msg)
        {
            ShowError(ex, msg);
        }

        public static void ShowMessageBoxError(Exception ex, string msg)
        {
            ShowError(ex, msg);
        }

        public static void ShowLogForm(Exception ex, string msg)
        {
            ShowError(ex, msg);
        }

        public static System.Windows.Window GetMainWindow
        {
            // Application.Current is null outside a running WPF application, and reading
            // MainWindow then throws NullReferenceException.
            get { return System.Windows.Application.Current.MainWindow; }
        }

        public static bool FrameworkElementIsNull(object element)
        {
            return element == null;
        }

        /// <summary>
        /// 资源文件中的文本；资源文件(.resx)不在库中，返回空串
        /// </summary>
        public static string GetResourceString(string key)
        {
            return string.Empty;
        }

        /// <summary>
        /// 资源文件中的文本；资源文件(.resx)不在库中，返回空串
        /// </summary>
        public static string GetValueFromResourecFile(string key)
        {
            return string.Empty;
        }

        /// <summary>
        /// 消息文本；消息表不在库中，返回给定的缺省值
        /// </summary>
        public static string GetMsgString(string key, string defaultValue)
        {
            return defaultValue;
        }

        #endregion

        #region 文件/目录

        /// <summary>
        /// 下载任务日志的路径
        /// </summary>
        public static class Task_Err
        {
            public static string DownlaodParam
            {
                // Read again on every access; the value is always the program directory.
                get { return AppDomain.CurrentDomain.BaseDirectory; }
            }
        }

        /// <summary>
        /// 配置文件名映射为程序目录下的完整路径
        /// </summary>
        public static string FilePathMapping(string fileName)
        {
            // Path.Combine returns fileName unchanged when it is already rooted, so absolute paths
            // pass through.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// 配置文件(XMLPath)在程序目录下的完整路径：名称 + ".xml"
        /// </summary>
        public static string GetXMLRootPath(XMLPath xmlPath)
        {
            // Concatenation turns xmlPath into text, so the file name is its ToString() followed
            // by .xml.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xmlPath + ".xml");
        }

        /// <summary>
        /// 配置文件(ConfigFile)的完整路径
        /// </summary>
        public static string GetConfigFilePath(ConfigFile configFile)
        {
            // configFile is not used; every value yields GlobalSystemParam.OptionXmlFileName.
            return GlobalSystemParam.OptionXmlFileName;
        }

        public static bool DirectoryExist(string path)
        {
            return Directory.Exists(path);
        }

        public static void CreatDir(string path)
        {
            Directory.CreateDirectory(path);
        }

        public static bool CheckFileExist(string path)
        {
            return File.Exists(path);
        }

        public static bool Pass_DeleteFolder(string path, bool recursive)
        {
            return DeleteDirectory(path, recursive);
        }

        /// <summary>
        /// 清空目录下的文件(recursive 时连同子目录)
        /// </summary>
        public static void ClearDirecoty(string path, bool recursive)
        {
            // Throws DirectoryNotFoundException when path is missing; MoveFiles_One checks that
            // the folder exists first.
            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
            // Without recursive, subdirectories and their contents stay; with it, each one is
            // deleted whole.
            if (recursive)
            {
                foreach (string dir in Directory.GetDirectories(path))
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        #endregion

        #region 转换/取值

        public const string dateFormat = "yyyy-MM-dd";
        public const string STR_ZHE = "折";
        public const string STR_BI = "币";

        /// <summary>
        /// These public static fields are process-wide; a value set by one caller is seen by all
        /// until it is overwritten.
        /// </summary>
        public static bool IsGhsoaReformVisibility = false;
        public static bool IsDetailCollectionOptionVisibility = false;

        #region 自动审批配置(PreAutoSet)
        public static string ZliDate = string.Empty;
        public static int ZliCount = 0;
        public static int Zlipc = 0;
        public static bool IsRobots = false;
        public static bool IsAutoSaveSj = false;
        public static bool IsGatherSerial = false;
        public static int Jyshs = 0;
        public static int DelayTime = 0;
        #endregion

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static int ToInteger(object value)
        {
            // Convert.ToInt32 returns 0 for null, parses numeric strings and rounds fractions to
            // even, so 2.5 gives 2 and 3.5 gives 4; non-numeric text throws FormatException.
            return Convert.ToInt32(value);
        }

        public static DateTime ToDate(object value)
        {
            return Convert.ToDateTime(value);
        }

        public static string Padleft(string value, int totalWidth, int paddingDigit)
        {
            // Only the first character of paddingDigit's text is used: Padleft("7", 3, 0) gives
            // "007", while 12 pads with '1'. A null value becomes all padding.
            return (value ?? string.Empty).PadLeft(totalWidth, paddingDigit.ToString()[0]);
        }

        public static string ReplaceXmlStr(string input)
        {
            return ReplaceXml(input);
        }

        public static void WaitSomeTime(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        public static string GetYm()
        {
            return DateTime.Now.ToString("yyyyMM");
        }

        public static string GetTimestamp()
        {
            return ConvertDateTimeToInt(DateTime.Now).ToString();
        }

        public static string GetLocalTime(string format)
        {
            return DateTime.Now.ToString(format);
        }

        public static DateTime GetLastMonthToday(DateTime date)
        {
            // AddMonths clamps the day, so the 31st maps to the last day of a shorter previous
            // month.
            return date.AddMonths(-1);
        }

        #endregion

        /// <summary>
        /// 枚举值的文字：有Description取Description，否则取名称(同GetEnumItemValue)
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            // GetField looks up the ToString name; combined flags or undefined numeric values
            // match no field, so the plain ToString text is returned.
            System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
            System.ComponentModel.DescriptionAttribute desc = field == null ? null : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
            return desc == null ? value.ToString() : desc.Description;
        }

        /// <summary>
        /// 枚举值的描述文字(同GetStringValue)
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            return GetStringValue(value);
        }

        #region 本机信息

        public static string GetLocalUserName()
        {
            return Environment.UserName;
        }

        public static string GetLocalMacAddress()
        {
            return GetMacAddress();
        }

        public static string GetCPUId()
        {
            return GetCpuID();
        }

        /// <summary>
        /// 默认网关IP(第一块已连接网卡的第一个网关)，无则空串
        /// </summary>
        public static string GetDefaultGateWayIP()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only interfaces reported Up are considered; the first gateway of the first such
                // interface wins, whatever its address family.
                if (ni.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }
                GatewayIPAddressInformation gateway = ni.GetIPProperties().GatewayAddresses.FirstOrDefault();
                if (gateway != null)
                {
                    return gateway.Address.ToString();
                }
            }
            return string.Empty;
        }

        #endregion

        #region 文件/标记/节点

        /// <summary>
        /// 复制文件夹下的全部文件与子文件夹到目标文件夹(目标不存在时创建)；overwrite 时覆盖已有文件
        /// </summary>
        public static void CopyFiles(string sourcePath, string destPath, bool overwrite)
        {
            // destPath is created first, so a missing target folder is not an error; a missing
            // sourcePath throws from GetFiles.
            Directory.CreateDirectory(destPath);
            foreach (string file in Directory.GetFiles(sourcePath))
            {
                string target = Path.Combine(destPath, Path.GetFileName(file));
                // Without overwrite, existing target files are left untouched.
                if (overwrite || !File.Exists(target))
                {
                    File.Copy(file, target, true);
                }
            }
            foreach (string dir in Directory.GetDirectories(sourcePath))
            {
                // Each subfolder is copied by recursion into a folder of the same name, under the
                // same overwrite rule.
                CopyFiles(dir, Path.Combine(destPath, Path.GetFileName(dir)), overwrite);
            }
        }

        /// <summary>
        /// 处理完的文件移出目录(删除目录下的文件，recursive 时连同子目录)
        /// </summary>
        public static void MoveFiles_One(string path, bool recursive)
        {
            // A missing folder is ignored instead of making ClearDirecoty throw.
            if (Directory.Exists(path))
            {
                ClearDirecoty(path, recursive);
            }
        }

        /// <summary>
        /// 审核反馈列表打标：记录行号
        /// </summary>
        public static void DisposeTag(DetailEntities.SC.shyd_fk item, int rowNumber)
        {
            item.RowNum = rowNumber;
        }

        /// <summary>
        /// 把值放入节点：&lt;nodeName&gt;value&lt;/nodeName&gt;(值按XML转义)
        /// </summary>
        public static string VarIntoXmlNode(string nodeName, string value)
        {
            // Only the value is escaped, so "x<y" becomes "x&lt;y"; nodeName is inserted as given,
            // and a null value yields an element with no content.
            return "<" + nodeName + ">" + System.Security.SecurityElement.Escape(value) + "</" + nodeName + ">";
        }

        /// <summary>
        /// 下一个排序值：末尾的数字加一(保留位数)，末尾无数字时接上1
        /// </summary>
        public static string GetNextSortValue(string sortValue)
        {
            sortValue = sortValue ?? string.Empty;
            int start = sortValue.Length;
            // Scans back over the trailing digits: for "A009", start stops at 1 and digits is
            // "009", so 9 + 1 = 10 is padded to "010" and the result is "A010".
            while (start > 0 && char.IsDigit(sortValue[start - 1]))
            {
                start--;
            }
            // With no trailing digits, "1" is appended, so "AB" becomes "AB1" and null becomes
            // "1".
            if (start == sortValue.Length)
            {
                return sortValue + "1";
            }
            string digits = sortValue.Substring(start);
            string next = (decimal.Parse(digits) + 1).ToString();
            // PadLeft keeps at least the old width but never shortens, so "A99" becomes "A100";
            // decimal allows digit runs longer than an int holds.
            return sortValue.Substring(0, start) + next.PadLeft(digits.Length, '0');
        }

        /// <summary>
        /// 正在运行的打印进程数(与本程序同名的进程，打印时以参数另起本程序)
        /// </summary>
        public static int GetPrintProcessCount()
        {
            // The count includes this process itself, so it is at least 1; the main program plus
            // two print runs gives 3.
            return System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length;
        }

        #endregion

        /// <summary>
        /// 当前申报系统是否为单一窗口
        /// </summary>
        public static bool JudgeSignleWindow()
        {
            // True only for the 单一窗口 member; every other DeclareSystemType gives false.
            return GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.单一窗口;
        }
    }
}
