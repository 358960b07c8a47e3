/*
 * Copies rows from a source import table into table_wg_31_3 under a year-month the user enters,
 * and gives each new row a serial sb_no. btnOK first checks the year-month text that
 * fun_TextChanged has already validated. It then calls OpenExceLFromProces, which runs a
 * BackgroundWorker: DoWork loads the source rows with SelectDBCkbgdData, and InsertData builds one
 * insert and one status-update statement per row and runs them all in a single batch. The worker
 * passes its outcome back through the import_sucess, TempError and count fields.
 * worker_RunWorkerCompleted reads those fields to either show a lower-right popup and close the
 * dialog, or show the error flyout.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using EvmeBex;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor;
using metro = MahApps.Metro;
using System.ComponentModel;
using winform = System.Windows.Forms;
using ETRIMP_Common;
using System.Data.Common;
using WelveLio;
using SyneTia.Model;
using SyneTiaBizLogic;
using System.Runtime.InteropServices;

namespace SyneTia.ViewModel
{
    public class CustomsDeclarationImportViewModelJy : ObservableObject
    {
        /// <summary>
        /// Runs the statement list that InsertData builds, returning true or false for the whole
        /// batch.
        /// </summary>
        DataOperationFunctions operationFunction = new DataOperationFunctions();
        /// <summary>
        /// Goes up once per insert statement built and is formatted into the success text; nothing
        /// in this class resets it.
        /// </summary>
        private int count;
        /// <summary>
        /// Written on the worker thread by bkw_DoWork and InsertData, then read on completion to
        /// choose between the success path and the error path.
        /// </summary>
        private bool import_sucess;
        private bool isSucessOpen;
        /// <summary>
        /// Set by btnCancel and checked only once, at the very start of InsertData.
        /// </summary>
        public bool _doWorkStop;
        private bool isWaitOpen;
        BackgroundWorker bkw;
        private DataTable _collections_cmcode;
        private DataTable _collections_cmdy;

        private Window thisWindow;
        public Window ThisWindow
        {
            get { return thisWindow; }
            set { thisWindow = value; }
        }

        /// <summary>the window this view model closes (ThisWindow), as its opener hands it</summary>
        public void SetWindow(Window window)
        {
            ThisWindow = window;
        }

        public bool IsSucesseOpen
        {
            get { return isSucessOpen; }
            set { isSucessOpen = value; RaisePropertyChanged("IsSucesseOpen"); }
        }

        public bool IsWaitOpen
        {
            get { return isWaitOpen; }
            set { isWaitOpen = value; RaisePropertyChanged("IsWaitOpen"); }
        }

        /// <summary>
        /// Loads the whole cmcode table on the first get; assigning null makes the next get query
        /// it again.
        /// </summary>
        public DataTable Collections_Cmcode
        {
            get
            {
                if (_collections_cmcode == null)
                    _collections_cmcode = (DataTable)ccQuery.SelectFromTableName("cmcode", "", "");
                return _collections_cmcode;
            }

            set { _collections_cmcode = value; }
        }
        public DataTable Collections_Cmdy
        {
            get
            {
                if (_collections_cmdy == null)
                    _collections_cmdy = (DataTable)ccQuery.SelectFromTableName("cmdy", "", "");
                return _collections_cmdy;
            }

            set { _collections_cmdy = value; }
        }

        private bool isAllSelected;
        public bool IsAllSelected
        {
            get
            {
                return isAllSelected;
            }
            set
            {
                isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        private bool isOpenFlyImportDataErrow;
        public bool IsOpenFlyImportDataErrow
        {
            get { return isOpenFlyImportDataErrow; }
            set { isOpenFlyImportDataErrow = value; RaisePropertyChanged("IsOpenFlyImportDataErrow"); }
        }

        private ObservableCollection<CustomsDeclarationImportModel> confirmationDb;
        public ObservableCollection<CustomsDeclarationImportModel> ConfirmationDb
        {
            get { return confirmationDb; }
            set { confirmationDb = value; }
        }
        private CertificationCollectingQuery ccQuery = new CertificationCollectingQuery();
        private bool isOpenFlyOpenFiles;
        public bool IsOpenFlyOpenFiles
        {
            get { return isOpenFlyOpenFiles; }
            set { isOpenFlyOpenFiles = value; RaisePropertyChanged("IsOpenFlyOpenFiles"); }
        }
        private string tipsText;
        public string TipsText
        {
            get { return tipsText; }
            set { tipsText = value; RaisePropertyChanged("TipsText"); }
        }
        private string _yearmonth = "";
        /// <summary>
        /// Expected as yyyyMM text; it looks up the current highest sb_no and is written into every
        /// inserted row.
        /// </summary>
        public string sb_ym
        {
            get { return _yearmonth; }
            set { _yearmonth = value; RaisePropertyChanged("sb_ym"); }
        }
        private string yearMonthErrorText;
        public string YMErrorText
        {
            get { return yearMonthErrorText; }
            set
            {
                yearMonthErrorText = value;
                RaisePropertyChanged("YMErrorText");
            }
        }
        private bool isOpenDataImportCommang;
        /// <summary>
        ///是否打开入库命令
        /// </summary>
        public bool IsOpenDataImportCommang
        {
            get { return isOpenDataImportCommang; }
            set { isOpenDataImportCommang = value; RaisePropertyChanged("IsOpenDataImportCommang"); }
        }
        /// <summary>
        /// 导入错误FLy是否显示
        /// </summary>
        private System.Windows.Visibility errowDetailVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ErrowDetailVisibility
        {
            get { return errowDetailVisibility; }
            set { errowDetailVisibility = value; RaisePropertyChanged("ErrowDetailVisibility"); }
        }
        /// <summary>
        /// 主窗体灰色边框是否显示
        /// </summary>
        private System.Windows.Visibility borderThicknessVis = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility BorderThicknessVisibility
        {
            get { return borderThicknessVis; }
            set { borderThicknessVis = value; RaisePropertyChanged("BorderThicknessVisibility"); }
        }
        /// <summary>
        /// 错误信息显示
        /// </summary>
        private string importDataErrowString;
        public string ImportDataErrowString
        {
            get { return importDataErrowString; }
            set { importDataErrowString = value; RaisePropertyChanged("ImportDataErrowString"); }
        }
        private string tempError;
        public string TempError
        {
            get { return tempError; }
            set { tempError = value; }

        }

        /// <summary>
        /// Creates the worker only once and reuses it on later runs. Calling RunWorkerAsync while
        /// the worker is still busy throws InvalidOperationException, so the caller must not start
        /// a run while one is still going.
        /// </summary>
        private void OpenExceLFromProces()
        {
            if (bkw == null)
            {
                bkw = new BackgroundWorker();
                bkw.WorkerSupportsCancellation = true;
                bkw.DoWork += bkw_DoWork;
                bkw.RunWorkerCompleted += worker_RunWorkerCompleted;
            }
            _doWorkStop = false;
            bkw.RunWorkerAsync();
            // The grey border is shown after the worker starts and hidden again in
            // worker_RunWorkerCompleted on both paths.
            BorderThicknessVisibility = Visibility.Visible;
        }
        /// <summary>
        /// Runs after DoWork finishes; because btnOK starts the worker from the UI thread, this
        /// handler also runs there. Setting DialogResult closes ThisWindow, so SetWindow must have
        /// been called and the window must have been opened as a dialog. On failure, TempError is
        /// copied into the error flyout.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WinLowerRightMsg winLowerRightMsg;
            if (import_sucess)
            {
                BorderThicknessVisibility = Visibility.Collapsed;
                TipsText = string.Format(ElraDor.Resources.Properties.Resources.SAVE_MORE_TIP4, this.count);
                winLowerRightMsg = new WinLowerRightMsg(true);
                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).Title = ElraDor.Resources.Properties.Resources.IMPORTDATA;
                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).Text = ElraDor.Resources.Properties.Resources.IMPORTDATA;
                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainText = TipsText;
                winLowerRightMsg.Show();
                this.ThisWindow.DialogResult = true;
            }
            else
            {
                BorderThicknessVisibility = Visibility.Collapsed;
                ErrowDetailVisibility = Visibility.Visible;
                IsOpenFlyImportDataErrow = true;
                ImportDataErrowString = this.TempError;
            }

        }
        /// <summary>
        /// Any exception from loading or inserting is logged and turned into the generic save
        /// error, so the completed handler always sees a result in import_sucess and TempError.
        /// </summary>
        private void bkw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // 准备转换入库数据

                SelectDBCkbgdData();
                // An empty or null source set produces the no-data message and builds no SQL at
                // all.
                if (ConfirmationDb != null && ConfirmationDb.Count != 0)
                {
                    var collections = ConfirmationDb.ToList();
                    InsertData(collections);
                }
                else
                {
                    this.TempError = ElraDor.Resources.Properties.Resources.IMPORT_NO_HK_DATA;
                    this.import_sucess = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, ElraDor.Resources.Properties.Resources.IMPORT_RESTORE_SQL_ERROW);
                this.TempError = ElraDor.Resources.Properties.Resources.IMPORT_EXCEL_SAVE_ERROW;
                this.import_sucess = false;
            }
        }

        /// <summary>
        /// When the declare system type is ZJ, rows come from zjbgd_im; any other type reads
        /// tj_bgd_im. The result replaces ConfirmationDb.
        /// </summary>
        public void SelectDBCkbgdData()
        {
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZJ)
            {
                this.ConfirmationDb = new ObservableCollection<CustomsDeclarationImportModel>(ccQuery.GetCkbgdImportData<CustomsDeclarationImportModel>("zjbgd_im"));
            }
            else
            {
                this.ConfirmationDb = new ObservableCollection<CustomsDeclarationImportModel>(ccQuery.GetCkbgdImportData<CustomsDeclarationImportModel>("tj_bgd_im"));
            }
        }
        /// <summary>
        /// Looks up the highest existing sb_no for sb_ym and then advances it once per row through
        /// Calculation_sbno. Each row adds two statements: an insert, and an update taken from a
        /// resource format that marks the row's ckbgd_ID with 'bs'. Everything then goes to
        /// ExecuteSqlListBool in one call, so a failed batch sets only one error message.
        /// </summary>
        public void InsertData(List<CustomsDeclarationImportModel> confirmDate)
        {
            if (_doWorkStop)
            {
                return;
            }

            #region 批量转换数据
            String tableName = "table_wg_31_3";
            String max_sb_no = ccQuery.GetMaxSbNoImp(tableName, sb_ym);
            if (String.IsNullOrEmpty(max_sb_no))
            {
                // With no existing number the seed becomes "0", so the first row gets "1" and
                // later rows follow at a width of one character: "1" through "9", then "A", "B"
                // and so on.
                max_sb_no = "0";
            }
            List<string> list_sql = new List<string>();
            StringBuilder sql_h = new StringBuilder();
            foreach (CustomsDeclarationImportModel model in confirmDate)
            {
                max_sb_no = Calculation_sbno(max_sb_no);
                sql_h.Append("insert into table_wg_31_3 (");
                sql_h.Append(" onlyflag ,");
                sql_h.Append(" sb_ym ,");
                sql_h.Append(" sb_no ,");
                sql_h.Append(" lj_date ,");
                sql_h.Append(" bgd_no ,");
                sql_h.Append(" spxh ,");
                sql_h.Append(" ht_no ,");
                sql_h.Append(" inv_no ,");
                sql_h.Append(" hxd_no ,");
                sql_h.Append(" cmcode ,");
                sql_h.Append(" cmname ,");
                sql_h.Append(" fd_unit ,");
                sql_h.Append(" fd_qnt");
                sql_h.Append(")values");

                sql_h.Append(" (");
                // The "B" format wraps the GUID in braces, for example
                // {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.
                sql_h.Append("'" + Guid.NewGuid().ToString("B") + "',");
                sql_h.Append("'" + SqlText(this.sb_ym) + "',");
                sql_h.Append("'" + SqlText(max_sb_no) + "',");
                // The "d" format gives the short date pattern of the current culture, so the
                // stored text depends on the machine's regional settings.
                sql_h.Append("'" + model.lj_date.ToString("d") + "',");
                sql_h.Append("'" + SqlText(model.bgd_no) + "',");
                sql_h.Append("'" + SqlText(model.spxh) + "',");
                sql_h.Append("'" + SqlText(model.ht_no) + "',");
                sql_h.Append("'" + SqlText(model.inv_no) + "',");
                sql_h.Append("'" + SqlText(model.hxd_no) + "',");
                sql_h.Append("'" + SqlText(model.cmcode) + "',");
                // Keeps at most the first 10 characters of cmname and turns a null into an empty
                // string. For example, "ABCDEFGHIJKL" becomes "ABCDEFGHIJ". Single quotes are
                // swapped for the full-width ‘ here, not doubled as SqlText does.
                sql_h.Append("'" + ((model.cmname ?? "").Substring(0, (model.cmname ?? "").Length <= 10 ? (model.cmname ?? "").Length : 10).Replace("'", "‘")) + "',");
                sql_h.Append("'" + SqlText(model.fd_unit) + "',");
                sql_h.Append("'" + SqlText(model.fd_qnt) + "'");
                sql_h.Append(")");
                this.count++;
                list_sql.Add(sql_h.ToString());
                sql_h.Clear();


                //跟新解析状态
                list_sql.Add(string.Format(ElraDor.Resources.Properties.Resources.IMPORT_SQLSTR_UPDATE_STATU_CKBGD_IM, "'bs'", SqlText(model.ckbgd_ID)));

            }
            if (list_sql.Count > 0)
            {
                this.import_sucess = operationFunction.ExecuteSqlListBool(list_sql);
                if (!this.import_sucess)
                    this.TempError = ElraDor.Resources.Properties.Resources.IMPORT_EXCEL_SAVE_ERROW;
            }

            #endregion
        }

        /// <summary>
        /// Doubles every single quote so it can sit inside a quoted SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns the next serial after sb_no. All-digit input is incremented and kept at its
        /// width, for example "0041" becomes "0042". When the digits overflow their width, the
        /// result switches to a letter prefix, for example "9999" becomes "A000". A leading letter
        /// is kept while the tail is advanced recursively, for example "A999" becomes "AA00" and
        /// "AZ" becomes "B0". An empty string would fail at sb_no[0]; InsertData never passes one.
        /// </summary>
        public string Calculation_sbno(string sb_no)
        {
            int length = sb_no.Length;
            char targetChar;
            // This special case wraps the value to all zeros. Without it, the general path would
            // turn "Z99999999" into "ZA0000000".
            if (sb_no == "Z99999999")
                return "000000000";
            if (!char.IsNumber(sb_no[0]))
            {
                targetChar = sb_no[0];
                if (length == 1)
                {
                    //如果不是末尾字符
                    if (targetChar != 'Z')
                    {
                        // Advances the character code by one, so 'A' becomes 'B'. A lone 'Z'
                        // instead becomes "00".
                        ushort index = (ushort)(targetChar + 1);
                        targetChar = (char)index;
                        return targetChar.ToString();
                    }
                    return string.Empty.PadRight(length + 1, '0');
                }
                else
                {
                    string tempStr = sb_no.Substring(1);
                    string calNum = "";
                    calNum = Calculation_sbno(tempStr);
                    // A longer result means the tail carried past its width, which only happens
                    // when a trailing lone 'Z' expands into zeros. The carry then moves into this
                    // letter, or into all zeros if this letter is 'Z'.
                    if (calNum.Length > tempStr.Length)
                    {
                        if (targetChar != 'Z')
                        {
                            targetChar++;
                            return targetChar + calNum.Substring(1);
                        }
                        return string.Empty.PadRight(length + 1, '0');
                    }
                    // Left-pads the tail back to its original width so the total length stays the
                    // same.
                    return (targetChar) + calNum.PadLeft(length - 1, '0');
                }
            }
            else
            {
                int num = Convert.ToInt32(sb_no);
                num++;
                // The increment produced more digits than the input had, for example "99" becoming
                // 100.
                if (num.ToString().Length > length)
                {
                    return "A".PadRight(length, '0');
                }
                return num.ToString().PadLeft(length, '0');
            }
        }

        /// <summary>
        /// Accepts only an exact yyyyMM that parses under the current culture. For example,
        /// "202413" fails because 13 is not a valid month.
        /// </summary>
        public bool CheckSbym()
        {
            DateTime result;
            return DateTime.TryParseExact(sb_ym, "yyyyMM", null, DateTimeStyles.None, out result);
        }
        /// <summary>
        /// Sets Selected on every loaded row. If ConfirmationDb is still null, the resulting
        /// exception is caught and only written to the console.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                foreach (var data in this.ConfirmationDb)
                {
                    data.Selected = bl;
                }
                Task.Factory.StartNew(() =>
                {
                });

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        #region ICommand

        /// <summary>
        /// Each get creates a new RelayCommand, so bindings receive a fresh instance every time
        /// they read the property.
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(fun_TextChanged);
            }
        }
        public ICommand btnCancelCommand
        {
            get { return new ElraDor.Helper.RelayCommand<Window>(btnCancel); }
        }
        public ICommand btnOKCommand
        {
            get { return new ElraDor.Helper.RelayCommand(btnOK); }
        }
        public ICommand FinishCommand
        {
            get { return new ElraDor.Helper.RelayCommand<Window>(CloseWindow); }
        }
        public ICommand DetailMouseClickCommands
        {
            get { return new RelayCommand(() => this.IsOpenFlyImportDataErrow = true); }
        }
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.BorderThicknessVisibility = Visibility.Collapsed;
                    this.IsOpenFlyImportDataErrow = false;
                });
            }
        }
        #endregion
        #region Command Events
        /// <summary>
        /// Clears YMErrorText and then sets it again if any check fails. The text must be all
        /// digits; its first four characters must be the current year or the year before; and the
        /// month must be 1 to 12. The month is read only when the length is exactly 6, so "2024" or
        /// "2024011" keeps month at 0 and fails the range check.
        /// </summary>
        private void fun_TextChanged()
        {
            try
            {
                YMErrorText = "";
                String ss;
                String year;
                int month;
                // An empty string fails this pattern and gets TIP2. A null sb_ym throws here, and
                // the empty catch leaves YMErrorText empty.
                if (!Regex.IsMatch(sb_ym, @"^[0-9]+$"))
                {
                    YMErrorText = ElraDor.Resources.Properties.Resources.IMPORT_TEXT_TIP2;
                    return;
                }
                ss = sb_ym;
                if (ss.Length >= 4)
                {
                    year = ss.Substring(0, 4);
                    month = 0;
                    if (ss.Length == 6)
                    {
                        month = Convert.ToInt32(ss.Substring(4, 2));
                    }
                    if (Convert.ToDecimal(year) > DateTime.Now.Year || Convert.ToDecimal(year) < DateTime.Now.Year - 1)
                    {
                        this.YMErrorText = ElraDor.Resources.Properties.Resources.IMPORT_TEXT_TIP1;
                        return;
                    }
                    if (month < 1 || month > 12)
                    {
                        YMErrorText = ElraDor.Resources.Properties.Resources.IMPORT_TEXT_TIP1;
                        return;
                    }
                }
                else
                {
                    YMErrorText = ElraDor.Resources.Properties.Resources.IMPORT_TEXT_TIP1;
                    return;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks the worker to cancel and raises _doWorkStop. DoWork never checks
        /// CancellationPending, so cancelling only prevents the inserts if InsertData has not yet
        /// started. The dialog is closed either way.
        /// </summary>
        private void btnCancel(Window win)
        {
            if (bkw != null)
            {
                if (bkw.IsBusy)
                {
                    bkw.CancelAsync();
                    _doWorkStop = true;
                }
            }
            if (win != null)
            {
                win.DialogResult = false;
            }
        }
        /// <summary>
        /// An empty year-month gets TIP4. Otherwise any leftover text from fun_TextChanged blocks
        /// the import, so validation must have run against the current sb_ym before this command.
        /// </summary>
        private void btnOK()
        {
            if (String.IsNullOrEmpty(this.sb_ym))
            {
                this.YMErrorText = ElraDor.Resources.Properties.Resources.IMPORT_TEXT_TIP4;
                return;
            }
            if (String.IsNullOrEmpty(this.YMErrorText))
            {

                // This flag is raised before the worker starts, and nothing here clears it
                // afterwards.
                this.IsOpenDataImportCommang = true;
            }
            else
            {
                return;
            }
            OpenExceLFromProces();
            
        }
        /// <summary>
        /// The parameter must be a Window; setting DialogResult closes it with a true result.
        /// </summary>
        private void CloseWindow(object p)
        {
            if (p != null)
            {
                ((Window)p).DialogResult = true;
            }
        }
        #endregion
    }
}
