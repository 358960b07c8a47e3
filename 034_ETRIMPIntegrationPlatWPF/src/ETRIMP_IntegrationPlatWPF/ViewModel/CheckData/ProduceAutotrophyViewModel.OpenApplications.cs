/*
 * Looks up display and lookup text by numeric id, and uses it to open other applications through
 * the shared IntegrationPlatViewModel instance. For two of them it passes a callback that shows a
 * message dialog over the main window. It also runs the invoice page command only when the
 * platform value differs from a looked-up text. It switches which of two export buttons is
 * visible, and opens a modal export dialog over detailsCollection with a column layout built from
 * looked-up names and captions. Exceptions in the invoice and export paths are logged and not
 * rethrown.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Every string in this file except the export log message comes through this lookup; a
        /// non-string stored value makes the cast throw InvalidCastException.
        /// </summary>
        private static string GetText(int id)
        {
            return (string)StringResources.HiddenStrings.Get(id);
        }

        private static void OpenFirstApplication()
        {
            // The callback shows a dialog with two looked-up texts; the first text is shared with
            // the second application's dialog.
            IntegrationPlatViewModel.instance.OpenApplication(GetText(186156),
                () => ShowMessageDialog(GetMainWindow(), GetText(187046), GetText(222922)));
        }

        private static void OpenSecondApplication()
        {
            IntegrationPlatViewModel.instance.OpenApplication(GetText(179934),
                () => ShowMessageDialog(GetMainWindow(), GetText(187046), GetText(190214)));
        }

        private static void OpenThirdApplication()
        {
            // Null means no dialog callback is supplied for this application.
            IntegrationPlatViewModel.instance.OpenApplication(GetText(144648), null);
        }

        private void InvoicePageFunc()
        {
            try
            {
                // If GetPlatformSbym returns null, it differs from any non-null text, so the
                // command runs; a non-string result makes the cast throw, and the catch logs it.
                if ((string)GetPlatformSbym(IntegrationPlatViewModel.instance) != GetText(186556))
                {
                    InvoicePageCommand();
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed after logging, so callers never see them.
                CommonFunctions.WriteExceptionLog(ex, GetText(190226));
            }
        }

        //明细导出按钮显示
        private void ShowDeclareTheDetails()
        {
            if (detailsCollection.Count < 1)
            {
                // Rebuilds the detail list only when detailsCollection is empty. The task is not
                // awaited, so the visibility switch below happens before the list is filled.
                Task.Factory.StartNew(() => DetailsCollection = new ObservableCollection<Model.DetailsModel>(declarationDetails));
            }
            // The single-detail button is Hidden and keeps its layout space, whereas
            // ShowDeclareTheDetail collapses the other button so that it takes none.
            DeclareTheDetailsExportVisibility = Visibility.Visible;
            DeclareTheDetailExportVisibility = Visibility.Hidden;
        }

        //明细详情导出按钮显示
        private void ShowDeclareTheDetail()
        {
            DeclareTheDetailsExportVisibility = Visibility.Collapsed;
            DeclareTheDetailExportVisibility = Visibility.Visible;
        }

        #region 申报明细参数

        //申报明细导出
        private void PFileenCommand1()
        {
            try
            {
                // The table gets columns only and no rows. It describes the export layout, and the
                // rows come from detailsCollection.
                DataTable dt = new DataTable();

                // Keys become column names and values become captions; a duplicate key makes Add
                // throw ArgumentException, which is logged, and no dialog opens.
                Dictionary<string, string> excelColumn = new Dictionary<string, string>();
                excelColumn.Add(GetText(26218), GetText(128656));
                excelColumn.Add(GetText(36802), GetText(162738));
                excelColumn.Add(GetText(55542), GetText(164816));
                excelColumn.Add(GetText(155476), GetText(222998));
                excelColumn.Add(GetText(19912), GetText(141056));
                excelColumn.Add(GetText(84000), GetText(223006));
                excelColumn.Add(GetText(19814), GetText(223018));
                excelColumn.Add(GetText(83464), GetText(223030));
                excelColumn.Add(GetText(158058), GetText(223038));
                excelColumn.Add(GetText(158066), GetText(223046));
                excelColumn.Add(GetText(223054), GetText(223078));
                excelColumn.Add(GetText(223092), GetText(223114));
                excelColumn.Add(GetText(223126), GetText(223152));
                excelColumn.Add(GetText(223168), GetText(223188));

                //申报明细数据集DataTable
                foreach (KeyValuePair<string, string> item in excelColumn)
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = item.Key;
                    dc.Caption = item.Value;
                    dt.Columns.Add(dc);
                }

                // With an owner set, the dialog stays above the main window.
                WinDataExport win = new WinDataExport();
                win.Owner = Application.Current.MainWindow;
                ((DataExportVM)win.DataContext).WPF_DataExport(detailsCollection, dt);
                // Blocks until the export window closes.
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出申报明细数据");
            }
        }
        #endregion
    }
}
