/*
 * Signs each .xml file under a folder tree with a CA device reached through the shared COM object
 * SimplifyMergeTax.cryptCtl. It also holds SQL helpers for scanner QR codes, the CA password
 * setting and row counts, plus a serial-number increment routine. EncryptDBF collects paths with
 * GetFolderFiles, creates the device object if needed, opens it with Ca_pwd, and calls
 * Crypt_SignData for each XML file. Crypt_SignData hashes the file with GetMD5Str, signs the hex
 * digest and appends the signature to the same file. Crypt_SignData and VerifySignedData use
 * cryptCtl directly, so it must already be created and opened. SQL text is built by concatenation:
 * EscapeSql doubles quotes in values, and IsValidTableName screens table names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Cryp_Ctl;
using System.Runtime.InteropServices;

namespace TalviFen
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 电子发票电子签名
        /// </summary>
        /// <param name="sbPath"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool EncryptDBF(string sbPath, out string msg)
        {
            bool result = true;
            msg = "";
            List<string> fileList = new List<string>();
            // A null or empty path means there is nothing to sign, so the method returns true with
            // an empty msg and never opens the device.
            if (sbPath != null && sbPath != "")
            {
                try
                {
                    GetFolderFiles(sbPath, fileList);
                    if (SimplifyMergeTax.cryptCtl == null)
                    {
                        SimplifyMergeTax.cryptCtl = new CryptCtl();
                    }
                    // The device is opened once, before the loop, because Crypt_SignData signs
                    // through this same shared object and does not open it itself.
                    SimplifyMergeTax.cryptCtl.OpenDevice("", "", 1, Ca_pwd);
                    foreach (String filePath in fileList)
                    {
                        // Only files whose lowercased extension equals ".xml" are signed; every
                        // other file found in the tree is skipped.
                        if (".xml".Equals(FileOp.GetExtName(filePath).ToLower()))
                        {
                            // Stops at the first failing file and passes that file's errMsg out
                            // through msg; files signed before it keep their appended signatures.
                            if (Crypt_SignData(filePath, out msg) != 0)
                            {
                                result = false;
                                return result;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the directory walk or the device, such as GetFiles
                    // throwing for a missing folder, is logged and reported with a fixed message.
                    DataOperate.WriteErrorLog(e, LogHeadTitle + "报文签名(EncryptDBF)：");
                    msg = "电子发票签名失败!";
                    result = false;
                    return result;
                }
                finally
                {
                    // Runs on every path that entered the try, including the early return; errors
                    // from the release are swallowed so they cannot replace the method's result.
                    try
                    {
                        //关闭CA设备
                        Marshal.ReleaseComObject(SimplifyMergeTax.cryptCtl);
                    }
                    catch { }
                }
            }
            else
            {
                return true;
            }
            return result;
        }

        /// <summary>
        /// 获取目录下所有文件
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="listfile"></param>
        public void GetFolderFiles(string strPath, List<string> listfile)
        {
            // Appends to the caller's list rather than returning a new one, so one list is carried
            // through the recursion.
            DirectoryInfo dirInfo = new DirectoryInfo(strPath);
            FileInfo[] files = dirInfo.GetFiles();
            foreach (FileInfo file in files)
            {
                listfile.Add(file.FullName);
            }
            DirectoryInfo[] dirs = dirInfo.GetDirectories();
            foreach (DirectoryInfo dir in dirs)
            {
                var dirfiles = dir.GetFiles();
                if (dirfiles != null && dirfiles.Length > 0)
                {
                    foreach (FileInfo file in dirfiles)
                    {
                        listfile.Add(file.FullName);
                    }
                }
                // The method recurses into a subdirectory only when that subdirectory has
                // subdirectories of its own; otherwise only the files read just above are added
                // for it.
                var dirdirs = dir.GetDirectories();
                if (dirdirs != null && dirdirs.Length > 0)
                    GetFolderFiles(dir.FullName, listfile);
            }
        }

        /// <summary>
        /// 发票报文签名
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int Crypt_SignData(string filePath, out string errMsg)
        {
            // Returns 0 for success and nonzero for failure. A path that does not exist returns 0
            // with an empty errMsg, so EncryptDBF treats it as signed.
            int iRet = 0;
            errMsg = "";
            FileStream fs = null;
            try
            {
                string md5Str = string.Empty;
                string sendMsg = string.Empty;
                if (FileOp.IsExistedFile(filePath))
                {
                    if (iRet == 0)
                    {
                        // The file is opened read-write because the signature is later appended to
                        // this same file.
                        fs = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
                        byte[] fileStr = new byte[fs.Length];
                        // Reading the full length leaves the stream position at the end, which is
                        // where the Write below puts the signature.
                        fs.Read(fileStr, 0, (int)(fs.Length));
                        iRet = GetMD5Str(fileStr, out sendMsg, out errMsg);
                    }
                    if (iRet == 0)
                    {
                        // The device reports its results through properties: strResult holds the
                        // signature, and LastError holds a status where this code treats 0 as
                        // success.
                        SimplifyMergeTax.cryptCtl.SignData(sendMsg, sendMsg.Length, Ca_pwd, "", 0);
                        md5Str = SimplifyMergeTax.cryptCtl.strResult;
                        iRet = SimplifyMergeTax.cryptCtl.LastError;
                        errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                    }
                    if (iRet == 0)
                    {
                        // A zero-padded six-digit length is appended. For example, a
                        // 1234-character signature gets "001234", making 1240 characters. PadLeft
                        // never truncates, so a length above six digits would make the suffix
                        // longer.
                        md5Str += md5Str.Length.ToString().PadLeft(6, '0');
                        // The text is encoded as UTF-16, two bytes per character, so 1240
                        // characters become 2480 bytes after the original content.
                        byte[] bfile = System.Text.Encoding.Unicode.GetBytes(md5Str);
                        fs.Write(bfile, 0, bfile.Length);
                        fs.Close();
                        fs = null;
                    }
                    if (iRet != 0)
                    {
                        // If the device gave no message, the error is a generic text with the
                        // code. Otherwise, a code from 940598209 to 940598223 inclusive gets the
                        // cache-folder text, and any other code gets the password, device and
                        // service text. Each case is logged.
                        if (String.IsNullOrEmpty(errMsg))
                            errMsg = String.Format("电子签名失败。错误码：{0}", iRet);
                        else if (iRet >= 940598209 && iRet <= 940598223)
                            errMsg = String.Format("上传发票缓存目录被非法改动,请从业务大厅进入开票系统再操作!{0}--{1}", errMsg, iRet);
                        else
                            errMsg = String.Format("电子签名失败，请检查CA密码是否正确,健桥设备是否运行,以及京税通服务是否已经启动!{0}--{1}", errMsg, iRet);


                        DataOperate.WriteErrorLog(new Exception(errMsg), LogHeadTitle + "报文签名(Crypt_SignData)：");
                    }
                }
            }
            catch (COMException cex)
            {
                // COM and I/O failures are logged twice, as the original exception and as a fixed
                // text, and then return -1 because the device supplied no code.
                DataOperate.WriteErrorLog(cex, LogHeadTitle + "报文签名(Crypt_SignData)：");
                errMsg = "ECM 接口调用出现异常";
                DataOperate.WriteErrorLog(new Exception("ECM 接口调用出现异常"), LogHeadTitle + "报文签名(Crypt_SignData)：");
                iRet = -1;
            } 
            catch (IOException ioex)
            {
                DataOperate.WriteErrorLog(ioex, LogHeadTitle + "报文签名(Crypt_SignData)：");
                errMsg = "IO操作出现异常";
                DataOperate.WriteErrorLog(new Exception("IO操作出现异常"), LogHeadTitle + "报文签名(Crypt_SignData)：");
                iRet = -1;
            }
            catch (Exception ex)
            {
                errMsg = "报文签名过程出现未知异常!";
                DataOperate.WriteErrorLog(ex, LogHeadTitle + "报文签名(Crypt_SignData)：");
                iRet = -1;
            }
            finally
            {
                // Closes the stream when the success path has not done so, so a failed signature
                // or an exception still releases the file handle.
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
            
            return iRet;
        }

        /// <summary>
        /// 获取MD5字符串
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="md5Str"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int GetMD5Str(byte[] fs, out string md5Str, out string errMsg)
        {
            // Returns 0 with the lowercase hex digest in md5Str, or -1 with md5Str empty if
            // hashing throws.
            int iRet = 0;
            md5Str = string.Empty;
            errMsg = string.Empty;
            try
            {
                MD5CryptoServiceProvider md = new MD5CryptoServiceProvider();
                byte[] tmpFile = md.ComputeHash(fs);
                //***转换为字符串***//
                StringBuilder sb = new StringBuilder();
                foreach (byte b in tmpFile)
                {
                    int tmp = Convert.ToInt32(b);
                    // Each byte becomes two hex digits, high nibble first. For 0xAB (171): 171 >>
                    // 4 = 10 gives "a", and (171 << 4) & 255 = 176, then >> 4 = 11, gives "b". The
                    // 16-byte MD5 hash therefore yields 32 characters.
                    int h = tmp >> 4;                     //高四位
                    sb.Append(Convert.ToString(h, 16));
                    int l = (tmp << 4 & 255) >> 4;        //低4位
                    sb.Append(Convert.ToString(l, 16));
                }
                md5Str = sb.ToString();
            }
            catch (Exception e)
            {
                errMsg = "MD5计算失败!";
                DataOperate.WriteErrorLog(e, LogHeadTitle + "获取MD5值(GetMD5Str)：");
                iRet = -1;
            }
            return iRet;
        }

        /// <summary>
        /// 报文验签
        /// </summary>
        /// <param name="signedData"></param>
        /// <param name="md5Str"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int VerifySignedData(string signedData, string md5Str, out string errMsg)
        {
            int iRet = 0;
            errMsg = String.Empty;
            if (iRet == 0)
            {
                // cryptCtl must already exist, and md5Str must not be null because its Length is
                // read. The result is the device's LastError, and errMsg is always taken from
                // ErrMsg.
                SimplifyMergeTax.cryptCtl.VerifySign(signedData, md5Str, md5Str.Length, "");
                iRet = SimplifyMergeTax.cryptCtl.LastError;
            }
            errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
            return iRet ;
        }

        /// <summary>
        /// 回写扫描枪二维码
        /// </summary>
        /// <param name="ywlc"></param>
        /// <param name="ewmcode"></param>
        public void UpdEwmcode(string ywlc, string ewmcode)
        {
            // Quotes in both values are doubled so they stay inside the literals. tstamp comes
            // from the database's GetDate() when the statement runs, and every row with a matching
            // ywlc is updated.
            string sql = "UPDATE HL_KPS_SJ_MAIN SET ewm='" + EscapeSql(ewmcode) + "',tstamp=GetDate() WHERE ywlc='" + EscapeSql(ywlc) + "'";
            _dataOperate.SqlExec(sql);
        }

        /// <summary>
        /// 获取扫描枪二维码
        /// </summary>
        /// <param name="ywlc"></param>
        /// <returns></returns>
        public DataSet GetEwmcode(string ywlc)
        {
            string sql = "SELECT " +
                    "ewm " +
                    "from HL_KPS_SJ_MAIN " +
                    "WHERE ywlc='" + EscapeSql(ywlc) + "'";
            return _dataOperate.SqlQuery(sql);
        }

        /// <summary>
        /// 回写扫描枪二维码-<系统信息扫描枪二维码>
        /// </summary>
        /// <param name="ewm"></param>
        public void UpdSysinfEwmcode(string ewm)
        {
            // A null or empty code is ignored, so the stored value is never cleared through this
            // method.
            if (!string.IsNullOrEmpty(ewm))
            {
                ewm = GetEncryptEwmcode(ewm);
                // There is no WHERE clause, so every row of tsys_sys_inf receives the same
                // transformed code.
                string sql = "UPDATE tsys_sys_inf SET usb_ewm='" + EscapeSql(ewm) + "'";
                _dataOperate.SqlExec(sql);
            }
        }

        /// <summary>
        /// Inserts "0101" into the code at a position taken from the last character of the
        /// registration value stored in tsys_sys_inf.
        /// </summary>
        public string GetEncryptEwmcode(string ewm)
        {
            string encryptewmcode = string.Empty;
            string regCode = string.Empty;
            int index = 0;
            string sKP_sj = string.Empty;
            string errCode = string.Empty;

            using (DataSet dsKp_sj = _dataOperate.SqlQuery("select * from tsys_sys_inf"))
            {
                if (dsKp_sj != null && dsKp_sj.Tables.Count > 0 && dsKp_sj.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read; when there is no row, both values stay empty.
                    sKP_sj = dsKp_sj.Tables[0].Rows[0]["kp_sj"].ToString();
                    errCode = dsKp_sj.Tables[0].Rows[0]["errorcode"].ToString();
                }
            }

            // kp_sj takes precedence, and errorcode is the fallback; hyphens are removed from
            // either one.
            if (!string.IsNullOrEmpty(sKP_sj))
                regCode = sKP_sj.Replace("-", "");
            else
                regCode = errCode.Replace("-", "");

            // The last character must be a digit, because Convert.ToInt32 throws on anything else.
            // An empty value leaves the index at 0, so the marker is prefixed.
            if (!string.IsNullOrEmpty(regCode))
                index = Convert.ToInt32(regCode.Substring(regCode.Length - 1, 1));

            // For example, kp_sj "AB-12-7" gives "AB127" and index 7. The code "123456789" then
            // becomes "1234567010189", while "12345" (length 5 < 7) gets the marker appended:
            // "123450101".
            if (ewm.Length < index)
                encryptewmcode = ewm + "0101";
            else
                encryptewmcode = ewm.Insert(index, "0101");
            return encryptewmcode;
        }

        /// <summary>
        /// Returns the next serial number at the same width. Any value starting with "N_" restarts
        /// at "1".
        /// </summary>
        public string Calculation_sbno(string sb_no)
        {
            int n = sb_no.Length;
            char a;
            if (sb_no.StartsWith("N_"))
            {
                return "1";
            }
            // An all-digit value is incremented as an integer and left-padded, so "0099" becomes
            // "0100". An overflowing result wraps to zeros, so "999" becomes "000". A leading
            // digit followed by non-digits makes Convert.ToInt32 throw.
            if (Char.IsDigit(sb_no[0]))
            {
                int next = Convert.ToInt32(sb_no) + 1;
                if (next.ToString().Length > n)
                {
                    return "0".PadRight(n, '0');
                }
                return next.ToString().PadLeft(n, '0');
            }
            a = sb_no[0];
            // A single letter moves to the next character code, so 'C' gives "D", and 'Z' wraps to
            // "A".
            if (n == 1)
            {
                if (a == 'Z')
                {
                    return "A";
                }
                ushort b = (ushort)(a + 1);
                a = (char)b;
                return a.ToString();
            }
            // With a leading letter, the letter is kept while the rest is incremented recursively
            // and padded back to its width. For example, "A099" gives "A100" and "A999" gives
            // "A000".
            string ss = sb_no.Substring(1);
            string sbnoS = Calculation_sbno(ss);
            if (sbnoS.Length > ss.Length)
            {
                if (a == 'Z')
                {
                    return "A".PadRight(n + 1, '0');
                }
                a++;
                return a + sbnoS.Substring(1);
            }
            return a + sbnoS.PadLeft(n - 1, '0');
        }

        public string Calculation_sbno(string tabname, string sb_no, string key, string value)
        {
            // Joins the parts with no separator, so ("T", "01", "k", "v") gives "T01kv".
            return string.Format("{0}{1}{2}{3}", tabname, sb_no, key, value);
        }
        //获取当前登录钥匙密码
        public string GetCrypt_ca_pwd()
        {

            // A null result from SqlExecScalar becomes an empty string; otherwise the value's text
            // is returned.
            object obj = _dataOperate.SqlExecScalar("select crypt_ca_pwd from HL_KPS_P_CONFIG where config_id = '101' and property ='加密码'");
            if (obj == null)
                return "";
            return obj.ToString();
        }
        //获取当前税务报备业务区域
        public string GetCrypt_wzhqy()
        {
            object obj = _dataOperate.SqlExecScalar("select crypt_wzh from HL_KPS_P_CONFIG where property ='加密码' and crypt_wzhqy !=null");
            if (obj == null)
                return "";
            return obj.ToString();
        }
        //修改当前登录钥匙密码
        public int UpdateCaPwd(string cwp)
        {
            // Quotes in the new password are doubled before it goes into the SET literal, and
            // whatever SqlExec returns is passed back.
            return _dataOperate.SqlExec(string.Format("UPDATE  HL_KPS_P_CONFIG SET crypt_ca_pwd ='{0}' where 加密码", EscapeSql(cwp)));
        }

        /// <summary>
        /// 查询红冲发票信息
        /// </summary> 
        /// <param name="ss_ym"></param>
        /// <returns></returns>
        public int SelectShFlagCount(string ss_ym, string tabName)
        {
            // The table name is inserted into the SQL unquoted, so it is checked first and an
            // invalid name throws ArgumentException; ss_ym is escaped as a literal.
            if (!IsValidTableName(tabName))
                throw new ArgumentException("tabName");
            var count = _dataOperate.SqlExecScalar(string.Format("SELECT  count(*) from {0} where ss_ym='{1}'", tabName, EscapeSql(ss_ym)));
            return count == null ? 0 : Convert.ToInt32(count.ToString());
        
        }

        private static bool IsValidTableName(string name)
        {
            // Allows only letters, digits, '_' and '.', so "dbo.T1" passes while spaces, quotes
            // and semicolons fail. Null or empty names fail too, and Char.IsLetterOrDigit also
            // admits non-Latin letters.
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (char c in name)
            {
                if (!Char.IsLetterOrDigit(c) && c != '_' && c != '.')
                    return false;
            }
            return true;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so a'b becomes a''b. A null value stays null, and string
            // concatenation then turns it into an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
