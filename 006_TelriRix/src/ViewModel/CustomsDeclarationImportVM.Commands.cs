/*
 * Supplies the import customs declaration screen's command bindings and the handlers behind them.
 * Each ICommand getter builds a new RelayCommand on every read; three of them first cache the
 * target delegate in a field, and the predicates that choose a dialog's owner window are cached
 * the same way. The SelectedDC dictionary of selected declarations feeds both the export and the
 * batch header update. A left click on a grid row opens a modal print preview, but only in product
 * mode. Errors in the export, update and preview paths are caught and logged, not shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using MiroMex;
using TelriRix.Model;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationImportVM : ScreenViewModel
    {
        #region Command 打印报关单

        public ICommand BgdPrintBtnClick
        {
            get
            {
                return new RelayCommand(ShowPrintingOptions);
            }
        }

        public ICommand BtnExport_OnClick
        {
            get
            {
                return new RelayCommand(RequestExport);
            }
        }

        public ICommand BtnOption_OnClick
        {
            get
            {
                // Only the delegate is cached here; the getter still hands out a new RelayCommand
                // on each read.
                if (optionAction == null)
                {
                    optionAction = ShowOptions;
                }
                return new RelayCommand(optionAction);
            }
        }

        private void QueryBySelectedKeys()
        {
            try
            {
                // Builds a quoted, comma-separated key list for the batch header update from every
                // entry in SelectedDC.
                var cdQuery = new CustomerDeclarationQuery();
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (var s in SelectedDC)
                {
                    // Single quotes inside a key are doubled before wrapping. For example, keys A1
                    // and O'B give ",'A1','O''B'".
                    sb.Append(",'" + s.Key.Replace("'", "''") + "'");
                }
                // Substring(1) gives 'a','b', which the outer quotes wrap once more (''a','b'';
                // UpdateImpHeadForEdlBygbdnos takes them off). With no selected keys the
                // builder is empty and Substring(1) throws, which the catch only logs, so no
                // update is sent.
                cdQuery.UpdateImpHeadForEdlBygbdnos("'" + sb.ToString().Substring(1) + "'");
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
        #endregion Command

        #region 分页

        /// <summary>
        /// 货品-页码重置
        /// </summary>
        /// <param name="e"></param>
        private void SwitchToProduct(ETRIMP_PagingControlWPF e)
        {
            // The pager goes back to page 1 before the listing switches to product mode, so the
            // old page number is not carried into the other mode.
            SetPageCurrent(e, 1);
            CargoOrProduct = Inquire.Product;
        }

        /// <summary>
        /// 货物-页码重置
        /// </summary>
        /// <param name="e"></param>
        private void SwitchToCargo(ETRIMP_PagingControlWPF e)
        {
            // Same order as SwitchToProduct: page 1 first, then cargo mode.
            SetPageCurrent(e, 1);
            CargoOrProduct = Inquire.Cargo;
        }
        #endregion

        /// <summary>
        /// 导出查询结果
        /// </summary>
        public void ExportBGD()
        {
            try
            {
                var _exportWin = new WPF_DataExport();
                if (isDataExportWindow == null)
                {
                    // The owner predicate is created once and reused on later exports.
                    isDataExportWindow = IsReadInWindowMatch;
                }
                // FirstOrDefault gives a null owner when no open window matches the predicate.
                _exportWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(isDataExportWindow);
                DataTable dTable = new DataTable();
                Dictionary<string, string> cc = CustomsDeclarationColumns;
                // The serial-number column is taken out of the dictionary the property returns, so
                // it never becomes an export column.
                if (cc.ContainsKey("流水号"))
                {
                    cc.Remove("流水号");
                }
                // Each remaining entry becomes a string column named by its key and captioned by
                // its value.
                foreach (var data in cc)
                {
                    dTable.Columns.Add(new DataColumn(data.Key, typeof(string)) { Caption = data.Value });
                }
                // The columns are already built by this point. With no selection, only an
                // information box appears and the export window is never shown.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有选中的表体数据", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                ((DataExportVM)_exportWin.DataContext).JKBgdExport(new ObservableCollection<CustomsDeclarationForImport>(SelectedDC.Values.ToList()), dTable);

                // The config-service URL is built from the ServerHost app setting, with a local
                // default when that setting is missing. The same URL is then registered under
                // three service names in the exporter's EntityXml.
                var configUrl = "http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + ":9080/sys/configService/queryConfigServiceEntity";
                var dict = new Dictionary<string, Dictionary<string, string>>
                {
                    { "businesscenter", new Dictionary<string, string> { { "url", configUrl } } },
                    { "cusqp", new Dictionary<string, string> { { "url", configUrl } } },
                    { "cuscore", new Dictionary<string, string> { { "url", configUrl } } }
                };
                ((DataExportVM)_exportWin.DataContext).EntityXml = dict;
                // The window is modal, so this call blocks until the user closes it.
                _exportWin.ShowDialog();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        public override void RefreshUI()
        {
            CargoOrProductQuery();
        }

        /// <summary>
        /// 全选 过滤
        /// </summary>
        private void ResetSelectionAndFilter()
        {
            // Select-all is cleared before the filter is reapplied, so the checkbox state doesn't
            // outlive the old result set.
            IsAllSelected = false;
            SetQtbFilterValue();
        }

        /// <summary>
        /// 筛选条件
        /// </summary>
        private void QtbFilter_BoxCheckChange()
        {
            SetQtbFilterValue();
        }

        /// <summary>
        /// 筛选条件
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool IsNotClickedItem(ListBoxItemClickWPF e)
        {
            // This is a reference comparison against the item stored in clickedListBoxItem, not a
            // comparison of content.
            return e != clickedListBoxItem;
        }

        private static string ToSafeString(object e)
        {
            // The cast throws InvalidCastException when GetShowText returns a non-string object; a
            // null result passes through as null.
            return (string)GetShowText(e);
        }

        private static bool ContainsBgdKey(Dictionary<string, string> e)
        {
            return e.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }

        private static bool HasBgdValue(Dictionary<string, string> e)
        {
            // The dictionary is indexed directly, so a missing key throws KeyNotFoundException.
            // Check ContainsBgdKey first.
            return e[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }

        private void ReloadInquire()
        {
            RunBackgroundQuery();
        }

        private void ShowWaitImage()
        {
            WaitImg = true;
        }

        private void HideWaitImage()
        {
            // HideWaitImage and ClearWaitImage have the same effect: both turn the wait indicator
            // off.
            WaitImg = false;
        }

        private void ClearWaitImage()
        {
            WaitImg = false;
        }

        private static bool IsNotNullObject(object obj)
        {
            // This returns the negation of IsItemSelected for the same object, exactly as
            // IsNotEmptyObject does.
            return !IsItemSelected(obj);
        }

        private static bool IsNotEmptyObject(object e)
        {
            return !IsItemSelected(e);
        }

        public ICommand btnQuery_Click
        {
            get
            {
                return new RelayCommand(RunSearch);
            }
        }

        public ICommand BtnMax_Click
        {
            get
            {
                return new RelayCommand<Window>(UpdateMaximizeIcon);
            }
        }

        public ICommand Button_Click_Min
        {
            get
            {
                if (minimizeWindowAction == null)
                {
                    minimizeWindowAction = MinimizeWindow;
                }
                return new RelayCommand<Window>(minimizeWindowAction);
            }
        }

        public ICommand BtnDown_Click
        {
            get
            {
                return new RelayCommand<string>(ShowDownloadInfo);
            }
        }

        public ICommand ImportAdvancedFilterCommand
        {
            get
            {
                return new RelayCommand(ApplyAdvancedFilter);
            }
        }

        public ICommand TextBlock_OnMouseLeftButtonDownCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OnListBoxItemClick);
            }
        }

        private void OnDataGridMouseDown(ExCommandParameter p)
        {
            try
            {
                // The cast assumes the bound event carries MouseButtonEventArgs; any other args
                // type throws, and the catch logs it.
                var me = (MouseButtonEventArgs)p.EventArgs;
                if (me.ChangedButton != MouseButton.Left)
                    return;

                // Walks up the visual tree from the clicked element. Hitting a CheckBox first ends
                // the handler, so ticking a row never opens the preview; reaching a DataGridRow
                // stops the walk.
                DependencyObject dp = me.OriginalSource as DependencyObject;
                while (dp != null)
                {
                    if (dp is CheckBox)
                        return;
                    if (dp is DataGridRow)
                        break;
                    dp = (DependencyObject)GetVisualParent(dp);
                }
                // A null here means the walk ran out of parents without finding a row, as on a
                // header or an empty area, so nothing opens.
                if (dp == null)
                    return;

                // The grid's SelectedItem is used rather than the clicked element, which relies on
                // the click having already selected the row.
                var declStr = (CustomsDeclarationForImport)((DataGrid)GetCommandParameter(p)).SelectedItem;
                if (declStr == null)
                    return;
                // Cargo mode doesn't open a preview.
                if (cargoOrProduct != Inquire.Product)
                    return;

                // Print data is reloaded by the row's bgd_no rather than taken from the grid row
                // itself.
                var dataSource = new CustomerDeclarationQuery().GetImportBgdDataByBgdnoPrint(declStr.bgd_no);
                var _temp_ContentPaste = new ETRIMP_CustomsDeclarationForImportReportWPF();
                ((CustomsDeclarationImportViewModel)_temp_ContentPaste.DataContext).CustomscCollection =
                    new ObservableCollection<CustomsDeclarationForImport>(dataSource);
                // RefreshDetail runs after the collection is assigned, so it works on the reloaded
                // data.
                RefreshDetail((CustomsDeclarationImportViewModel)_temp_ContentPaste.DataContext);

                var _temp_CusDeWinShow = new WPF_CustomsDeclarationShow();
                ((CustomsDeclarationShowViewModel)_temp_CusDeWinShow.DataContext).BtnPrintVisibility = Visibility.Visible;
                SetBgdName((CustomsDeclarationShowViewModel)_temp_CusDeWinShow.DataContext, Resources2.CryptoHelper.DecryptPayloadText(2962));
                // The report control is placed inside the show window's gri panel before the
                // window is displayed.
                _temp_CusDeWinShow.gri.Children.Add(_temp_ContentPaste);
                if (isCustomsShowWindow == null)
                {
                    isCustomsShowWindow = IsCustomsShowWindow;
                }
                // As with the export window, the owner stays null if no open window satisfies the
                // predicate.
                _temp_CusDeWinShow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(isCustomsShowWindow);
                _temp_CusDeWinShow.ShowDialog();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        private static bool IsCustomsShowWindow(object e)
        {
            return IsWindowActive(e);
        }

        private static void ShowDownloadLog()
        {
            DownloadLog wn = new DownloadLog();
            if (isDownloadLogWindow == null)
            {
                isDownloadLogWindow = IsDownloadLogWindow;
            }
            // The predicate is stored in a field and reused; the log window is then shown modally.
            wn.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(isDownloadLogWindow);
            wn.ShowDialog();
        }

        private static bool IsDownloadLogWindow(object e)
        {
            return IsWindowActive(e);
        }

        private void ReloadCargoQuery()
        {
            CargoOrProductQuery();
        }

        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                if (commandAction == null)
                {
                    commandAction = HandleColumnSorting;
                }
                return new RelayCommand<ExCommandParameter>(commandAction);
            }
        }

        public ICommand Import_EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(ResetFilters);
            }
        }

        /// <summary>
        /// 报关单选中状态的变化
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ToggleItemSelection);
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(OnSelectAllChanged);
            }
        }

        public ICommand BtnJKDeleteCommand
        {
            get
            {
                return new RelayCommand(ConfirmSelectedDeclarations);
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public ICommand btnBgdQuery_Click
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ProcessQueryCommand);
            }
        }

        public ICommand BtnRefreshCommand
        {
            get { return new RelayCommand(ResetAndRefresh); }
        }

        /// <summary>
        /// 获取报关单
        /// </summary>
        public ICommand BtnReadInCommand
        {
            get
            {
                return new RelayCommand(OpenReadInDialog);
            }
        }

        private void OpenSystemApp()
        {
            string productName = "DDITOfCustomsDeclaration.exe";
            // The code page and area code travel as one argument string joined by a space, not as
            // two arguments.
            OpenApplication(productName, new object[] { ETRIMP_Common.GlobalSystemParam.SysInfoCpcode + " " +
                                        ETRIMP_Common.GlobalSystemParam.TheAreaCode });
        }

        private void OpenAreaApp()
        {
            string productName = Resources2.CryptoHelper.DecryptPayloadText(3042);
            // The area code is appended directly to the decrypted prefix with no separator added
            // here.
            OpenApplication(productName, new object[] { Resources2.CryptoHelper.DecryptPayloadText(3082) +
                                        ETRIMP_Common.GlobalSystemParam.TheAreaCode });
        }
    }
}
