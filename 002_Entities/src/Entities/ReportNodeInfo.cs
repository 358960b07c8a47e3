/*
 * Holds one configuration row for a statistics report as strings: identifier, caption, note, query
 * text, related columns and their names, display mode, version, an extra condition and update
 * time. Every setter stores the value first and then calls NotifyPropertyChanged, inherited from
 * ParentClass, with the property's own name, so that call happens after the field already holds
 * the new value. There is no constructor, so each backing field stays null until it is assigned.
 */
namespace Entities
{
    /// <summary>
    /// 主表统计分析配置表 实体层
    /// 分割线 （需求变更人自行添加下面的内容）
    /// </summary>
    public class ReportNodeInfo : ParentClass
    {

        #region "==========Property（属性） Define==========="

        /// <summary>
        /// 编号[key]
        /// </summary>
        public string tID
        {
            get
            {
                return _tID;
            }
            set
            {
                _tID = value;
                // Runs on every assignment, even when the new value equals the old one, because
                // nothing compares them. The literal must match the property name exactly, since
                // nothing checks it against the name.
                NotifyPropertyChanged("tID");
            }
        }
        /// <summary>
        /// Backing field for tID. Nothing initialises it, so it reads null until the setter runs,
        /// and writing it directly skips the notification.
        /// </summary>
        private string _tID;
        /// <summary>
        /// 标题[key]
        /// </summary>
        public string Caption
        {
            get
            {
                return _Caption;
            }
            set
            {
                _Caption = value;
                NotifyPropertyChanged("Caption");
            }
        }
        private string _Caption;
        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get
            {
                return _Note;
            }
            set
            {
                _Note = value;
                NotifyPropertyChanged("Note");
            }
        }
        private string _Note;
        /// <summary>
        /// 统计语句[key]
        /// </summary>
        public string Query
        {
            get
            {
                return _Query;
            }
            set
            {
                // The query text is kept verbatim. This class neither validates nor parses it, and
                // a null assignment is stored and reported like any other value.
                _Query = value;
                NotifyPropertyChanged("Query");
            }
        }
        private string _Query;
        /// <summary>
        /// 相关列[key]
        /// </summary>
        public string DisCol
        {
            get
            {
                return _DisCol;
            }
            set
            {
                _DisCol = value;
                NotifyPropertyChanged("DisCol");
            }
        }
        private string _DisCol;
        /// <summary>
        /// 相关列名[key]
        /// </summary>
        public string DisName
        {
            get
            {
                return _DisName;
            }
            set
            {
                _DisName = value;
                NotifyPropertyChanged("DisName");
            }
        }
        private string _DisName;
        /// <summary>
        /// 显示方式[key]
        /// </summary>
        public string ShowType
        {
            get
            {
                return _ShowType;
            }
            set
            {
                _ShowType = value;
                NotifyPropertyChanged("ShowType");
            }
        }
        private string _ShowType;
        /// <summary>
        /// 版本[key]
        /// </summary>
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                _Version = value;
                NotifyPropertyChanged("Version");
            }
        }
        private string _Version;
        /// <summary>
        /// 附加查询条件[key]
        /// </summary>
        public string AddWhere
        {
            get
            {
                return _AddWhere;
            }
            set
            {
                // The extra condition is stored as given, alongside Query, with no trimming or
                // checking here.
                _AddWhere = value;
                NotifyPropertyChanged("AddWhere");
            }
        }
        private string _AddWhere;
        /// <summary>
        /// 更新时间[key]
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                // The time is a plain string, so no date format is enforced and any text,
                // including empty, is accepted.
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
        private string _UpdateTime;
        #endregion
        #region "==========Function（方法） Define==========="
        #endregion
    }
}
