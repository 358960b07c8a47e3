/*
 * Backs a dialog that previews a report of wtdb_info records for one chosen day. The window binds
 * SqDate, ErrorText and ProgressBarVisibility, and passes itself to the OK and Cancel commands.
 * OkCommand checks on the UI thread that the cached rows contain that day. It then builds report
 * parameters on a pool thread and marshals back through the dispatcher to open the report and
 * close the dialog. The private InPrint flag is set before the work starts and cleared on each
 * exit path, so a second OK or a Cancel does nothing while a print is running.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using DradaZo;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using Entities.WM.WZFEntities;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public class FTCSPrintViewModel : ObservableObject
    {
        /// <summary>
        /// Starts on today's date with no error text and the progress bar hidden; InitData can
        /// later replace the date.
        /// </summary>
        public FTCSPrintViewModel()
        {
            ErrorText = "";
            SqDate = DateTime.Now;
            ProgressBarVisibility = Visibility.Collapsed;
        }

        /// <summary>打印日期: the day the agency page's print opens on (the chosen record's application date)</summary>
        public void InitData(DateTime sqDate)
        {
            SqDate = sqDate;
        }



        /// <summary>
        /// Loaded lazily on first read with every wtdb_info row and cached for the view model's
        /// lifetime, so rows added later are not seen; a null query result is queried again on the
        /// next read.
        /// </summary>
        public IList<wtdb_info> ListPrint
        {

            get
            {
                if (listprint == null)
                {
                    listprint = new WZFBizLogic().QueryData<wtdb_info>("select * from wtdb_info");
                }
                return listprint;
            }
        }


        private IList<wtdb_info> listprint;





        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        private Visibility progressBarVisibility;


        public DateTime SqDate
        {
            get { return sqdate; }
            set
            {
                sqdate = value;
                RaisePropertyChanged("SqDate");
            }
        }


        private DateTime sqdate;


        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }
        private string errorText;

        /// <summary>
        /// A new command is built on every read. While InPrint is true the click is ignored, so the
        /// window cannot be closed mid-print; otherwise a false DialogResult closes it.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(e =>
                {
                    if (InPrint) return;
                    e.DialogResult = false;
                });
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand<Window>(a =>
                {
                    // Re-entry guard: a second click while the first print is still running
                    // returns at once.
                    if (InPrint == true) return;

                    try
                    {
                        InPrint = true;
                        ErrorText = "";
                        ProgressBarVisibility = Visibility.Visible;

                        if (ListPrint != null && ListPrint.Count > 0)
                        {

                            // Days are matched by formatting both values as yyyy-MM-dd, so the
                            // time of day is ignored: a record at 09:30 and SqDate at midnight of
                            // the same day give equal strings.
                            if (ListPrint.Count(c => Convert.ToDateTime(c.sq_date).ToString("yyyy-MM-dd") == this.SqDate.ToString("yyyy-MM-dd")) >= 1)
                            {
                                // Everything from here runs on a pool thread, so exceptions in it
                                // never reach the catch below. That catch covers only the
                                // synchronous checks, and a failure inside the task is handled by
                                // the continuation attached to it.
                                Task.Factory.StartNew(() =>
                                {

                                    List<ReportParameter> Prints = new List<ReportParameter>();


                                    System.Data.DataSet ds = null;
                                    // The template rows are only needed to fill Prints; the
                                    // finally disposes the DataSet even if the helper throws.
                                    try
                                    {
                                        string sql = "select * from v_template where warehouse_code ='0005' and template_class = 'ptdh' and (ysqd_guid ='11' or ysqd_guid ='53')";
                                        ds = (System.Data.DataSet)new DradaZo.WZFBizLogic().QueryTable(sql);

                                        new TemplateParameterHelper().AddTemplateParameters(Prints, ds);
                                    }
                                    finally
                                    {
                                        if (ds != null)
                                        {
                                            ds.Dispose();
                                        }
                                    }

                                    // PRINTTIME carries the moment the parameters were built, in
                                    // 24-hour form.
                                    Prints.Add(new ReportParameter("PRINTTIME", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                                    new ReportParameterEwmHelper().PrintEwmcode("WmlPtdhDc", Prints);

                                    // The flag is released here, before the report opens, while
                                    // the progress bar is hidden only inside the dispatcher
                                    // action.
                                    InPrint = false;


                                    // Same day filter as the check above, now producing the rows
                                    // the report is filled from; it runs on the pool thread
                                    // against the cached list.
                                    var list = ListPrint.Where(c => Convert.ToDateTime(c.sq_date).ToString("yyyy-MM-dd") == this.SqDate.ToString("yyyy-MM-dd")).ToList();

                                    // Creating the print dialog and setting DialogResult touch WPF
                                    // objects, so this runs on the UI thread through
                                    // Dispatcher.Invoke, which blocks the pool thread until it
                                    // finishes.
                                    Action print = () =>
                                    {
                                        Frm_PrintDialog f = new Frm_PrintDialog();
                                        f.PrintReport<wtdb_info>("ZFPtdHhd", list, "Frm_EasyReport", (ReportParameter[])Prints.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString());
                                        f.Show();

                                        // Setting DialogResult to true closes the calling window;
                                        // the null check covers a command invoked without a window
                                        // parameter.
                                        if (a != null)
                                        {
                                            a.DialogResult = true;
                                        }

                                        ProgressBarVisibility = Visibility.Collapsed;
                                    };

                                    System.Windows.Application.Current.Dispatcher.Invoke(print);

                                }).ContinueWith(t =>
                                {
                                    // Runs only when the task faulted: resets the flag and the
                                    // progress bar and logs the innermost exception.
                                    InPrint = false;
                                    ProgressBarVisibility = Visibility.Collapsed;
                                    CommonFunctions.WriteExceptionLog(t.Exception.GetBaseException(), "自提-点货单 点货单打印预览");
                                }, TaskContinuationOptions.OnlyOnFaulted);
                            }
                            else
                            {
                                // The table has rows, but none fall on SqDate, so the no-data
                                // message is shown and the state is reset for another try.
                                ErrorText = "所选日期的数据不存在!";
                                ProgressBarVisibility = Visibility.Collapsed;
                                InPrint = false;
                            }
                        }
                        else
                        {
                            // Reached when ListPrint is null or empty; the prompt is shown and the
                            // state reset.
                            ErrorText = "请选择日期!!";
                            ProgressBarVisibility = Visibility.Collapsed;
                            InPrint = false;
                        }


                    }
                    catch (Exception ex)
                    {
                        // Catches failures in the synchronous part only: loading ListPrint, the
                        // date check and starting the task.
                        InPrint = false;
                        ProgressBarVisibility = Visibility.Collapsed;
                        CommonFunctions.WriteExceptionLog(ex, "自提-点货单 点货单打印预览");
                    }

                });
            }

        }

        private bool inPrint;
        /// <summary>
        /// Plain flag with no change notification. It is read and written on both the UI thread and
        /// the pool thread.
        /// </summary>
        private bool InPrint
        {
            get { return inPrint; }
            set { inPrint = value; }
        }
    }
}
