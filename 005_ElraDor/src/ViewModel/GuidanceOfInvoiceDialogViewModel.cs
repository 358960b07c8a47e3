/*
 * Builds one text statement from the identifiers of the selected rows on a background task, passes
 * it to InvoiceDataLogic.ExecuteSql, and reports the outcome in a lower-right popup window. Init
 * must run first to load the message, the selected rows and the row index. Save then stores the
 * dialog window and starts Execute, and the _isRunning flag makes Save ignore further clicks until
 * the UI continuation finishes. Succeed and Cancel only set the dialog result of the window passed
 * to them.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using LannoRel.ViewModel;
using static ETRIMP_Common.CommonFunctions;

namespace ElraDor.ViewModel
{
    class GuidanceOfInvoiceDialogViewModel : ObservableObject
    {
        /// <summary>
        /// One instance serves both the insert-date lookup and the execution of the built
        /// statement.
        /// </summary>
        readonly InvoiceDataLogic _invoiceDataLogic = new InvoiceDataLogic();
        public List<Selected> SelectedList = new List<Selected>();
        public List<string> StrList = new List<string>();
        private string _message;
        private Visibility _progressBarVisibility = Visibility.Hidden;
        private Window _window;
        private string _showTitle = string.Empty;
        private string _showTrimTitle = string.Empty;
        public int RowIndex;
        /// <summary>
        /// Set at the start of Execute and cleared either in the UI continuation or when starting
        /// the task throws.
        /// </summary>
        private bool _isRunning;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public string ShowTitle
        {
            get { return _showTitle; }
            set
            {
                _showTitle = value;
                RaisePropertyChanged("ShowTitle");
            }
        }

        public string ShowTrimTitle
        {
            get { return _showTrimTitle; }
            set
            {
                _showTrimTitle = value;
                RaisePropertyChanged("ShowTrimTitle");
            }
        }

        public void Init(string message, IEnumerable<Selected> list, int rowIndex)
        {
            Message = message;
            // ToList copies the rows into a new list, so later changes to the caller's sequence do
            // not reach Execute.
            SelectedList = list.ToList();
            RowIndex = rowIndex;
        }

        private bool ClickCellEdit()
        {
            return true;
        }

        /// <summary>
        /// Each read of the property builds a new command that wraps Save.
        /// </summary>
        public RelayCommand<Window> SaveCommand => new RelayCommand<Window>(Save);

        public RelayCommand<MetroWindow> SucceedCommand => new RelayCommand<MetroWindow>(Succeed);

        public RelayCommand<Window> CancelCommand => new RelayCommand<Window>(Cancel);

        private void Execute()
        {
            try
            {
                // The task body writes this flag and the continuation reads it, which happens only
                // after the task has completed.
                bool isXZ = false;
                _isRunning = true;
                Task task = Task.Factory.StartNew(new Action(delegate
                {
                    var bgdNos = new StringBuilder();
                    var insertKeys = new StringBuilder();
                    string message = string.Empty;
                    // The flag is read from the static GuidanceOfInvoiceViewModel.instance on the
                    // worker thread.
                    if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                    {
                        message = "节点 {0} 不能修改";
                        string where = string.Empty;
                        SelectedList.ForEach(_lto =>
                        {
                            // A row adds its BgdNo when that value is non-empty, otherwise its
                            // InsertBgdKey, and a row with both empty adds nothing. Single quotes
                            // are doubled and each value is quoted with a leading comma, so rows
                            // "A" and "B'C" give ",'A','B''C'".
                            if (!string.IsNullOrEmpty(_lto.GetValue("BgdNo")))
                                bgdNos.Append(string.Format(",'{0}'", _lto.GetValue("BgdNo").Replace("'", "''")));
                            else if (!string.IsNullOrEmpty(_lto.GetValue("InsertBgdKey")))
                                insertKeys.Append(string.Format(",'{0}'", _lto.GetValue("InsertBgdKey").Replace("'", "''")));
                        });
                        // Dropping the first character removes the leading comma, which turns
                        // ",'A','B''C'" into "'A','B''C'".
                        if (bgdNos.Length > 0)
                            bgdNos.Remove(0, 1);
                        if (insertKeys.Length > 0)
                            insertKeys.Remove(0, 1);

                        // Only the BgdNo list sets where, so with insert keys alone where stays
                        // empty. With no keys at all, message keeps only its prefix.
                        if (bgdNos.Length > 0 && insertKeys.Length == 0)
                        {
                            message = message + "<BgdNo> = " + bgdNos.ToString() + ";";
                            where = "<BgdNo> = " + bgdNos.ToString() + ";";
                        }
                        else if (bgdNos.Length == 0 && insertKeys.Length > 0)
                        {
                            message = message + "<InsertBgdKey> = " + insertKeys.ToString() + ";";
                        }
                        else if (bgdNos.Length > 0 && insertKeys.Length > 0)
                        {
                            message = message + "<BgdNo> = " + bgdNos.ToString() + ";";
                            message = message + "<InsertBgdKey> = " + insertKeys.ToString() + ";";
                            where = "<BgdNo> = " + bgdNos.ToString() + ";";
                        }

                        string month = "<月份> = ";
                        // The insert date from the logic class and the where text are appended.
                        // When ShowTitle equals "WaiQuan_BgdNo", the month label and where are
                        // appended a second time.
                        message = string.Format("{0}{1}{2}{3}", message, _invoiceDataLogic.GetInsertBgdDate(), where, ShowTitle == "WaiQuan_BgdNo" ? month + where : "");
                    }
                    else
                    {
                        message = "非PtFp";
                        SelectedList.ForEach(_lto =>
                        {
                            // Casting through object compiles for any row type, but it throws
                            // InvalidCastException for rows of any other type, and that faults the
                            // task.
                            var melt = (GuindanceInvoiceCkbgdFpZzModel)(object)_lto;
                            if (!string.IsNullOrEmpty(melt.BgdNoShow))
                                bgdNos.Append(string.Format(",'{0}'", melt.BgdNoShow.Replace("'", "''")));
                        });
                        // The comma is removed and the message extended only when at least one
                        // BgdNoShow was non-empty.
                        if (bgdNos.Length > 0)
                        {
                            bgdNos.Remove(0, 1);
                            message = message + "<BgdNo> = " + bgdNos.ToString() + ";";
                        }
                    }

                    // The update counts as a success only when ExecuteSql returns more than zero.
                    // An exception here leaves isXZ false.
                    isXZ = _invoiceDataLogic.ExecuteSql(message) > 0;
                }));
                // The continuation runs after success and after a fault alike. A fault is logged
                // and then shown as a failed update.
                task.ContinueWith(new Action<Task>(delegate (Task t)
                {
                    if (t.IsFaulted)
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(t.Exception, "SaveCommand");
                    // Dispatcher.Invoke runs this block synchronously on the UI thread, which owns
                    // the bound properties, the popup and the dialog window.
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            var winMsg = new WinLowerRightMsg(true);
                            ((LowerRightMsgViewModel)winMsg.DataContext).Title = "请确认";
                            ((LowerRightMsgViewModel)winMsg.DataContext).IsEnableClick = false;
                            // On success the popup shows the success text and the explain text.
                            // Otherwise it shows the failure text in the Error state.
                            if (isXZ)
                            {
                                ((LowerRightMsgViewModel)winMsg.DataContext).Text = ShowTitle + "修改成功";
                                ((LowerRightMsgViewModel)winMsg.DataContext).ExplainText = string.Format("[{0}]个节点", ShowTitle, RowIndex);
                            }
                            else
                            {
                                ((LowerRightMsgViewModel)winMsg.DataContext).Text = ShowTitle + "修改失败";
                                ((LowerRightMsgViewModel)winMsg.DataContext).ShowState = ShowState.Error;
                            }

                            // The dialog result is set to true whether or not the update
                            // succeeded.
                            _window.DialogResult = true;
                            winMsg.Show();
                            _isRunning = false;
                        }));
                    }));
                }));
            }
            catch (Exception ex)
            {
                // This catch handles only exceptions thrown while starting the task or attaching
                // the continuation. Errors inside the task appear as t.IsFaulted instead.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SaveCommand");
                _isRunning = false;
            }
        }

        private void Save(Window window)
        {
            // This check drops repeat clicks while a run is in progress, so only one statement
            // executes at a time.
            if (_isRunning)
                return;
            _window = window;
            Execute();
        }

        /// <summary>
        /// Casts the command parameter to Window and closes it with a true result, without starting
        /// Execute.
        /// </summary>
        private static void Succeed(object window)
        {
            ((Window)window).DialogResult = true;
        }

        private static void Cancel(object window)
        {
            ((Window)window).DialogResult = false;
        }
    }
}
