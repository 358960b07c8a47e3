/*
 * Pairs a column name with a data-type string, both fixed by the constructor and readable only
 * through get-only properties; the type is kept as plain text and never parsed.
 */
namespace DradaZo
{
    /// <summary>
    /// DBF表列信息
    /// </summary>
    public class DBFColumn
    {
        private string _colName;
        private string _DateType;
        /// <summary>
        /// 列名
        /// </summary>
        public string ColName { get { return _colName; }  }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DateType { get { return _DateType; }}
        public DBFColumn(string colName,string dateType)
        {
            _colName = colName;
            _DateType = dateType;
        }
    }
}
