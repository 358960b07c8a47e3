/*
 * View model for a dialog that picks one status report from a group of check flags, validates a
 * yyyyMM period in SbYm, then gathers report parameters and row data through BizLogic and opens a
 * print dialog. Execute checks the input on the UI thread, runs Print on a background task, and
 * uses a continuation to return to the dispatcher, where it resets the progress state and either
 * closes the window or shows the result message. PrintReport always builds a shared
 * ReportParameter list first, from system info plus a code printed through
 * ReportParameterEwmHelper. It then appends report-specific parameters and opens exactly one
 * report. IsPrinting and IsShowMessageText carry state between the background work and the UI.
 */
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using TalviFen;
using Entities.SC.PIMVerificationEntities;
using System.Windows;
using System.Data;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using MahApps.Metro.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Globalization;
using ElraDor.WPFWindow;
namespace DalraRex.ViewModel
{
    /// <summary>
    /// Status报表打印参数配置
    /// </summary>
    public partial class PrintingOptionsVM : ObservableObject
    {
        /// <summary>
        /// Every database query in this class goes through this single business-logic instance.
        /// </summary>
        private readonly BizLogic _biz;
        /// <summary>
        /// Receives the shared parameter list before the report-specific parameters are appended in
        /// PrintReport.
        /// </summary>
        private readonly ReportParameterEwmHelper _reportParameterEwmHelper;
        /// <summary>
        /// Defaults leave BaChecked on, the progress bar collapsed and the no-data message hidden,
        /// so a fresh dialog is set up for the Ba report.
        /// </summary>
        public PrintingOptionsVM()
        {
            _reportParameterEwmHelper = new ReportParameterEwmHelper();
            _sbym = string.Empty;
            _progressBarVisibility = Visibility.Collapsed;
            _biz = new BizLogic();
            _baChecked = true;
            _txtMessageTextVisibility = Visibility.Hidden;            
        }
        #region

        /// <summary>
        /// Holds the period as text in yyyyMM form; DataCheck rejects anything else before printing
        /// starts.
        /// </summary>
        private string _sbym;
        public string SbYm
        {
            get { return _sbym; }
            set
            {
                _sbym = value;
                RaisePropertyChanged("SbYm");
            }
        }

        private Visibility _tableSelectVisible;
        public Visibility TableSelectVisible
        {
            get { return _tableSelectVisible; }
            set
            {
                _tableSelectVisible = value;
                RaisePropertyChanged("TableSelectVisible");
            }
        }

