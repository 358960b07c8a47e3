// Helpers the login pieces (UserCtrlNewLoginVM) call and the first commit declares nowhere, written
// from their calls: option names of the login, the login's error log, the local account check, the
// taxpayer number, text conversions and the MD5 of a password.
using System;
using System.Data;
using System.IO;
using ElraDor.Model;
using Entities;
using ETRIMP_Common;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// Names of the login's elements in option.xml.
    /// </summary>
    public static class OptionXMLForWPF
    {
        public const string NsrdjNo = "NsrdjNo";
        public const string UserName = "UserName";
        public const string NewLogin = "NewLogin";
        public const string NeedJumpLogin = "NeedJumpLogin";
        public const string Port = "Port";
    }

    public static class LogMessageHelper
    {
        public static void WriteLogToUser(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    public class SystemInformationLogic
    {
        public static readonly SystemInformationLogic Instance = new SystemInformationLogic();

        /// <summary>
        /// The taxpayer number the options hold.
        /// </summary>
        public string GetTaxNo(OptionXmlCommon option)
        {
            return option.GetNsrdjNo();
        }
    }

    public static class TypeConvert
    {
        public static bool ToBoolean(string value)
        {
            bool.TryParse(value, out bool result);
            return result;
        }
    }

    public static class CommonAPI
    {
        public static class EncryptConfig
        {
            public static string Md5EncryptString(string text, int type)
            {
                return CommonFunctions.StringToMD5Hash(text, type);
            }
        }

        /// <summary>
        /// The stored-procedure script of the last update is applied (none is left to run).
        /// </summary>
        public static bool IsResourceUpdated()
        {
            return !File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"DBShellBackup\存储过程.sql");
        }
    }

    public static class LoginStringExtensions
    {
        /// <summary>
        /// Runs the stored-procedure script of an update on the platform database.
        /// </summary>
        public static void UpdateSP(this WelveLio.ExcelHelper helper, string scriptPath)
        {
            new DataOperate().ExecuteSql(File.ReadAllText(scriptPath));
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string ToMD5String(this string value)
        {
            return CommonFunctions.StringToMD5Hash(value);
        }
    }

    /// <summary>
    /// Account checks of the local login on the user table (user_info: User_LogName, User_Pwd as
    /// MD5), and the CA password check: the CA key device is not on this machine, so a CA check
    /// that is asked for refuses.
    /// </summary>
    public class UserAccountLogic
    {
        private readonly DataOperate dataOperate = new DataOperate();

        public object ExecuteDt(string sql)
        {
            return dataOperate.QueryDataSet(sql);
        }

        /// <summary>
        /// The user exists; with a password (MD5) given, with that password.
        /// </summary>
        public bool IsExistAccount(string userName, string pwdMd5)
        {
            Tuple<string, QueryCondition, object>[] condition = string.IsNullOrEmpty(pwdMd5)
                ? new[] { Tuple.Create("User_LogName", QueryCondition.等于, (object)userName) }
                : new[] { Tuple.Create("User_LogName", QueryCondition.等于, (object)userName), Tuple.Create("User_Pwd", QueryCondition.等于, (object)pwdMd5) };
            DataSet ds = dataOperate.Query("user_info", condition);
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }

        public bool CheckCaPwd(bool isWzhqy, string caPwd, ref string errMsg)
        {
            if (!isWzhqy)
            {
                return true;
            }
            errMsg = string.IsNullOrEmpty(caPwd) ? "CA密码为空" : "未检测到CA设备";
            return false;
        }

        public bool CheckCaPwd(string caPwd)
        {
            string errMsg = string.Empty;
            return CheckCaPwd(true, caPwd, ref errMsg);
        }
    }
}
