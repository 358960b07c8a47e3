/*
 * Helpers for the customs-declaration export view model. They delete the selected declarations,
 * supply small predicates and accessors for list filtering, toggle the wait indicator, and open
 * dialogs for print preview, the download log, print options and external tools. Deletion builds
 * condition strings from the keys of SelectedDC and passes them to
 * customerDeclarationQuery.DeleteHwcksbData, with a different shape depending on CargoOrProduct.
 * The dialog openers store a static window predicate in a field on first use and pick the first
 * application window it accepts as the dialog's owner.
 */
using ElraDor.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows.Controls;
using ElraDor.WPFControl;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using MiroMex;
using System.Windows.Media.Imaging;
using Microsoft.Reporting.WinForms;
using ETRIMP_Common;
using System.Data.SqlClient;
using EvmeBex;
using WelveLio;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;
using DDIT.OnlineDeclare;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using HtmlAgilityPack;


namespace TelriRix.ViewModel
{
    /// <summary>
    /// 单一窗口--报关数据导出VM
    /// </summary>
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        #region 公共函数

        /// <summary>
        /// 删除根据报文编辑的单号数据为LST报检申报
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteSelectedDeclarations()
        {
            // Holds the condition strings for the delete call. In Product mode it gets at most one
            // entry; in the other mode it gets one entry per selected key.
            var noList = new List<string>();

            // Product mode merges every key into a single condition so that one delete call covers
            // them all. Otherwise each key becomes its own condition.
            if (CargoOrProduct == TelriRix.Model.Inquire.Product)
            {
                var noList2 = new StringBuilder();
                //根据报关单编号获取LST报检申报数据
                foreach (var item in SelectedDC)
                {
                    // Each key is prefixed with a resource text and appended. With an empty
                    // SelectedDC the builder stays empty, and the length check below skips the
                    // delete.
                    AppendToStringBuilder(noList2, CombineStrings(GetResourceString(12498), item.Key));
                }
                //判断是否存在对应单据
                if (noList2.Length > 0)
                {
                    //拼查询条件
                    noList.Add(ConcatThreeStrings(GetResourceString(25620), noList2.ToString(), GetResourceString(12492)));
                    // Reached only when at least one key was appended, so this branch never sends
                    // an empty list.
                    customerDeclarationQuery.DeleteHwcksbData(noList);
                }
            }
            else
            {
                //根据报关单编号获取LST报检申报数据
                foreach (var item in SelectedDC)
                {
                    // Wraps each key between two resource texts, giving one condition per key.
                    // With three selected keys, noList holds three entries.
                    noList.Add(ConcatThreeStrings(GetResourceString(25710), item.Key, GetResourceString(19204)));
                }

                // In this branch the call runs even when SelectedDC is empty, in which case it
                // passes an empty list.
                customerDeclarationQuery.DeleteHwcksbData(noList);
            }
        }

