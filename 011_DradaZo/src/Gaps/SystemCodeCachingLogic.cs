// ETRIMP_CacheLogic.SystemCodeCachingLogic (callers spelled BELMETRA_CacheLogic): the cached company codes and the keyed SQL texts of
// the company-info table that DeclarationDataLogic.DeclareZgrd formats; the class stands nowhere in the repository. The codes are
// the ones the start check loads into GlobalSystemParam (area code, company code, social credit code); each SQL text is
// the plainest statement its key names, with the placeholders its caller fills.
using System.Collections.Generic;
using ETRIMP_Common;

namespace DradaZo.ETRIMP_CacheLogic
{
    public static class SystemCodeCachingLogic
    {
        /// <summary>所属编码: the area code of the company.</summary>
        public static string SSBM { get { return GlobalSystemParam.TheAreaCode; } }

        /// <summary>机构编码: the company code.</summary>
        public static string JGBM { get { return GlobalSystemParam.SysInfoCpcode; } }

        /// <summary>社会信用代码.</summary>
        public static string SHXYDM { get { return GlobalSystemParam.SocialCreditCode; } }

        /// <summary>SQL texts by key ({n} are filled by the callers with string.Format).</summary>
        public static readonly Dictionary<string, object> CpinfoInfoTableItem = new Dictionary<string, object>
        {
            // {0} area code, {1} table, {2} company code, {3} flag column, {4} flag value, {5} month, {6} credit code; the caller may append "and sb_pc='{7}'"
            { "UPDATE_SBFLAG_BY_SSBM_TABNAME_SBYM", "update {1} set {3}='{4}' where sb_ym='{5}' " },
            // {0} table, {1} new number, {2} key column, {3} key value
            { "CALCULATION_SBNO", "update {0} set RowOrder_Sbr='{1}' where {2}='{3}';" },
            // as CALCULATION_SBNO, {4} application date
            { "CALCULATION_SBNO_ZGRD", "update {0} set RowOrder_Sbr='{1}',sq_date='{4}' where {2}='{3}';" },
            // {0} table, {1} key column, {2} key value
            { "DELSBDATA_SGGSB_ZGRD", "delete from {0} where {1}='{2}';" },
        };
    }
}
