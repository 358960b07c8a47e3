/*
 * Part of the customs declaration list screen's view model. It exposes button and menu commands,
 * each read creating a new RelayCommand around a private handler. It resets paging and the sorting
 * text, and deletes selected declarations by building condition strings from the keys in
 * SelectedDC and passing them to customerDeclarationQuery.DeleteHwcksbData. It toggles the WaitImg
 * loading flag and opens dialogs owned by the active window, passing selected bgd numbers to the
 * print options dialog. Shared state includes SelectedDC, DeclarationSorting, isLoaded, WaitImg,
 * IconPath and currentListBoxItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.Interactivity;
using MiroMex;
using TelriRix.Model;
using System.Windows.Media.Imaging;
using DDIT.OnlineDeclare;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using ElraDor.Model;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 清单查询ViewModel，处理UI逻辑
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        #region 筛选栏

        /// <summary>
        /// 首次加载数据时刷新画面
        /// </summary>
        /// <param name="e"></param>
        private void InitializeScreen(ScreenViewModel e)
        {
            // The null check comes first, so GetIsFirstLoadData never sees a null screen, and the
            // UI is refreshed only when that helper reports a first load.
            if (e != null && GetIsFirstLoadData(e))
            {
                RefreshScreenUI(e);
            }

        }
        #endregion

        #region 按钮区

        #region 按钮/菜单命令定义
        /// <summary>
        /// 单击“[删除清单信息]”按钮命令定义
        /// </summary>
        /// <value>The BTN删除command.</value>
        public ICommand BtnDeleteCommand
        {
            get
            {
                // Each read of the property builds a fresh RelayCommand wrapping
                // SetSelectionDataDC; the other command properties follow the same pattern.
                return new RelayCommand(SetSelectionDataDC);
            }
        }

        /// <summary>
        /// 单击“清单生成”选项按钮命令定义
        /// </summary>
        /// <value>The btn清单生成 click.</value>
        public ICommand btnBgdQuery_Click
        {
            get
            {
                // The generic RelayCommand passes the bound ExCommandParameter straight to
                // SearchByBgdNo.
                return new RelayCommand<ExCommandParameter>(SearchByBgdNo);
            }
        }

        /// <summary>
        /// 导入数据模板下载命令
        /// </summary>
        public ICommand DownloadTemplateCommand
        {
            get
            {
                return new RelayCommand(OpenDownloadTemplate);
            }
        }

        /// <summary>
        /// 列表选中项改变命令
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDownCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(HandleListSelectionChanged);
            }
        }

        /// <summary>
        /// 信息检测命令
        /// </summary>
        public ICommand InfoDetectCommand
        {
            get
            {
                return new RelayCommand(OpenInformationDetection);
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(ResetAndRefresh);
            }
        }

        #endregion

        #endregion

        #region 复选框区
        /// <summary>
        /// 翻页回到第一页
        /// </summary>
        /// <param name="e">ETRIMP_PagingControlWPF</param>
        private void OnPageChanged(ETRIMP_PagingControlWPF e)
        {
            // Any page change sends the pager back to page 1 rather than keeping the requested
            // page.
            SetPagingPageCurrent(e, 1);
        }

        /// <summary>
        /// 回到第一页并设置检索条件的初始值
        /// </summary>
        /// <param name="e">ETRIMP_PagingControlWPF</param>
        private void InitializeSortingState(ETRIMP_PagingControlWPF e)
        {
            SetPagingPageCurrent(e, 1);
            // Systems other than H2010 always get the localized default sorting text and never
            // read the option file.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.H2010)
            {
                DeclarationSorting = (string)GetLocalizedText(25594);
                return;
            }
            // The option is read from the XML option store using a localized node name.
            string optionValue = (string)GetXmlNodeValue(new OptionXmlCommon(), GetLocalizedText(25494));
            if (!string.IsNullOrEmpty(optionValue))
            {
                // If the value is empty, isLoaded keeps whatever it held before; if it cannot be
                // parsed, TryParse sets it to false.
                bool.TryParse(optionValue, out isLoaded);
            }
            // Either the stored flag or at least one list item matching MatchesContainingText
            // selects the default sorting text; otherwise the sorting text is cleared.
            if (isLoaded || ListBoxItems.Where(item => MatchesContainingText(item)).Count() > 0)
            {
                DeclarationSorting = (string)GetLocalizedText(25594);
            }
            else
            {
                //清空变量内容
                DeclarationSorting = "";
            }
        }

        #endregion

        #region 删除
        /// <summary>
        /// 删除保存数据
        /// </summary>
        private void CollectAndDeleteDeclarations()
        {
            List<string> bollist = new List<string>();
            // The product branch folds all selected keys into one combined condition. The other
            // branch adds separate entries for each key.
            if (CargoOrProduct == TelriRix.Model.Inquire.Product)
            {
                StringBuilder sb = new StringBuilder();
                //条件
                foreach (var item in SelectedDC)
                {
                    // Every selected key is formatted with a localized format string and appended
                    // to the same builder.
                    sb.Append(string.Format((string)GetLocalizedText(12498), item.Key));
                }
                // With nothing selected, the product branch returns before any delete call.
                if (sb.Length <= 0)
                    return;
                // sb.Remove drops the final character in place. The builder stays trimmed, so the
                // entry added on the next line also uses the trimmed text.
                bollist.Add(string.Concat(GetLocalizedText(37662), sb.Remove(sb.Length - 1, 1).ToString(), GetLocalizedText(12492)));
                bollist.Add(string.Concat(GetLocalizedText(37746), sb.ToString(), GetLocalizedText(12492)));
                customerDeclarationQuery.DeleteHwcksbData(bollist);
            }
            else
            {
                //条件
                foreach (var item in SelectedDC)
                {
                    // Two entries are added per key, in this order. For example, three selected
                    // keys give six entries.
                    bollist.Add(string.Concat(GetLocalizedText(37834), item.Key, GetLocalizedText(19204)));
                    bollist.Add(string.Concat(GetLocalizedText(37920), item.Key, GetLocalizedText(19204)));
                }

                // Unlike the product branch, an empty selection here still calls DeleteHwcksbData,
                // with an empty list.
                customerDeclarationQuery.DeleteHwcksbData(bollist);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 页面载入后刷新画面
        /// </summary>
        /// <param name="obj"></param>
        protected override void LoadedEvent(object obj)
        {
            // The screen refreshes itself once the page has loaded.
            RefreshScreenUI(this);
        }
        /// <summary>
        /// 当原料或者产品改变查询类型时重新加载筛选条件和滚动条数据(单击查询按钮时触发)
        /// </summary>
        public override void RefreshUI()
        {
            // A new query runs according to whether raw materials or products are selected.
            CargoOrProductQuery();//根据原料或者产品进行查询
        }

        /// <summary>
        /// Header上CheckBox点击事件
        /// </summary>
        private void ResetSelectionAndFilter()
        {
            // Select-all is cleared before the filter is applied again, so the header checkbox
            // does not stay checked over a changed list.
            IsAllSelected = false;

            SetQtbFilterValue();
        }

        /// <summary>
        /// InputSorting绑定的Text，检索条件输入
        /// </summary>
        private void ApplyQtbFilter()
        {
            SetQtbFilterValue();
        }
        #endregion

        #region 条件判断

        /// <summary>
        /// The small helpers below each forward to one helper, some with a fixed localized or
        /// decrypted argument, and take object parameters.
        /// </summary>
        private static bool MatchesLookupValue(object e)
        {
            return ContainsText(GetClickedItemText(e), GetLocalizedText(958));
        }

        private bool IsNotCurrentItem(ListBoxItemClickWPF e)
        {
            // This is a reference comparison against the stored current list item, not a value
            // comparison.
            return e != currentListBoxItem;
        }

        private static string AsStringValue(object e)
        {
            return GetClickedItemText(e);
        }

        private static decimal AsDecimalValue(object e)
        {
            return GetUsdAmt(e);
        }

        private static bool ContainsOptionKey(Dictionary<string, string> e)
        {
            return e.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }

        private static bool OptionKeyEquals(Dictionary<string, string> e)
        {
            // The indexer throws KeyNotFoundException when the key is absent, so ContainsOptionKey
            // must be true before this is called.
            return e[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }

        private static bool ContainsOptionKeyAlt(Dictionary<string, string> e)
        {
            // Performs the same key lookup as ContainsOptionKey.
            return e.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }

        private static bool OptionKeyEqualsAlt(Dictionary<string, string> e)
        {
            return e[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }

        private static bool IsValidTarget(object e)
        {
            return IsWindowActive(e);
        }

        private static string AsText(object e)
        {
            return (string)GetBgdNo(e);
        }

        private static bool MatchesYfAndCjType(object e)
        {
            // Both conditions must hold. The second call passes the localized text first and the
            // item's CjType second, the reverse of the order used in MatchesLookupValue.
            return AreStringsEqual(GetYfType(e), GetLocalizedText(4828)) && ContainsText(GetLocalizedText(25802), GetCjType(e));
        }

        private static bool IsNotEmptyValue(object e)
        {
            return !IsEmptyEntry(e);
        }

        private static bool IsNotEmptyItem(object e)
        {
            return !IsEmptyEntry(e);
        }

        private static bool IsValidSource(object e)
        {
            return IsWindowActive(e);
        }

        private static bool IsValidReportTarget(object e)
        {
            return IsWindowActive(e);
        }

        private static bool IsDownloadLogWindow(object e)
        {
            return IsWindowActive(e);
        }

        private static bool IsPrintingOptionsWindow(object e)
        {
            return IsWindowActive(e);
        }

        private static bool IsValidFallbackTarget(object e)
        {
            return IsWindowActive(e);
        }
        #endregion

        #region 进度条

        /// <summary>
        /// 重新查询当前页数据
        /// </summary>
        private void ReloadDeclarations()
        {
            // Reloading re-runs the background query for the current page.
            QueryDeclarationPageInBackground();
        }

        /// <summary>
        /// 显示加载进度条
        /// </summary>
        private void ShowWaitImage()
        {
            // WaitImg true shows the loading indicator; the two methods below both set it back to
            // false.
            WaitImg = true;
        }

        /// <summary>
        /// 隐藏加载进度条
        /// </summary>
        private void HideWaitImage2()
        {
            WaitImg = false;
        }

        /// <summary>
        /// 隐藏加载进度条
        /// </summary>
        private void ClearWaitImage()
        {
            WaitImg = false;
        }
        #endregion

        #region 报表
        /// <summary>
        /// 设置报表的二维码参数
        /// </summary>
        private static void PrintReportParameters(object e)
        {
            // The item's bgd number is turned into a report parameter, encoded as Base64, and
            // stored back on the same object as its export barcode.
            SetExportBarCode(e, ConvertToBase64(CreateReportParameter(new ReportParameterEwmHelper(), GetBgdNo(e))));
        }
        #endregion

        #region 数据上传

        /// <summary>
        /// 代理证明下载
        /// </summary>
        public ICommand ExportAgentDownLoadCommand
        {
            get
            {
                // The commands in this region each open a separate window through their handler.
                return new RelayCommand(OpenAgentProveDownload);
            }
        }

        /// <summary>
        /// 代理证明确认命令
        /// </summary>
        public ICommand ExportAgentConformCommand
        {
            get
            {
                return new RelayCommand(OpenAgentProveConfirm);
            }
        }

        /// <summary>
        /// 发票数据下载
        /// </summary>
        public ICommand AICustomsDLCommand
        {
            get
            {
                return new RelayCommand(OpenInvoiceDownload);
            }
        }

        /// <summary>
        /// Xtai数据上传
        /// </summary>
        public ICommand XtaiUploadingCommand
        {
            get
            {
                return new RelayCommand(OpenXtaiUpload);
            }
        }

        /// <summary>
        /// 清单数据导入
        /// </summary>
        public ICommand BgdImportDataCommand
        {
            get
            {
                return new RelayCommand(OpenDataImport);
            }
        }

        /// <summary>
        /// 打开下载日志界面
        /// </summary>
        private static void OpenDownloadLogWindow()
        {

            DownloadLog dlDialog = new DownloadLog();
            // FirstOrDefault yields null when no window is active, in which case the dialog opens
            // without an owner. ShowDialog blocks until the dialog closes.
            dlDialog.Owner = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault((wt) => wt.IsActive);
            dlDialog.ShowDialog();
        }
        #endregion

        /// <summary>
        /// 根据原料或者产品进行查询
        /// </summary>
        private void RefreshCargoOrProduct()
        {
            CargoOrProductQuery();//根据原料或者产品进行查询
        }

        /// <summary>
        /// 打开外部程序
        /// </summary>
        private void OpenSpreadsheetApplication()
        {
            string fileName = (string)GetLocalizedText(2976);
            // The three launchers differ only in the localized file name they pass to
            // OpenApplication.
            OpenApplication(fileName);
        }

        /// <summary>
        /// 打开外部程序
        /// </summary>
        private void OpenBrowserApplication()
        {
            string fileName = (string)GetLocalizedText(3042);
            OpenApplication(fileName);
        }

        /// <summary>
        /// 打开操作手册
        /// </summary>
        private void OpenManualApplication()
        {
            string fileName = (string)GetLocalizedText(25824);
            OpenApplication(fileName);
        }

        /// <summary>
        /// 打开打印设置窗口
        /// </summary>
        private void ShowPrintingOptions()
        {
            // Exceptions from building or showing the dialog are logged with a localized message
            // and are not rethrown.
            try
            {
                WPF_PrintingOptions w = new WPF_PrintingOptions();
                w.Owner = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault((wt) => wt.IsActive);

                // Bgd numbers are handed over only when something is selected. Otherwise the
                // dialog opens without them.
                if (SelectedDC.Count > 0)
                {
                    string str = "";
                    foreach (var item in SelectedDC)
                    {
                        // Each selected value adds its bgd number plus a comma. Trim(',') then
                        // strips commas at both ends, so "A,B," becomes "A,B".
                        str += GetBgdNo(item.Value) + ",";
                    }
                    if (!string.IsNullOrEmpty(str))
                    {
                        str = str.Trim(',');
                    }
                    // The dialog's DataContext is cast to PrintingOptionsVM. A failed cast falls
                    // into the catch block and is logged.
                    SetPrintingBgdNo((PrintingOptionsVM)w.DataContext, str);
                }
                w.ShowDialog();
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, GetLocalizedText(3096));
            }

        }

        /// <summary>
        /// 最大化/还原方法
        /// </summary>
        /// <param name="window"></param>
        private void ApplyWindowState(Window window)
        {
            // Only Normal goes to Maximized; any other state, including Minimized, goes to Normal.
            // IconPath is set to normal.png while maximized and to max.png otherwise.
            if (window.WindowState == System.Windows.WindowState.Normal)
            {
                window.WindowState = WindowState.Maximized;
                this.IconPath = new BitmapImage(new Uri("../Images/normal.png", UriKind.Relative)).ToString();
            }
            else
            {
                window.WindowState = WindowState.Normal;
                this.IconPath = new BitmapImage(new Uri("../Images/max.png", UriKind.Relative)).ToString();
            }
        }

        /// <summary>
        /// 最小化方法
        /// </summary>
        /// <param name="window"></param>
        private static void MinimizeWindow(object window)
        {
            // Minimizing goes through the SetWindowState helper instead of setting the property
            // directly.
            SetWindowState(window, WindowState.Minimized);
        }
    }
}
