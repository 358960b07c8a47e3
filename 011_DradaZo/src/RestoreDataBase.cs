/*
 * Describes one table taking part in a data restore: its name, its primary key column, its field
 * list, its current record count, the number of records to import and an add/delete/update flag.
 * Every value is set once by the constructor and exposed through get-only properties. The field
 * list keeps the caller's List reference, so later changes to that list show through Tablefield.
 */
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
namespace DradaZo
{
    /// <summary>
    /// 恢复数据使用的对象
    /// </summary>
    public class RestoreDataBase
    {
        private string _Tablename;
        private string _PrimaryKey;
        private List<string> _Tablefield;
        private int _Tablecount;
        private int _Imptablecount;
        private string _flag;
        /// <summary>
        /// 表名
        /// </summary>
        public string Tablename { get { return _Tablename; } }
        /// <summary>
        /// 主键名
        /// </summary>
        public string PrimaryKey { get { return _PrimaryKey; } }
        /// <summary>
        /// 字段列表
        /// </summary>
        public List<string> Tablefield { get { return _Tablefield; } }
        /// <summary>
        /// 表中的记录数
        /// </summary>
        public int Tablecount { get { return _Tablecount; } }
        /// <summary>
        /// 要导入的数据条数
        /// </summary>
        public int Imptablecount { get { return _Imptablecount; } }
        /// <summary>
        /// 增删改标记
        /// </summary>
        public string Flag { get { return _flag; } }
        /// <summary>
        /// If flag is omitted, Flag reads as an empty string; none of the arguments are validated,
        /// so null names or negative counts are stored as given.
        /// </summary>
        public RestoreDataBase(string tablename, string primaryKey, List<string> tablefield, int tablecount, int imptablecount,string flag="")
        {
            _Tablename = tablename;
            _PrimaryKey = primaryKey;
            _Tablefield = tablefield;
            _Tablecount = tablecount;
            _Imptablecount = imptablecount;
            _flag = flag;
        }
    }
}
