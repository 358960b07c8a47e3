/*
 * Drives the declaration screen's toolbar and filters. It switches button visibility by the
 * selected tab tag, runs a confirmed background deletion of the selected declarations, and
 * maintains the filter chips in ListBoxItems for document-number and status searches. It also
 * opens the template-download and information-detection dialogs. Most handlers end with
 * ClearSelection followed by f_Refresh or a re-query, so the list reloads with no stale selection.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateVisibilityForTab(ExCommandParameter e)
        {
            // SelectionChanged bubbles up from nested selectors such as ListBoxes or ComboBoxes
            // inside a tab; only a change raised by a TabControl itself re-evaluates the toolbar.
            if (((SelectionChangedEventArgs)e.EventArgs).OriginalSource.GetType() != typeof(TabControl))
            {
                return;
            }

            // Defaults restored on every tab change; only the GoodsInformation branch below swaps
            // them, so leaving that tab brings the invoice view back.
            InvoiceVisibility = Visibility.Visible;
            DetailVisibily = Visibility.Collapsed;

            // The tag checks run in order and later ones override earlier ones. For
            // StatisticalQuery, template is first collapsed at the else branch, then shown again;
            // down is first made visible, then collapsed; the end result is template visible,
            // edit, down and AI collapsed.
            if (SelectTag.ToString() == "HandInInformation")
            {
                BgdEditVisibily = Visibility.Visible;
                BgdTemplateVisibily = Visibility.Visible;
                if (IsSelnoLixAiOn())
                {
                    AICustomsDLVisibility = Visibility.Visible;
                }
                else
                {
                    AICustomsDLVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                AICustomsDLVisibility = Visibility.Collapsed;
                BgdEditVisibily = Visibility.Collapsed;
                BgdTemplateVisibily = Visibility.Collapsed;
            }

            // Download is visible on every tab except those explicitly collapsed here and in the
            // blocks below.
            if (SelectTag.ToString() == "FutouInformation")
            {
                BgdDownVisibily = Visibility.Collapsed;
            }
            else
            {
                BgdDownVisibily = Visibility.Visible;
            }

            // Both conditions must hold; on GoodsInformation with any other CurrentSBVersionType
            // value the invoice layout stays and the export button is hidden.
            if (SelectTag.ToString() == "GoodsInformation" && GlobalSystemParam.CurrentSBVersionType == 0)
            {
                InvoiceVisibility = Visibility.Collapsed;
                ExportBSBtnVisibility = Visibility.Visible;
                BgdDownVisibily = Visibility.Collapsed;
                DetailVisibily = Visibility.Visible;
            }
            else
            {
                ExportBSBtnVisibility = Visibility.Collapsed;
            }

            if (SelectTag.ToString() == "StatisticalQuery")
            {
                BgdDownVisibily = Visibility.Collapsed;
                BgdEditVisibily = Visibility.Collapsed;
                BgdTemplateVisibily = Visibility.Visible;
            }

            if (SelectTag.ToString() == "CancelInformation")
            {
                BgdDownVisibily = Visibility.Collapsed;
                BgdEditVisibily = Visibility.Collapsed;
                BgdTemplateVisibily = Visibility.Collapsed;
            }

            // The as-casts pass null to InitializeScreen when the selected item is not a
            // FrameworkElement or its DataContext is not a ScreenViewModel.
            var sendCtrl = ((TabControl)e.Sender).SelectedItem as FrameworkElement;
            if (sendCtrl != null)
            {
                InitializeScreen(sendCtrl.DataContext as ScreenViewModel);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSelectionDataDC()
        {
            try
            {
                // Picks only the dialog caption: Warning when the permission list holds the exact
                // entry DC_QURCHECK, Tip otherwise.
                bool isSuccess = true;
                // Array Contains compares whole comma-separated entries, so a longer entry that
                // merely includes the text does not match.
                var allIsModulePermissions = GlobalSystemParam.ModulePermissions.Split(',');
                if (allIsModulePermissions.Contains("DC_QURCHECK"))
                {
                    isSuccess = false;
                }

                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Properties.Resources.CustomsDeclarationVMTip14, ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // The confirmation text embeds the selection count, e.g. three selected rows give
                // "您选择的3" followed by the resource text.
                string message = "您选择的" + SelectedDC.Count().ToString() + Properties.Resources.CustomsDeclarationVMTip3;
                bool? result = ETRIMP_MessageBoxWPF.Show(null, message, isSuccess ? ETRIMP_MessageBoxCaption.Tip : ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                if (result == true)
                {
                    // Deletion and re-query run off the UI thread; every property bound to the
                    // view is set through Dispatcher.Invoke, which blocks until the UI thread has
                    // run it, so the steps stay in sequence.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = true; }), new object[0]);
                        Thread.Sleep(80);
                        CollectAndDeleteDeclarations();
                        ClearSelection();
                        // The query condition is rebuilt from the current inputs after deletion
                        // and before the page is queried again.
                        Application.Current.Dispatcher.Invoke(new Action(() => { sWhere = InputCollection(); }), new object[0]);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            System.Collections.Generic.IEnumerable<Window> windows = Application.Current.Windows.Cast<Window>();
                            // The matching-documents refresh runs only while a window titled
                            // WPF_Login is open and the option check passes.
                            if (windows.Count(o => o.Title == "WPF_Login") > 0)
                            {
                                if (IsMatchingDocumentsNewEdition(new OptionXmlCommon()))
                                {
                                    ApplyMatchingDocumentsRefresh(new PlatformProcessing(), true);
                                }
                            }
                        }), new object[0]);
                        QueryDeclarationPageInBackground();
                        }
                        catch (Exception taskEx)
                        {
                            // Exceptions inside the task never reach the outer catch, so they are
                            // handled here: the wait indicator is cleared and the error logged on
                            // the UI thread.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = false;
                                WriteExceptionLog(taskEx, Properties.Resources.CustomsDeclarationVMTip2);
                            }), new object[0]);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Covers only the synchronous part: reading permissions, the count and the
                // dialogs.
                WriteExceptionLog(ex, Properties.Resources.CustomsDeclarationVMTip2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SearchByBgdNo(ExCommandParameter e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.QueryBgdNo)) return;

                // In remind mode with the chip already shown, numbers accumulate. Filter "A1" plus
                // query "B2" gives "A1,B2", and the label gains "..." only once.
                if (IsRemind && ListBoxItems.Contains(currentListBoxItem))
                {
                    declarationFilter = declarationFilter + string.Format(",{0}", this.QueryBgdNo);
                    if (!currentListBoxItem.ShowText.Contains("..."))
                    {
                        currentListBoxItem.ShowText = currentListBoxItem.ShowText + "...";
                    }
                }
                else
                {
                    // Otherwise the filter and chip label are replaced by the single new number.
                    declarationFilter = QueryBgdNo;
                    currentListBoxItem.ShowText = "相关业务数据" + this.QueryBgdNo;
                }

                if (ListBoxItems.Contains(currentListBoxItem) == false)
                {
                    ListBoxItems.Add(currentListBoxItem);
                }
                DeclarationSorting = "JJHTime";
                // The clear-filters control is shown while any chip exists.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearSelection();
                f_Refresh();
                // Cleared only after the refresh, which has already used the new filter.
                this.QueryBgdNo = "";
            }
            catch (Exception ex)
            {
                // Errors are written only to the console; the user gets no message.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 报关单模版下载
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenDownloadTemplate()
        {
            try
            {
                WPF_DownloadTemplate win = new WPF_DownloadTemplate();
                // Owner is the active window, or null when none is active.
                win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(o => o.IsActive);
                ((DownloadTemplateVM)win.DataContext).SelectTag = SelectTag;
                ((DownloadTemplateVM)win.DataContext).ExecuteDownloadTemplateLoaded();
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, Properties.Resources.CustomsDeclarationVMTip23);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleListSelectionChanged(ExCommandParameter e)
        {
            try
            {
                // A null selection, such as when the list is cleared, changes nothing.
                if (((ListBox)e.Parameter).SelectedItem != null)
                {
                    var itemtext = ((ListBox)e.Parameter).SelectedItem.ToString();
                    // dateFilterItem is one reused chip, so picking another status relabels it
                    // instead of adding a second chip.
                    dateFilterItem.ShowText = "单据状态：" + itemtext;
                    if (ListBoxItems.Contains(dateFilterItem) == false)
                    {
                        ListBoxItems.Add(dateFilterItem);
                    }
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearSelection();
                    f_Refresh();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenInformationDetection()
        {
            try
            {
                // An empty selection shows the same tip as deletion and opens no dialog.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Properties.Resources.CustomsDeclarationVMTip14, ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                WPF_InformationDetection win = new WPF_InformationDetection();
                win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(o => o.IsActive);
                // Snapshot of the selected values, so clearing the selection later does not empty
                // the dialog's data.
                ObservableCollection<CustomsDeclarationForExport> datas = new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList());
                // For Product queries rowsSum is passed as the count; every other mode passes the
                // number of selected declarations.
                switch (CargoOrProduct)
                {
                    case Inquire.Product:
                        ((InformationDetectionVM)win.DataContext).LoadData(datas, CargoOrProduct, rowsSum, win);
                        break;

                    default:
                        ((InformationDetectionVM)win.DataContext).LoadData(datas, CargoOrProduct, SelectedDC.Values.Count, win);
                        break;
                }
                win.ShowDialog();
                // Runs after the modal dialog closes, then re-queries in the current cargo/product
                // mode.
                ClearSelection();
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, Properties.Resources.CustomsDeclarationVMTip7);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetAndRefresh()
        {
            // Same order as the filter handlers: the selection is dropped before the list reloads.
            ClearSelection();
            f_Refresh();
        }
    }
}
