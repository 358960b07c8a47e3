/*
 * Supplies the small static helpers that the rest of InvoiceDataLogic calls: global-parameter
 * setup and checks, pass-through calls into the DataOperate data layer, type conversions,
 * one-property accessors for enterprise, invoice and duplicate-check records, and empty
 * constructor hooks. Every helper is marked MethodImplOptions.NoInlining, so the JIT keeps each
 * one as a separate call instead of folding it into its caller. None of them keep state of their
 * own. Two string utilities, Util and StringExtensions, sit beside the class.
 */
using System;
using System.Runtime.CompilerServices;
using Entities.ExamineModel;
using Entities.InvoiceEntities;
using Entities.PlatFormEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;

namespace SeldaLix
{
    /// <summary>
    /// The small helpers the other pieces call by name: the start check, the data-layer calls and
    /// the one-line accessors, each returning one property of the entity it is given.
    /// </summary>
    public partial class InvoiceDataLogic
    {
        #region 全局参数校验
        /// <summary>
        /// 设置全局参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyGlobalParams(string[] strs)
        {
            // Goes through the static GlobalSystemParam.SetGlobalParams, so the effect is not tied
            // to any InvoiceDataLogic instance.
            GlobalSystemParam.SetGlobalParams(strs);
        }

        /// <summary>
        /// 校验全局参数(标记、格式)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckGlobalParams(SystemInfo sysInfo, string[] strs)
        {
            // Returns the given SystemInfo's CheckGlobleParamWpf answer unchanged; sysInfo must
            // not be null.
            return sysInfo.CheckGlobleParamWpf(strs);
        }
        #endregion

        #region 数据层调用
        /// <summary>
        /// 取指定本地库的单个值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object GetScalarWithParams(DataOperate dao, string path, string dbName, string sql)
        {
            // Forwards path, database name and SQL to DataScalar_L unchanged and returns the raw
            // object, so callers convert it themselves.
            return dao.DataScalar_L(path, dbName, sql);
        }

        /// <summary>
        /// 执行sql语句, 返回影响的行数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ExecuteSqlCommand(DataOperate dao, string sql)
        {
            return dao.ExecuteSql(sql);
        }

        /// <summary>
        /// 取记录数: 表名为空时 condition 是整条 count 语句
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetDataAmountValue(DataOperate dao, string tableName, string condition)
        {
            // An empty or null table name switches modes: condition is run as a whole statement,
            // e.g. SELECT COUNT(*) FROM t WHERE x=1, and the result goes through Convert.ToInt32,
            // which turns null into 0. Otherwise condition goes with the table name to
            // GetDataAmount, e.g. table t and condition x=1.
            if (string.IsNullOrEmpty(tableName))
            {
                return Convert.ToInt32(dao.ExecuteScalar(condition));
            }
            return dao.GetDataAmount(tableName, condition);
        }
        #endregion

