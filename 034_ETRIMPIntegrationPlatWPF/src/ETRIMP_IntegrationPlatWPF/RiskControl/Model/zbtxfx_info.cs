namespace Entities
{
    /// <summary>
    /// 指标分析：一条指标（年度筛选行也读入此类，经 ID、YearName 别名）
    /// </summary>
    public class zbtxfx_info
    {
        public string ID { get; set; }
        public string YearName { get; set; }
        /// <summary>可用的图表类型（SHOW_TYPE 各值之一或多个；空为全部）</summary>
        public string ShowType { get; set; }
        public string Query { get; set; }
        /// <summary>显示列，逗号分隔</summary>
        public string DisCol { get; set; }
        /// <summary>显示列标题，逗号分隔，与 DisCol 一一对应</summary>
        public string DisName { get; set; }
    }
}
