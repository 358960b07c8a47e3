/*
 * Prints import customs declarations chosen either by a comma-separated list of declaration
 * numbers or by a date range. OkCommand starts a background task that calls Print. Print runs
 * PrintBefore to validate the input, and then DataPrintZX loads the records, sorts them and opens
 * a print preview on the UI thread. When the preview reports that printing has finished,
 * AfterPrint updates the print count of the declarations that were printed. State passes between
 * these steps through shared fields: bgdNoList and sb are filled by PrintBefore and read later,
 * and IsShowMessageText and the returned string decide what the command's continuation shows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;


using MiroMex;
using ETRIMP_ControlLibrary;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using Entities.CustomsDeclaration;
using System.Text.RegularExpressions;
using ElraDor.WPFControl;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 进口打印选项窗口视图模型
    /// </summary>
    public class ImportPrintingOptionsVM : ElraDor.Helper.ObservableObject
    {

        /// <summary>
        /// This single query object is used for number validation, data loading, system info and
        /// the print-count update.
        /// </summary>
        private readonly CustomerDeclarationQuery cdQuey = new CustomerDeclarationQuery();

        /// <summary>
        /// 父类窗口
        /// </summary>
        Window win;
        /// <summary>
        /// 报关单数据
        /// </summary>
        IList<CustomsDeclarationForImport> returnList;

        /// <summary>
        /// True selects printing by the numbers in Bgd_no, and false selects the date range. The
        /// setter raises no change notification, so only the binding writing to it changes it.
        /// </summary>
        bool _BgdNoChecked = true;
        /// <summary>
        /// 是否使用报关单号
        /// </summary>
        public bool BgdNoChecked
        {
            get { return _BgdNoChecked; }
            set { _BgdNoChecked = value; }
        }


        /// <summary>
        /// PrintBefore fills this list from the split Bgd_no text and DataPrintZX reads it, so it
        /// reflects the last validation run. It can hold empty entries, which both readers skip.
        /// </summary>
        List<string> bgdNoList = new List<string>();
        /// <summary>
        /// Starts as an empty string, which PrintBefore treats as no number entered.
        /// </summary>
        string bgd_no = string.Empty;
        /// <summary>
        /// 报关单号
        /// </summary>
        public string Bgd_no
        {
            get { return bgd_no; }
            set
            {
                bgd_no = value;
                RaisePropertyChanged(() => Bgd_no);
            }
        }
        /// <summary>
        /// Both ends of the range default to the moment the view model is created.
        /// </summary>
        DateTime dtm_Date_Start = DateTime.Now;
        /// <summary>
        /// 时间段开始时间
        /// </summary>
        public DateTime Lj_Date_Start
        {
            get { return dtm_Date_Start; }
            set
            {
                dtm_Date_Start = value;
                RaisePropertyChanged(() => Lj_Date_Start);
            }
        }
        DateTime dtm_Date_End = DateTime.Now;
        /// <summary>
        /// 时间段结束时间
        /// </summary>
        public DateTime Lj_Date_End
        {
            get { return dtm_Date_End; }
            set
            {
                dtm_Date_End = value;
                RaisePropertyChanged(() => Lj_Date_End);
            }
        }

        /// <summary>
        /// A public field with no notification. Print, PrintBefore and DataPrintZX set it on the
        /// worker task, and only OkCommand's continuation reads it, turning it into
        /// TxtMessageTextVisibility.
        /// </summary>
        public bool IsShowMessageText;//是否显示输入报关单号或时间段不正确的提示
        Visibility visibali_txtMessageText = Visibility.Hidden;//检查是否填入报关单号或时间的提示
        /// <summary>
        /// 检查是否填入报关单号或时间的提示显示或隐藏
        /// </summary>
        public Visibility TxtMessageTextVisibility
        {
            get
            {
                return visibali_txtMessageText;
            }
            set
            {
                visibali_txtMessageText = value;
                RaisePropertyChanged(() => TxtMessageTextVisibility);
            }
        }

        Visibility visibali_pb_Print = Visibility.Collapsed;//是否正在打印进度条隐藏
        /// <summary>
        /// 是否正在打印进度条
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return visibali_pb_Print;
            }
            set
            {
                visibali_pb_Print = value;
                RaisePropertyChanged(() => ProgressBarVisibility);
            }
        }
        /// <summary>
        /// Set at the start of the print task and cleared in its continuation. While it is true,
        /// GddyBtnCanal refuses to close the window.
        /// </summary>
        public bool IsPrinting;

        /// <summary>
        /// Collects one line per invalid or unknown declaration number during PrintBefore. The
        /// IsPrintSuccess setter copies it into DataErrowString, so it must be filled before
        /// IsPrintSuccess is set to false.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        /// <summary>
        /// 打印前的相关判断
        /// </summary>
        private bool PrintBefore()
        {
            // Cleared first so that messages from an earlier attempt are not shown again.
            sb.Clear();
            try
            {
                if (BgdNoChecked)
                {//勾选了使用报关单号

                    //如果报关单号为空时,提示相关信息
                    if (Bgd_no.Length == 0)
                    {
                        IsShowMessageText = true;
                        return false;
                    }
                    // Full-width commas become ASCII commas so both separators split the same way,
                    // and assigning through the property pushes the cleaned text back to the view.
                    // Example: "A，B,,C" becomes "A,B,,C" and splits into A, B, an empty entry and
                    // C.
                    Bgd_no = Bgd_no.Replace("，", ",");
                    bgdNoList = Bgd_no.Split(',').ToList();
                    string notBgdNo = "";
                    foreach (var noBgdNo in bgdNoList)
                    {
                        // Empty pieces from doubled or trailing commas are skipped and not
                        // reported.
                        if (string.IsNullOrEmpty(noBgdNo))
                            continue;
                        if (!Regex.IsMatch(noBgdNo, notBgdNo))
                        {
                            if (sb.Length > 0)
                                sb.Append("\n");
                            sb.Append("报关单号：【" + noBgdNo + "】不是一个有效的报关单号数据！");
                            continue;
                        }
                        // A number passes only if the query counts at least one stored record for
                        // it. The loop carries on after a miss so that every bad number ends up in
                        // a single message.
                        if (cdQuey.GetCountByBgdNo(false, noBgdNo) <= 0)
                        {
                            if (sb.Length > 0)
                                sb.Append("\n");
                            sb.Append("报关单号：【" + noBgdNo + "】 在系统中未找到相关记录！");
                        }
                    }
                    // Any collected message stops printing. Setting IsPrintSuccess to false copies
                    // sb into DataErrowString, shows the detail and opens the error flyout.
                    if (sb.Length > 0)
                    {
                        IsPrintSuccess = false;
                        return false;
                    }
                }
                else
                {//勾选了使用时间段
                    long llDateStart = ETRIMP_Common.CommonFunctions.ConvertDateTimeToInt(this.dtm_Date_Start);
                    long llDateEnd = ETRIMP_Common.CommonFunctions.ConvertDateTimeToInt(this.dtm_Date_End);
                    // The difference is divided by 24, 3600 and 1000 in turn. Integer division
                    // truncates toward zero, so f is negative only when the end precedes the start
                    // by at least 86,400,000 units; a smaller negative gap gives 0 and passes the
                    // check below.
                    long f = (llDateEnd - llDateStart) / 24 / 3600 / 1000;//查询时间范围
                    long nowDate = ETRIMP_Common.CommonFunctions.ConvertDateTimeToInt(DateTime.Now);
                    // Rejects a range when either end is later than the current time.
                    if (nowDate < llDateStart || nowDate < llDateEnd)
                    {
                        return false;
                    }
                    if (f < 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is rethrown carrying the full text of the original, and Print turns it
                // into the generic failure message.
                throw new Exception(ex.ToString());
            }
            return true;
        }

        /// <summary>
        /// 打印是否成功
        /// </summary>
        bool _isPrintSuccess;

        /// <summary>
        /// Setting it to false shows the error detail, copies sb into DataErrowString and opens the
        /// flyout. Setting it to true hides the detail and closes the flyout. It raises no
        /// notification of its own, only through the properties it sets.
        /// </summary>
        public bool IsPrintSuccess
        {
            get { return _isPrintSuccess; }
            set
            {
                _isPrintSuccess = value;
                if (_isPrintSuccess)
                {
                    ErrowDetailVisibility = Visibility.Collapsed;
                }
                else
                {
                    ErrowDetailVisibility = Visibility.Visible;
                    DataErrowString = sb.ToString();
                }
                IsOpenFlyDataErrow = !_isPrintSuccess;
            }
        }

        string dataErrowString = "";

        /// <summary>
        /// 错误详情
        /// </summary>
        public string DataErrowString
        {
            get { return dataErrowString; }
            set
            {
                dataErrowString = value;
                RaisePropertyChanged(() => DataErrowString);
            }
        }

        Visibility visibali_txtDataErrow = Visibility.Collapsed;

        /// <summary>
        /// 错误详情 显示隐藏
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return visibali_txtDataErrow; }
            set
            {
                visibali_txtDataErrow = value;
                RaisePropertyChanged(() => ErrowDetailVisibility);
            }
        }

        bool isFlyDataErrow;

        /// <summary>
        /// Bound open state of the error flyout. IsPrintSuccess opens it on failure, and the two
        /// mouse commands at the end of the class close and reopen it.
        /// </summary>
        public bool IsOpenFlyDataErrow
        {
            get { return isFlyDataErrow; }
            set
            {
                isFlyDataErrow = value;
                RaisePropertyChanged(() => IsOpenFlyDataErrow);
            }
        }

        /// <summary>
        /// 打印方法
        /// </summary>
        public string Print()
        {
            try
            {
                // Reset before validation so that a hint from the previous attempt clears unless
                // this run sets it again.
                IsShowMessageText = false;
                if (PrintBefore()) //若打印前判定符合内容，则执行打印
                {
                    return DataPrintZX();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from PrintBefore become the generic failure text, which OkCommand
                // shows in a message box.
                return WindowMessage.AppMsgBoxStr.sPrintFailMsg;
            }
            // An empty result means validation stopped the print. OkCommand then shows no message
            // box, leaving the hint text or the error flyout to explain why.
            return String.Empty;
        }

        /// <summary>
        /// 准备数据大量打印
        /// </summary>
        /// <returns></returns>
        private string DataPrintZX()//打印(条码1,条码2)
        {
            string rev = "";
            try
            {

                if (BgdNoChecked) //按报关单号码查询
                {
                    string bgdnostr = "";
                    foreach (string bgdno in bgdNoList)
                    {
                        if (!string.IsNullOrEmpty(bgdno))
                        {
                            // Each number is wrapped in single quotes with any embedded quotes
                            // doubled. For example, A and B'X give 'A','B''X', once the trailing
                            // comma is trimmed.
                            bgdnostr = bgdnostr + "'" + bgdno.Replace("'", "''") + "',";
                        }
                    }
                    returnList = cdQuey.GetImportBgdDataByBgdnoListPrint(bgdnostr.TrimEnd(','));//根据报关单号获取 报关单主表，表体
                }
                else //按日期段查询
                {
                    returnList = cdQuey.GetImportBgdDataByDatePrint(this.dtm_Date_Start, this.dtm_Date_End);//根据日期段获取 报关单主表，表体
                }
                // Records are ordered by spxh, so the report follows that key and not the query
                // order.
                returnList = returnList.OrderBy(o => o.spxh).ToList();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                new ElraDor.WPFControl.ETRIMP_CustomsDeclarationForExportReportWPF();
                            }), null);

                List<ReportParameter> reports = new List<ReportParameter>();
                #region 添加条码打印
                // System info supplies the barcode parameters Tm1 and Tm2 from the Qydlbm and
                // Wsjgbm columns of the first row. If no table comes back, the report gets no
                // parameters.
                using (DataSet ds = cdQuey.QuerySysInfo())
                {
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        reports.Add(new ReportParameter("Tm1", ds.Tables[0].Rows[0]["Qydlbm"].ToString()));
                        reports.Add(new ReportParameter("Tm2", (ds.Tables[0].Rows[0]["Wsjgbm"].ToString())));
                    }
                }
                #endregion
                if (returnList != null && returnList.Count > 0)//打印数据不为空
                {
                    IList<CustomsDeclarationForImport> printList = this.returnList;
                    // The dialog is created and shown through the dispatcher because this method
                    // runs on OkCommand's worker task. Invoke blocks until the dialog is shown and
                    // the finish handler is attached.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Frm_PrintDialog frm_printdialog = new Frm_PrintDialog();
                        frm_printdialog.PrintReport("CustomsDeclarationForImport.frx", printList, "IT8", reports.ToArray(), GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                        frm_printdialog.Show();
                        // AfterPrint receives the list this preview was built from, so a later
                        // print that replaces the returnList field does not affect it.
                        frm_printdialog.OnPrintFinish += () => this.AfterPrint(printList);
                    }), null);
                }
                else
                {
                    // No records matched, so the hint text is shown, and the empty result means no
                    // message box appears.
                    IsShowMessageText = true;
                    return "";
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "进口大量打印报关单错误：");
                return WindowMessage.AppMsgBoxStr.sPrintFailMsg;
            }
            // The success text is returned once the preview is shown, not when printing ends.
            // OkCommand treats this exact string as success and shows no box.
            return WindowMessage.AppMsgBoxStr.sPrintSuccessMsg2;
        }

        /// <summary>
        /// 打印完成之后方法
        /// </summary>
        private void AfterPrint(IList<CustomsDeclarationForImport> printList)
        {
            try
            {
                string sID = "";
                // Builds a quoted, comma-separated number list, skipping any number already
                // contained in the string built so far, so a number repeated across rows is listed
                // once. For example, rows A, A and B give 'A','B'.
                printList.ToList().ForEach(o => sID += (sID.Contains(o.bgd_no) ? "" : "'" + o.bgd_no.Replace("'", "''") + "',"));
                cdQuey.Update(cdQuey.GetUpdatePrintCountSql(Data.CustomsDeclaration.ConstDefaultHeaderColumnNames.BgdPrintCount, sID.TrimEnd(',')));
            }
            catch (Exception ex)
            {
                // Errors here are only logged, so a failed count update does not affect the print
                // that has already finished.
                CommonFunctions.WriteExceptionLog(ex, "打印完成之后方法 错误：");
            }
        }

        /// <summary>
        /// 打印命令
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // A new command is built on each get. Its parameter is the owning window, which is
                // kept in win as the owner of message boxes.
                return new ElraDor.Helper.RelayCommand<MetroWindow>(o =>
                {
                    #region 报关单打印多线程

                    try
                    {
                        string result = "";
                        win = o;
                        // Validation, querying and dialog setup run on a thread-pool task so the
                        // window stays responsive during database work.
                        Task task = Task.Factory.StartNew(() =>
                            {
                                IsPrinting = true;//正在打印中禁用所有控件
                                ProgressBarVisibility = Visibility.Visible;//显示进度条
                                result = Print();//执行打印程序
                            });
                        // The continuation runs whether the task succeeded or faulted. It switches
                        // back to the UI thread to unlock the controls, hide the progress bar and
                        // map IsShowMessageText onto the hint.
                        task.ContinueWith(t =>
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    IsPrinting = false;//解除控件锁定
                                    ProgressBarVisibility = Visibility.Collapsed;//隐藏进度条
                                    if (IsShowMessageText)
                                    {
                                        TxtMessageTextVisibility = Visibility.Visible;//显示输入不正确的提示
                                    }
                                    else
                                    {
                                        TxtMessageTextVisibility = Visibility.Hidden;
                                    }
                                    // Only a non-empty result that differs from the success text
                                    // opens a box, so a stopped validation or an empty query shows
                                    // nothing here.
                                    if (!string.IsNullOrEmpty(result) && !result.Equals(WindowMessage.AppMsgBoxStr.sPrintSuccessMsg2))
                                    {
                                        //打印失败则弹出信息提示框
                                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(win as MahApps.Metro.Controls.MetroWindow, result,
                                            ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Titles,
                                            ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.None,
                                            ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                                    }
                                }));
                            });
                    }
                    catch (Exception ex)
                    {
                        // Reached only if starting the task or attaching the continuation throws.
                        // Failures inside Print come back through result instead.
                        IsPrinting = false;//解除控件锁定
                        ProgressBarVisibility = Visibility.Collapsed;//隐藏进度条
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "打印命令：");
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(win as MahApps.Metro.Controls.MetroWindow,
                            ETRIMP_Common.WindowMessage.AppMsgBoxStr.sPrintFailMsg,
                            ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Titles,
                            ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.None,
                            ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    }
                    #endregion

                });
            }
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        public ICommand GddyBtnCanal
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<Window>(o =>
                {
                    // Closing is ignored while a print is running or when no window is passed.
                    if (o != null && !IsPrinting)
                    {
                        o.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// 报关单号选项按钮
        /// </summary>
        public ICommand BgdhRadioClick
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // Switching mode hides the input hint and the error detail left over from the
                    // previous attempt.
                    TxtMessageTextVisibility = System.Windows.Visibility.Hidden;
                    ErrowDetailVisibility = Visibility.Collapsed;
                });
            }
        }

        /// <summary>
        /// 时间选项按钮
        /// </summary>
        public ICommand CkrqRadioClick
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // The same reset as BgdhRadioClick, so either mode starts with no stale
                    // messages.
                    TxtMessageTextVisibility = System.Windows.Visibility.Hidden;
                    ErrowDetailVisibility = Visibility.Collapsed;
                });
            }
        }

        /// <summary>
        /// Closes the error flyout without clearing DataErrowString, so DetailMouseClickCommands
        /// can reopen it with the same text.
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    IsOpenFlyDataErrow = false;
                });
            }
        }

        public ICommand DetailMouseClickCommands
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    IsOpenFlyDataErrow = true;
                });
            }
        }
    }
}
