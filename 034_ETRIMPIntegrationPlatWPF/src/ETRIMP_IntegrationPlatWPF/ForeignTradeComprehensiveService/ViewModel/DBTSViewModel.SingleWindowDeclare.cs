/*
 * Holds two command handlers of the view model. The first validates the selected records in
 * SelectedDC, requires them to share one application date, asks for confirmation, then submits
 * with that date and refreshes the list. The second opens a modal print window seeded with the
 * selected record's application date or today's date. Both catch every exception and log it with
 * UnComHandMsg instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElraDor.Helper;
using Entities.WM.WZFEntities;
using Entities;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using DradaZo;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using ElraDor.ResourceDic.DataGridColumns;
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using System.Windows.Threading;
using ElraDor.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 通策单一窗口申报
        /// </summary>
        /// <param name="win"></param>
        private void GongcDiyicBaoguan(MetroWindow win)
        {
            string erroMsg = "";
            try
            {
                // An empty or missing selection stops here before any record is inspected.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择申报信息！");
                    return;
                }
                // Any selected record that already has a declaration number (申报编号, sb_no) blocks the
                // whole submission. A null number is not equal to "", so it blocks as well.
                if (SelectedDC.Values.Count(o => o is wtdb_info && (o as wtdb_info).sb_no != "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择外贸信息！");
                    return;
                }
                // A record with an empty application number (sq_no) also blocks. A null sq_no
                // passes this check, because null is not equal to "".
                if (SelectedDC.Values.Count(o => o is wtdb_info && (o as wtdb_info).sq_no == "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择相同申报！");
                    return;
                }
                string sqDate = string.Empty;
                // Each selected value is read as wtdb_info. Distinct collapses equal dates, and
                // null counts as a value of its own. For example, two records on the same day plus
                // one with a null date give two values, so the selection is rejected.
                IEnumerable<DateTime?> sq_dates = SelectedDC.Values.Select(o => {
                    wtdb_info wm = o as wtdb_info;
                    return wm.sq_date;
                }).Distinct();
                if (sq_dates.Any())
                {
                    if (sq_dates.Count() > 1)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "一个表单的所有记录的申请日期必须为同一天！");
                        return;
                    }
                    else
                    {
                        DateTime? date = sq_dates.First();
                        // This normalizes the date to yyyy-MM-dd through its string form. If the
                        // only value is null, the string is empty, Parse throws, and the catch
                        // below logs the error.
                        sqDate = DateTime.Parse(date.ToString()).ToString("yyyy-MM-dd");
                    }
                }
                erroMsg = "申请日期：" + sqDate + "，确定申报吗？";
                // Only OK submits. After the submit, the checkboxes are cleared and the data is
                // re-queried so the grid shows the new state.
                if (ETRIMP_MessageBoxWPF.Show(null, erroMsg, default(ETRIMP_MessageBoxCaption), ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel) == true)
                {
                    CxDeclaraData(sqDate);
                    ClearCheckBox();
                    QueryData();
                    QueryNsrdj_No = "";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, UnComHandMsg);
            }
        }

        /// <summary>
        /// 打开打印窗口
        /// </summary>
        private void ExeShowPicCommand(MetroWindow win)
        {
            try
            {
                // An empty declaration list returns before the print window is created.
                if (DeclarationsCollection.Count < 1)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "正在打开申报详情");
                    return;
                }
                FTCSPrint fw = new FTCSPrint();
                // The owner is whichever window is active, or null if none is.
                fw.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive);
                if (SelectItem != null)
                {
                    wtdb_info wm = SelectItem as wtdb_info;
                    // With no selection, a selection that is not a wtdb_info, or a null date, the
                    // window falls back to DateTime.Now.
                    if (wm?.sq_date != null)
                    {
                        (fw.DataContext as FTCSPrintViewModel).InitData(Convert.ToDateTime(wm.sq_date));
                    }
                    else
                    {
                        (fw.DataContext as FTCSPrintViewModel).InitData(DateTime.Now);
                    }
                }
                else
                {
                    (fw.DataContext as FTCSPrintViewModel).InitData(DateTime.Now);
                }
                // This call blocks until the print window closes.
                fw.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, UnComHandMsg);
            }
        }
    }
}
