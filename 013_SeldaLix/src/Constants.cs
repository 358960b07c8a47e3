/*
 * Groups the string constants of the data-extraction code by role: table names, FP_FLAG invoice
 * flags, RECORD_FLAG version types, DLZM codes and SQL text fragments. All are internal const
 * fields, so they are visible only inside this assembly and their values are compiled into every
 * place that uses them.
 */
namespace SeldaLix
{
    // The constant sets InvoiceDataLogic.SjTq builds its data-pick SQL from. Nothing in the code shows
    // their values, so each holds its own name as a plain value.

    /// <summary>表名</summary>
    internal static class Const_TableName
    {
        internal const string WT_KHBANBGD = "WT_KHBANBGD";
        internal const string WT_KCTEMPBANGD = "WT_KCTEMPBANGD";
        internal const string SJTQ_FOB = "SJTQ_FOB";
        internal const string SJTQ_CIF = "SJTQ_CIF";
    }

    /// <summary>发票标志(FP_FLAG)</summary>
    internal static class Const_ExcellEntry
    {
        /// <summary>
        /// Each ZZ-prefixed flag pairs with a plain one of the same stem: EXPORT with ZZEXPORT,
        /// IMPORT with ZZIMPORT, JAPANTYPE with ZZJAPANTYPE.
        /// </summary>
        internal const string EXPORT = "EXPORT";
        internal const string IMPORT = "IMPORT";
        internal const string JAPANTYPE = "JAPANTYPE";
        internal const string ZZEXPORT = "ZZEXPORT";
        internal const string ZZIMPORT = "ZZIMPORT";
        internal const string ZZJAPANTYPE = "ZZJAPANTYPE";
    }

    /// <summary>版本类型(RECORD_FLAG)</summary>
    internal static class Const_VERSIONTYPE
    {
        /// <summary>
        /// The two RECORD_FLAG values; ZZ is also the prefix on the ZZ flags above.
        /// </summary>
        internal const string SBT = "SBT";
        internal const string ZZ = "ZZ";
    }

    /// <summary>到联找明(DLZM)代码</summary>
    internal static class Const_ZZDLZM
    {
        internal const string CLCXYD_ZZ = "CLCXYD_ZZ";
        internal const string KGCERTELE_HZ = "KGCERTELE_HZ";
    }

    /// <summary>数据提取语句片段</summary>
    internal static class Const_Annotation
    {
        internal const string ANDZZ = "ANDZZ";
        internal const string DISTINCTBAOGUO = "DISTINCTBAOGUO";
        internal const string FOBSHOW = "FOBSHOW";
        internal const string ISCIF = "ISCIF";
        internal const string ISFOB = "ISFOB";
        internal const string MAXBGD = "MAXBGD";
        internal const string NFDUNIT = "NFDUNIT";
        internal const string NFDUT = "NFDUT";
        internal const string NOTNULL = "NOTNULL";
        internal const string WM = "WM";
        internal const string YFDUNIT = "YFDUNIT";
        internal const string YFDUT = "YFDUT";
        internal const string YM = "YM";
        internal const string YMWM = "YMWM";
    }
}
