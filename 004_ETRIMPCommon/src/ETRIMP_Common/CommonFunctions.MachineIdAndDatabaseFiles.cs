/*
 * Collects machine identifiers from WMI, hashes strings and byte arrays with MD5, and builds
 * UPDATE statement text for TBL_SBXXDRRZB without running it. It also copies a template
 * SQLite-style .db file into a per-company folder and sets the shared
 * GlobalSystemParam.SeverBaseName to either a fixed name or the company code plus taxpayer number.
 * The per-company folder and file name use the same code-plus-number joining as the company DB
 * name. A recursive routine advances alphanumeric declaration serial numbers.
 */
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.Runtime.CompilerServices;

namespace ETRIMP_Common
{
    public static partial class CommonFunctions
    {
        /// <summary>
        /// 获取本机的MAC地址
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMacAddress()
        {
            // Any WMI failure is caught, and the method then returns twelve zeros instead of
            // throwing.
            try
            {
                System.String sMacAddress = string.Empty;

                ManagementClass macAddress = new ManagementClass("Win32_NetworkAdapterConfiguration"); 
                ManagementObjectCollection macAddressCollection = macAddress.GetInstances();

                // Each IP-enabled adapter overwrites the previous result, so the last one
                // enumerated wins. If no adapter is IP-enabled, the empty string is returned.
                foreach (ManagementObject objMo in macAddressCollection)
                {
                    if ((bool)objMo["IPEnabled"] == true)
                    {
                        sMacAddress = objMo["MacAddress"].ToString();
                    }
                }
                macAddressCollection = null;
                macAddress = null;

                return sMacAddress;
            }
            catch
            {
                return "000000000000";
            }
        }

        /// <summary>
        /// 获取CPU标识
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCpuID()
        {
            //获取CPU序列号代码
            string cpuInfo = "";//cpu序列号
            // Nothing here is wrapped in try/catch, so WMI errors reach the caller.
            ManagementClass cpu = new ManagementClass("Win32_Processor");
            ManagementObjectCollection cpuColletion = cpu.GetInstances();

            // On a machine with several processors, the last instance's ProcessorId is returned.
            // With no instances, the result stays empty.
            foreach (ManagementObject mo in cpuColletion)
            {
                cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
            }
            cpuColletion = null;
            cpu = null;
            return cpuInfo;
        }

        #region 加密

        #region      计算md5加密字符串

        /// <summary>
        /// 计算MD5加密字符串
        /// </summary>
        /// <param name="ConvertString">需要加密的字符串</param>
        /// <returns>加密后的字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMd5Str(string ConvertString)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // UTF8Encoding.Default is Encoding.Default reached through the subclass, so the bytes
            // follow the platform default encoding. BitConverter emits uppercase dash-separated
            // pairs, and offset 4 with count 8 keeps only the middle 8 of the 16 hash bytes, for
            // example "AB-CD-…".
            string t2 = BitConverter.ToString(md5.ComputeHash(System.Text.UTF8Encoding.Default.GetBytes(ConvertString)), 4, 8);

            // Removing the dashes and lowering the case turns the 8 bytes into a 16-character
            // lowercase hex string.
            t2 = t2.Replace("-", "");
            t2 = t2.ToLower();

            return t2;
        }

