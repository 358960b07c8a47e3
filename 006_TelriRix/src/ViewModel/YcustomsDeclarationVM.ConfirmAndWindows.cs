/*
 * View-model code for the customs declaration screen that toggles buttons and grids when the tab
 * changes, keeps a list of filter items, and opens modal dialogs. Confirming selected declarations
 * starts a background task, which sends UI property changes and window checks through the
 * dispatcher, then reloads the declarations. The filter and refresh actions share SelectedDC,
 * ListBoxItems and the visibility properties. Several of them call ResetSelection before f_Refresh
 * so that a refreshed list starts with no selection.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MiroMex;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// YcustomsDeclarationVM
    /// </summary>
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// 切换选项卡时，控制各按钮和表格是否显示
        /// </summary>
        /// <param name="e"></param>
        private void UpdateButtonVisibility(ExCommandParameter e)
        {
            // The cast requires the command to be bound to a SelectionChanged event; any other
            // argument type throws here, and this method has no try/catch.
            var args = (SelectionChangedEventArgs)e.EventArgs;
            // SelectionChanged also bubbles up from selectors nested inside the tab content, such
            // as list boxes. The exact type comparison lets only a real TabControl switch through,
            // so a TabControl subclass is ignored too.
            if (args.OriginalSource.GetType() != typeof(TabControl))
            {
                return;
            }

            // These defaults are set first; the tab checks below may override them.
            InvoiceVisibility = Visibility.Visible;
            DetailVisibily = Visibility.Collapsed;
            if (SelectTag.ToString() == "BD_KZ")
            {
                BgdEditVisibily = Visibility.Visible;
                // On the BD_KZ tab the AI download button also depends on IsSelnoLixEnabled.
                AICustomsDLVisibility = IsSelnoLixEnabled() ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                AICustomsDLVisibility = Visibility.Collapsed;
                BgdEditVisibily = Visibility.Collapsed;
            }

            // The download button is hidden only on the InvoiceInfo tab, unless the AICustomsDL
            // branch below collapses it as well.
            BgdDownVisibily = SelectTag.ToString() == "InvoiceInfo" ? Visibility.Collapsed : Visibility.Visible;

            // On AICustomsDL with the SW declaration system, the invoice grid is swapped for the
            // detail grid and the export button is shown. With any other system type, only the
            // export button is collapsed and the earlier defaults stay.
            if (SelectTag.ToString() == "AICustomsDL" && ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SW)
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
        }

        /// <summary>
        /// 确认选中的报关单后在后台处理
        /// </summary>
        private void ConfirmSelectedDeclarations()
        {
            try
            {
                if (SelectedDC != null && SelectedDC.Count() != 0)
                {
                    string str = "请确定是否对选中的" + SelectedDC.Count().ToString() + "条报关单进行爱企查编辑";
                    bool? messageBoxResult = ETRIMP_MessageBoxWPF.Show(null, str, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OKCancel);
                    // The result is a nullable bool, so only an explicit true goes on; cancel or a
                    // null result does nothing.
                    if (messageBoxResult == true)
                    {
                        // The task is not awaited, so this catch only covers the prompt, and the
                        // background work continues after the method returns.
                        Task.Factory.StartNew(LoadInBackground);
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择需要整理的报关单", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "报关单处理错误");
            }
        }

        private void LoadInBackground()
        {
            // Bound properties are set through the dispatcher because this method runs on a
            // thread-pool thread.
            Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = true; }));
            Thread.Sleep(80);
            // The deletion and ResetSelection run on the background thread itself, not through the
            // dispatcher.
            DeleteSelectedDeclarations();
            ResetSelection();
            // Dispatcher.Invoke is synchronous, so sWhere is rebuilt before LoadDeclarations below
            // reads the query state.
            Application.Current.Dispatcher.Invoke(new Action(() => { sWhere = InputCollection(); }));
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Matching documents are refreshed only when at least one window titled "报关单" is
                // open and the new-edition check passes.
                var count = Application.Current.Windows.Cast<Window>().Count(m => m.Title == "报关单");
                if (count > 0 && IsMatchingDocumentsNewEdition(new OptionXmlCommon()))
                {
                    RefreshMatchingDocuments(new PlatformProcessing(), true);
                }
            }));
            LoadDeclarations();
        }

        /// <summary>
        /// 按输入的单号筛选
        /// </summary>
        /// <param name="e"></param>
        private void UpdateQueryFilter(ExCommandParameter e)
        {
            try
            {
                // An empty input returns at once and leaves the filter list unchanged.
                if (string.IsNullOrEmpty(QueryBgdNo))
                {
                    return;
                }

                //判断是否在已有条件上追加单号
                if (IsRemind && ListBoxItems.Contains(bgdNoFilterItem))
                {
                    // Example: a query for A sets lastQueryBgdNo to "A" and the text to "舱单号:A". A
                    // second query for B, with IsRemind set, makes it "A【舱单号:B】", and the text
                    // becomes "舱单号:A..." (the ellipsis is added only once).
                    lastQueryBgdNo += $"【舱单号:{QueryBgdNo}】";
                    if (!GetListBoxItemShowText(bgdNoFilterItem).Contains("..."))
                    {
                        SetShowText(bgdNoFilterItem, GetListBoxItemShowText(bgdNoFilterItem) + "...");
                    }
                }
                else
                {
                    lastQueryBgdNo = QueryBgdNo;
                    SetShowText(bgdNoFilterItem, "舱单号:" + QueryBgdNo);
                }

                // The single shared filter item is added at most once, so repeated queries update
                // its text instead of duplicating it.
                if (!ListBoxItems.Contains(bgdNoFilterItem))
                {
                    ListBoxItems.Add(bgdNoFilterItem);
                }
                DeclarationSorting = "进仓号-舱单号";
                // After the add above the list always has an item, so this evaluates to Visible.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ResetSelection();
                f_Refresh();
                // The input box is cleared only after a successful refresh; an exception skips
                // this line.
                QueryBgdNo = "";
            }
            catch (Exception ex)
            {
                // Errors here go only to the console, not through LogException.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 打开下载模板窗口
        /// </summary>
        private static void OpenDownloadTemplate()
        {
            try
            {
                WPF_DownloadTemplate wPF_DownloadTemplate = new WPF_DownloadTemplate();
                // The owner is null when no window is active.
                wPF_DownloadTemplate.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(m => m.IsActive);
                // The view model is prepared before ShowDialog, which blocks until the window
                // closes.
                RunDownloadTemplate((DownloadTemplateVM)wPF_DownloadTemplate.DataContext);
                wPF_DownloadTemplate.ShowDialog();
            }
            catch (Exception ex)
            {
                LogException(ex, "下单报关单地址查询错误");
            }
        }

        /// <summary>
        /// 点击列表项，添加筛选条件
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterItemClick(ExCommandParameter e)
        {
            try
            {
                // The command parameter must be the ListBox itself.
                var listBox = (ListBox)e.Parameter;
                if (listBox.SelectedItem != null)
                {
                    var str = listBox.SelectedItem.ToString();
                    // Only one content filter exists; a new click replaces its text instead of
                    // adding another condition.
                    SetShowText(filterItem, "报关单内容:" + str);
                    if (!ListBoxItems.Contains(filterItem))
                    {
                        ListBoxItems.Add(filterItem);
                    }
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ResetSelection();
                    f_Refresh();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 打开信息检测窗口
        /// </summary>
        private void OpenInformationDetection()
        {
            try
            {
                // A null or empty selection gives the same prompt.
                if (SelectedDC != null)
                {
                    if (SelectedDC.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择需要整理的报关单", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    else
                    {
                        var inform = new WPF_InformationDetection();
                        inform.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(m => m.IsActive);
                        // The count passed differs: Product mode sends rowsSum, while the other
                        // mode sends the number of selected declarations.
                        if (CargoOrProduct == Inquire.Product)
                        {
                            ((InformationDetectionVM)inform.DataContext).LoadData(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct, rowsSum, inform);
                        }
                        else
                        {
                            ((InformationDetectionVM)inform.DataContext).LoadData(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct, SelectedDC.Values.Count, inform);
                        }
                        // The dialog is modal, so the selection reset and the re-query happen only
                        // after it closes.
                        inform.ShowDialog();
                        ResetSelection();
                        CargoOrProductQuery();
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择需要整理的报关单", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "信息检测错误");
            }
        }

        #region 清空条件模块
        /// <summary>
        /// 将单证明细条件清空
        /// </summary>
        private void RefreshDeclarations()
        {
            // Only the selection is cleared and the list refreshed; the filter items in
            // ListBoxItems stay as they are.
            ResetSelection();
            f_Refresh();
        }
        #endregion

        /// <summary>
        /// 打开AI下单窗口，未取消时刷新
        /// </summary>
        private void OpenAiDownloadDialog()
        {
            XTAiDeclarationDownload wpf = new XTAiDeclarationDownload();
            wpf.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(m => m.IsActive);
            wpf.ShowDialog();

            // The cancel flag is read from the dialog's view model after it closes; a cancelled
            // dialog skips the refresh.
            if (((AICustomsAndInvoiceDownloadVM)wpf.DataContext).IsClickCancel)
            {
                return;
            }
            f_Refresh();
        }
    }
}
