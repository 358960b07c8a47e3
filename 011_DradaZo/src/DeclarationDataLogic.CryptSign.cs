/*
 * Prepares and signs declaration data with a hardware crypto lock, reached through the shared
 * SimplifyMergeTax.cryptCtl object. GetYcsbParams maps the current SbType to a pair of string
 * codes. Crypt_CheckKey initialises the lock, opens it with a password, and checks that a
 * certificate value read from it matches the logged-in unit's code or name. EncryptDBF collects
 * every file under a folder with GetFolderFiles, opens the lock once, and has Crypt_SignData
 * append to each file a signature of its MD5 text from GetMD5Str. VerifySignedData checks such a
 * signature. Each lock call reports through ErrState and ErrMsg, so these must be read before the
 * next call overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using System.IO;
using ETRIMP_Common;
using System.Runtime.InteropServices;
using ETRIMP_BusinessLogic;



namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 枷锁申报

        /// <summary>
        /// 基于申报程序枷锁类型的数据获取
        /// </summary>
        /// <param name="_ysbdzysb"></param>
        /// <param name="_lcid"></param>
        public void GetYcsbParams(out string _ysbdzysb, out string _lcid)
        {
            // Every listed type yields the same first value, and only the second value differs per
            // type.
            switch (SbType)
            {
                case CommonEnum.SbType.YCSXS_CZ:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000040";
                    break;
                case CommonEnum.SbType.ZZS_XGM:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000080";
                    break;
                case CommonEnum.SbType.YHS_NSR:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000000";
                    break;
                case CommonEnum.SbType.QYS_NSR:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000010";
                    break;
                case CommonEnum.SbType.QYS:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9100050";
                    break;
                case CommonEnum.SbType.CJS_XZ_YBNSR:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000050";
                    break;
                case CommonEnum.SbType.CJS_XZ_XGM:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000060";
                    break;
                case CommonEnum.SbType.QYSDS:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9500000";
                    break;
                case CommonEnum.SbType.YHS:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9100060";
                    break;
                case CommonEnum.SbType.SYFDC:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9900010";
                    break;
                case CommonEnum.SbType.TDZZS:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9900040";
                    break;
                // DLSY is the only listed type whose second value is an empty string, the same as
                // the default branch gives.
                case CommonEnum.SbType.DLSY:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "";
                    break;
                case CommonEnum.SbType.ZZS_XGM_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000003";
                    break;
                case CommonEnum.SbType.YCSXS_CZ_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000020";
                    break;
                case CommonEnum.SbType.CJS_NSR_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000053";
                    break;
                case CommonEnum.SbType.CJS_XGM_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000063";
                    break;
                case CommonEnum.SbType.QYS_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9100083";
                    break;
                case CommonEnum.SbType.QYS_NSR_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9000013";
                    break;
                case CommonEnum.SbType.QYSDS_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9500003";
                    break;
                case CommonEnum.SbType.YHS_NSR_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9100003";
                    break;
                case CommonEnum.SbType.YHS_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9100063";
                    break;
                case CommonEnum.SbType.TDZZS_NBSB:
                    _ysbdzysb = "XgmYcsbYsb";
                    _lcid = "9900043";
                    break;
                // Unlisted types set both outputs to empty strings; C# requires every out value to
                // be assigned on every path, which each branch here does.
                default:
                    _ysbdzysb = "";
                    _lcid = "";
                    break;
            }
        }

        #endregion

        #region CA

        /// <summary>
        /// 验证加密锁密码登录
        /// </summary>
        /// <param name="ca_pwd"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int Crypt_CheckKey(string ca_pwd, out string errMsg)
        {
            // flag holds the result: 0 for success, a nonzero ErrState from the lock, or -1 for a
            // unit mismatch or an exception.
            int flag = 0;
            DataSet ds = null;
            string skpShxy_no = string.Empty;
            string DeptCode = string.Empty;
            string DeptName = string.Empty;
            errMsg = string.Empty;
            try
            {
                //获取当前登录用户的skpshxyno
                ds = (DataSet)dataOperate.ExecDataSetPro(Time.procedure.Proc_GetDeptInfoByUserCode);
                // The using block disposes the DataSet after reading; a null result is allowed
                // because using skips Dispose on null.
                using (ds)
                {
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            DeptCode = ds.Tables[0].Rows[0]["FZJGDM"].ToString();
                            DeptName = ds.Tables[0].Rows[0]["MC"].ToString();
                        }
                    }
                }

                // The lock object is shared and created lazily, so whichever method first needs it
                // creates it and later calls reuse the same instance.
                if (SimplifyMergeTax.cryptCtl == null)
                {
                    SimplifyMergeTax.cryptCtl = new Cryp_Ctl.CryptCtl();
                }
                // Init leaves its outcome in ErrState and ErrMsg, so both are read right away,
                // before OpenDevice can overwrite them.
                SimplifyMergeTax.cryptCtl.Init();
                flag = SimplifyMergeTax.cryptCtl.ErrState;
                errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                if (flag == 0)
                {
                    SimplifyMergeTax.cryptCtl.OpenDevice("", "", 1, ca_pwd);
                    flag = SimplifyMergeTax.cryptCtl.ErrState;
                    errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                    if (flag == 0)
                    {
                        // The value from GetCertData with argument 71 is stored in
                        // GlobalSystemParam before its ErrState is checked, so the global changes
                        // even when this call reports an error.
                        SimplifyMergeTax.cryptCtl.GetCertData(71, "");
                        skpShxy_no = SimplifyMergeTax.cryptCtl.strResult;
                        GlobalSystemParam.skpShxy_no = skpShxy_no;
                        flag = SimplifyMergeTax.cryptCtl.ErrState;
                        errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                    }

                    // The lock passes when its value equals either the unit code or the unit name.
                    // A blank value skips the comparison and counts as a pass. On a mismatch flag
                    // becomes -1, which the message handling below keeps.
                    if (flag == 0 && (!string.IsNullOrWhiteSpace(skpShxy_no) && ((skpShxy_no != DeptCode && skpShxy_no != DeptName))))
                    {
                        flag = -1;
                        if (GlobalSystemParam.skpShxy_no.Length > 15)
                        {
                            errMsg = string.Format("{0}\n枷锁【{1}】不属其登录单位", configuredValue, GlobalSystemParam.skpShxy_no);
                        }
                        else
                        {
                            errMsg = string.Format("{0}\n枷锁【{1}】不属其登录单位", configuredValue, GlobalSystemParam.skpShxy_no);
                        }
                    }
                    // Release runs whenever Init succeeded, whether or not OpenDevice or the unit
                    // check failed, so the device is not left open after the check.
                    SimplifyMergeTax.cryptCtl.Release();
                }
                // On failure, an empty lock message becomes the generic one and is logged. Codes
                // 940598209 to 940598223 are shown with the code first and a request to insert the
                // correct lock. A flag of -1 keeps the mismatch text, and any other code replaces
                // the lock message with the generic one.
                if (flag != 0)
                {
                    if (string.IsNullOrWhiteSpace(errMsg))
                    {
                        errMsg = ErrMsg_CheckCa_Normal + configuredValue;
                        LogHelper.Error(new Exception(String.Format("枷锁登录失败C#返回状态码{0}", flag)), CommConstant.EnumErrTyp.Device.ToString());
                    }
                    else if (flag >= 940598209 && flag <= 940598223)
                    {
                        errMsg = String.Format("{1}\r\n请插入正确的枷锁!\r\n{0}", errMsg, flag);
                    }
                    else if (flag != -1)
                    {
                        errMsg = ErrMsg_CheckCa_Normal + configuredValue;
                    }

                }
            }
            catch (COMException ex)
            {
                // COM failures from the lock and all other exceptions both end as -1 with the
                // generic message; the cause goes only to the log.
                LogHelper.Error(ex, CommConstant.EnumErrTyp.Device.ToString());
                errMsg = ErrMsg_CheckCa_Normal + configuredValue;
                flag = -1;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, CommConstant.EnumErrTyp.Device.ToString());
                errMsg = ErrMsg_CheckCa_Normal + configuredValue;
                flag = -1;
            }
            return flag;
        }
        /// <summary>
        /// 批量加密文件
        /// </summary>
        /// <param name="sbPath"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool EncryptDBF(string sbPath, out string msg)
        {
            List<string> listPath;
            msg = "";
            listPath = new List<string>();
            // A missing folder counts as success with an empty message, since there is nothing to
            // sign.
            if (!Directory.Exists(sbPath))
            {
                return true;
            }

            try
            {
                // The whole file list is gathered before the device is opened, so files that
                // appear in the folder during signing are not included.
                GetFolderFiles(sbPath, listPath);
                if (SimplifyMergeTax.cryptCtl == null)
                {
                    SimplifyMergeTax.cryptCtl = new Cryp_Ctl.CryptCtl();
                }
                // The device is opened once for the whole batch. Crypt_SignData relies on it
                // already being open and neither opens nor releases it. Unlike Crypt_CheckKey,
                // this path does not call Init.
                SimplifyMergeTax.cryptCtl.OpenDevice("", "", 1, CaPassword);
                // Signing stops at the first file that returns nonzero, and msg then carries that
                // file's message; files signed before it keep their appended signature.
                foreach (string path in listPath)
                {
                    if (Crypt_SignData(path, out msg) == 0)
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex,"枷锁签名信息");
                msg = "基于枷锁加密文件失败!";
                return false;
            }
            finally
            {
                // Release runs on every path, including the early returns, and any error it throws
                // is discarded so it cannot replace the result already chosen.
                try
                {
                    SimplifyMergeTax.cryptCtl.Release();
                }
                catch { }
            }
            return true;

        }


        /// <summary>
        /// 获取目录及其子目录下的全部文件
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="listfile"></param>
        public void GetFolderFiles(string strPath, List<string> listfile)
        {
            // Files directly in strPath are added first, then each immediate subfolder's files.
            // Each of that subfolder's own subfolders is then handled by a full recursive call, so
            // every file in the tree is appended once, as a full path, to the caller's list.
            DirectoryInfo folder = new DirectoryInfo(strPath);
            FileInfo[] files = folder.GetFiles();
            foreach (FileInfo fileInfo in files)
            {  //先判读文件
                listfile.Add(fileInfo.FullName);
            }
            DirectoryInfo[] folders = folder.GetDirectories();
            foreach (DirectoryInfo dir in folders)
            {//加载子目录文件
                FileInfo[] myFile = dir.GetFiles();
                if (myFile != null)
                {
                    if (myFile.Length > 0)
                    {
                        foreach (var file in myFile)
                        {
                            listfile.Add(file.FullName);
                        }
                    }
                }
                DirectoryInfo[] myFoldes = dir.GetDirectories();
                if (myFoldes != null)
                {
                    if (myFoldes.Length > 0)
                    {
                        foreach (DirectoryInfo subDir in myFoldes)
                        {
                            GetFolderFiles(subDir.FullName, listfile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 枷锁加密
        /// </summary>
        /// <param name="filePath">加密文件路径</param>
        /// <param name="errMsg">错误信息</param>
        public int Crypt_SignData(string filePath, out string errMsg)
        {
            // Returns 0 on success. A missing file also returns 0 with an empty message and is
            // left untouched.
            int flag = 0;
            errMsg = "";
            FileStream fileStream = null;
            try
            {
                string signedData = string.Empty;
                string md5Str = string.Empty;
                if (File.Exists(filePath))
                {
                    if (flag == 0)
                    {
                        // The file is opened for both reading and writing because the signature is
                        // appended through the same stream after the read.
                        fileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
                        byte[] byData = new byte[fileStream.Length];
                        // The whole file is read in one call. Afterwards the stream position sits
                        // at the end, which is why the later Write appends rather than overwrites.
                        fileStream.Read(byData, 0, (int)fileStream.Length);
                        // The hash covers the file's contents as they were before anything is
                        // appended.
                        flag = GetMD5Str(byData, out md5Str, out errMsg);
                    }
                    if (flag == 0)
                    {
                        // The lock signs the 32-character MD5 text, not the raw bytes, and needs
                        // the device already opened, as EncryptDBF does.
                        SimplifyMergeTax.cryptCtl.SignData(md5Str, md5Str.Length, "SkpAO", "", false);
                        signedData = SimplifyMergeTax.cryptCtl.strResult;
                        flag = SimplifyMergeTax.cryptCtl.ErrState;
                        errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                    }

                    if (flag == 0)
                    {
                        // The signature text is followed by its own length as six zero-padded
                        // digits, so the last six characters give that length; for example, a
                        // 172-character signature gets "000172".
                        signedData = signedData + signedData.Length.ToString().PadLeft(6, '0');
                        byte[] writeByData = (byte[])Encoding.GetEncoding("utf-8").GetBytes(signedData);
                        fileStream.Write(writeByData, 0, writeByData.Length);
                        // Closing the stream here and setting it to null keeps the finally block
                        // from closing it a second time.
                        fileStream.Close();
                        fileStream = null;
                    }
                    // These message rules match Crypt_CheckKey, except that any other code keeps
                    // the lock's text with the code added, and every failure is logged.
                    if (flag != 0)
                    {
                        if (string.IsNullOrWhiteSpace(errMsg))
                        {
                            errMsg = String.Format("枷锁相关错误!C#返回状态码{0}", flag);

                        }
                        else if (flag >= 940598209 && flag <= 940598223)
                        {
                            errMsg = String.Format("{1}\r\n请插入正确的枷锁!\r\n{0}", errMsg, flag);
                        }
                        else
                        {
                            errMsg = String.Format("加密失败!\r\n{0},返回状态码{1}", errMsg, flag);
                        }
                        LogHelper.Error(new Exception(errMsg), CommConstant.EnumErrTyp.Device.ToString());
                    }
                }
            }
            catch (COMException ex)
            {
                LogHelper.Error(ex, CommConstant.EnumErrTyp.Device.ToString());
                errMsg = "枷锁加密失败!";
                LogHelper.Error(new Exception("枷锁加密失败!"), CommConstant.EnumErrTyp.Device.ToString());
                flag = -1;
            }
            catch (IOException ex)
            {
                // IO errors while reading or writing the file get their own fixed message; every
                // exception path returns -1.
                LogHelper.Error(ex, CommConstant.EnumErrTyp.Device.ToString());
                errMsg = "枷锁密钥加密申报数据失败!";
                LogHelper.Error(new Exception("枷锁密钥加密申报数据失败!"), CommConstant.EnumErrTyp.Device.ToString());
                flag = -1;
            }
            catch (Exception ex)
            {
                errMsg = "枷锁加密失败!";
                LogHelper.Error(ex, CommConstant.EnumErrTyp.Device.ToString());
                flag = -1;
            }
            finally
            {
                // Closes the stream on any path where it was not already closed after a successful
                // write.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }
            return flag;
        }

        /// <summary>
        /// 获取md5转string
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="md5Str"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int GetMD5Str(byte[] fs, out string md5Str, out string errMsg)
        {
            // Returns 0 and a 32-character lowercase hex string, or -1 with an empty md5Str if
            // hashing throws.
            int flag = 0;
            errMsg = string.Empty;
            md5Str = string.Empty;
            try
            {
                System.Security.Cryptography.MD5 MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] bytes = (byte[])MD5.ComputeHash(fs);
                StringBuilder md5 = new StringBuilder();
                int d;
                // Each byte is written low nibble first, then high nibble, so byte 0x3A becomes
                // "a3" rather than the usual "3a". In ASCII, 48 is '0' and 97 is 'a', so values
                // 0–9 map to digits and 10–15 map to a–f.
                foreach (byte c in bytes)
                {
                    d = c;//目的讲所有bytes转为正数
                    // Shifting left by 4, masking to 8 bits and shifting back keeps only the low 4
                    // bits, for example 0x3A → 0xA0 → 0x0A.
                    d = (((d << 4) & 0xff) >> 4);//高4位归0
                    md5.Append((char)(d < 10 ? (48 + d) : (97 - 10 + d)));
                    d = c;
                    // A byte is unsigned, so shifting right by 4 leaves just the high nibble, in
                    // the range 0 to 15.
                    d = d >> 4;
                    md5.Append((char)(d < 10 ? (48 + d) : (97 - 10 + d)));
                }
                md5Str = md5.ToString();
            }
            catch (Exception ex)
            {
                errMsg = "MD5编码失败!";
                LogHelper.Error(ex, CommConstant.EnumErrTyp.Exception.ToString());
                flag = -1;
            }

            return flag;
        }

        /// <summary>
        /// 验证加密数据
        /// </summary>
        /// <param name="signedData"></param>
        /// <param name="md5Str"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int VerifySignedData(string signedData, string md5Str, out string errMsg)
        {
            // Returns the lock's ErrState, which is 0 when the signature matches md5Str, and reads
            // ErrMsg only on failure. cryptCtl must already exist, and md5Str must be the same
            // text that was signed, as produced by GetMD5Str.
            int flag = 0;
            errMsg = string.Empty;
            SimplifyMergeTax.cryptCtl.VerifySign(signedData, md5Str, md5Str.Length, "");
            flag = SimplifyMergeTax.cryptCtl.ErrState;
            if (flag != 0)
            {
                errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
            }
            return flag;
        }


        #endregion
    }
}
