namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Table and column names of the WZF declaration messages DeclarationDataBusinessLogic_WZF reads (written for
    /// the build; they stand nowhere else). Plain values: each name holds itself, as the SQL of that piece uses
    /// them as table and column names.
    /// </summary>
    internal static class WmYCS
    {
        internal const string Dec_table_sbdatab = "Dec_table_sbdatab";
        internal const string Dec_ws_cd = "Dec_ws_cd";
        internal const string Dec_ws_cd_cp = "Dec_ws_cd_cp";
        internal const string Dec_ws_cd_id = "Dec_ws_cd_id";
        internal const string Dec_ws_cd_mx = "Dec_ws_cd_mx";
        internal const string Dec_ws_cd_mx_cp = "Dec_ws_cd_mx_cp";
        internal const string Dec_ws_cd_mx_id = "Dec_ws_cd_mx_id";
        internal const string Dec_ws_cd_mx_other_id = "Dec_ws_cd_mx_other_id";
        internal const string Dec_ws_cd_mx_other_seqno = "Dec_ws_cd_mx_other_seqno";
        internal const string Dec_ws_cd_other_id = "Dec_ws_cd_other_id";
        internal const string Dec_ws_cd_other_seqno = "Dec_ws_cd_other_seqno";
        internal const string Dec_ws_jj = "Dec_ws_jj";
        internal const string Dec_ws_jj_cp = "Dec_ws_jj_cp";
        internal const string Dec_ws_jj_id = "Dec_ws_jj_id";
        internal const string Dec_ws_jj_mx = "Dec_ws_jj_mx";
        internal const string Dec_ws_jj_mx_cp = "Dec_ws_jj_mx_cp";
        internal const string Dec_ws_jj_mx_id = "Dec_ws_jj_mx_id";
        internal const string Dec_ws_jj_mx_other_id = "Dec_ws_jj_mx_other_id";
        internal const string Dec_ws_jj_mx_other_seqno = "Dec_ws_jj_mx_other_seqno";
        internal const string Dec_ws_qd_id = "Dec_ws_qd_id";
        internal const string Dec_ws_qd_reduce_jj = "Dec_ws_qd_reduce_jj";
        internal const string Dec_ws_qd_reduce_jj_cp = "Dec_ws_qd_reduce_jj_cp";
        internal const string Dec_ws_qd_reduce_jj_id = "Dec_ws_qd_reduce_jj_id";
        internal const string Dec_ws_qd_reduce_jj_mx_id = "Dec_ws_qd_reduce_jj_mx_id";
        internal const string Dec_ws_qd_reduce_jj_mx_table = "Dec_ws_qd_reduce_jj_mx_table";
        internal const string Dec_ws_qd_reduce_jj_other_id = "Dec_ws_qd_reduce_jj_other_id";
        internal const string Dec_ws_qd_reduce_jj_other_seqno = "Dec_ws_qd_reduce_jj_other_seqno";
        internal const string Dec_ws_qd_reduce_jj_table = "Dec_ws_qd_reduce_jj_table";
    }

    /// <summary>Declaration-status values (DeclarationDataBusinessLogic_WZF); plain value: the name.</summary>
    internal static class SbztType
    {
        internal const string PROCESSING_COMPLETED = "PROCESSING_COMPLETED";
    }

    /// <summary>
    /// Codes, keys and fixed texts PlatformProcessing.XtaiInterconnection (JALDAZA / XTAI platform calls) reads; written for the build.
    /// Keys of the result dictionaries are the ones its callers read (011: "success", "message"; 034: "data").
    /// sdDZ is the platform's success code ("200", as PlatformProcessing.UserAndEntities reads the same reply entity);
    /// sdNB (success without a body) and the other values are plain choices.
    /// </summary>
    internal static class CommonConstParam
    {
        internal const string sdDZ = "200";
        internal const string sdNB = "201";
        internal const string resultKey_Succ = "success";
        internal const string resultKey_Msg = "message";
        internal const string resultKey_Data = "data";
        internal const string resultValue_OK = "OK";
        internal const string resultValue_Error = "error";
        // Month-day suffixes appended to a year ("2024" + "-05-01").
        internal const string Datetime20180501 = "-05-01";
        internal const string Datetime0101 = "-01-01";
        internal const string entDt = "entDt";
        internal const string pageAmount = "pageAmount";
        internal const string auditDt = "auditDt";
        // The upload type of the domestic list (XtaiUploadMXToJaldaza: "fsend_mx_wh：境内清单").
        internal const string H2003ForAcceptanceExportMXType_fsend_mx_wh = "fsend_mx_wh";
        internal const string JALDAZA_xxly_PJ = "PJ";
        internal const string JALDAZA_ywType_GRC = "GRC";
    }

    /// <summary>Column names PlatformProcessing.XtaiInterconnection reads; plain values: each name holds itself.</summary>
    internal static class CommonConstColumnName
    {
        internal static class CustomsDeclarationForExport
        {
            internal const string ckbgddMsg = "ckbgddMsg";
            internal const string cdMsg = "cdMsg";
            internal const string bldMsg = "bldMsg";
            internal const string msg = "msg";
            internal const string gcbgdMsg = "gcbgdMsg";
            internal const string bgdSDate = "bgdSDate";
            internal const string bgdSdate = "bgdSdate";
        }

        internal static class CustomsDeclaration
        {
            internal const string CkxselJ = "CkxselJ";
            internal const string Bdklj = "Bdklj";
            internal const string Qmldse = "Qmldse";
        }
    }
}
