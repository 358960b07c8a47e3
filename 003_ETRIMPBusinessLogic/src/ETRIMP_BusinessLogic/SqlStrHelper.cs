namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// SQL texts of the feedback lists (production / foreign-trade MB feedback, the audit's 情况说明) that 037
    /// BizLogic.SystemInfoUpdates runs through its DataOperate. Lookup provider written for the build with the called members
    /// only: the texts stand nowhere in the repository (the product's hidden SQL texts, as the platform's
    /// other statements); each returns string.Empty, no strings, no decoder.
    /// </summary>
    public static class SqlStrHelper
    {
        public static string Get_GetSCRMBFeedbackList() { return string.Empty; }

        public static string Get_GetWMMBFeedbackList() { return string.Empty; }

        public static string Get_GetAuditingFeedbackqksmInfo() { return string.Empty; }
    }
}
