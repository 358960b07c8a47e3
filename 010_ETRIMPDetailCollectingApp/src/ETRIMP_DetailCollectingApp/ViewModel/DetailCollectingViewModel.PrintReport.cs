// PrintReport, moved out of DetailCollectingViewModel.DeductAndNumberQuery.cs (its first-commit file) so that ShowDeduct and QueryByBgdNo
// beside it are built; this file stays out of the build (see ETRIMP_DetailCollectingApp.csproj).
using System;
using System.Linq;
using TorvoNix;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.WPFControl;
using System.Windows;
using System.Data;
using System.Windows.Controls;
using Entities;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ElraDor.Helper.ObservableObject
    {
        // 功能：详细列表右键菜单执行报告打印。
        private void PrintReport()
        {
            ReportPrint rp = new ReportPrint();
            // Owner is whichever window is active at this moment; if none is active it stays null
            // and the dialog opens without an owner.
            rp.Owner = (from Window w in Application.Current.Windows.Cast<Window>() where w.IsActive select w).FirstOrDefault();
            ReportPrintViewModel vm = (ReportPrintViewModel)rp.DataContext;
            // For the E521N tag the record comes from the DBTS view model's selected row instead
            // of the shared collection item.
            if (SelectTag.ToString() == "E521N")
            {
                if (DBTSViewModel.instance.SelectListRow != null)
                {
                    vm.BgdNo = DBTSViewModel.instance.SelectListRow.BgdNo;
                    vm.SampleNo = DBTSViewModel.instance.SelectListRow.SampleNo;
                }
                // Message is set whether or not a row was found; the dialog receives it together
                // with BgdNo and SampleNo, which stay unset when nothing is selected.
                vm.Message = "无法获取患者基本信息，请确认已存在送检信息！";
            }
            else
            {
                if (ImportanceCommanCollectionItem != null)
                {
                    vm.BgdNo = ImportanceCommanCollectionItem.BgdNo;
                    vm.SampleNo = ImportanceCommanCollectionItem.SampleNo;
                }
                vm.Message = "未选中条目，请选中后执行该功能！";
            }
            vm.SelectTag = SelectTag;
            rp.ShowDialog();
        }
    }
}
