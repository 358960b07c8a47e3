/*
 * Records missing-data entries for export declarations, opens modal error and summary windows
 * owned by the main window, and matches purchase declarations against the selected issue date and
 * batch. Check0102 and Check0103 each append one entry to the shared infoCollections with the
 * missing-data status. ShowSummaryTable hands DateOfIssue and Batch to a fresh summary view model
 * and loads its data before the dialog opens.
 */
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;
using DetailEntities.WM;
using Newtonsoft.Json;
using DetailEntities;
using ETRIMP_BusinessLogic;
using System.Xml.Serialization;
using DDIT.OnlineDeclare;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ElraDor;
using ExportDetailDeclarationEntity = DetailEntities.WM.ExportDetailDeclarationEntity;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        private void Check0102(ExportDetailDeclarationEntity model)
        {
            // The entry is keyed by the declaration's serial number and entry id, and the status
            // is stored as the enum member's name string.
            infoCollections.Add(new SerialNumberToRepeatEntity
            {
                InfoTableName = InfoTableNames.出口不能收汇,
                InfoSerialNum = model.Serial_number,
                InfoNumber = model.EntryId,
                InfoErrorStatus = InfoErrorStatus.缺少数据.ToString()
            });
        }

        private void Check0103(ExportDetailDeclarationEntity model)
        {
            // Unlike Check0102, this entry also carries the HS code, so it points at a specific
            // goods line.
            infoCollections.Add(new SerialNumberToRepeatEntity
            {
                InfoTableName = InfoTableNames.商品码调整,
                InfoSerialNum = model.Serial_number,
                InfoNumber = model.EntryId,
                InfoCmcode = model.Hscode,
                InfoErrorStatus = InfoErrorStatus.缺少数据.ToString()
            });
        }

        private static void ShowOtherTableErrorInfo()
        {
            WinOtherTableErrorInfo other_win = new WinOtherTableErrorInfo();

            // The owner is set before ShowDialog so the dialog stays above the main window while
            // it is open.
            other_win.Owner = Application.Current.MainWindow;

            other_win.ShowDialog();
        }

        private void ShowSummaryTable()
        {
            WinSummaryTable summary_win = new WinSummaryTable();

            summary_win.Owner = Application.Current.MainWindow;

            // The window sets no DataContext of its own; the opener gives it the summary view model.
            summary_win.DataContext = new WinSummaryTableViemModel();
            WinSummaryTableViemModel summary_vm = (WinSummaryTableViemModel)summary_win.DataContext;

            summary_vm.sb_ym = DateOfIssue;

            summary_vm.sb_pc = Batch;

            // Both filter values are assigned before SelectData runs, and the data loads before
            // ShowDialog, which blocks until the window closes.
            summary_vm.SelectData(true);

            summary_win.ShowDialog();
        }

        private bool ParamsVerify(PurchaseDetailDeclarationEntity model)
        {
            // This is true only when both fields match; a mismatch in either the issue date or the
            // batch makes it false.
            return model.Emporder == DateOfIssue && model.Mftno == Batch;
        }
    }

}
