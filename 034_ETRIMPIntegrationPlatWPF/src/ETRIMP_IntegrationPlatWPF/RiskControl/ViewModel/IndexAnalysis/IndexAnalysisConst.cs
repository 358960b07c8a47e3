/*
 * Fixed strings for the index-analysis screens: the chart types a ShowType value can name, and the
 * SubGroup codes that split the check tables into three groups.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis
{
    /// <summary>
    /// 指标可用的图表类型（zbtxfx_info.ShowType 中出现的值）
    /// </summary>
    public static class SHOW_TYPE
    {
        public const string STACKED_COLUMN_ABLE = "StackedColumn";
        public const string LINE_ABLE = "Line";
        public const string PIE_ABLE = "Pie";
    }

    /// <summary>
    /// 指标体检的分组（ckzbxf_info.SubGroup 的值）
    /// </summary>
    public static class TableType
    {
        public const string Zb = "zb";
        public const string DataAnalysis = "sjfx";
        public const string YwAnalysis = "ywfx";
    }
}
