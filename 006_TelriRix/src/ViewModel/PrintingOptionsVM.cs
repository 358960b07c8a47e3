/*
 * Prints export customs declarations chosen in one of three modes kept in bgdNoChecked: a typed
 * list of declaration numbers ("4", the default), a date range ("2"), or an invoice number with an
 * optional batch ("1"). OkCommand runs Print on a background task, and Print calls Validate and
 * then Reprint. Reprint loads the declarations, adds a barcode and a display flag, sorts them when
 * asked, binds the report and opens a print dialog on the UI dispatcher. When that dialog signals
 * it is finished, print counts are written back. Validate must run before Reprint because it fills
 * bgdNoList and errorBuilder, which later steps read.
 */
namespace TelriRix.ViewModel
{
    #region Using
    using Entities.CustomsDeclaration;
    using ETRIMP_ControlLibrary;
    using ElraDor.Helper;
    using ElraDor.WPFWindow;
    using MiroMex;
    using MahApps.Metro.Controls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using ElraDor.WPFControl;
    using ETRIMP_BusinessLogic;
    using System.Text.RegularExpressions;
    #endregion

    /// <summary>
    /// Derives from ObservableObject so each property setter can raise a change notification for
    /// the bound dialog; most setters do only that, and the ones with extra logic keep related
    /// options consistent.
    /// </summary>
    public class PrintingOptionsVM : ObservableObject
    {
        #region 字段
        /// <summary>
        /// 报关单业务逻辑接口
        /// </summary>
        private readonly CustomerDeclarationQuery declarationQuery;
         
        /// <summary>
        /// 窗体
        /// </summary>
        private Window window;
         
        /// <summary>
        /// 出口报关单集合
        /// </summary>
        private IList<CustomsDeclarationForExport> declarations;
         
        /// <summary>
        /// 选中的选项变量
        /// </summary>
        private string bgdNoChecked;

        /// <summary>
        /// 接办人姓名
        /// </summary>
        private string sbymName;
         
        /// <summary>
        /// 接办人
        /// </summary>
        private string invoiceNoFrom;

        /// <summary>
        /// 选中批次
        /// </summary>
        private string invoiceSerial;

        /// <summary>
        /// 选中批次可见
        /// </summary>
        private Visibility sbpcVisibility;

        /// <summary>
        /// 打印的报关单号集合
        /// </summary>
        private List<string> bgdNoList;
        /// <summary>
        /// 报关单号
        /// </summary>
        private string bgdNo;
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime ljDateStart;
        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime ljDateEnd;
         
        /// <summary>
        /// 是否显示提示信息
        /// </summary>
        public bool IsShowMessageText;
         
        /// <summary>
        /// 提示信息文本可见性
        /// </summary>
        private Visibility txtMessageTextVisibility;

        /// <summary>
        /// 进度条可见
        /// </summary>
        private Visibility progressBarVisibility;

        /// <summary>
        /// 是不是正在打印
        /// </summary>
        public bool IsPrinting;

        /// <summary>
        /// 当错误提示窗口关闭以后，重新由这个变量绑定数据
        /// </summary>
        private StringBuilder errorBuilder;
        /// <summary>
        /// 错误报关单集合
        /// </summary>
        private string dataErrowString;
        /// <summary>
        /// 错误信息集合可见性
        /// </summary>
        private Visibility errowDetailVisibility;
        /// <summary>
        /// 是否显示错误信息集合
        /// </summary>
        private bool isOpenFlyDataErrow;
        /// <summary>
        /// 打印是否成功
        /// </summary>
        private bool isPrintSuccess;

        /// <summary>
        /// Backing field for IsCheckedLjdate; when true in modes "2" and "4", Reprint sorts by
        /// lj_date. It is cleared whenever IsCheckedInvNo becomes true or mode "1" is selected.
        /// </summary>
        private bool isCheckedLjdate;

        /// <summary>
        /// Backing field for IsCheckedInvNo; when true in modes "2" and "4", Reprint sorts by
        /// inv_no. The two sort setters keep at most one of the two flags true.
        /// </summary>
        private bool isCheckedInvNo;