        /// <summary>
        /// 将字符数组md5为字符串
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="md5Str"></param>
        /// <returns>返回0正确，返回-1错误</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMD5Str(byte[] fs, out string md5Str, out string errMsg)
        {
            // The result follows a status-code pattern: 0 with md5Str filled, or -1 with errMsg
            // set and md5Str left empty.
            int iResult = 0;

            errMsg = string.Empty;
            md5Str = string.Empty;
            try
            {
                System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] fileBytes = md5.ComputeHash(fs);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < fileBytes.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, high nibble first. For example,
                    // 0xAB gives (0xAB & 0xF0) >> 4 = 10, which is "a", and 0xAB & 0x0F = 11,
                    // which is "b". The full 16-byte hash yields 32 characters.
                    int b = fileBytes[i];

                    int bt;
                    //转换为16进制
                    bt = (b & 0xF0) >> 4;
                    sb.Append(bt.ToString("x"));
                    bt = (b & 0x0f);
                    sb.Append(bt.ToString("x"));
                }
                md5Str = sb.ToString();
            }
            catch (Exception ex)
            {
                errMsg = "文件数据MD5加密失败";
                ex.ToString();
                iResult = -1;//失败
            }
            return iResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetEncryptCodeKey(string pathFullName)
        {
            try
            {
                // The whole file is read into one array sized from the stream length, so memory
                // use matches the file size. Any I/O or hashing exception is swallowed by the
                // outer catch.
                using(var sr = new System.IO.FileStream(pathFullName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    var bytes = new byte[sr.Length];
                    sr.Read(bytes, 0, (int)sr.Length);
                    string md5_32, md5_16;
                    GetMD5Str(bytes, out md5_32, out md5_16);

                    sr.Close();
                }

            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
       #endregion

        #endregion

        #region  常用文件操作

        /// <summary>
        /// 修改指定企业代码和纳税人识别号的申报年月
        /// </summary>
        /// <param name="max_sb_ym"></param>
        /// <param name="cpcode"></param>
        /// <param name="nsrdj_no"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string upd_sb_ym(string max_sb_ym, string cpcode, string nsrdj_no)
        {
            // Returns SQL text only; the caller executes it. Each value is quoted after
            // EscapeSqlValue, so an input of a'b becomes 'a''b'.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE ");
            sb.Append(" TBL_SBXXDRRZB ");
            sb.Append(" SET ");
            sb.Append(" SB_YM = '" + EscapeSqlValue(max_sb_ym) + "' ");
            sb.Append(" WHERE ");
            sb.Append(" CP_CODE = '" + EscapeSqlValue(cpcode) + "' ");
            sb.Append(" AND ");
            sb.Append(" NSRDJ_NO = '" + EscapeSqlValue(nsrdj_no) + "' ");
            return sb.ToString();
        }

        /// <summary>
        /// 程序客户端发送或接收前的修改企业代码和纳税人识别号
        /// </summary>
        /// <param name="strOldCpcode"></param>
        /// <param name="strOldNsrdj_no"></param>
        /// <param name="strNewCpcode"></param>
        /// <param name="strNewNsrdj_no"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string upd_cpcode_nsrdjno(string strOldCpcode, string strOldNsrdj_no, string strNewCpcode, string strNewNsrdj_no)
        {
            // The WHERE clause matches on the old code/number pair, and SET writes the new pair.
            // Every row for that company is re-keyed in one statement.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE ");
            sb.Append(" TBL_SBXXDRRZB ");
            sb.Append(" SET ");
            sb.Append(" CP_CODE = '" + EscapeSqlValue(strNewCpcode) + "' ");
            sb.Append(" , ");
            sb.Append(" NSRDJ_NO = '" + EscapeSqlValue(strNewNsrdj_no) + "' ");
            sb.Append(" WHERE ");
            sb.Append(" CP_CODE = '" + EscapeSqlValue(strOldCpcode) + "' ");
            sb.Append(" AND ");
            sb.Append(" NSRDJ_NO = '" + EscapeSqlValue(strOldNsrdj_no) + "' ");
            return sb.ToString();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubling single quotes keeps the value inside its SQL string literal. A null input
            // returns null, which string concatenation turns into an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 复制数据库
        /// </summary>
        /// <param name="qylx">企业类型：1. 服务器，2. 企业端</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CopyDLDBFile(int qylx, string cpcode, string nsrdj_no)
        {
            bool flagBack;
            try
            {
                string fromDb = "";
                // Only qylx 1 and 2 choose a source name; any other value leaves fromDb empty.
                if (qylx == 1)
                {
                    fromDb = "ServerDB";
                }
                else if (qylx == 2)
                {
                    fromDb = "CompanyDB";
                }
                // The target folder is created before the source file is checked, so it can exist
                // even when false is returned.
                if (!System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "ETRIMP_ServerDB\\" + cpcode + nsrdj_no))
                {
                    System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "ETRIMP_ServerDB\\" + cpcode + nsrdj_no);
                }
                if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "ETRIMP_ClientDB\\" + fromDb + ".db"))
                {
                    // The target has the form
                    // BaseDirectory\ETRIMP_ServerDB\{cpcode}{nsrdj_no}\{cpcode}{nsrdj_no}.db. For
                    // example, C1 and N2 give ETRIMP_ServerDB\C1N2\C1N2.db. An existing file is
                    // overwritten.
                    System.IO.File.Copy(AppDomain.CurrentDomain.BaseDirectory + "ETRIMP_ClientDB\\" + fromDb + ".db", AppDomain.CurrentDomain.BaseDirectory + "ETRIMP_ServerDB\\" + cpcode + nsrdj_no + "\\" + cpcode + nsrdj_no + ".db", true);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // flagBack is assigned only on this path, because the try block returns directly.
                flagBack = false;
            }
            return flagBack;
        }

        /// <summary>
        /// 设置用于服务器端使用的DB名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDLServerDBPath()
        {
            GlobalSystemParam.SeverBaseName = "DLServerDB";
        }
        
        /// <summary>
        /// 设置有效的用于企业版使用的DB名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDLCompanyDBPath()
        {
            // This uses the same code-plus-number joining as the folder and file name built by
            // CopyDLDBFile.
            GlobalSystemParam.SeverBaseName = GlobalSystemParam.SysInfoCpcode + GlobalSystemParam.TaxpayerRegistrationNo;
        }
        #endregion
        #region 计算申报流水号转换

        /// <summary>
        /// 计算申报流水号转换
        /// </summary>
        /// <param name="sb_no"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Calculation_sbno(string sb_no)
        {
            // A null input throws here, and an empty string throws at sb_no[0]. The result keeps
            // the input length unless every position overflows.
            int num = sb_no.Length;

            if (sb_no == "ZZZZ")
            {
                return "0000";
            }
            if (char.IsDigit(sb_no[0]))
            {
                // A leading digit makes the whole string be parsed as a number, so it must be all
                // digits. For example, "0009" becomes "0010", while "9999" overflows to "A000".
                int res = int.Parse(sb_no) + 1;
                if (res.ToString().Length <= num)
                {
                    return res.ToString().PadLeft(num, '0');
                }
                return "A".PadRight(num, '0');
            }

            char ch = sb_no[0];
            // A single letter steps to the next character, for example "A" to "B". "Z" widens to
            // "A0".
            if (num == 1)
            {
                if (ch != 'Z')
                {
                    return ((char)(ch + 1)).ToString();
                }
                return "A0";
            }

            string strwqh = sb_no.Substring(1);
            // The tail is advanced recursively. If it fits in its width, the first char is kept:
            // "A999" has tail "999", which becomes "A00", giving "AA00".
            string sb_no_new = Calculation_sbno(strwqh);
            if (sb_no_new.Length <= strwqh.Length)
            {
                return ch + sb_no_new.PadLeft(num - 1, '0');
            }
            // The tail grew by one character, so the carry moves into the first letter. Trace
            // "AZZZ": "Z" gives "A0", "ZZ" gives "A00", and "ZZZ" gives "A000". Then 'A' becomes
            // 'B', and dropping the tail's first char gives "B000".
            if (ch != 'Z')
            {
                ch++;
                return ch + sb_no_new.Substring(1);
            }
            // A leading 'Z' with an overflowing tail widens the result by one position, for
            // example "ZZ" to "A00".
            return "A0".PadRight(num + 1, '0');
        }
        #endregion
    }
}
