namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the constants the red-letter tab's e-mail piece (InvoiceNotificationHZQueryViewModel.NotificationEmails) reads, which stand
    /// nowhere else. Values are taken from the notice tab's DoSend (InvoiceNotificationQueryViewModel.PreReviewAndSend), which does the same job with
    /// literal values, where it shows them; otherwise from the names.
    /// </summary>
    internal static class Global
    {
        // The tab tags: CONST_DB_SQL + PlanStr + PrintForm/ReportForm/PrintForm2 give the notice tab's tags for the same selections
        // (OutputMenu: processed notices, OutputYsMenu: ticked notices, OutputYcMenu: processed forms); ReportForm2 is also the report name.
        public const string CONST_DB_SQL = "Output";
        public const string PlanStr = "";
        public const string PrintForm = "Menu";
        public const string ReportForm = "YsMenu";
        public const string PrintForm2 = "YcMenu";

        /// <summary>the report files (ReportHelper.GetReportObj adds ".rdlc")</summary>
        public const string ReportForm2 = "Invoice";
        public const string ReportForm5 = "InvoiceOutException";

        /// <summary>the reports' data-source names: the form/notice row, then its lines</summary>
        public const string QueryForm2 = "Invoice";
        public const string QueryForm3 = "InvoiceCommodity";
        public const string QueryForm6 = "Invoice";
        public const string QueryForm7 = "InvoiceCommodity";

        /// <summary>the reports' parameters</summary>
        public const string CONST_upper_case = "In_upper";
        public const string field_jx_jkxyh = "In_ksrymc";
        public const string field_kp_tzd_ghsxx_acc_no = "In_ksryhzhZh";
        public const string field_tzd_note = "In_note";
        public const string field_yhmc = "In_ksrs";
        public const string CONST_jkfkrq = "In_zhzf";
        public const string BillDateFormat = "yyyy-MM-dd";

        /// <summary>the columns the linked rows are read by</summary>
        public const string field_kp_tzd_glxx_tzd_id = "tzd_id";
        public const string field_gou_gxht_kp_hzd_id = "kp_hzd_id";

        /// <summary>the files: mail title and folder prefix, the separators and extensions, ReportHelper.ToExcel's last argument</summary>
        public const string ZipPrefix = StringResource.CKKPTZS;
        public const string ConstHipen = "-";
        public const string ConstDot = ".";
        public const string ConstXlsx = ".xlsx";
        public const string ZipFile = ".zip";
        public const string CONST_tzd = "Excel";
    }

    /// <summary>Written for the build: the separator the e-mail piece (.NotificationEmails) puts between an address and a phone, a bank and an account.</summary>
    internal static class ConstKey
    {
        public const string SPLITSTR_BLANK = " ";
    }
}
