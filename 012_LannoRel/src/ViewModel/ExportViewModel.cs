using ElraDor.Helper;
using SeldaLix;
using System.Windows;
using System.Windows.Controls;
using System.Data;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 导出操作
    /// </summary>
    public class ExportViewModel : ObservableObject
    {
        /// <summary>
        /// 窗体显示类型
        /// </summary>
        public TheCurrentEntityType CurrentEntityType { get; set; }

        /// <summary>
        /// 临时表DataTable
        /// </summary>
        public DataTable TempTable { get; set; }

        /// <summary>
        /// 有疑点数量
        /// </summary>
        public string NumDoubtfulPoint { get; set; }

        /// <summary>
        /// 当前窗口
        /// </summary>
        public Window ThisWindow { get; set; }
    }
}
