/*
 * Compares two tables of declaration data and reports the outcome on the UI thread. reader joins
 * rows of dt1 to rows of dt2 on a trimmed key and keeps pairs whose period falls inside a date
 * range from dt2. When m_sb_ym is "/", it shows a message box and stops. Otherwise it shows a
 * lower-right popup bound to obReadInFeedback. It then resets the selection on the shared
 * JhfplViewModel instance.
 */
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;

using System.Windows;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {

        /// <summary>
        /// The value in dt1's ssq column is read as a six-character year-and-month such as
        /// "202405".
        /// </summary>
        public void reader(DataTable dt1, DataTable dt2, string ssq, string m_sb_ym, ObservableCollection<ReadInFeedbackInfoModel> obReadInFeedback)
        {
            // Lazy query. B0034 and FGZBH0034 are matched after trimming, and empty periods are
            // skipped. The first day of the period's month must be at or after SWJYQBAMAB and at
            // or before SJJZFYRQ. Months outside 1..12 are clamped, so "202300" becomes 2023-01-01
            // and "202315" becomes 2023-12-01. A period shorter than six characters throws from
            // Substring when the query is enumerated.
            var query1 = from c in dt1.AsEnumerable().Join(dt2.AsEnumerable(), x => x["B0034"].ToString().Trim(), y => y["FGZBH0034"].ToString().Trim(),
                         (x, y) => new { dt1 = x, dt2 = y }) where ((c.dt1[ssq].ToString().Trim() != "") && ((Convert.ToDateTime(c.dt1[ssq].ToString().Trim().Substring(0, 4) + "-" +
                         (Convert.ToInt32(c.dt1[ssq].ToString().Trim().Substring(4, 2)) < 1 ? "01" : Convert.ToInt32(c.dt1[ssq].ToString().Trim().Substring(4, 2)) > 12
                         ? "12" : c.dt1[ssq].ToString().Trim().Substring(4, 2)) + "-" + "01") >= c.dt2.Field<DateTime>("SWJYQBAMAB"))
                         && (Convert.ToDateTime(c.dt1[ssq].ToString().Trim().Substring(0, 4) + "-" + (Convert.ToInt32(c.dt1[ssq].ToString().Trim().Substring(4, 2)) < 1 ? "01"
                         : Convert.ToInt32(c.dt1[ssq].ToString().Trim().Substring(4, 2)) > 12 ? "12" : c.dt1[ssq].ToString().Trim().Substring(4, 2)) + "-" + "01")
                         <= c.dt2.Field<DateTime>("SJJZFYRQ")))) select c;

            StringBuilder str = new StringBuilder();
            // "/" stands for a period without a summary declaration, and the join is never
            // evaluated in that case.
            if (m_sb_ym == "/")
            {
                m_sb_ym = "总计";
                string strmsg = string.Format("当期未进行汇总申报，无法读取，请及时进行汇总申报汇总后再读取！"); ;

                str.Append(strmsg);

                // The message box is shown through Dispatcher.Invoke, which runs it synchronously
                // on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ETRIMP_MessageBoxWPF.Show(null, str.ToString(), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Information);
                }));
                return;
            }

            // Enumerating the query with Count() is where the join and date checks execute.
            if (query1.Count() > 0)
            {
                // The popup window and its view model must be constructed on the UI thread, so
                // both are created inside the dispatcher lambda.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var winLowerRightReadInMsg = new WinLowerRightReadInMsg(true);
                    var lowerRightReadInMsgViewModel = new LowerRightReadInMsgViewModel();

                    lowerRightReadInMsgViewModel.Title = "申报明细";
                    lowerRightReadInMsgViewModel.Text = "出现数据有差异项目，具体信息如下";
                    lowerRightReadInMsgViewModel.SB_NY = m_sb_ym;
                    lowerRightReadInMsgViewModel.ReadInFeedbackInfoList = obReadInFeedback;
                    lowerRightReadInMsgViewModel.ShowState = ShowState.Recovered;

                    winLowerRightReadInMsg.DataContext = lowerRightReadInMsgViewModel;
                    winLowerRightReadInMsg.Show();

                    // After the popup is shown, check boxes and select-all are cleared on the
                    // static JhfplViewModel instance.
                    JhfplViewModel.instance.ClearCheckBox();
                    JhfplViewModel.instance.IfAllSelectMethod(false);
                }));
            }
            else
            {
                // With no matching pairs, the code opens the same popup and performs the same
                // selection reset.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var winLowerRightReadInMsg = new WinLowerRightReadInMsg(true);
                    var lowerRightReadInMsgViewModel = new LowerRightReadInMsgViewModel();

                    lowerRightReadInMsgViewModel.Title = "申报明细";
                    lowerRightReadInMsgViewModel.Text = "出现数据有差异项目，具体信息如下";
                    lowerRightReadInMsgViewModel.SB_NY = m_sb_ym;
                    lowerRightReadInMsgViewModel.ReadInFeedbackInfoList = obReadInFeedback;
                    lowerRightReadInMsgViewModel.ShowState = ShowState.Recovered;

                    winLowerRightReadInMsg.DataContext = lowerRightReadInMsgViewModel;
                    winLowerRightReadInMsg.Show();

                    JhfplViewModel.instance.ClearCheckBox();
                    JhfplViewModel.instance.IfAllSelectMethod(false);
                }));
            }

        }
    }
}
