using System;
using System.Collections.Generic;
using System.Linq;

namespace DradaZo.YearEndSettlement
{
    /// <summary>
    /// Word建表数据（字典类型）
    /// 注意：Word导出表格时,Key为列名,Value为列值,实体列值数据格式始终为C#string格式。
    /// </summary>
    public class WordTableData : Dictionary<string, string>, IWordTableDataModify
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="tableName"></param>
        public WordTableData(string tableName)
        {
            // 赋值
            TableName = tableName;
        }

        /// <summary>
        /// 首列列名
        /// </summary>
        public string FirstColumnName
        {
            // Dictionary enumeration order is not guaranteed, so the first key here is only the
            // first inserted column while no entries have been removed. An empty table yields an
            // empty string rather than throwing.
            get { return (this.Count <= 0 ? string.Empty : this.First().Key); }
        }
    }

    /// <summary>
    /// Word文本替换数据
    /// </summary>
    public class WordDataReplace : IWordDataModify
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="source">替换前文本</param>
        /// <param name="to">替换后文本</param>
        public WordDataReplace(string source, string to)
        {
            // 赋值
            this.Source = source;
            // Both texts are stored as given, with no null or empty check; any rule about an empty
            // source is left to whatever applies the replacement.
            this.To = to;
        }

        /// <summary>
        /// 替换前文本
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// 替换后文本
        /// </summary>
        public string To { get; set; }
    }

    /// <summary>
    /// Word数据集合
    /// </summary>
    public class WordDataModifyCollection : List<IWordDataModify>
    {
    }
}
