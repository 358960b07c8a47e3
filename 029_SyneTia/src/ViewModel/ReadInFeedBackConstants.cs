/*
 * Holds string constants used when reading feedback data. SriData names fields and elements,
 * SBInfoField names upper-case columns of the SBInfo table, and PackAge names the received package
 * kind. Every value is a compile-time literal, so callers that compare on them use exactly the
 * text shown.
 */
namespace SyneTia.ViewModel
{
    /// <summary>
    /// 反馈读入的字段名 (ReadInFeedBackViewModel reads them; they stand nowhere in the repository): each holds the name it is
    /// given, as the feedback package names its elements and columns.
    /// </summary>
    public static class SriData
    {
        /// <summary>
        /// Every SriData value is spelled exactly as its constant name. Renaming a constant without
        /// editing its text keeps the lookup key the same, while editing the text changes which
        /// element or column is read.
        /// </summary>
        public const string CZpatch = "CZpatch";
        public const string DWTZpatch = "DWTZpatch";
        public const string GX2100105Code = "GX2100105Code";
        public const string GX2100107Code = "GX2100107Code";
        public const string GX2103521Name = "GX2103521Name";
        public const string GX2103532Name = "GX2103532Name";
        public const string GX2190307Name = "GX2190307Name";
        /// <summary>
        /// HidBBH and HidBH, like HidZJHM, HidZJHM1 and HidZJHM2, are separate keys, so their texts
        /// must stay distinct.
        /// </summary>
        public const string HidBBH = "HidBBH";
        public const string HidBH = "HidBH";
        public const string HidZJHM = "HidZJHM";
        public const string HidZJHM1 = "HidZJHM1";
        public const string HidZJHM2 = "HidZJHM2";
        public const string ReadInFeedBackName = "ReadInFeedBackName";
        public const string WFSTYSHXYDM = "WFSTYSHXYDM";
        public const string WFWWQHpass = "WFWWQHpass";
        public const string WFWWQHuser = "WFWWQHuser";
        /// <summary>the package's empty date and date-time</summary>
        public const string ZeroDate = "1900-01-01";
        /// <summary>
        /// The same date as ZeroDate with a midnight time part, for values that carry a time.
        /// </summary>
        public const string ZeroDateTime = "1900-01-01 00:00:00";
        /// <summary>
        /// Lower-case names such as activationnum keep that case in their value too, since the
        /// value equals the name.
        /// </summary>
        public const string activationnum = "activationnum";
        public const string defaultTYSHXYDM = "defaultTYSHXYDM";
        public const string dezsyhdjse = "dezsyhdjse";
        public const string djrqColumns = "djrqColumns";
        public const string djxhyj = "djxhyj";
        public const string dswsclzbysbslse = "dswsclzbysbslse";
        public const string dysbhdjhh = "dysbhdjhh";
        public const string dysbhdjse = "dysbhdjse";
        public const string hshjce = "hshjce";
        public const string jzsylxpzName = "jzsylxpzName";
        public const string jzsylxpzdjsej = "jzsylxpzdjsej";
        public const string jzsylxpzsehj = "jzsylxpzsehj";
        public const string phsdjzsylxpzzsybfse = "phsdjzsylxpzzsybfse";
        public const string qpdzncptbcjce = "qpdzncptbcjce";
        public const string sfzjhmColumns1 = "sfzjhmColumns1";
        public const string sfzjhmColumns2 = "sfzjhmColumns2";
        public const string sfzjhmColumns3 = "sfzjhmColumns3";
        public const string sfzqyhzxx = "sfzqyhzxx";
        public const string sfzqyhzxxxbtys = "sfzqyhzxxxbtys";
        public const string skssqqColumns = "skssqqColumns";
        public const string skssqzColumns = "skssqzColumns";
        public const string sqkce = "sqkce";
        public const string wsclzyyhdjzhpzzshj = "wsclzyyhdjzhpzzshj";
        public const string wsclzyyhdjzhpzzsybfsedcsdjye = "wsclzyyhdjzhpzzsybfsedcsdjye";
        public const string xgmsylxpzse = "xgmsylxpzse";
        public const string zyyhdjzhpzzshj = "zyyhdjzhpzzshj";
        public const string zyyhdjzhpzzsybfse = "zyyhdjzhpzzsybfse";
        public const string zyyhdjzhpzzsybfsehj = "zyyhdjzhpzzsybfsehj";
    }

    /// <summary>
    /// 反馈包 SBInfo 表的列名 (upper case, as the columns the viewmodel reads by literal: SNLXDM, MAINTAXPEENUM).
    /// </summary>
    public static class SBInfoField
    {
        /// <summary>
        /// The constant names are in mixed case but their values are upper case; lookups use the
        /// value, so the value is what must match the column.
        /// </summary>
        public const string Cjrqsd = "CJRQSD";
        public const string Fk_type = "FK_TYPE";
        public const string Kpdm = "KPDM";
        public const string Kssj = "KSSJ";
        public const string Skssqq = "SKSSQQ";
        public const string Sl = "SL";
        public const string Taxorgcode = "TAXORGCODE";
        public const string Ysse = "YSSE";
    }

    /// <summary>反馈包的种类</summary>
    public static class PackAge
    {
        /// <summary>接收的反馈包 (its code list name)</summary>
        public const string SReceive = "SReceive";
    }
}
