/*
 * Holds the bindable state shown while master data is restored table by table: table name,
 * description, key, field list, row count, progress, generated SQL and a result flag. Each setter
 * stores the value and raises change notification. The row-count setter also rebuilds the display
 * text from a resource format, which keeps the two in step as long as the count goes through its
 * property. HySqlList is a plain auto-property, so changing it notifies no bindings.
 */
using System.Collections.Generic;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 主数据还原页面所需属性
    /// </summary>
    public class LocalReductionModel : ObservableObject
    {
        #region 属性声明
        private string tableName;//表名

        public string HyTableName
        {
            get
            {
                return this.tableName;
            }
            set
            {
                this.tableName = value;
                base.RaisePropertyChanged(() => this.HyTableName);
            }
        }

        private string tableText;//表描述

        public string HyTableText
        {
            get
            {
                return this.tableText;
            }
            set
            {
                this.tableText = value;
                base.RaisePropertyChanged(() => this.HyTableText);
            }
        }

        private string primaryKey;//主键，多个的情况主键名称以逗号隔开

        public string HyPrimaryKey
        {
            get
            {
                return this.primaryKey;
            }
            set
            {
                this.primaryKey = value;
                base.RaisePropertyChanged(() => this.HyPrimaryKey);
            }
        }

        /// <summary>
        /// Notification fires only when the whole list is replaced; adding or removing items in
        /// place updates no bindings.
        /// </summary>
        private List<string> tableField;//表全部字段名称

        public List<string> HyTableField
        {
            get
            {
                return this.tableField;
            }
            set
            {
                this.tableField = value;
                base.RaisePropertyChanged(() => this.HyTableField);
            }
        }


        /// <summary>
        /// Starts at 0, while HyDataRowsCountStr stays null until the count is first assigned.
        /// </summary>
        private int dataRowsCount = 0;//执行的数据条数

        public int HyDataRowsCount
        {
            get
            {
                return this.dataRowsCount;
            }
            set
            {
                this.dataRowsCount = value;
                // The text is rebuilt before the count's own notification is raised. For example,
                // with a format such as "{0} rows", setting the count to 25 yields "25 rows".
                this.HyDataRowsCountStr = string.Format(ResourceStr.ExecuteDataRowsCountFormat, this.dataRowsCount);
                base.RaisePropertyChanged(() => this.HyDataRowsCount);
            }
        }

        private string dataRowsCountStr;//执行数据的文本

        public string HyDataRowsCountStr
        {
            get
            {
                return this.dataRowsCountStr;
            }
            set
            {
                this.dataRowsCountStr = value;
                base.RaisePropertyChanged(() => this.HyDataRowsCountStr);
            }
        }


        /// <summary>
        /// Notification fires only when a different progress object is assigned, not when the
        /// existing one changes internally.
        /// </summary>
        private ShowCurrentProgress showCurrentProgress;//进度条

        public ShowCurrentProgress HyShowCurrentProgress
        {
            get
            {
                return this.showCurrentProgress;
            }
            set
            {
                this.showCurrentProgress = value;
                base.RaisePropertyChanged(() => this.HyShowCurrentProgress);
            }
        }


        /// <summary>
        /// 当前表转化sql插入语句集合
        /// </summary>
        public List<string> HySqlList { get; set; }

        /// <summary>
        /// Backs HyTablecount, which holds the number of database tables involved in the restore.
        /// </summary>
        private int tableCount;
        /// <summary>
        /// 数据库表的数量
        /// </summary>
        public int HyTablecount
        {
            get
            {
                return this.tableCount;
            }
            set
            {
                this.tableCount = value;
                base.RaisePropertyChanged(() => this.HyTablecount);
            }
        }

        /// <summary>
        /// Stored as a string, not a bool; nothing in this class limits which values it may take.
        /// </summary>
        private string flag;
        /// <summary>
        /// 是否成功标记
        /// </summary>
        public string HyFlag
        {
            get
            {
                return this.flag;
            }
            set
            {
                this.flag = value;
                base.RaisePropertyChanged(() => this.HyFlag);
            }
        }





        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public LocalReductionModel()
        {
            // Passes this instance, so page style setup runs as soon as the model is constructed.
            this.InitializePageStyle(this);
        }
    }// class_end
}// ns_end
