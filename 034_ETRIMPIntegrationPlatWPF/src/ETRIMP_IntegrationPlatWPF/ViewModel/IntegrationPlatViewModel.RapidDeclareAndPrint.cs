/*
 * Handles the quick-declare and print screens of the integration platform view model. It checks
 * the entered month (Sbym) and the padded value (Sbpc), and calls CancelAction when the input is
 * short. When the tab control's selection changes, it chooses the child view model by system
 * version and enterprise export type. It also exports or prints audit feedback rows.
 * CancelOrDeclare and _previousCancelOrDeclare are shared between tabs: moving from tab 0 to tab 1
 * saves and clears the value, and coming back to tab 0 restores it.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// Checks Sbym in the form yyyyMM, or at least a 4-character year, and writes any error to
        /// TextMessage. Any exception, such as a null Sbym, is swallowed, so TextMessage keeps its
        /// earlier value.
        /// </summary>
        private void RapidDeclareDateOfIssue()
        {
            try
            {
                // For ASCII digits the byte count equals the length, so a complete six-digit value
                // also reaches the cancel check.
                if (Encoding.Default.GetByteCount(Sbym) <= 6)
                {
                    // Cancelling is skipped while either rapid-declaration flag is set or a
                    // cancel/declare mode is active.
                    if (CancelOrDeclare == "" && !IsRapidDeclarationDateOfIssueWM && !IsRapidDeclarationDateOfIssueSC)
                    {
                        CancelAction();
                    }
                }
                // The message is cleared before the checks, so an earlier error does not stay on
                // screen after a valid entry.
                TextMessage = "";
                if (!Regex.IsMatch(Sbym, ""))
                {
                    TextMessage = "请选择开证日期";
                    return;
                }

                string temp = Sbym;
                // Values shorter than 4 characters cannot hold a year; Substring(0, 4) would
                // throw.
                if (temp.Length < 4)
                {
                    TextMessage = "申报月份格式错误";
                    return;
                }
                // The first four characters are always taken as the year; the month is read only
                // when the length is exactly 6.
                string yeat = temp.Substring(0, 4);
                int month = 0;
                if (temp.Length == 6)
                {
                    // Non-digits such as "2024ab" leave month at 0, which fails the range check
                    // below and reports a format error.
                    int.TryParse(temp.Substring(4, 2), out month);
                }
                // Only an exact length of 6 gives a month, so a 4- or 5-character value keeps
                // month 0 and fails here. Example: "202413" gives month 13, an error; "200012"
                // gives year 2000, which fails year <= 2000. The year can be at most one past the
                // current year.
                decimal year;
                if (!decimal.TryParse(yeat, out year)
                    || year > DateTime.Now.Year + 1
                    || year <= 2000
                    || month < 1
                    || month > 12)
                {
                    TextMessage = "申报月份格式错误";
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The print-side version of the check above. It tests UMO6L7JRUGJ instead of Sbym, and
        /// only the WM flag blocks the cancel.
        /// </summary>
        private void RapidPrintDateOfIssue()
        {
            try
            {
                if (Encoding.Default.GetByteCount(UMO6L7JRUGJ) <= 2)
                {
                    if (CancelOrDeclare == "" && !IsRapidDeclarationDateOfIssueWM)
                    {
                        CancelAction();
                    }
                }
                PcTextMessage = "";

                if (!Regex.IsMatch(Sbpc, ""))
                {
                    PcTextMessage = "请选择开证日期";
                    return;
                }
                // A one-character Sbpc only clears the message here; RapidPrintDeclareDateOfIssue
                // pads it.
                if (Sbpc.Length < 2)
                {
                    PcTextMessage = "";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pads UMO6L7JRUGJ to two digits and uses that for Sbpc when Sbpc is too short, e.g. "3"
        /// becomes "03". An existing two-character Sbpc is left unchanged.
        /// </summary>
        private void RapidPrintDeclareDateOfIssue()
        {
            try
            {
                if (Sbpc.Length < 2)
                {
                    Sbpc = UMO6L7JRUGJ.PadLeft(2, '0');
                    PcTextMessage = "";
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Switches the content when the selected tab changes, except during a rapid declaration.
        /// The cast assumes the command passes SelectionChangedEventArgs; this method catches no
        /// exception.
        /// </summary>
        private void TGridSelectionChanged(ExCommandParameter parameter)
        {
            if (this.IsRapidDeclaration)
            {
                return;
            }
            SelectionChangedEventArgs e = (SelectionChangedEventArgs)parameter.EventArgs;
            // SelectionChanged bubbles up from nested selectors such as grids or combo boxes, so
            // only events raised by the TabControl itself are handled.
            if (e.OriginalSource.GetType() != typeof(TabControl))
            {
                return;
            }

            string dianH = "";
            // In effect, true when CancelOrDeclare is null or empty and no non-empty value has
            // been saved in _previousCancelOrDeclare.
            bool isDeclare = (CancelOrDeclare == "" && string.IsNullOrEmpty(_previousCancelOrDeclare))
                || (CancelOrDeclare == null && string.IsNullOrEmpty(_previousCancelOrDeclare))
                || (!string.IsNullOrEmpty(_previousCancelOrDeclare) && _previousCancelOrDeclare == "");

            // In the old declare system, tab 0 in declare mode shows the
            // ProduceAutotrophyViewModel child. The child supplies Sbym, which is copied to both
            // the child and this view model so they match.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SBold)
            {
                if (this.TabSelectedIndex == 0)
                {
                    if (isDeclare)
                    {
                        Lot = Visibility.Hidden;
                        QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
                        string sbym = ProduceAutotrophyViewModel.instance.GetSbym();
                        ProduceAutotrophyViewModel.instance.Sbym = sbym;
                        Sbym = sbym;
                        ProduceAutotrophyViewModel.instance.SearchModuleByPath(dianH);
                        ProduceAutotrophyViewModel.instance.LoadData();
                        Mainstate = MainState.Check;
                        return;
                    }
                    // Outside declare mode, the saved value is restored only if one was stored
                    // when tab 1 was opened.
                    if (_previousCancelOrDeclare != null)
                    {
                        CancelOrDeclare = _previousCancelOrDeclare;
                    }
                }
                else if (this.TabSelectedIndex == 1)
                {
                    // Save CancelOrDeclare into _previousCancelOrDeclare, then clear it, so returning to tab 0
                    // can restore it. An empty value is not saved, so it cannot overwrite a state
                    // saved earlier.
                    if (Mainstate == MainState.Check)
                    {
                        if (CancelOrDeclare != "")
                        {
                            _previousCancelOrDeclare = CancelOrDeclare;
                        }
                        CancelOrDeclare = "";
                        AuditingFeedbackViewModel.instance.LoadData();
                    }
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ExternalTradeDeclare)
            {
                // Same tab logic as the old system, but the child view model depends on the
                // enterprise export type.
                if (this.TabSelectedIndex == 0)
                {
                    if (isDeclare)
                    {
                        // The month is the current month in yyyyMM form. Sbpc comes from the child
                        // for that month, so Sbym must be set before GetSbpc is called.
                        if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.YNBHFC)
                        {
                            this.QuickDeclarationChild = ForeignTradeAutotrophyViewModel.instance;
                            Mainstate = MainState.Check;
                            string sbym = DateTime.Now.ToString("yyyyMM");
                            ForeignTradeAutotrophyViewModel.instance.Sbym = sbym;
                            Sbym = sbym;
                            string sbpc = ForeignTradeAutotrophyViewModel.instance.GetSbpc(Sbym);
                            ForeignTradeAutotrophyViewModel.instance.Sbpc = sbpc;
                            Sbpc = sbpc;
                            ForeignTradeAutotrophyViewModel.instance.SearchModuleByPath(dianH);
                            ForeignTradeAutotrophyViewModel.instance.LoadData();
                        }
                        else if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.SC)
                        {
                            this.QuickDeclarationChild = ForeignTradeAgencyViewModel.instance;
                            Mainstate = MainState.Check;
                            string sbym = DateTime.Now.ToString("yyyyMM");
                            ForeignTradeAgencyViewModel.instance.Sbym = sbym;
                            Sbym = sbym;
                            string sbpc = ForeignTradeAgencyViewModel.instance.GetSbpc(Sbym);
                            ForeignTradeAgencyViewModel.instance.Sbpc = sbpc;
                            Sbpc = sbpc;
                            ForeignTradeAgencyViewModel.instance.SearchModuleByPath(dianH);
                            ForeignTradeAgencyViewModel.instance.LoadData();
                        }
                        // Returns even for export types other than YNBHFC and SC, which leaves the
                        // current child unchanged.
                        return;
                    }
                    if (_previousCancelOrDeclare != null)
                    {
                        CancelOrDeclare = _previousCancelOrDeclare;
                    }
                }
                else if (this.TabSelectedIndex == 1)
                {
                    // Same save-and-clear step as in the old-system branch, done only while in the
                    // Check state.
                    if (Mainstate == MainState.Check)
                    {
                        if (CancelOrDeclare != "")
                        {
                            _previousCancelOrDeclare = CancelOrDeclare;
                        }
                        CancelOrDeclare = "";
                        AuditingFeedbackViewModel.instance.LoadData();
                    }
                }
            }
        }

        #region 导出excel表格数据
        /// <summary>
        /// 导出excel表格数据
        /// </summary>
        private void GetEXCelData(Window b)
        {
            try
            {
                // An empty or null shfkList after this read shows a warning and stops, so the
                // export window never opens without rows.
                ReadAuditDataList("");
                if (shfkList == null || shfkList.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(
                           (MetroWindow)null, "", ETRIMP_MessageBoxCaption.Notice,
                           ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The table only has columns, named by the FKColumns keys with the values as
                // captions. The rows go separately as shfkList to DataExportVM.
                DataTable dt = new DataTable();
                LoadDataColumns();
                foreach (KeyValuePair<string, string> item in FKColumns)
                {
                    DataColumn column = new DataColumn();
                    column.ColumnName = item.Key;
                    column.Caption = item.Value;
                    dt.Columns.Add(column);
                }

                WinDataExport win = new WinDataExport();
                // Setting the main window as owner keeps the modal export dialog in front of it.
                win.Owner = Application.Current.MainWindow;
                (win.DataContext as DataExportVM).WPF_DataExport(shfkList, dt);
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                WarningException(ex, "");
            }
        }
        #endregion

        private void PrintTable(Window b)
        {
            try
            {
                // Same empty-list guard as the export; Print runs only when there are audit rows.
                ReadAuditDataList("");
                if (shfkList == null || shfkList.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(
                            (MetroWindow)null, "", ETRIMP_MessageBoxCaption.Notice,
                            ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                Print();
            }
            catch (Exception ex)
            {
                WarningException(ex, "");
            }
        }

        private void ShowNetCheck()
        {
            // The type check stops a NetCheckViewModel from being wrapped in another one when the
            // check is already showing. The previous view model is passed to the new one.
            if (LoginViewModel.GetType() != typeof(NetCheckViewModel))
            {
                object obj = LoginViewModel;
                LoginViewModel = new NetCheckViewModel(obj);
                ((NetCheckViewModel)LoginViewModel).StartCheck();
            }
        }
    }
    
}