        /// <summary>
        /// Backing field for IsCheckedEnable; BgdNoChecked sets it false only for mode "1", and
        /// InitData starts it as true.
        /// </summary>
        private bool isCheckedEnable;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrintingOptionsVM()
        {
            // This shared instance serves Validate's mode "1" count, Reprint's mode "1" row query
            // and UpdatePrintCount; the other queries create a fresh CustomerDeclarationQuery each
            // time.
            declarationQuery = new MiroMex.CustomerDeclarationQuery();
            // InitData must run first because it writes sbpcVisibility and sbymName directly; the
            // branch below then sets them again through the properties so bindings are notified.
            InitData();
            // The batch input is shown only for the 称重 declare system type, which matches Validate
            // and Reprint requiring invoiceSerial outside the 保税 type.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.称重)
            {
                SbpcVisibility = Visibility.Visible;
                SbymName = LookupText(50546);
            }
            else
            {
                SbpcVisibility = Visibility.Collapsed;
                SbymName = LookupText(50558);
            }
        }
         
        /// <summary>
        /// 选中打印报关单的开关
        /// </summary>
        public string BgdNoChecked
        {
            get { return bgdNoChecked; }
            set
            {
                bgdNoChecked = value;
                if (bgdNoChecked != "1")
                {
                    IsCheckedEnable = true;
                }
                else
                {
                    IsCheckedEnable = false;
                    IsCheckedLjdate = false;
                    IsCheckedInvNo = false;
                }
                RaisePropertyChanged(LookupText(50568));
            }
        }

        /// <summary>
        /// 接办人姓名
        /// </summary>
        public string SbymName
        {
            get
            {
                return sbymName;
            }
            set
            {
                sbymName = value;
                // The notified property name comes from LookupText, not from a literal as in most
                // other setters.
                RaisePropertyChanged(LookupText(50596));
            }
        }
        /// <summary>
        /// 接办人
        /// </summary>
        public string InvoiceNoFrom
        {
            get
            {
                return invoiceNoFrom;
            }
            set
            {
                invoiceNoFrom = value;
                RaisePropertyChanged("InvoiceNoFrom");
            }
        }

        /// <summary>
        /// 批次
        /// </summary>
        public string InvoiceSerial
        {
            get
            {
                return invoiceSerial;
            }
            set
            {
                invoiceSerial = value;
                RaisePropertyChanged("InvoiceSerial");
            }
        }

        /// <summary>
        /// 批次可见性
        /// </summary>
        public Visibility SbpcVisibility
        {
            get
            {
                return sbpcVisibility;
            }
            set
            {
                sbpcVisibility = value;
                RaisePropertyChanged("SbpcVisibility");
            }
        }
         
        /// <summary>
        /// 报关单号
        /// </summary>
        public string BgdNo
        {
            get { return bgdNo; }
            set
            {
                bgdNo = value;
                RaisePropertyChanged("BgdNo");
            }
        }

        /// <summary>
        /// 开始时间选项
        /// </summary>
        public DateTime Lj_Date_Start
        {
            get { return ljDateStart; }
            set
            {
                ljDateStart = value;
                RaisePropertyChanged("Lj_Date_Start");
            }
        }

        /// <summary>
        /// 结束时间选项
        /// </summary>
        public DateTime Lj_Date_End
        {
            get { return ljDateEnd; }
            set
            {
                ljDateEnd = value;
                RaisePropertyChanged("Lj_Date_End");
            }
        }


        /// <summary>
        /// 提示信息文本可见性
        /// </summary>
        public Visibility TxtMessageTextVisibility
        {
            get { return txtMessageTextVisibility; }
            set
            {
                txtMessageTextVisibility = value;
                RaisePropertyChanged("TxtMessageTextVisibility");
            }
        }
         
        /// <summary>
        /// 进度条可见性
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 错误信息集合
        /// </summary>
        public string DataErrowString
        {
            get { return dataErrowString; }
            set
            {
                dataErrowString = value;
                RaisePropertyChanged("DataErrowString");
            }
        }

