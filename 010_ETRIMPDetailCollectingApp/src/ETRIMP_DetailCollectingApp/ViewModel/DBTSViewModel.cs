using Entities;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 大表格所对应ViewModel
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 当前导入数据的条数
        /// </summary>
        public long Count { get; set; }
        /// <summary>
        /// 读取当前导入数据区域的起始index
        /// </summary>
        public long StartIndex { get; set; }
        /// <summary>
        /// 向模块内注入这张表的状态
        /// </summary>
        public TableStatus TableStatus { get; set; }

        /// <summary>
        /// 当前查询条件
        /// </summary>
        public string QueryCondition { get; set; }
    }
}
