// CryptFileAndEncodeSbFile: the CA key checks and attachment encryption 005's AttachedInformationViewModel calls; it
// stands nowhere in the repository. Written from that caller over the CA crypto control (Cryp_Ctl.CryptCtl, whose
// stand-in reports that no device is present): every check goes to the device, so without one each is refused.
using System.Collections.Generic;
using Cryp_Ctl;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public class CryptFileAndEncodeSbFile
    {
        private const string CheckOK = "CheckOK";

        /// <summary>the device opened with the password; true when the control reports no error</summary>
        private static bool OpenKey(CryptCtl ctl, string pwd)
        {
            ctl.Initialize();
            if (ctl.ErrCode != 0) return false;
            ctl.OpenDevice(string.Empty, string.Empty, 0, pwd);
            if (ctl.ErrCode != 0) return false;
            ctl.CheckKey();
            return ctl.ErrCode == 0;
        }

        /// <summary>CA钥匙与密码校验</summary>
        public bool Crypt_CheckKey(string pwd)
        {
            CryptCtl ctl = new CryptCtl();
            try
            {
                return OpenKey(ctl, pwd);
            }
            finally
            {
                ctl.CloseDevice();
            }
        }

        /// <summary>
        /// CA钥匙与纳税人校验: [0] passed, [1] message, [2] status code ("CheckOK" when the key's certificate was read).
        /// </summary>
        public object[] Crypt_CheckKeyWithST(string pwd, string nsrdj_no, string shxy_no)
        {
            CryptCtl ctl = new CryptCtl();
            try
            {
                if (!OpenKey(ctl, pwd))
                    return new object[] { false, ctl.ErrMsg ?? string.Empty, ctl.ErrCode.ToString() };
                ctl.GetCertData(0, string.Empty);
                if (ctl.ErrCode != 0)
                    return new object[] { false, ctl.ErrMsg ?? string.Empty, ctl.ErrCode.ToString() };
                string cert = ctl.strResult ?? string.Empty;
                bool match = (!string.IsNullOrEmpty(nsrdj_no) && cert.Contains(nsrdj_no)) || (!string.IsNullOrEmpty(shxy_no) && cert.Contains(shxy_no));
                return match ? new object[] { true, string.Empty, CheckOK } : new object[] { false, "CA证书与当前企业不符", "NotMatch" };
            }
            finally
            {
                ctl.CloseDevice();
            }
        }

        /// <summary>
        /// 附件加密 (flzl_ID -> file text): each text signed with the key; [0] all done, [1] flzl_ID -> signed text.
        /// </summary>
        public object[] EncryptFlzl(Dictionary<string, string> files, string pwd)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            CryptCtl ctl = new CryptCtl();
            try
            {
                if (!OpenKey(ctl, pwd))
                    return new object[] { false, result };
                foreach (KeyValuePair<string, string> file in files)
                {
                    string text = file.Value ?? string.Empty;
                    ctl.SignData(text, text.Length, pwd, string.Empty, null);
                    if (ctl.ErrCode != 0)
                        return new object[] { false, result };
                    result[file.Key] = ctl.strResult;
                }
                return new object[] { true, result };
            }
            finally
            {
                ctl.CloseDevice();
            }
        }

        /// <summary>保存的CA密码 (HL_KPS_P_CONFIG, the row BizCheckCaPwd reads)</summary>
        public string BizCheckCaPwd()
        {
            object pwd = new DataOperate().ExecuteScalar(SqlConsts.GetCaPwdSql);
            return pwd == null ? string.Empty : pwd.ToString();
        }
    }
}
