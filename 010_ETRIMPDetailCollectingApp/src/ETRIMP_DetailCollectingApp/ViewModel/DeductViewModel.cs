/*
 * Holds the deduct rows and the selected row, and can check or uncheck every row at once.
 */
using System.Linq;
using Entities;
using System.Collections.ObjectModel;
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
using ElraDor.WPFControl;
using ETRIMP_DetailCollectingApp.Model;
using ETRIMP_Common;
using System.Windows.Controls;
using System.Windows;
using WelveLio;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 与报文无关的，限制报文的操作ViewModel
    /// </summary>
    public class DeductViewModel : ObservableObject
    {
        //所有已选状态
        public bool IsAllSelected { get; set; }
        

        /// <summary>
        /// 执行所有数据行是否被选中
        /// </summary>
        public void IfAllSelectMethod(bool bol)
        {
            // When the collection is null, nothing happens; when it is empty, nothing is changed.
            if (DeclarationsCollection != null)
                DeclarationsCollection.ToList().ForEach(x => x.IsChecked = bol);
        }

        /// <summary>
        /// This is the collection that IfAllSelectMethod walks; replacing it drops the earlier
        /// check states.
        /// </summary>
        public ObservableCollection<DeductCaclutionView> DeclarationsCollection { get; set; }
        public DeductCaclutionView SelectItem { get; set; }
    }
}
