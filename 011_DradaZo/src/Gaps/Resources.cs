using ETRIMP_BusinessLogic;

namespace DradaZo
{
    /// <summary>
    /// The SQL texts IntelligentBussinessInformationCheckScore reads as Resources.X (the resource file stands nowhere).
    /// Written from its twin 037 TalviFen BizLogic.SystemInfoUpdates (same methods, plain SQL) where it has them; the feedback lists
    /// the twin reads from ETRIMP_BusinessLogic.SqlStrHelper (hidden texts, empty there) are read from there too.
    /// Placeholders are the ones the callers fill with string.Format.
    /// </summary>
    internal static class Resources
    {
        internal static string SCAuditingFeedbackDataSelectCommand { get { return SqlStrHelper.Get_GetSCRMBFeedbackList(); } }
        internal static string WMAuditingFeedbackDataSelectCommand { get { return SqlStrHelper.Get_GetWMMBFeedbackList(); } }
        internal static string YSBAuditingDataExportSelectCommand { get { return SqlStrHelper.Get_GetAuditingFeedbackqksmInfo(); } }
        internal static string s_2017010621_YCSB { get { return SqlStrHelper.Get_GetSCRMBFeedbackList(); } }
        internal static string s_2017010622_YCSB { get { return SqlStrHelper.Get_GetWMMBFeedbackList(); } }
        internal static string XYYCS_ETRIMP_U_081_YCSB { get { return SqlStrHelper.Get_GetSCRMBFeedbackList(); } }
        internal static string XYYCS_ETRIMP_U_082_YCSB { get { return SqlStrHelper.Get_GetWMMBFeedbackList(); } }
        /// <summary>{0} ldlp_no, {1} sb_no (tables and columns of SelectTssb_Keys)</summary>
        internal const string IntegrateWebJSBaseInformationCheckSelect = "select sb.*, sbf.bafb_lj, sbf.fpl from jk_tssb sb left join jk_tssb_pc sbf on sb.sb_no = sbf.sb_no where sb.ldlp_no = '{0}' and sb.sb_no = '{1}'";
        internal const string IntegrateTSSBExportInformationCheckSelect = "select * from jk_tssb_pc";
        internal const string FrontTableData_Select = "select * from {0}";
        internal const string TableCountSelect = "select count(0) from {0}";
        /// <summary>{0} rate, {1} month</summary>
        internal const string IntegrateBafbFplUpdate = "update MDT_BAFB_YD set SJFPL = {0} where SB_YM = '{1}'";
        /// <summary>{0} rate, {1} month ({2}, a new Guid, is not stored: MDT_BAFB_YD has no column for it)</summary>
        internal const string SHYLBX_TZQ_ERROR_US_FROM_rpt_getPayMoney = "insert into MDT_BAFB_YD (SB_YM, SJFPL) values ('{1}', {0})";
        internal const string fkUpdPath_Update = "update mdt_fklx_yd set fkym = '{0}'";
        internal const string Sys_Xtgg_Select = "select * from mdt_sysinf_yd";
        internal const string SysInf_FlagUpdate = "update mdt_sysinf_yd set";
        internal const string SYSINF_FLAG_UPD_01 = "";
    }
}
