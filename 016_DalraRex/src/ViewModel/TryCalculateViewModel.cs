/*
 * Loads trial tax figures for the entries in SelectedDC and month sb_ym on a background task,
 * derives a capped percentage and two adjustment amounts per row, then writes them back when the
 * user confirms. The constructor starts SelectData at once. Built on the UI thread, SelectData's
 * blocking dispatcher round trip lets the caller fill SelectedDC and sb_ym first. UpdateData turns
 * each row into an UPDATE of im_preTaxCal, closes the window, and refreshes
 * PIMVerificationViewModel. WaitImg and ProgressBarVisibility drive the busy indicators and are
 * set through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entities.SC.PIMVerificationEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DalraRex.Model;
using TalviFen;

namespace DalraRex.ViewModel
{
    public class TryCalculateViewModel : ObservableObject
    {
        private readonly BizLogic _bizLogic;

        private ObservableCollection<TryCalculateEntity> _tryCalcEntity;

        /// <summary>
        /// Rows shown in the grid; the setter replaces the whole collection and raises the change,
        /// which SelectData does twice per load.
        /// </summary>
        public ObservableCollection<TryCalculateEntity> TryCalcEntity
        {
            get { return this._tryCalcEntity; }
            set { _tryCalcEntity = value; RaisePropertyChanged("TryCalcEntity"); }
        }

        private Visibility _progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return this._progressBarVisibility; }
            set
            {
                this._progressBarVisibility = value; this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public TryCalculateViewModel()
        {
            _bizLogic = new BizLogic();
            _tryCalcEntity = new ObservableCollection<TryCalculateEntity>();
            _progressBarVisibility = Visibility.Collapsed;

            try
            {
                // The task is not awaited; faults inside SelectData are caught there, so this
                // catch covers only a failure to start the task.
                Task task = Task.Factory.StartNew(SelectData);
            }
            catch (Exception ex)
            {
                WaitImg = false;
                CommonFunctions.WriteExceptionLog(ex, AppSetting.MdbPathSC);
            }
        }
        /// <summary>
        /// Keys are not read here; every value is cast to jlsb_info in SelectData, so any other
        /// type throws and the load is only logged.
        /// </summary>
        public Dictionary<string, Entities.ParentClass> SelectedDC = new Dictionary<string, Entities.ParentClass>();
        /// <summary>
        /// Month filter passed to the trial query and to every UPDATE's where clause.
        /// </summary>
        public string sb_ym = "";

        public void SelectData()
        {
            try
            {
                // Blocks this worker until the UI thread has set WaitImg.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;

                })).Wait();
                System.Threading.Thread.Sleep(80);

                StringBuilder sb = new StringBuilder();
                SelectionKeys c1 = new SelectionKeys();
                c1.list = new List<string>();
                // Builds a quoted, comma-separated list of numbers for the queries and a
                // number+year key per entry for filtering the results.
                foreach (var t in SelectedDC)
                {
                    jlsb_info info = (jlsb_info)t.Value;
                    sb.Append(string.Format("'{0}',", EscapeSql(info.hgdjc_no)));
                    c1.list.Add(info.hgdjc_no + info.year);
                }
                string sql = _bizLogic.TryCalculate();
                // Remove drops the trailing comma and changes sb itself, so the later queries
                // reuse the list without it; an empty selection makes Remove throw, and the catch
                // clears WaitImg.
                TryCalcEntity = new ObservableCollection<TryCalculateEntity>(_bizLogic.SelectTryCalData<TryCalculateEntity>(string.Format(sql, string.Format("{0}", sb.Remove(sb.Length - 1, 1).ToString()), EscapeSql(sb_ym))));
                // Keeps only rows whose number+year pair was selected, since the query filters by
                // number alone.
                TryCalcEntity = new ObservableCollection<TryCalculateEntity>(TryCalcEntity.Where(c1.Matches).ToList());
                foreach (var i in TryCalcEntity)
                {
                    // A zero denominator gives 0 instead of dividing; otherwise fz 30 and fm 40
                    // give "75.00".
                    if (i.fm.ToString().ToDecimal() == 0)
                    {
                        i.sjfpl = "0";
                    }
                    else
                    {
                        i.sjfpl = (i.fz.ToString().ToDecimal() / i.fm.ToString().ToDecimal() * 100).ToString("0.00");
                    }
                    // Clamps the percentage to 0..100, so fz 50 and fm 40 (125.00) become "100".
                    if (Convert.ToDecimal(i.sjfpl) > 100)
                    {
                        i.sjfpl = "100";
                    }
                    else if (Convert.ToDecimal(i.sjfpl) < 0)
                    {
                        i.sjfpl = "0";
                    }
                    // Adjustments default to "0" and stay so unless a row from the queries below
                    // matches.
                    i.tzmdtse = "0";
                    i.tzbmzdkse = "0";
                    i.js_jk_amt = i.fz.ToString().ToDecimal().ToString("0.00");
                    i.js_ck_amt = i.fm.ToString().ToDecimal().ToString("0.00");
                }
                DataSet ds = _bizLogic.ExcuteData(string.Concat(InteriorSQLStatement.TryCalcSQL_3, sb.ToString(), "@1"));

                // First adjustment pass, which the second query's pass may overwrite.
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    decimal ck_sum = 0;
                    decimal js_sum = 0;
                    decimal qlls_sum = 0;
                    decimal qlmds_sum = 0;

                    foreach (TryCalculateEntity j in TryCalcEntity)
                    {

                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Numbers starting with B match on number alone; A or C also need the
                            // year; any other prefix never matches here.
                            if ((j.hgdjc_no.StartsWith("B") && j.hgdjc_no == dr["sapmtno"].ToString())
                                || ((j.hgdjc_no.StartsWith("A") || j.hgdjc_no.StartsWith("C"))
                                    && j.hgdjc_no == dr["sapmtno"].ToString()
                                    && dr["year"] != null
                                    && j.year == dr["year"].ToString()))
                            {
                                // Values are assigned, not summed, so when several rows match, the
                                // last one wins.
                                ck_sum = dr["sapimptaxamt"].ToString().ToDecimal();
                                js_sum = dr["sapadtaxamt"].ToString().ToDecimal();
                                qlls_sum = dr["stdimptaxamt"].ToString().ToDecimal();
                                qlmds_sum = dr["stdadtaxamt"].ToString().ToDecimal();

                                // For example, stdimptaxamt 1000, percentage 75 and sapimptaxamt
                                // 600 give 1000 × 75 / 100 − 600 = 150.
                                j.tzmdtse = Math.Round(qlls_sum * j.sjfpl.ToDecimal() / 100 - ck_sum, 2).ToString();
                                j.tzbmzdkse = Math.Round(qlmds_sum * j.sjfpl.ToDecimal() / 100 - js_sum, 2).ToString();
                            }
                        }

                    }
                }

                // Runs after the first pass and matches on number only, so where both match, these
                // results replace the earlier ones.
                DataSet ds_ssjs = _bizLogic.ExcuteData(string.Concat(InteriorSQLStatement.TryCalcSQL_2, sb.ToString(), "IM_IntegratedExchangeRate"));
                if (ds_ssjs != null && ds_ssjs.Tables[0] != null && ds_ssjs.Tables[0].Rows.Count > 0)
                {
                    foreach (TryCalculateEntity i in TryCalcEntity)
                    {
                        foreach (DataRow dr in ds_ssjs.Tables[0].Rows)
                        {
                            if (dr["sapmtno"].ToString() == i.hgdjc_no)
                            {
                                // Divides by 10000 instead of 100; with percentage 75,
                                // DutyParameters 2000 and sapimptaxamt 100 the result is 75 × 2000
                                // / 10000 − 100 = −85.
                                i.tzmdtse = CommonFunctions.RoundDecimal(i.sjfpl.ToDecimal() * dr["DutyParameters"].ToString().ToDecimal() / 10000.00m - dr["sapimptaxamt"].ToString().ToDecimal(), 2).ToString();
                                i.tzbmzdkse = CommonFunctions.RoundDecimal(i.sjfpl.ToDecimal() * dr["PricingCoefficient"].ToString().ToDecimal() / 10000.00m - dr["sapadtaxamt"].ToString().ToDecimal(), 2).ToString();
                            }
                        }
                    }
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;

                }));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
                CommonFunctions.WriteExceptionLog(ex, AppSetting.MdbPathSC);
            }
        }

        /// <summary>
        /// Bound wait indicator; SelectData sets it through the dispatcher on start, success and
        /// failure.
        /// </summary>
        private bool _waitImg;
        public bool WaitImg
        {
            get { return _waitImg; }
            set { this._waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>
        /// Runs on a worker task started by QrduBtnClick and marshals every UI change through the
        /// dispatcher.
        /// </summary>
        public void UpdateData(System.Windows.Window window)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarVisibility = Visibility.Visible;
                }));
                List<string> list = new List<string>();

                foreach (TryCalculateEntity i in TryCalcEntity)
                {
                    // The where clauses follow the matching rule in SelectData: B rows by number
                    // and month, others also by year.
                    if (i.hgdjc_no.StartsWith("B"))
                    {
                        list.Add("update im_preTaxCal set sjfpl = " + "'" + EscapeSql(i.sjfpl) + "'" + ", tzmdtse = " + "'" + EscapeSql(i.tzmdtse) + "'" + ", tzbmzdkse = " + "'" + EscapeSql(i.tzbmzdkse) + "'" + ", js_jk_amt = " + "'" + EscapeSql(i.js_jk_amt) + "'" + ", js_ck_amt = " + "'" + EscapeSql(i.js_ck_amt) + "'" + " where hgdjc_no = " + "'" + EscapeSql(i.hgdjc_no) + "'" + " and sb_ym = " + "'" + EscapeSql(sb_ym) + "'");
                    }
                    else
                    {
                        list.Add("update im_preTaxCal set sjfpl = " + "'" + EscapeSql(i.sjfpl) + "'" + ", tzmdtse = " + "'" + EscapeSql(i.tzmdtse) + "'" + ", tzbmzdkse = " + "'" + EscapeSql(i.tzbmzdkse) + "'" + ", js_jk_amt = " + "'" + EscapeSql(i.js_jk_amt) + "'" + ", js_ck_amt = " + "'" + EscapeSql(i.js_ck_amt) + "'" + " where hgdjc_no = " + "'" + EscapeSql(i.hgdjc_no) + "'" + " and year = " + "'" + EscapeSql(i.year) + "'" + " and sb_ym = " + "'" + EscapeSql(sb_ym) + "'");
                    }
                }
                // The success message and checkbox reset appear only when at least one row was
                // written.
                if (list.Count > 0)
                {
                    int count = _bizLogic.ExecuteNonQueryDataList(list);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        window.Close();
                        WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel newLowerRightMsgViewModel = new LowerRightMsgViewModel();
                        newLowerRightMsgViewModel.Text = "更新数据成功！";
                        newLowerRightMsgViewModel.Title = "提示！";
                        newLowerRightMsgViewModel.ExplainText = string.Format("受影响行数：{0}", count);
                        newLowerRightMsgViewModel.ShowState = ShowState.STATE_SUCCESS;
                        newLowerRightMsgViewModel.IsEnableClick = false;

                        winLowerRightMsg.DataContext = newLowerRightMsgViewModel;
                        winLowerRightMsg.Show();

                        PIMVerificationViewModel.instance.ClearCheckBox();
                        PIMVerificationViewModel.instance.IfAllSelectMethod(false);
                    }));
                }

                // Hides the progress bar and closes the window whether or not anything was
                // written.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarVisibility = Visibility.Collapsed;
                    window.Close();

                }));
                // Refreshes the parent table from this worker thread, after the window is closed.
                PIMVerificationViewModel.instance.GetTableData();
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarVisibility = Visibility.Collapsed;
                }));
                CommonFunctions.WriteExceptionLog(ex, AppSetting.MdbPathSC);
            }
        }

        public ICommand QrduBtnClick
        {
            get
            {
                // Each read builds a new command; UpdateData runs on the thread pool so the window
                // stays responsive during the write.
                return new RelayCommand<Window>(c =>
                 {
                     Task.Factory.StartNew(() => { this.UpdateData(c); });
                 });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(c =>
                {
                    // Cancel is ignored while the progress bar shows a save in progress.
                    if (ProgressBarVisibility == Visibility.Visible)
                        return;
                    c.Close();
                });
            }
        }

        /// <summary>
        /// Doubles single quotes so values can sit inside quoted SQL literals; null stays null,
        /// which concatenation turns into an empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Holds the number+year keys from SelectData; Matches serves as the Where predicate that
        /// keeps only selected rows.
        /// </summary>
        private class SelectionKeys
        {
            public List<string> list;

            public bool Matches(TryCalculateEntity i)
            {
                return list.Contains(i.hgdjc_no + i.year);
            }
        }
    }
}
