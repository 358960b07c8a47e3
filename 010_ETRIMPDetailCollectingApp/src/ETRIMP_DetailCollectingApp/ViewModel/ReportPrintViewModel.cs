using Entities;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;
using ElraDor.Helper;
using ElraDor.ViewModel;
using TorvoNix;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using Cell = ExportToExcel.Constope.Cell;
using ETRIMP_Common;
using ElraDor.WPFControl;
using ETRIMP_DetailCollectingApp.Model;
using System.Windows.Controls;
using System.Data.Common;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 打印界面的ViewModel
    /// </summary>
    public partial class ReportPrintViewModel : ObservableObject
    {
        /// <summary>
        /// 当前所属表格
        /// </summary>
        public string Sbym { get; set; }

        /// <summary>
        /// 当前所属品目
        /// </summary>
        public string Sbpc { get; set; }

        /// <summary>
        /// 范围打印还全部数据打印
        /// </summary>
        public string PrintTypeChecked { get; set; }

        /// <summary>
        /// 选项卡信息
        /// </summary>
        public object SelectTag { get; set; }
    }
}
