using System;
using System.Collections.Generic;
using System.Linq;

namespace DradaZo.YearEndSettlement
{
    /// <summary>
    /// Word二维List类数据表格
    /// </summary>
    public class WordTable : List<List<string>>, IWordTableDataModify
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="v"></param>
        /// <param name="collection"></param>
        /// <param name="columns"></param>
        public WordTable(string v, IEnumerable<List<string>> collection,List<string> columns) : base(collection)
        {
            // 赋值表名
            this.TableName = v;
            // Columns is held by reference, not copied, so later changes by the caller show here.
            // A null list makes FirstColumnName throw.
            this.Columns = columns;
        }

        /// <summary>
        /// 表格名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 表格列
        /// </summary>
        public List<string> Columns { get; set; }

        /// <summary>
        /// 首列列名
        /// </summary>
        public string FirstColumnName
        {
            // An empty column list yields an empty string rather than throwing; the rows
            // themselves are never consulted.
            get { return (this.Columns.Count <= 0 ? string.Empty : this.Columns.First()); }
        }
    }
}
