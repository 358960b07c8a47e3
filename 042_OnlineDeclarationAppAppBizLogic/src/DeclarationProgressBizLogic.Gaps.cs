// Members and helpers the DeclarationProgressBizLogic pieces call but that stand nowhere in the
// repository, written from their callers. The SQL texts here are the plainest ones their names and
// callers imply (table and column names from the pieces' own SQL and YcsblshInfo). Where a caller
// hands a statement on whole (the update pieces of .AcceptanceAndFormalInsert), values are quoted with the pieces' own escaping;
// the single statements below take their values as positional parameters (008 DataOperate.SqlQuery /
// SqlExecuteNonQuery).
using System;
using System.Collections.Generic;
using System.IO;
using DDIT.OnlineDeclare.Entities.ETAX;
using Entities.YCSBEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>The program's saved setting of this name (app settings), else the default the caller hands.</summary>
        public object GetS026Value(string key, object defaultValue)
        {
            string value = System.Configuration.ConfigurationManager.AppSettings[key];
            return value ?? defaultValue;
        }

        /// <summary>
        /// 获取申报截图的申报记录: the declaration row (ycsblshInfo) of this ycsb_id, whose company
        /// name and tax id the united-agent push names; null when none.
        /// </summary>
        public YcsblshInfo GetYDNScreeshot(string ycsb_id)
        {
            try
            {
                IList<YcsblshInfo> list = dataOperationFunctions.QueryEntityByColum<YcsblshInfo>("ycsblshInfo", "ycsb_id", ycsb_id);
                return list != null && list.Count > 0 ? list[0] : null;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetYDNScreeshot");
                return null;
            }
        }

        /// <summary>单引号转义 (the pieces' EscapeSqlValue; null gives "")</summary>
        private static string SQLSpecialCharHandle(string value)
        {
            return EscapeSqlValue(value) ?? string.Empty;
        }

        /// <summary>拼接SQL片段</summary>
        private static string SQLActionHandle(string[] parts)
        {
            return string.Concat(parts);
        }

        /// <summary>更新语句的开头：申报状态</summary>
        private static string SQLFieldValueFilter(string sbzt)
        {
            return "update ycsblshInfo set SBZT='" + SQLSpecialCharHandle(sbzt) + "'";
        }

        /// <summary>按流水号查询申报流水信息的语句（uid 条件由 Format 变为参数）; its values: GetYcsblshInfoValues</summary>
        private string GetYcsblshInfo(YcsblshInfo item, string readid, string condition)
        {
            string sql = "select * from ycsblshInfo where GUID=? and ywlx=?";
            if (!string.IsNullOrEmpty(readid))
            {
                sql += " and read_ym=?";
            }
            return sql + condition;
        }

        private static string Format(string sql, YcsblshInfo item, string cpcode)
        {
            return sql.Replace("uid=''", "uid=?");
        }

        /// <summary>The values of GetYcsblshInfo's statement after Format, in their order.</summary>
        private static string[] GetYcsblshInfoValues(YcsblshInfo item, string readid, string cpcode)
        {
            List<string> values = new List<string> { item.GUID, item.ywlx };
            if (!string.IsNullOrEmpty(readid))
            {
                values.Add(readid);
            }
            values.Add(cpcode);
            return values.ToArray();
        }

        private static void AddWebCommQueryEntityProp(WebCommQueryEntity entity, string msgCode)
        {
            entity.msgId = msgCode;
        }

        private static void PrintExceptionLogForET17002(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>按编号下载反馈（读取电子税务局反馈并保存）</summary>
        private string DownLoadFKByID(string id, string ywlx, out string errMsg)
        {
            return ReadTaxFk(id, ywlx, out errMsg);
        }

        private ETaxYsbResultEntity GenerateETaxYsbResultEntity(YcsblshInfo info)
        {
            return new ETaxYsbResultEntity
            {
                id = info.ID,
                sbId = info.GUID,
                filename = info.filename,
                sbYm = info.sb_ym,
                sbPc = info.sb_pc,
                shFlag = info.shzt,
                body = info.shyy,
                maildate = info.AddTime
            };
        }

        /// <summary>同步已读取的运单月份</summary>
        private static string SyncYDSql()
        {
            return "insert into SBYDSJ(sbym) select distinct da from shyd_fk where da not in (select sbym from SBYDSJ)";
        }

        /// <summary>申报台账状态 (UpdSbtzzt, called by nothing): no statement or SQL of the repository names the ledger table
        /// it marks, so there is none to run; the first commit's catch logs this and answers false.</summary>
        private static string UpdSbtzztSql
        {
            get { throw new NotSupportedException("UpdSbtzzt: the declaration ledger table stands nowhere in the repository"); }
        }

        /// <summary>(values: the state, the key)</summary>
        private const string UpdYcshlshShztSql = "update ycsblshInfo set shzt=? where ycsblsh_ID=?";

        /// <summary>(its value is added to the statements' values)</summary>
        private static string GetStartupMethodWebSingedFinishSql(string ywId, List<string> values)
        {
            values.Add(ywId);
            return "update YCSB_BKTGYDGL set ZLZT='1' where YCSBLSH_ID=?";
        }
    }

    /// <summary>接口返回的JSON键</summary>
    internal static class YCSBInterface
    {
        internal const string PARAM_STR = "PARAM_STR";
        internal const string RETURN_EXCELPARAMETER = "RETURN_EXCELPARAMETER";
        internal const string RETURN_PARAMETER = "RETURN_PARAMETER";
        internal const string RTN_STATUS = "RTN_STATUS";
        internal const string RTN_STATUS_CONTENT = "rtn_status_content";
        internal const string DS1 = "DS1";
    }

    /// <summary>XtaiInstantMessaging 结果字典的键 (the data key PlatformProcessing writes)</summary>
    internal static class RetJsonPathKey
    {
        internal const string ret_data = "data";
    }

    internal enum YCSBQueryType
    {
        ZSSB_QUERY_YCSBLSHINFO
    }

    internal static class SBZXDataBaseField
    {
        internal const string FIELD_BASEINFO_009 = "baseInfo009";
        internal const string FIELD_BASEINFO_010 = "baseInfo010";
    }

    internal enum sqlconfig
    {
        insert,
        update,
        delete
    }

    internal static class modDebug
    {
        internal static void ExceptionHandle(Exception ex, string source)
        {
            CommonFunctions.WriteExceptionLog(ex, source);
        }
    }

    internal static class modString
    {
        /// <summary>接口传来的文件内容（Base64）转为字节</summary>
        internal static byte[] StringToByte(string text)
        {
            return string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
        }
    }

    internal static class modDateTime
    {
        internal static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }

    internal static class SLogHelper
    {
        internal static void Info(string message)
        {
            CommonFunctions.WriteLog(message);
        }
    }

    internal static class LogHelper
    {
        /// <summary>清空文件夹下的文件</summary>
        internal static void ClearAllLogFile(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>
    /// 业务申报的流水语句 (the serial-number rows a single-business upload leaves behind); each adds its
    /// values to the statements' values, in order.
    /// </summary>
    internal sealed class YCSBBusinessWebService
    {
        internal static readonly YCSBBusinessWebService Instance = new YCSBBusinessWebService();

        internal string InsertYSB_YCLSHByPC(string lsh, string pc, List<string> values)
        {
            values.Add(lsh);
            values.Add(pc ?? "");
            return "insert into YCSBLSH(YCSBLSH_ID,A0_287_1) values(?,?)";
        }

        /// <summary>The uploaded business's row: ZLZT holds the count Update_bktgYdCount (.CloudAndSigning) keeps, none yet; the business
        /// type names no column of the table.</summary>
        internal string InsertYBDataLSHByPC(string ywId, string ywType, List<string> values)
        {
            values.Add(ywId ?? "");
            values.Add("0");
            return "insert into YCSB_BKTGYDGL(YCSBLSH_ID,ZLZT) values(?,?)";
        }
    }
}