        /// <summary>
        /// 错误信息集合可见性
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return errowDetailVisibility; }
            set
            {
                errowDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        /// <summary>
        /// 是否打开错误信息集合
        /// </summary>
        public bool IsOpenFlyDataErrow
        {
            get { return isOpenFlyDataErrow; }
            set
            {
                isOpenFlyDataErrow = value;
                RaisePropertyChanged("IsOpenFlyDataErrow");
            }
        }
        /// <summary>
        /// 是否打印成功
        /// </summary>
        public bool IsPrintSuccess
        {
            get { return isPrintSuccess; }
            set
            {
                // Turning this false shows the error details and copies the messages gathered in
                // errorBuilder into DataErrowString; turning it true hides them. The flyout opens
                // exactly when the value is false. errorBuilder must already exist, which InitData
                // ensures.
                isPrintSuccess = value;
                if (isPrintSuccess)
                {
                    ErrowDetailVisibility = Visibility.Collapsed;
                }
                else
                {
                    ErrowDetailVisibility = Visibility.Visible;
                    DataErrowString = errorBuilder.ToString();
                }
                IsOpenFlyDataErrow = !isPrintSuccess;
            }
        }

        /// <summary>
        /// 按审核日期排序
        /// </summary>
        public bool IsCheckedLjdate
        {
            get { return isCheckedLjdate; }
            set
            {
                isCheckedLjdate = value;
                // Keeps the two sort options mutually exclusive: true here clears IsCheckedInvNo.
                // That setter then takes its false branch, so the calls do not loop.
                if (isCheckedLjdate)
                {
                    IsCheckedInvNo = false;
                }

                RaisePropertyChanged("IsCheckedLjdate");
            }
        }

        /// <summary>
        /// 按发票号排序
        /// </summary>
        public bool IsCheckedInvNo
        {
            get { return isCheckedInvNo; }
            set
            {
                // The field is set before IsCheckedLjdate is cleared. IsCheckedLjdate's setter
                // receives false and does not call back here.
                if (value)
                {
                    isCheckedInvNo = true;
                    IsCheckedLjdate = false;
                }
                else
                {
                    isCheckedInvNo = false;
                }
                RaisePropertyChanged("IsCheckedInvNo");
            }
        }

        /// <summary>
        /// 排序选项是否可用
        /// </summary>
        public bool IsCheckedEnable
        {
            get { return isCheckedEnable; }
            set
            {
                isCheckedEnable = value;
                RaisePropertyChanged("IsCheckedEnable");
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public string Print()
        {
            try
            {
                // Resets the flag so a message from an earlier attempt does not reappear; Validate
                // and Reprint set it true again when input is empty or out of range.
                IsShowMessageText = false;
                string result = string.Empty;
                if (!Validate())
                {
                    // An empty result tells OkCommand not to open a message box; validation
                    // problems are shown through the bound message text or error flyout instead.
                    return result;
                }
                result = Reprint();
                return result;
            }
            catch (Exception)
            {
                // Validate wraps and rethrows its exceptions, which end here as the generic
                // failure text; Reprint catches its own and returns the same text.
                return LookupText(34468);
            }
        }

        /// <summary>
        /// 校验打印条件
        /// </summary>
        /// <returns></returns>
        private bool Validate()
        {
            // Clearing first keeps messages from earlier attempts from building up, because
            // IsPrintSuccess later copies the whole builder.
            errorBuilder.Clear();
            try
            {
                
                if (bgdNoChecked == "4")
                {
                    // InitData starts BgdNo as an empty string, so an untouched input is reported
                    // through IsShowMessageText.
                    if (BgdNo.Length == 0)
                    {
                        IsShowMessageText = true;
                        return false;
                    }
                    else
                    {
                        // Converts the separator from LookupText(34496) to commas and writes the
                        // result back to BgdNo, so the dialog shows the normalized text. The split
                        // list stays in bgdNoList for Reprint.
                        BgdNo = BgdNo.Replace(LookupText(34496), ",");
                        bgdNoList = BgdNo.Split(',').ToList();
                        string pattern = LookupText(4786);
                        foreach (string bgd in bgdNoList)
                        {
                            // Empty pieces, such as those from "A,,B" or a trailing comma, are
                            // skipped here and again in Reprint.
                            if (string.IsNullOrEmpty(bgd))
                            {
                                continue;
                            }
                            // A number that matches the pattern is checked for existence with
                            // GetCountByBgdNo, and one that does not match gets a different
                            // message. Messages are joined by LookupText(8010) only after the
                            // first one, so for "X,Y" with X malformed and Y missing the result is
                            // two messages with one separator.
                            if (Regex.IsMatch(bgd, pattern))
                            {
                                if (new MiroMex.CustomerDeclarationQuery().GetCountByBgdNo(true, bgd) <= 0)
                                {
                                    if (errorBuilder.Length > 0)
                                    {
                                        errorBuilder.Append(LookupText(8010));
                                    }
                                    errorBuilder.Append(LookupText(34502) + bgd + LookupText(34538));
                                }
                            }
                            else
                            {
                                if (errorBuilder.Length > 0)
                                {
                                    errorBuilder.Append(LookupText(8010));
                                }
                                errorBuilder.Append(LookupText(34502) + bgd + LookupText(34516));
                            }
                        }
                        // Any collected message fails validation, and setting IsPrintSuccess to
                        // false moves the text into the error flyout.
                        if (errorBuilder.Length > 0)
                        {
                            IsPrintSuccess = false;
                            return false;
                        }
                    }
                }
                else if (bgdNoChecked == "2")
                {
                    long start = ETRIMP_Common.CommonFunctions.ConvertDateTimeToInt(ljDateStart);
                    long end = ETRIMP_Common.CommonFunctions.ConvertDateTimeToInt(ljDateEnd);
                    // Dividing by 86,400,000, the number of milliseconds in a day, gives whole
                    // days between start and end, truncated toward zero. It is used only for its
                    // sign, so only an end at least one full day before the start gives a negative
                    // value.
                    long date = (end - start) / 86400000L; // 开始结束时间相差天数
                    long nowdate =
                        ETRIMP_Common.CommonFunctions.ConvertDateTimeToInt(
                            System.DateTime.Now);
                    // A start or end later than now is rejected through the message text before
                    // the order of the two dates is checked.
                    if (nowdate < start || nowdate < end)
                    {
                        IsShowMessageText = true;
                        return false;
                    }
                    else if (date < 0)
                    {
                        IsShowMessageText = true;
                        return false;
                    }
                }
                else if (bgdNoChecked == "1")
                {
                    string tableName = string.Empty;
                    string where = string.Empty;
                    string name = string.Empty;
                    // The 保税 type needs only an invoice number of at least 6 characters; other
                    // types also need a non-empty batch. These early returns leave
                    // IsShowMessageText false, so nothing is reported to the user.
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.保税)
                    {
                        if (invoiceNoFrom.Length < 6)
                        {
                            return false;
                        }
                        tableName = LookupText(46456);
                        where = string.Format(LookupText(50772), EscapeSql(invoiceNoFrom));
                        name = LookupText(50558);
                    }
                    else
                    {
                        if (invoiceNoFrom.Length < 6)
                        {
                            return false;
                        }
                        if (invoiceSerial.Length < 1)
                        {
                            return false;
                        }
                        tableName = LookupText(50954);
                        where = string.Format(LookupText(50978), EscapeSql(invoiceNoFrom), EscapeSql(invoiceSerial));
                        name = LookupText(51082);
                    }
                    // Counts matching rows with the formatted query. Zero rows shows a message
                    // that includes the input's label (name) directly in the error flyout,
                    // bypassing errorBuilder.
                    int Amount = declarationQuery.GetDataAmount(string.Format(LookupText(51100), tableName, where), LookupText(51176));
                    if (Amount < 1)
                    {
                        DataErrowString = string.Format(LookupText(51190), name);
                        ErrowDetailVisibility = Visibility.Visible;
                        IsOpenFlyDataErrow = true;
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Rethrows with the full exception text as the message; Print's catch turns this
                // into the generic failure text.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// 核心打印方法
        /// </summary>
        private string Reprint()
        {
            try
            {
                string reportName = LookupText(22266);
                // Relies on bgdNoList filled by Validate in this same call. Each number is wrapped
                // in the LookupText(19204) prefix and LookupText(29470) suffix, and TrimEnd(',')
                // removes trailing commas before the query.
                if (bgdNoChecked == "4")
                {
                    string bgd_nos = "";
                    foreach (string str in bgdNoList)
                    {
                        if (string.IsNullOrEmpty(str))
                        {
                            continue;
                        }
                        bgd_nos = bgd_nos + LookupText(19204) + str + LookupText(29470);
                    }
                    declarations = new MiroMex.CustomerDeclarationQuery().GetBgdDataByBgdnoListPrint(bgd_nos.TrimEnd(','));
                }
                else if (bgdNoChecked == "2")
                {
                    // The date range already passed Validate, so start is no more than a day after
                    // end and neither is later than now.
                    declarations = new MiroMex.CustomerDeclarationQuery().GetBgdDataByDatePrint(
                        ljDateStart, ljDateEnd);
                }
                else if (bgdNoChecked == "1")
                {
                    string tableName = string.Empty;
                    string where = string.Empty;
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.保税)
                    {
                        tableName = LookupText(46456);
                        where = string.Format(LookupText(50772), EscapeSql(invoiceNoFrom));
                    }
                    else
                    {
                        tableName = LookupText(50954);
                        where = string.Format(LookupText(50978), EscapeSql(invoiceNoFrom), EscapeSql(invoiceSerial));
                    }
                    // Runs the same table and where clause as Validate, this time fetching the
                    // matching rows instead of a count.
                    IList<ExportDeclarationData> rows = declarationQuery.QueryData<ExportDeclarationData>(string.Format(LookupText(51238), tableName, where));
                    if (!rows.Any())
                    {
                        // This covers rows vanishing between Validate's count and this query; the
                        // empty return keeps OkCommand from opening a message box.
                        DataErrowString = LookupText(51466);
                        ErrowDetailVisibility = Visibility.Visible;
                        IsOpenFlyDataErrow = true;
                        return "";
                    }
                    string bgd_nos = "";
                    // Records declaration numbers in the query's row order so the printed order
                    // follows that query, not the order of the print-data query.
                    List<string> bgdNoOrder = new List<string>();
                    foreach (ExportDeclarationData row in rows)
                    {
                        if (string.IsNullOrEmpty(row.bgd_no))
                        {
                            continue;
                        }
                        bgd_nos = bgd_nos + LookupText(19204) + row.bgd_no + LookupText(29470);
                        bgdNoOrder.Add(row.bgd_no);
                    }
                    IList<CustomsDeclarationForExport> declarationsByBgdNo =
                        new MiroMex.CustomerDeclarationQuery().GetBgdDataByBgdnoListPrint(bgd_nos.TrimEnd(','));
                    declarations = new List<CustomsDeclarationForExport>();
                    // Rebuilds declarations in bgdNoOrder's order, with the items for each number
                    // sorted by spxh. Numbers that the print-data query does not return are
                    // skipped.
                    bgdNoOrder.ForEach(bgd =>
                    {
                        var matched = declarationsByBgdNo.Where(d => d.bgd_no == bgd).OrderBy(d => d.spxh);
                        if (!matched.Any())
                        {
                            return;
                        }
                        foreach (CustomsDeclarationForExport item in matched)
                        {
                            declarations.Add(item);
                        }
                    });
                }

                // 生成报关单号条码
                declarations.ToList().ForEach(d =>
                    d.BarCode = Convert.ToBase64String(new ETRIMP_BusinessLogic.ReportParameterEwmHelper().Create1D(d.bgd_no)));

                // Sorting applies only to modes "2" and "4". The sort setters keep at most one
                // flag true, so at most one ordering is applied.
                if (bgdNoChecked != "1")
                {
                    if (isCheckedLjdate)
                    {
                        declarations = declarations.OrderBy(d => d.lj_date).ToList();
                    }
                    if (isCheckedInvNo)
                    {
                        declarations = declarations.OrderBy(d => d.inv_no).ToList();
                    }
                }

                EvmeBex.OptionXMLManager option = new EvmeBex.OptionXMLManager();
                // One option value is applied to every declaration's isPrintKzCmcode, so all of
                // them print with the same setting.
                bool showBarCode = option.GetBoolValueFromOption(LookupText(22298));
                declarations.ToList().ForEach(d => d.isPrintKzCmcode = showBarCode);

                // BindReportData creates a WPF control, so it runs on the UI thread; declarations
                // must already be assigned here.
                Application.Current.Dispatcher.Invoke(new Action(BindReportData), new object[0]);

                List<Microsoft.Reporting.WinForms.ReportParameter> list = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                // Copies two columns from the first row of the first table into two report
                // parameters. The DataSet is disposed in finally even if reading it throws.
                DataSet temp = new MiroMex.CustomerDeclarationQuery().QuerySysInfo();
                try
                {
                    if (temp != null && temp.Tables.Count > 0)
                    {
                        list.Add(new Microsoft.Reporting.WinForms.ReportParameter(LookupText(22460),
                              (temp.Tables[0].Rows[0])[LookupText(11756)].ToString()));

                        list.Add(new Microsoft.Reporting.WinForms.ReportParameter(LookupText(22480),
                             (temp.Tables[0].Rows[0])[LookupText(11772)].ToString()));
                    }
                }
                finally
                {
                    if (temp != null)
                    {
                        temp.Dispose();
                    }
                }

                // 产生打印的报关单数据
                if (declarations != null && declarations.Count > 0)
                {
                    // printed holds the list as it is now. UpdatePrintCount, called when the
                    // dialog finishes, counts exactly these items even if the declarations field
                    // is reassigned later.
                    IList<CustomsDeclarationForExport> printed = declarations;
                    Action print = () =>
                    {
                        ETRIMP_ControlLibrary.Frm_PrintDialog pform = new Frm_PrintDialog();
                        pform.PrintReport<CustomsDeclarationForExport>(reportName, declarations,
                            LookupText(22390),
                                list.ToArray(), ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                        pform.Show();
                        pform.OnPrintFinish += () => UpdatePrintCount(printed);
                    };
                    // The print form is a UI object, so it is built and shown on the dispatcher
                    // thread; Invoke blocks this background task until that is done.
                    Application.Current.Dispatcher.Invoke(print, new object[0]);
                }
                else
                {
                    // Nothing to print is reported through the message text, and the empty result
                    // suppresses the message box.
                    IsShowMessageText = true;
                    return "";
                }

                // OkCommand compares against this same LookupText(34552) value to recognize
                // success and skip the message box.
                return LookupText(34552);
            }
            catch (Exception ex)
            {
                // Logs the exception and returns the same generic failure text that Print uses.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, LookupText(34564));
                return LookupText(34468);
            }
        }

        /// <summary>
        /// 将报关单数据绑定到报表控件
        /// </summary>
        private void BindReportData()
        {
            // Builds the report control and hands it a copy of declarations through its
            // DataContext. The cast throws if that DataContext is not a
            // CustomsDeclarationViewModel.
            ElraDor.WPFControl.ETRIMP_CustomsDeclarationForExportReportWPF report = new ElraDor.WPFControl.ETRIMP_CustomsDeclarationForExportReportWPF();
            ((ElraDor.ViewModel.CustomsDeclarationViewModel)report.DataContext).CustomscCollection =
                new ObservableCollection<CustomsDeclarationForExport>(declarations);
        }

        #region 修改数据库相关

        /// <summary>
        /// 打印完成之后更新数据库报关单的打印次数
        /// </summary>
        private void UpdatePrintCount(IList<CustomsDeclarationForExport> printed)
        {
            try
            {
                string bgd_nos = "";
                foreach (CustomsDeclarationForExport mod in printed.ToList())
                {
                    // Skips duplicate numbers by a substring check on the text built so far, then
                    // issues one update for the whole list.
                    if (!bgd_nos.Contains(mod.bgd_no))
                    {
                        bgd_nos = bgd_nos + LookupText(19204) + mod.bgd_no + LookupText(29470);
                    }
                }
                // The statement comes from GetUpdatePrintCountSql, given the LookupText(26682)
                // value and the comma-trimmed number list.
                declarationQuery.Update(declarationQuery.GetUpdatePrintCountSql(LookupText(26682), bgd_nos.TrimEnd(',')));
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed because this runs from the print dialog's
                // finish event, where nothing else would catch them.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, LookupText(34580));
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Fields are set directly, without notifications, because this runs in the constructor
            // before any bindings exist; errorBuilder is created here for Validate and
            // IsPrintSuccess.
            bgdNoChecked = "4";
            sbymName = LookupText(50546);
            invoiceNoFrom = "";
            invoiceSerial = "";
            sbpcVisibility = Visibility.Collapsed;
            bgdNoList = new List<string>();
            bgdNo = string.Empty;
            ljDateStart = DateTime.Now;
            ljDateEnd = DateTime.Now;
            txtMessageTextVisibility = Visibility.Hidden;
            progressBarVisibility = Visibility.Collapsed;
            errorBuilder = new StringBuilder();
            dataErrowString = "";
            errowDetailVisibility = Visibility.Collapsed;
            isCheckedEnable = true;
        }

        #endregion

        #region 回车事件

        /// <summary>
        /// 打印按键
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Each read of this property creates a new RelayCommand wrapping the same logic.
                return new RelayCommand<MetroWindow>(
                    p =>
                    {
                        try
                        {
                            string result = "";
                            // Stores the clicked window in the window field.
                            window = p;
                            // Print runs on a thread-pool task so the dialog stays responsive;
                            // result is captured in the closure and read by the continuation.
                            Task task = Task.Factory.StartNew(() =>
                            {
                                IsPrinting = true;
                                ProgressBarVisibility = Visibility.Visible;
                                result = Print();
                            });
                            // The continuation runs whether or not the task faulted. It moves back
                            // to the UI thread, clears the printing state, shows the message text
                            // if Print asked for it, and opens a message box only for a result
                            // that is neither empty nor the success text.
                            task.ContinueWith(t => Application.Current.Dispatcher.Invoke(new Action(() =>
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
                                if (string.IsNullOrEmpty(result))
                                {
                                    return;
                                }
                                if (result.Equals(LookupText(34552)))
                                {
                                    return;
                                }
                                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(p, result, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
                            }), new object[0]));
                        }
                        catch (Exception e)
                        {
                            // This catch covers only exceptions raised while starting the task;
                            // failures inside Print are turned into result strings.
                            IsPrinting = false;
                            ProgressBarVisibility = Visibility.Collapsed;
                            ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, LookupText(3448));
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(
                                p, LookupText(22500), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.提示,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);

                        }

                    });
            }
        }

        #endregion

        #region 打印页面关闭按键

        /// <summary>
        /// 打印页面关闭按键
        /// </summary>
        public ICommand GddyBtnCanal
        {
            get
            {
                return new RelayCommand<Window>(
                    p =>
                    {
                        if (p != null)
                        {
                            // Closing is ignored while a print is running; setting DialogResult to
                            // false closes a window shown as a dialog.
                            if (!IsPrinting)
                            {
                                p.DialogResult = false;
                            }
                        }
                    });
            }
        }

        #endregion

        #region 批次打印给提示信息区进行窗口消失命令

        /// <summary>
        /// 选中批次点击事件的命令
        /// </summary>
        public ICommand BgdhRadioClick
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // Switching to this mode hides any message text and error details left
                        // from the previous mode.
                        TxtMessageTextVisibility = Visibility.Hidden;
                        ErrowDetailVisibility = Visibility.Collapsed;
                    });
            }
        }

