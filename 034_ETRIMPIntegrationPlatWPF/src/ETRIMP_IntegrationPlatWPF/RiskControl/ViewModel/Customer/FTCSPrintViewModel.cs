/*
 * Loads a list of wtdb_info records once, lets the user pick a date, and on OK prints the records
 * whose sq_date falls on that date. OkCommand and CancelCommand both receive the dialog Window and
 * share the _FlagPrint field, so a second OK is ignored and Cancel does nothing while a print is
 * running. BtnOk_Click validates on the calling thread, builds report parameters on a background
 * task, then passes the UI work back to the application dispatcher. ErrorText and
 * ProgressBarVisibility raise change notifications so the view can bind to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElraDor.Helper;
using System.Windows.Input;
using System.Windows;
using Entities.WM.WZFEntities;
using DradaZo;
using ETRIMP_BusinessLogic;
using Microsoft.Reporting.WinForms;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using System.Data;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    public class FTCSPrintViewModel: ObservableObject
    {
        private IList<wtdb_info> _ListPrint;
        /// <summary>
        /// 需要打印的list
        /// </summary>
        public IList<wtdb_info> ListPrint
        {
            // Queries on first read and caches the result, so later reads reuse the same list and
            // never see newer rows; a null result is queried again on the next read.
            get 
            {
                if (_ListPrint == null)
                {
                    WZFBizLogic logic = new WZFBizLogic();
                    _ListPrint = logic.QueryData<wtdb_info>("<StringSql>");
                }
                return _ListPrint; 
            }
        }


        private Visibility _ProgressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set 
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        } 
        private DateTime _SqDate;
        public DateTime SqDate
        {
            get { return _SqDate; }
            set
            {
                _SqDate = value;
                RaisePropertyChanged("SqDate");
            }
        }

        /// <summary>
        /// 提示用户错误提示
        /// </summary>
        private string _ErrorText;
        public string ErrorText
        {
            get { return _ErrorText; }
            set
            {
                _ErrorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// Starts with no error, a hidden progress bar and the current time as SqDate; only its
        /// date part is used for filtering.
        /// </summary>
        public FTCSPrintViewModel()
        {
            ErrorText = "";
            ProgressBarVisibility = Visibility.Collapsed;
            SqDate = System.DateTime.Now;
        }

        public ICommand CancelCommand
        {
            get
            {
                // A new RelayCommand is created on each read of the property.
                return new RelayCommand<Window>(BtnCancel_Click);
            }
        }

        private void BtnCancel_Click(Window _win)
        {
            // Ignored while a print is in progress, so the dialog cannot be closed mid-print.
            if (_FlagPrint)
                return;
            _win.DialogResult = false;
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand<Window>(BtnOk_Click);
            }
        }

        private bool _FlagPrint = false;
        private void BtnOk_Click(Window _win) {
            try
            {
                if (_FlagPrint)
                    return;
                // Set before any check so a repeated click returns at once; it is cleared on the
                // early returns, after printing, and in both catch blocks.
                _FlagPrint = true;
                this.ErrorText = "";
                this.ProgressBarVisibility = Visibility.Visible;
                if (this.ListPrint == null || this.ListPrint.Count <= 0)
                {
                    ErrorText = "没有找到需要打印的数据。";
                    ProgressBarVisibility = Visibility.Collapsed;
                    _FlagPrint = false;
                    return;
                }

                //如果没有找到对应时间段的数据 则不能打印
                if (this.ListPrint.Count(b => Convert.ToDateTime(b.sq_date).ToString("yyyy-MM-dd") == this.SqDate.ToString("yyyy-MM-dd")) < 1)
                {
                    ErrorText = "没有找到需要打印的数据。";
                    ProgressBarVisibility = Visibility.Collapsed;
                    _FlagPrint = false;
                    return;
                }

                // Only the two pre-checks run on the calling thread. Exceptions thrown inside this
                // task are not seen by the catch below; the task handles them itself, resetting
                // _FlagPrint and hiding the progress bar.
                Task.Factory.StartNew(() =>
                {
                  try
                  {
                    // The same date filter, repeated inside the task, picks the rows that are
                    // actually printed.
                    List<wtdb_info> _print = this.ListPrint.Where(b => Convert.ToDateTime(b.sq_date).ToString("yyyy-MM-dd") == this.SqDate.ToString("yyyy-MM-dd")).ToList();
                    List<ReportParameter> _Reports = new List<ReportParameter>();
                    DataSet _Ds = null;

                    // The DataSet is only needed to fill _Reports, so it is disposed straight
                    // after, even if filling throws.
                    try
                    {
                        string path = "<StringReportQuery>";
                        _Ds = (System.Data.DataSet)new WZFBizLogic().QueryTable(path);
                        new ReportDataParameterHelper().FillParameters(_Reports, _Ds);
                    }
                    finally
                    {
                        if (_Ds != null)
                            _Ds.Dispose();
                    }

                    // Adds a parameter holding the current time, formatted when the print runs.
                    _Reports.Add(new ReportParameter("<StringReport>", System.DateTime.Now.ToString("<StringReportFrmat>")));

                    new ReportParameterEwmHelper().PrintEwmcode("<StringReportName>", _Reports);
                    // Cleared before the dispatcher call, so OK and Cancel respond again while the
                    // print dialog is being shown.
                    _FlagPrint = false;
                    // Must run on the UI thread because it creates a window and sets DialogResult.
                    System.Action action = () =>
                    {
                        Frm_PrintDialog _PrintDialog = new Frm_PrintDialog();
                        _PrintDialog.PrintReport<wtdb_info>("<StringSql>", _print, "<StringSql>", _Reports.ToArray(),GlobalSystemParam.CurrentSBVersionType.ToString(),null);
                        _PrintDialog.Show();

                        if (_win != null)
                            _win.DialogResult = true;

                        this.ProgressBarVisibility = Visibility.Collapsed;
                    };
                    // Invoke blocks the task until the action finishes, and exceptions from the
                    // action surface here and reach the task's catch.
                    System.Windows.Application.Current.Dispatcher.Invoke(action);
                  }
                  catch (Exception taskEx)
                  {
                    _FlagPrint = false;
                    ProgressBarVisibility = Visibility.Collapsed;
                    CommonFunctions.WriteExceptionLog(taskEx, "<StringErrorMessage>");
                  }
                });
            }
            catch(Exception ex)
            {
                // Reached for failures before the task starts, such as an error from the ListPrint
                // query or an sq_date that Convert.ToDateTime cannot parse.
                _FlagPrint = false;
                ProgressBarVisibility = Visibility.Collapsed;
                CommonFunctions.WriteExceptionLog(ex, "<StringErrorMessage>");
            }
        }
    }
}
