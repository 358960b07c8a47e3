/*
 * Runs the toolbar actions of a declaration list screen: a confirmed background operation on the
 * selected records, plus batch-modify, read-in and export dialogs. Each action except read-in
 * checks the shared SelectedDC dictionary and shows a warning when it is null or empty. After the
 * confirmed operation, a batch modify or an accepted read-in, the code calls ClearSelection and
 * re-queries so the list shows current data. Each dialog is owned by the active application
 * window.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities.CustomsDeclaration;
using System.Threading.Tasks;
using ETRIMP_InterfaceClassLibraryLogic;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using EvmeBex;
using ElraDor.Model;
using System.Data;
using ETRIMP_BusinessLogic;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.ComponentModel;
using System.Data.SqlClient;
using Entities;
using System.Windows.Controls;
using ElraDor.WPFControl;

#endregion

namespace TelriRix.ViewModel
{
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    { 
        #region 声明命令

        #region 保存数据
        /// <summary>
        /// Asks the user to confirm, then does the work off the UI thread. The outer catch only
        /// logs failures from this synchronous part, because errors inside the task are handled by
        /// its own catch.
        /// </summary>
        private void ConfirmSelectionAndRun()
        {
            try
            {
                string AlertMsg = "";//提示消息
                // A null dictionary and an empty one both end in the same warning and return, so
                // no confirmation is asked without a selection.
                if (SelectedDC != null)
                {
                    if (SelectedDC.Count == 0) //1、选择报关单
                    {
                       ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, GlobalMessage.CUST_WarnSelectDeclaration, ETRIMP_MessageBoxCaption.Information,
                            ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    else
                    {
                        // The prompt puts the selection count between two resource texts; with 3
                        // records selected, the middle part reads "3".
                        AlertMsg = Resources2.CryptoHelper.DecryptPayloadText(3416) + SelectedDC.Count.ToString() + Resources2.CryptoHelper.DecryptPayloadText(3434);
                    }
                }
                else  //1、选择报关单
                {
                   ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, GlobalMessage.CUST_WarnSelectDeclaration, ETRIMP_MessageBoxCaption.Information,
                        ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Only a Yes answer (Show returning true) starts the background task; No leaves
                // the selection and the list unchanged.
                if (ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, AlertMsg, ETRIMP_MessageBoxCaption.Information,
                      ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo) == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                        #region 异步方法，显示进度条
                        // WaitImg is bound UI state, so it is set through the dispatcher rather
                        // than from the worker thread.
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            WaitImg = true;//打开WaitImg
                        }));
                        // The 80 ms pause lets the UI thread show the wait indicator before the
                        // work begins.
                        System.Threading.Thread.Sleep(80);//为显示进度条误留一些时间
                        DeleteSelectedDeclarations();
                        ClearSelection();
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // sWhere is rebuilt through the dispatcher before
                            // ExecuteQueryWithDispatch runs, so the re-query uses the new value.
                            sWhere = InputCollection();
                        }));
                        ExecuteQueryWithDispatch();
                        #endregion
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "ExportBrokerCertificationViewModel/SaveData");
                            // On failure, the wait indicator is turned off and the exception text
                            // is shown, both on the UI thread.
                            Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                WaitImg = false;
                                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, ex.Message, ETRIMP_MessageBoxCaption.Information,
                                    ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                            }));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ExportBrokerCertificationViewModel/SaveData");
            }
        }
        #endregion

        #region 批量修改
        private void OpenBatchModifyDialog()
        {
            // FirstOrDefault yields null when no window is active, which leaves the dialog without
            // an owner.
            WPF_BatchModifying wpfBM = new WPF_BatchModifying() { Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive) };
            if (SelectedDC != null && SelectedDC.Count > 0)
            {
                ((BatchModifyingVM)wpfBM.DataContext).WPF_BatchModifyingDlzm(new ObservableCollection<Entities.CustomsDeclaration.kjdl_info>(SelectedDC.Values.ToList<Entities.CustomsDeclaration.kjdl_info>()));
                wpfBM.ShowDialog();
                // This runs after the modal dialog closes, whatever its result, so even a cancel
                // clears the selection and re-queries.
                ClearSelection();
                CargoOrProductQuery();
            }
            else
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, GlobalMessage.CUST_WarnSelectOne, ETRIMP_MessageBoxCaption.Information,
                    ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }
        #endregion

        #region 读取修改
        private void OpenReadInDialog()
        {
            WPF_ReadIn wpfReadIn = new WPF_ReadIn() { Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive) };
            ReadInViewModel rivm = new ReadInViewModel();
            SetSelectTag(rivm, Resources2.CryptoHelper.DecryptPayloadText(26290));
            CallReadInViewModelTo(rivm);
            // The prepared ReadInViewModel replaces whatever DataContext the window's constructor
            // set.
            wpfReadIn.DataContext = rivm;
            // Only a true dialog result clears the selection, returns to page 1 and re-queries;
            // cancelling leaves the current page as it is.
            if (wpfReadIn.ShowDialog() == true)
            {
                ClearSelection();
                PageCurrent = 1;
                CargoOrProductQuery();
            }
        }

       #endregion              


        #region 列表导出
        /// <summary>
        /// Sets up the export dialog's view model with the current filter, the all-fields flag and
        /// the entity dictionary, then hands it the selected records and a table that holds only
        /// column definitions.
        /// </summary>
        private void ExportCertificationData()
        {
            try
            {
                WPF_DataExport wpfDE = new WPF_DataExport()
                { Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive) };
                ((DataExportVM)wpfDE.DataContext).strWhere = sWhere;
                SetIsAllFields((DataExportVM)wpfDE.DataContext, true);
                ((DataExportVM)wpfDE.DataContext).EntityXml = new BatchModifying().LoadEntitiesDictionary("declaration.xml", "ZBXDLFY");
                DataTable dt = new DataTable();
                Dictionary<string, string> NobondedInventoryDeclarationColumns1 = CustomsDeclarationColumns;
                foreach (KeyValuePair<string, string> item in NobondedInventoryDeclarationColumns1)
                {
                    // Each dictionary key becomes a column name and its value becomes the caption;
                    // an empty dictionary gives a table with no columns.
                    dt.Columns.Add(new System.Data.DataColumn() { ColumnName = item.Key, Caption = item.Value });
                }
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, GlobalMessage.CUST_WarnSelectDeclaration, ETRIMP_MessageBoxCaption.Information,
                        ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                ((DataExportVM)wpfDE.DataContext).ExportBrokerCertificationDataExport(SelectedDC.Values.ToList<INotifyPropertyChanged>(), dt);
                wpfDE.ShowDialog();
            }
            catch (Exception ex)
            {
                // Exceptions here go only to the console, not to the exception log used by the
                // other actions.
                Console.WriteLine(ex);
            }
        }

        #endregion

        #endregion


    }
}
