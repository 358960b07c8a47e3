/*
 * View-model logic that builds the filter list shown in a list box and opens the dialogs reached
 * from this screen. Both filter methods ensure their reused item is in ListBoxItems, update
 * EmptyFilterVisibility, then clear the selection and call f_Refresh. Each dialog is owned by the
 * first active window of the current application, is prepared through its DataContext view model,
 * and then blocks in ShowDialog. Follow-up work such as re-querying or refreshing runs only after
 * that dialog closes. Display texts come from LookupString by numeric id.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using Entities.CustomsDeclaration;
using ElraDor.Helper;
using TelriRix.Model;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        /// <summary>
        /// 按报关单号过滤
        /// </summary>
        /// <param name="e"></param>
        private void ApplyBgdNoQuery(ExCommandParameter e)
        {
            try
            {
                // An empty query returns at once, leaving the current filter and list untouched.
                if (IsTextEmpty(QueryBgdNo))
                {
                    return;
                }
                // In remind mode with currentItem already listed, the new number is appended to
                // the existing filter instead of replacing it.
                if (IsRemind && ListBoxItems.Contains(currentItem))
                {
                    bgdNoFilter = ConcatStrings(bgdNoFilter, FormatText(LookupString(3460), QueryBgdNo));
                    // The marker text is appended only when it is absent, so repeated queries do
                    // not stack it onto the item's text.
                    if (!GetItemShowText(currentItem).Contains((string)LookupString(3472)))
                    {
                        SetItemShowText(currentItem, ConcatStrings(GetItemShowText(currentItem), LookupString(3472)));
                    }
                }
                else
                {
                    // Otherwise the filter is replaced by this single number, and the item text is
                    // rebuilt from scratch.
                    bgdNoFilter = QueryBgdNo; //定义条件参数（报关单）
                    SetItemShowText(currentItem, ConcatStrings("报关单号:", QueryBgdNo));
                }
                // currentItem is one reused object, so this check keeps it from being listed
                // twice.
                if (!ListBoxItems.Contains(currentItem))
                {
                    ListBoxItems.Add(currentItem);
                }
                DeclarationSorting = (string)LookupString(25594);
                // An item was just ensured in the list, so this always evaluates to Visible here.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearSelection();
                f_Refresh();
                // Clearing the box means the next command needs newly typed text to pass the empty
                // check.
                QueryBgdNo = ""; //清空查询条件
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console, so steps before the failure stay
                // applied.
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 打开模板下载界面
        /// </summary>
        private static void OpenDownloadTemplateWindow()
        {
            try
            {
                WPF_DownloadTemplate window = new WPF_DownloadTemplate();
                // FirstOrDefault yields null as the owner when no window is active.
                SetWindowOwner(window, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(w => IsWindowActive(w)));
                // The view model is set up before ShowDialog, because ShowDialog blocks until the
                // window closes.
                RunDownloadTemplate((DownloadTemplateVM)GetDataContext(window));
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, (string)LookupString(26318));
            }
        }

        /// <summary>
        /// 添加选中项为过滤条件
        /// </summary>
        /// <param name="e"></param>
        private void AddSelectedListItem(ExCommandParameter e)
        {
            try
            {
                // Without a selected entry in the list box passed as the parameter, nothing
                // changes.
                if (GetSelectedItem((ListBox)GetCommandParameter(e)) != null)
                {
                    string shuju = GetSelectedItem((ListBox)GetCommandParameter(e)).ToString();
                    // listBoxItemA is reused, so a new selection overwrites its text rather than
                    // adding a second filter entry.
                    SetItemShowText(listBoxItemA, ConcatStrings(LookupString(25972), shuju));

                    if (!ListBoxItems.Contains(listBoxItemA))
                    {
                        ListBoxItems.Add(listBoxItemA);
                    }

                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearSelection();
                    f_Refresh();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 查看指定报关单明细
        /// </summary>
        private void OpenInformationDetection()
        {
            try
            {
                // A null or empty selection shows a message and stops before any window is
                // created.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择报关单");
                    return;
                }

                WPF_InformationDetection window = new WPF_InformationDetection();
                SetWindowOwner(window, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(w => IsWindowActive(w)));

                // For Product the precomputed rowsSum is passed; otherwise the count is derived
                // from the selected values.
                if (CargoOrProduct == Inquire.Product)
                {
                    ((InformationDetectionVM)GetDataContext(window)).LoadData(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct, rowsSum, window);
                }
                else
                {
                    ((InformationDetectionVM)GetDataContext(window)).LoadData(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct, GetValueCount(SelectedDC.Values), window);
                }

                window.ShowDialog();
                // These run after the dialog closes, so the list reflects any changes made in it.
                ClearSelection();
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, (string)LookupString(26334));
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        private void RefreshFilterAndList()
        {
            ClearSelection();
            f_Refresh();
        }

        /// <summary>
        /// AI平台报关单下载
        /// </summary>
        private void OpenXtaiDeclarationDownload()
        {
            XTAiDeclarationDownload window = new XTAiDeclarationDownload();
            SetWindowOwner(window, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(w => IsWindowActive(w)));
            window.ShowDialog();
            // The list is refreshed only when the user did not cancel the download dialog.
            if (!((AICustomsAndInvoiceDownloadVM)GetDataContext(window)).IsClickCancel)
            {
                f_Refresh();
            }
        }

        /// <summary>
        /// 跳转AI报关单上传界面
        /// </summary>
        private static void OpenXtaiUploadWindow()
        {
            try
            {
                WPF_XTAiUpload window = new WPF_XTAiUpload();
                SetWindowOwner(window, ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(w => IsWindowActive(w)));
                RunInitialLoad((XtaiUploadBgdInfoViewModel)GetDataContext(window));
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, (string)LookupString(26356));
            }
        }

        private static bool ContainsQueryText(object item)
        {
            // True when the item's display text contains the looked-up text for id 26378.
            return GetItemShowText(item).Contains((string)LookupString(26378));
        }

        internal static object LookupString(int id)
        {
            // Every id-based text in this class passes through this helper.
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }
    }
}
