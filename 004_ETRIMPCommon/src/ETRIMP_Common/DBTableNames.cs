namespace ETRIMP_Common
{
    /// <summary>
    /// Names of database tables the callers pass around (011 IntelligentReportDataCheckLogic, 012). Each constant is the
    /// table's own name: the same tables stand by name in the neighbouring SQL ("hwcksb_info", and 006/016 pass
    /// "AdjustmentCommodityCode" where 012 passes DBTableNames.AdjustmentCommodityCode).
    /// </summary>
    public static class DBTableNames
    {
        public const string hwcksb_info = "hwcksb_info";
        public const string dlzm_info = "dlzm_info";
        public const string ycj_inv_info = "ycj_inv_info";
        public const string cl_info = "cl_info";
        public const string AdjustmentCommodityCode = "AdjustmentCommodityCode";
    }
}
