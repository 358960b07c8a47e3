/*
 * Plain settings object for one health-check indicator: its query, caption, display names and
 * group, plus an enabled flag that is kept only in memory.
 */
namespace Entities
{
    /// <summary>
    /// 指标体检：一条指标的查询与显示设置（列名同 ExaminationViewModel 的查询别名）
    /// </summary>
    public class ckzbxf_info
    {
        public string tID { get; set; }
        public string Caption { get; set; }
        public string Query { get; set; }
        /// <summary>所属分组（TableType 各值）</summary>
        public string SubGroup { get; set; }
        public string DisName { get; set; }
        public string DisCol { get; set; }
        /// <summary>是否启用（内存中的状态）</summary>
        public bool IsStart { get; set; }
    }
}