        #region 通用转换
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetCurrentTime()
        {
            // Local time, not UTC.
            return DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Guid NewGuid()
        {
            // A new random Guid on every call.
            return Guid.NewGuid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object FormatString2(object format, object arg)
        {
            // The format object is cast to string, so any other type throws InvalidCastException;
            // e.g. format {0}-A with arg 5 gives 5-A.
            return string.Format((string)format, arg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BoolToStr(string str)
        {
            return str.BoolToStr();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime ConvertToDateTime(string value)
        {
            return value.ToDateTime();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime ParseCommonDateTime(object value)
        {
            // Convert.ToDateTime returns DateTime.MinValue for null and parses strings using the
            // current culture.
            return Convert.ToDateTime(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsNumericChar(char c)
        {
            // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
            return char.IsDigit(c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ToInt32Value(string value)
        {
            // Convert.ToInt32 returns 0 for null, throws FormatException for non-numeric text and
            // throws OverflowException outside the int range.
            return Convert.ToInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsDateAfter(DateTime first, DateTime second)
        {
            // Strictly later: equal times give false.
            return first > second;
        }
        #endregion

        #region 企业认定信息
        /// <summary>
        /// Each accessor reads one property without a null check, so a null entity throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEnterpriseNsrdjNo(EnterpriceRDXXEntity rdxx) { return rdxx.nsrdj_no; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEnterpriseName(EnterpriceRDXXEntity rdxx) { return rdxx.name; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEnterpriseAddress(EnterpriceRDXXEntity rdxx) { return rdxx.address; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEnterpriseQyfrTel(EnterpriceRDXXEntity rdxx) { return rdxx.qyfr_tel; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEnterpriseBkname(EnterpriceRDXXEntity rdxx) { return rdxx.bkname; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEnterpriseAccNo(EnterpriceRDXXEntity rdxx) { return rdxx.acc_no; }
        #endregion

        #region 发票(VatInvoice)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceFpcodeId(VatInvoice x) { return x.fpcode_ID; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceFpDm(VatInvoice x) { return x.fp_dm; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceFpNo(VatInvoice x) { return x.fp_no; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceGfswsbh(VatInvoice x) { return x.gfswsbh; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceXfswsbh(VatInvoice x) { return x.xfswsbh; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetInvoiceKprq(VatInvoice x) { return x.kprq; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetInvoiceJe(VatInvoice x) { return x.je; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetInvoiceSe(VatInvoice x) { return x.se; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetInvoiceReadinDate(VatInvoice x) { return x.readin_da; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetInvoiceSl(VatInvoice x) { return x.sl; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceSjly(VatInvoice x) { return x.sjly; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceRzrq(VatInvoice x) { return x.rzrq; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceJhbz(VatInvoice x) { return x.jhbz; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceXxjc(VatInvoice x) { return x.xxjc; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceSbytDm(VatInvoice x) { return x.sbyt_dm; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceHwmc(VatInvoice x) { return x.hwmc; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceDw(VatInvoice x) { return x.dw; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceQnt(VatInvoice x) { return x.qnt; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceDj(VatInvoice x) { return x.dj; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetInvoiceJhrq(VatInvoice x) { return x.jhrq; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceJhyf(VatInvoice x) { return x.jhyf; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceQdbz(VatInvoice x) { return x.qdbz; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceSpxh(VatInvoice x) { return x.spxh; }
        #endregion

        #region 风险发票(RiskInvoice)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetRiskFpDm(RiskInvoice x) { return x.fp_dm; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetRiskFpNo(RiskInvoice x) { return x.fp_no; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetRiskKprq(RiskInvoice x) { return x.kprq; }
        #endregion

        #region 发票查重记录(t_fpcz_record)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetRecordStartDate(t_fpcz_record x) { return x.startDate; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetRecordEndDate(t_fpcz_record x) { return x.endDate; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetRecordFpType(t_fpcz_record x) { return x.fp_type; }
        /// <summary>
        /// The sjly flag is read from SourceFlag and passed straight through.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetRecordSjlyFlg(t_fpcz_record x) { return x.SourceFlag; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetRecordFlg(t_fpcz_record x) { return x.Flag; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetRecordNum(t_fpcz_record x) { return x.Number; }
        #endregion

        #region 对象构造
        /// <summary>
        /// The constructor chain of the nested helper types; like object's constructor it does
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RunInsertContextBaseConstructor(object o)
        {
        }

        /// <summary>
        /// Empty as well; calling it does nothing beyond the call itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RunMxRowWriterBaseConstructor(object o)
        {
        }
        #endregion
    }

    /// <summary>
    /// 字符串拼接辅助
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// 把各段依次连成一个字符串
        /// </summary>
        internal static string DataFormatString(string[] parts)
        {
            // string.Concat treats null elements as empty, so a, null, b gives ab; a null array
            // throws ArgumentNullException.
            return string.Concat(parts);
        }

        /// <summary>
        /// 左补字符到指定长度
        /// </summary>
        internal static string strToLen(string value, int length, char fill)
        {
            // Null counts as empty and so becomes all fill characters. For example, 7 with length
            // 4 and fill 0 gives 0007, while a value already longer than length comes back
            // unchanged, not cut.
            return (value ?? string.Empty).PadLeft(length, fill);
        }
    }

    /// <summary>
    /// Being internal, these string extensions are usable only inside this assembly.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// 为空(null 或空串)时返回替换值, 否则返回原值
        /// </summary>
        internal static string IsNullOrEmptyRE(this string value, string replacement)
        {
            // Only null and the empty string are replaced; whitespace such as a single space is
            // returned as it is.
            return string.IsNullOrEmpty(value) ? replacement : value;
        }
    }
}
