using System.Collections.Generic;
using ElraDor.Helper;
using GardeDex.Control;

namespace GardeDex.Model
{
    /// <summary>
    /// 主数据还原页面所需属性: one table of a restore (DataBackUpViewModel.GetReductionTable / DoingMethod).
    /// Written here with the members the backup view model uses: the page model of the same name stands only in
    /// 034's exe (ETRIMP_IntegrationPlatWPF.Model.LocalReductionModel), which 017 cannot reference.
    /// </summary>
    public class LocalReductionModel : ObservableObject
    {
        private string tableName;
        private string tableText;
        private string primaryKey;
        private List<string> tableField;
        private int dataRowsCount;
        private int tableCount;
        private string flag;
        private ShowCurrentProgress showCurrentProgress;

        /// <summary>表名</summary>
        public string HyTableName { get { return tableName; } set { tableName = value; RaisePropertyChanged("HyTableName"); } }

        /// <summary>表描述</summary>
        public string HyTableText { get { return tableText; } set { tableText = value; RaisePropertyChanged("HyTableText"); } }

        /// <summary>主键 (several: comma-separated)</summary>
        public string HyPrimaryKey { get { return primaryKey; } set { primaryKey = value; RaisePropertyChanged("HyPrimaryKey"); } }

        /// <summary>还原的字段名称</summary>
        public List<string> HyTableField { get { return tableField; } set { tableField = value; RaisePropertyChanged("HyTableField"); } }

        /// <summary>备份中的数据条数</summary>
        public int HyDataRowsCount { get { return dataRowsCount; } set { dataRowsCount = value; RaisePropertyChanged("HyDataRowsCount"); } }

        /// <summary>本地表结构的行数</summary>
        public int HyTablecount { get { return tableCount; } set { tableCount = value; RaisePropertyChanged("HyTablecount"); } }

        /// <summary>本地有、备份缺的标记字段</summary>
        public string HyFlag { get { return flag; } set { flag = value; RaisePropertyChanged("HyFlag"); } }

        /// <summary>进度 (等待/完成)</summary>
        public ShowCurrentProgress HyShowCurrentProgress { get { return showCurrentProgress; } set { showCurrentProgress = value; RaisePropertyChanged("HyShowCurrentProgress"); } }

        /// <summary>当前表的还原SQL</summary>
        public List<string> HySqlList { get; set; }
    }
}