        /// <summary>
        /// 刷新界面，启用默认查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RefreshUI()
        {
            // Runs the same query as RefreshCargoList, so a UI refresh reloads whichever of cargo
            // or product mode is current.
            CargoOrProductQuery();

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearSelection()
        {
            // Clears the select-all flag first, then SetQtbFilterValue re-binds the query
            // parameters.
            this.IsAllSelected = false;
            //设置绑定查询参数
            SetQtbFilterValue();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsTaggedItem(object obj)
        {
            // A substring test, not an equality test: the item matches whenever its display text
            // contains the resource text anywhere.
            return StringContains(GetListBoxItemShowText(obj), GetResourceString(958));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDifferentItem(ElraDor.WPFControl.ListBoxItemClickWPF aVal)
        {
            // Compares references, so only the exact bgdNoFilterItem instance counts as not
            // different.
            return aVal != bgdNoFilterItem;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string AsText(object e)
        {
            return GetListBoxItemShowText(e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal AsDecimal(object obj)
        {
            return GetUsdAmt(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasRecordKey(System.Collections.Generic.Dictionary<string, string> c)
        {
            // Call this before IsRecordFlagSet, because that method uses the indexer, which throws
            // KeyNotFoundException when the key is absent.
            return c.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsRecordFlagSet(System.Collections.Generic.Dictionary<string, string> c)
        {
            // Equals is called on the stored value, so a null value under the key throws
            // NullReferenceException instead of returning false.
            return c[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasRecordKeyEntry(System.Collections.Generic.Dictionary<string, string> c)
        {
            // Makes the same key-presence test as HasRecordKey and guards IsRecordFlagEntry in the
            // same way.
            return c.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsRecordFlagEntry(System.Collections.Generic.Dictionary<string, string> c)
        {
            return c[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsCustomsWindow2(object obj)
        {
            return IsWindowActive(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string AsDisplayString(object e)
        {
            // A direct cast, so a non-string number value throws InvalidCastException.
            return (string)GetBgdNo(e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsMatchingRowType(object e)
        {
            // Both parts must hold. YfType must equal one resource text, and CjType must occur
            // inside a second resource text; the containment runs opposite to IsTaggedItem.
            return AreStringsEqual(GetYfType(e), GetResourceString(4828)) && StringContains(GetResourceString(25802), GetCjType(e));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReloadCustomsList()
        {
            LoadDeclarations();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWaitImage()
        {
            // Setting WaitImg to true shows the bound wait indicator; HideWaitImage and
            // ResetWaitImage both set it back to false.
            WaitImg = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HideWaitImage()
        {
            WaitImg = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetWaitImage()
        {
            WaitImg = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsNotNullValue(object obj)
        {
            // Returns true for items whose selected flag is false, so a filter using it keeps the
            // unselected items.
            return !GetSelected(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsNotNullItem(object obj)
        {
            return !GetSelected(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDataGridDoubleClick(object obj)
        {
            try
            {
                //参数查询数据
                MouseButtonEventArgs mouseButtonEventArgs = (MouseButtonEventArgs)GetCommandEventArgs(obj);
                // Only the left button goes on. The cast above needs MouseButtonEventArgs, and any
                // other argument type throws into the catch below.
                if ((MouseButton)GetChangedButton(mouseButtonEventArgs) != MouseButton.Left)
                {
                    return;
                }

                //获取点击的DataGridCell
                var originalSource = GetOriginalSource(mouseButtonEventArgs) as DependencyObject;
                // Climbs from the clicked element through its visual parents until it finds a
                // CheckBox or a DataGridRow, or reaches the root, where the parent is null.
                while (originalSource != null)
                {
                    //点击勾选框
                    if (originalSource is CheckBox)
                    {
                        // A click inside a row's checkbox only toggles the check, so no preview
                        // opens.
                        return;
                    }
                    if (originalSource is DataGridRow)
                    {
                        // The row found above is not read. The grid's SelectedItem is taken from
                        // the command sender, which must be a DataGrid.
                        var selectedItem = (Entities.CustomsDeclaration.CustomsDeclarationForExport)GetSelectedItem((DataGrid)GetCommandSender(obj));
                        if (selectedItem != null)
                        {
                            //获取报关单打印数据
                            var pagedata = new MiroMex.CustomerDeclarationQuery().GetBgdDataByBgdnoPrint((string)GetBgdNo(selectedItem), GetResourceString(24834));
                            // A List is needed so that ForEach can apply the barcode delegate to
                            // each fetched record.
                            List<CustomsDeclarationForExport> gridList = pagedata.ToList();
                            // The delegate is created once and kept in a static field for later
                            // double-clicks.
                            if (declarationAction == null)
                            {
                                declarationAction = PrintDeclaration;
                            }
                            // Stamps a barcode on every record in gridList before the report is
                            // bound.
                            gridList.ForEach(declarationAction);

                            var wpf = new ElraDor.WPFControl.ETRIMP_CustomsDeclarationForExportReportWPF();
                            ((ElraDor.ViewModel.CustomsDeclarationViewModel)GetDataContext(wpf)).CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>(pagedata);
                            CallConvertAndSetDetail((ElraDor.ViewModel.CustomsDeclarationViewModel)GetDataContext(wpf));

                            //打开打印预览界面
                            WPF_CustomsDeclarationShow m = new WPF_CustomsDeclarationShow();
                            SetBtnPrintVisibility((CustomsDeclarationShowViewModel)GetDataContext(m), Visibility.Visible);
                            SetBgdName((CustomsDeclarationShowViewModel)GetDataContext(m), GetResourceString(22252));
                            // The report control is placed inside the preview window's grid panel,
                            // so the preview shows the rendered report.
                            AddPanelChild(GetPanelChildren(m.gri), wpf);
                            if (showWindowFilter == null)
                            {
                                showWindowFilter = IsShowWindow;
                            }
                            // The owner is the first application window accepted by IsShowWindow.
                            // If none is, FirstOrDefault yields null and the dialog has no owner.
                            SetWindowOwner(m, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(showWindowFilter));
                            // ShowDialog blocks until the preview closes.
                            m.ShowDialog();
                        }
                        // Returns at the first row found, whether or not the grid had a selected
                        // item.
                        return;
                    }
                    originalSource = (DependencyObject)GetVisualParent(originalSource);
                }

            }
            catch (Exception ex) { WriteToConsole(ex); }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PrintDeclaration(object item)
        {
            // The barcode value is the Base64 text of the report parameter built from the
            // declaration number.
            SetBarCode(item, ToBase64String(CreateReportParameter(new ETRIMP_BusinessLogic.ReportParameterEwmHelper(), GetBgdNo(item))));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsShowWindow(object obj)
        {
            return IsWindowActive(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OpenDownloadLog()
        {
            DownloadLog downloadLog;
            downloadLog = new DownloadLog();
            if (downloadWindowFilter == null)
            {
                downloadWindowFilter = IsDownloadWindow2;
            }
            // Uses the same owner selection as the print preview, with its own cached predicate.
            SetWindowOwner(downloadLog, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(downloadWindowFilter));
            downloadLog.ShowDialog();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsDownloadWindow2(object obj)
        {
            return IsWindowActive(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshCargoList()
        {
            //根据当前类型设置查询
            CargoOrProductQuery();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenFirstTool()
        {
            string strExe = GetResourceString(2976);
            // Each tool opener passes a path held in a resource string to OpenApplication; they
            // differ only in the resource id.
            OpenApplication(strExe);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenSecondTool()
        {
            string strExe = GetResourceString(3042);
            OpenApplication(strExe);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenThirdTool()
        {
            string strExe = GetResourceString(25824);
            OpenApplication(strExe);
        }

        //打印选项
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowPrintOptions()
        {
            try
            {
                WPF_PrintingOptions wPF_PrintingOptions = new WPF_PrintingOptions();
                if (printOptionsWindowFilter == null)
                {
                    printOptionsWindowFilter = IsPrintOptionsWindow;
                }
                SetWindowOwner(wPF_PrintingOptions, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(printOptionsWindowFilter));
                // The declaration numbers are filled in only when something is selected. Otherwise
                // the dialog opens with its own default.
                if (GetExportDictionaryCount(SelectedDC) > 0)
                {
                    string sValue = "";
                    foreach (var item in SelectedDC)
                    {
                        // Adds each number followed by a resource separator. If that separator is
                        // ",", numbers A and B give "A,B,", and the trim below turns it into
                        // "A,B".
                        sValue = ConcatThreeStrings(sValue, GetBgdNo(item.Value), GetResourceString(1048));
                    }
                    if (!IsNullOrEmptyString(sValue))
                    {
                        // Strips every trailing ',' character, not just one.
                        sValue = TrimEndChars(sValue, new char[] { ',' });
                    }
                    SetPrintBgdNo((PrintingOptionsVM)GetDataContext(wPF_PrintingOptions), sValue);
                }
                wPF_PrintingOptions.ShowDialog();
                // Runs after the modal dialog closes, so the list reflects anything the print
                // options changed.
                f_Refresh();
            }
            catch (Exception ex)
            {
                // Errors from opening or filling the dialog are logged with a resource message
                // rather than rethrown.
                LogException(ex, GetResourceString(3096));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsPrintOptionsWindow(object obj)
        {
            return IsWindowActive(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsMainWindow(object obj)
        {
            return IsWindowActive(obj);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleWindowState(Window aWindow)
        {
            // Normal becomes Maximized; any other state, maximized or minimized, returns to
            // Normal. IconPath is switched to the matching image each time.
            if ((WindowState)GetWindowState(aWindow) == WindowState.Normal)
            {
                //正常状态（单窗口模式）
                SetWindowState(aWindow, WindowState.Maximized);
                // IconPath stores the string form of a relative-URI BitmapImage, not the image
                // itself.
                IconPath = new BitmapImage(new Uri(GetResourceString(3108), UriKind.Relative)).ToString();
            }
            else
            {
                //最大化或最小化状态
                SetWindowState(aWindow, WindowState.Normal);
                IconPath = new BitmapImage(new Uri(GetResourceString(3220), UriKind.Relative)).ToString();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MinimizeWindow(object c)
        {
            // c is expected to be a window; MinimizeWindow only sets its state.
            SetWindowState(c, WindowState.Minimized);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAllDeclarations()
        {
            try
            {
                // Passing true checks every declaration, and UncheckAllDeclarations passes false.
                // Failures in either are only written to the console.
                this.GetCheckData(true);
            }
            catch (Exception ex) { WriteToConsole(ex); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UncheckAllDeclarations()
        {
            try
            {
                this.GetCheckData(false);
            }
            catch (Exception ex) { WriteToConsole(ex); }
        }
        #endregion
    }
}