        /// <summary>
        /// 选中按时间段事件命令
        /// </summary>
        public ICommand CkrqRadioClick
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // Does the same reset as BgdhRadioClick when the date-range mode is
                        // picked.
                        TxtMessageTextVisibility = Visibility.Hidden;
                        ErrowDetailVisibility = Visibility.Collapsed;
                    });
            }
        }
        #endregion

        #region 问题单号

        /// <summary>
        /// 关闭错误信息
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // Only hides the flyout; DataErrowString and ErrowDetailVisibility keep
                        // their values, so it can be reopened.
                        IsOpenFlyDataErrow = false;
                    });
            }
        }
        /// <summary>
        /// 打开错误信息
        /// </summary>
        public ICommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // Reopens the flyout with whatever DataErrowString last held.
                        IsOpenFlyDataErrow = true;
                    });
            }
        }

        #endregion

        #region 问题单号方法

        /// <summary>
        /// 失去焦点以后，批次只有一位时前面补0
        /// </summary>
        public ICommand SbpcLostFocusCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // A single-character batch such as "5" becomes "05"; empty or longer
                        // values are left as they are. The write goes through the property so the
                        // field is notified.
                        if (invoiceSerial.Length == 1)
                            InvoiceSerial = invoiceSerial.PadLeft(2, '0');
                    });
            }
        }
        #endregion

        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so "ab'c" becomes "ab''c" before it is formatted into a
            // query; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        internal static string LookupText(int index)
        {
            // Every message, query template, report name and some property names in this class are
            // fetched by index through this helper.
            return Resources2.CryptoHelper.DecryptPayloadText(index);
        }

    }
}