        private bool _isError;
        public bool IsError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                RaisePropertyChanged("IsError");
            }
        }

        /// <summary>
        /// Starts true. It controls which code PrintEwmcode receives, whether GoodCode is added,
        /// and whether LoadSbym queries a period at all.
        /// </summary>
        private bool _baChecked;
        public bool BaChecked
        {
            get { return _baChecked; }
            set
            {
                _baChecked = value;
                RaisePropertyChanged("BaChecked");
            }
        }

        /// <summary>
        /// PrintReport tests SbChecked, CkChecked, JkChecked, FkChecked and BaChecked in that order
        /// and prints only the first one that is true.
        /// </summary>
        private bool _sbChecked;
        public bool SbChecked
        {
            get { return _sbChecked; }
            set
            {
                _sbChecked = value;
                RaisePropertyChanged("SbChecked");
            }
        }

        private bool _ckChecked;
        public bool CkChecked
        {
            get { return _ckChecked; }
            set
            {
                _ckChecked = value;
                RaisePropertyChanged("CkChecked");
            }
        }

        private bool _jkChecked;
        public bool JkChecked
        {
            get { return _jkChecked; }
            set
            {
                _jkChecked = value;
                RaisePropertyChanged("JkChecked");
            }
        }

        private bool _fkChecked;
        public bool FkChecked
        {
            get { return _fkChecked; }
            set
            {
                _fkChecked = value;
                RaisePropertyChanged("FkChecked");
            }
        }

        /// <summary>
        /// Made visible by the print continuation when the selected report returned no rows.
        /// </summary>
        private Visibility _txtMessageTextVisibility;
        public Visibility TxtMessageTextVisibility
        {
            get { return _txtMessageTextVisibility; }
            set
            {
                _txtMessageTextVisibility = value;
                RaisePropertyChanged("TxtMessageTextVisibility");
            }
        }


        private Visibility _progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// Written on the background task inside PrintReport and read later in the dispatcher
        /// continuation in Execute.
        /// </summary>
        public bool IsShowMessageText = false;

        /// <summary>
        /// While true, Cancel ignores requests to close the window.
        /// </summary>
        public bool IsPrinting = false;
        #endregion

        #region ICommand提供
        /// <summary>
        /// 检查输入项
        /// </summary>
        /// <returns></returns>
        private bool DataCheck()
        {
            // Empty input and text that does not parse as exactly six yyyyMM digits both fail.
            // Either way IsError is set, and this method only ever sets it to true.
            if (string.IsNullOrEmpty(SbYm))
            {
                IsError = true;
                return false;
            }
            DateTime d;
            if (!DateTime.TryParseExact(SbYm, "yyyyMM", null, DateTimeStyles.None, out d))
            {
                IsError = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each read creates a new RelayCommand, and the bound window is passed to Execute.
        /// </summary>
        public ICommand PrintCommand
        {
            get { return new RelayCommand<MetroWindow>(Execute); }
        }
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(Cancel); }
        }
        // 加载申报起始年月（默认加载业务登记的最大申报年月）
        public void LoadSbym()
        {
            // A period is fetched only when BaChecked is false; otherwise whatever the user
            // entered is kept.
            if (!BaChecked)
            {
                SbYm = _biz.GetMaxSb_ym();                
            }
        }


        /// <summary>
        /// Clears the no-data flag before each run so an earlier empty result does not carry over,
        /// then returns PrintReport's message string.
        /// </summary>
        public string Print()
        {
            try
            {
                IsShowMessageText = false;
                string result = PrintReport();
                return result;
            }

            catch (Exception)
            {
                return "打印失败";
            }
        }

        /// <summary>
        /// Groups the report name, data-list name and parameter list so the dispatcher lambdas
        /// below can capture them as one object.
        /// </summary>
        private sealed class PrintSettings
        {
            public string reportName;
            public string listName;
            public List<ReportParameter> _parameterList;
        }

        //主要通用打印方法
        private string PrintReport()
        {
            string message;

            try
            {
                // Both names start empty and are filled by whichever report branch runs; the
                // parameter list is shared by every branch.
                var val = new PrintSettings
                {
                    reportName = "",
                    listName="",
                    _parameterList = new List<ReportParameter>(),
                };
                //报表显示公司及日期
                using (var sysInfo = _biz.QuerySysInfo())
                {
                    // Operator, time and company come from the first row of the first table, and
                    // are skipped entirely when no table comes back.
                    if (sysInfo != null && sysInfo.Tables.Count>0 )
                    {
                        val._parameterList.Add(new ReportParameter("operator", sysInfo.Tables[0].Rows[0]["operateuser"].ToString()));
                        val._parameterList.Add(new ReportParameter("operationtime", sysInfo.Tables[0].Rows[0]["operationtime"].ToString()));
                        // When pc_name is empty, companyName falls back to pc_code.
                        if (string.IsNullOrEmpty(sysInfo.Tables[0].Rows[0]["pc_name"].ToString()))
                        {
                             val._parameterList.Add(new ReportParameter("companyName", sysInfo.Tables[0].Rows[0]["pc_code"].ToString()));
                        }
                        else
                        {
                             val._parameterList.Add(new ReportParameter("companyName", sysInfo.Tables[0].Rows[0]["pc_name"].ToString()));
                        }
                    }
                }                


                // A different code name goes to PrintEwmcode depending on BaChecked; the Ba
                // variant also receives GoodCode.
                if (!BaChecked)
                {
                    _reportParameterEwmHelper.PrintEwmcode("ICS_Status", val._parameterList);
                }
                else
                {

                    var GoodCode = "";
                    // GoodCode is the fjm value from the first row for the period, or stays empty
                    // when there is no table or no row.
                    using (var LsDataset = _biz.Get_jhfpl_ds(SbYm))
                    {
                        if (LsDataset!= null &&LsDataset.Tables.Count!=0 )
                        {
                            if (LsDataset.Tables[0].Rows.Count > 0)
                            {
                                GoodCode = LsDataset.Tables[0].Rows[0]["fjm"].ToString();
                            }
                        }
                    }

                    val._parameterList.Add(new ReportParameter("GoodCode",GoodCode));

                    _reportParameterEwmHelper.PrintEwmcode("ICS_Status_BA", val._parameterList);
                }

                // Each branch fetches a typed list for SbYm. A non-empty list opens a dialog; an
                // empty or null list sets the no-data flag and returns an empty message.
                if (SbChecked)
                {
                    val.reportName = "ICS_Status_SB";
                    val.listName = "jlsb_info";
                    var jlsb = _biz.GetPrintData<jlsb_info>(val.listName, SbYm);
                    string percent = "";
                    // The returned text is used as a format string: {0} receives SbYm, {1}
                    // LastSbYm and {2} LastSbYearText.
                    string SheetNames = _biz.TryCalculatePrint();
                    string LastSbYm = "";
                    string LastSbYearText = "";

                    // For month 12 the period is used as is, so Y12 gives year Y and Y12. Any
                    // other month moves to December of the prior year, so Y03 gives Y-1 and
                    // (Y-1)12. A length other than 6 leaves both empty.
                    if (SbYm.Length == 6)
                    {
                        if(SbYm.Substring(4, 2) == "12")
                        {
                            LastSbYearText = SbYm.Substring(0, 4);
                            LastSbYm = SbYm;
                        }
                        else
                        {
                            LastSbYearText = ((SbYm.Substring(0, 4)).ToInt() - 1).ToString();
                            LastSbYm = LastSbYearText + "12";
                        }
                    }
                    
                    // The first row of the returned table supplies old_tt29 and old_tt28; percent
                    // stays empty when no row comes back.
                    var SbTotalInfo = _biz.Get_ControlTable_ds(string.Format(SheetNames, SbYm, LastSbYm, LastSbYearText));
                    if (SbTotalInfo != null && SbTotalInfo.Tables[0]!=null && SbTotalInfo.Tables[0].Rows.Count > 0)
                    {
                        decimal LengthChina = 0.00M;
                        DataRow SbTotalDataRow = SbTotalInfo.Tables[0].Rows[0];

                        decimal old_tt29 = SbTotalDataRow["old_tt29"].ToString().ToDecimal();
                        decimal old_tt28 = SbTotalDataRow["old_tt28"].ToString().ToDecimal();
                        // A zero old_tt28 gives 0 instead of dividing by zero.
                        if (old_tt28 == 0)
                        {
                            LengthChina = 0;
                        }
                        else
                        {
                            // The ratio is scaled to a percentage, e.g. old_tt29 45 and old_tt28
                            // 60 give 75, and 1 and 3 give 33.333….
                            LengthChina = ((old_tt29 * 100) / old_tt28);
                        }

                        // The result is clamped into 0–100, so 150 becomes 100 and a negative
                        // value becomes 0.
                        if (LengthChina < 0)
                        {
                            LengthChina = 0;
                        }
                        else if (LengthChina > 100)
                        {
                            LengthChina = 100;
                        }                          

                        // Formats with at most two decimals and no trailing zeros, so 33.333
                        // becomes "33.33" and 75 becomes "75".
                        percent = (Convert.ToDecimal(LengthChina)).ToString("#0.##");

                    }
                    val._parameterList.Add(new ReportParameter("percent", percent));

                    // The dialog is a window and this method runs on a background task, so
                    // creating and showing it is pushed to the application dispatcher and waits
                    // there.
                    if (jlsb != null && jlsb.Count > 0)
                    {
                        Action t = () =>
                        {
                            var dialog = new Frm_PrintDialog();
                            dialog.PrintReport(val.reportName, jlsb, val.listName, val._parameterList.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            dialog.Show();
                        };
                        Application.Current.Dispatcher.Invoke(t);
                    }
                    else
                    {
                        // Returning an empty string here makes Execute show the inline no-data
                        // text instead of a message box.
                        IsShowMessageText = true;
                        return "";
                    }
                }

                else if (CkChecked)
                {
                    val.reportName = "ICS_Status_CK";
                    val.listName = "jlck_info";
                    var jlck = _biz.GetPrintData<jlck_info>(val.listName, SbYm);
                    if (jlck != null && jlck.Count > 0)
                    {
                        Action t = () =>
                        {
                            var dialog = new Frm_PrintDialog();
                            dialog.PrintReport(val.reportName, jlck, val.listName, val._parameterList.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            dialog.Show();
                        };
                        Application.Current.Dispatcher.Invoke(t);
                    }
                    else
                    {
                        IsShowMessageText = true;
                        return "";
                    }
                }

                else if (JkChecked)
                {
                    val.reportName = "ICS_Status_JK" ;
                    val.listName = "jljk_info";
                    var jljk = _biz.GetPrintData<jljk_info>(val.listName, SbYm);
                    if (jljk != null && jljk.Count > 0)
                    {
                        Action t = () =>
                        {
                            var dialog = new Frm_PrintDialog();
                            dialog.PrintReport(val.reportName, jljk, val.listName, val._parameterList.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            dialog.Show();
                        };
                        Application.Current.Dispatcher.Invoke(t);
                    }
                    else
                    {
                        IsShowMessageText = true;
                        return "";
                    }
                }

                else if (FkChecked)
                {
                    val.reportName = "ICS_Status_FK";
                    val.listName =  "jlfk_info" ;
                    var jlfk = _biz.GetPrintData<jlfk_info>(val.listName, SbYm);
                    if (jlfk != null && jlfk.Count > 0)
                    {
                        Action t = () =>
                        {
                            var dialog = new Frm_PrintDialog();
                            dialog.PrintReport(val.reportName, jlfk, val.listName, val._parameterList.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            dialog.Show();
                        };
                        Application.Current.Dispatcher.Invoke(t);

                    }
                    else
                    {
                        IsShowMessageText = true;
                        return "";
                    }
                }

                else if (BaChecked)
                {
                    // Unlike the other branches, this one adds an sb_ym parameter and loads its
                    // rows through GetPrintJLBAData.
                    val.reportName = ReportName.BaReportName;
                    val.listName = "jlba_info";
                    val._parameterList.Add(new ReportParameter("sb_ym", SbYm));
                    var jlba =_biz.GetPrintJLBAData<jlba_info>(SbYm);

                    if (jlba != null && jlba.Count > 0)
                    {
                        Action t = () =>
                        {
                            var dialog = new Frm_PrintDialog();
                            dialog.PrintReport(val.reportName, jlba, val.listName,  val._parameterList.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            dialog.Show();
                        };
                        Application.Current.Dispatcher.Invoke(t);
                    }
                    else
                    {
                        IsShowMessageText = true;
                        return "";
                    }

                }

                // Also reached when none of the five flags is set, in which case no dialog was
                // opened.
                message = "操作成功";
            }
            catch (Exception ex)
            {
                // Any failure while querying or building the report is logged and turned into the
                // failure message, so callers receive text rather than an exception.
                CommonFunctions.WriteExceptionLog(ex,"");
                message = "打印失败";
            }
            return message;
        }

        /// <summary>
        /// The window argument is used to close the dialog on success and to parent message boxes.
        /// </summary>
        private void Execute(MetroWindow a)
        {
            var mssv = "";          
            Task t=null;

            // Runs on a thread-pool task; its result is passed to the continuation through the
            // captured mssv.
            Action task = delegate
            {
                IsPrinting = true;
                ProgressBarVisibility = Visibility.Visible;
                mssv = Print();
            };
            try
            {
                TxtMessageTextVisibility = Visibility.Hidden;
                // When validation fails nothing is started and no message box is shown.
                if (DataCheck())
                {
                    t = Task.Factory.StartNew(task);
                    // Runs after the task finishes and moves back to the UI dispatcher to reset
                    // IsPrinting and the progress bar, set the no-data text, and act on the
                    // message.
                    t.ContinueWith(_ =>
                        {
                            Application.Current.Dispatcher.Invoke((Action)delegate
                            {
                                IsPrinting = false;
                                ProgressBarVisibility = Visibility.Collapsed;

                                if (IsShowMessageText)
                                {
                                    TxtMessageTextVisibility = Visibility.Visible;
                                }
                                else
                                {
                                    TxtMessageTextVisibility = Visibility.Hidden;
                                }

                                // Closes the window only for the exact success string; setting
                                // DialogResult ends the dialog.
                                if (mssv.Equals("操作成功") && null != a) //成功则关闭
                                {
                                    a.DialogResult = false;
                                    return;
                                }
                                // An empty message means no rows were found, which is shown only
                                // through the inline text, so no message box appears.
                                if (!String.IsNullOrEmpty(mssv))
                                {
                                    ETRIMP_MessageBoxWPF.Show(a, mssv);
                                }

                            });

                        }
                                );
                }
            }
            catch (Exception ex)
            {
                // Handles failures raised while validating or starting the task on the calling
                // thread; failures inside Print are already turned into messages.
                IsPrinting = false;
                ProgressBarVisibility = Visibility.Collapsed;
                CommonFunctions.WriteExceptionLog(ex, string.Empty);
                ETRIMP_MessageBoxWPF.Show(a, "操作失败");
            }
        }
        /// <summary>
        /// Closing is refused while a print is running, and a null window is ignored.
        /// </summary>
        private void Cancel(Window a)
        {
            if (!IsPrinting)
            { 
                if (null != a)
                    a.DialogResult = false;
            }
        }
        #endregion
    }
}
