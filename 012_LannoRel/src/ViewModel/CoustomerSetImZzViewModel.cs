/*
 * Imports customer settings from an Excel sheet on a background worker, and exports the pending
 * customer list back to Excel. StartImport runs Work, which calls ImportData. ImportData reads the
 * sheet, and DataImport checks headers and byte lengths and renames columns to database names.
 * Each declaration number then becomes a KhConfigModels row shown in a flyout for confirmation.
 * ConfirmSave reruns the worker with IsEscRepeatClick set, so ImportData goes straight to
 * SaveImportData with the table kept in _importTable. SaveImportData updates CustomSet, inserts
 * new KhInfo and CmInfo rows, and reports through IsImportSuccess and a message window, with
 * errors gathered in the shared errText buffer.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using WelveLio;
using LannoRel.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public class CoustomerSetImZzViewModel : ObservableObject
    {
        private readonly InvoiceDataLogic _InvoiceDataLogic;
        private readonly InvoiceBizLogic _InvoiceBizLogic;
        public TheCurrentEntityType _theCurrentEntityType;

        /// <summary>
        /// errText, the worker and BgdKhnameDic must exist before any command runs, because Work,
        /// ImportData and SaveImportData use them without null checks. Assigning DataExportPath
        /// runs GetDataExportPath, which creates today's dated export folder on disk when an export
        /// path is configured.
        /// </summary>
        public CoustomerSetImZzViewModel()
        {
            _condition = new Dictionary<string, string>();
            tabName = string.Empty;
            _importPassColumns = new List<string>();
            _InvoiceDataLogic = new InvoiceDataLogic();

            BorderThicknessVisibility = Visibility.Collapsed;
            ImportDataErrowString = "";
            ImportDataRows = "";
            ErrowDetailVisibility = Visibility.Collapsed;
            errText = new StringBuilder();

            InitBackgroundWorker();
            DataExportPath = GetDataExportPath();
            ErrowText = "";

            BgdKhnameDic = new Dictionary<string, Dictionary<string, string>>();
            _InvoiceBizLogic = new InvoiceBizLogic();
        }
        /// <summary>
        /// Builds a new ExcelHelper from the current BrowseDataImportPathText on every read, so
        /// ImportData always reads the file chosen last; mExcelHelper only keeps the most recent
        /// instance.
        /// </summary>
        public ExcelHelper ExcelHelpers { get { mExcelHelper = new ExcelHelper(BrowseDataImportPathText); return mExcelHelper; } }
        private ExcelHelper mExcelHelper;

        private BackgroundWorker _BackgroundWorker;
        private Window _importWin;
        private bool IsEscRepeatClick;
        private DataTable _importTable;

        private Visibility _HasErrow;
        /// <summary>
        /// Serves as the busy indicator. Work makes it visible through the dispatcher when the
        /// worker starts, and it is collapsed when the confirmation flyout opens or when
        /// AnalyzsCompleted runs.
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get { return _HasErrow; }
            set
            {
                _HasErrow = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }
        private bool _IsOpenFlyImportDataErrow;
        public bool IsOpenFlyImportDataErrow
        {
            get { return _IsOpenFlyImportDataErrow; }
            set
            {
                _IsOpenFlyImportDataErrow = value;
                RaisePropertyChanged("IsOpenFlyImportDataErrow");
            }
        }
        private string _ImportDataErrowString;
        public string ImportDataErrowString
        {
            get { return _ImportDataErrowString; }
            set
            {
                _ImportDataErrowString = value;
                RaisePropertyChanged("ImportDataErrowString");
            }
        }

        private bool _IsOpenFlyImportDataResult;
        public bool IsOpenFlyImportDataResult
        {
            get { return _IsOpenFlyImportDataResult; }
            set
            {
                _IsOpenFlyImportDataResult = value;
                RaisePropertyChanged("IsOpenFlyImportDataResult");
            }
        }

        private string _ImportDataRows;
        public string ImportDataRows
        {
            get { return _ImportDataRows; }
            set
            {
                _ImportDataRows = value;
                RaisePropertyChanged("ImportDataRows");
            }
        }
        private string _BrowseDataImportPathText;
        public string BrowseDataImportPathText
        {
            get { return _BrowseDataImportPathText; }
            set
            {
                _BrowseDataImportPathText = value;
                RaisePropertyChanged("BrowseDataImportPathText");
            }
        }
        private Visibility _ErrowDetailVisibility;
        public Visibility ErrowDetailVisibility
        {
            get { return _ErrowDetailVisibility; }
            set
            {
                _ErrowDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }
        private string _ErrowText;
        /// <summary>
        /// The setter raises no PropertyChanged, so a bound view does not see later changes to this
        /// value.
        /// </summary>
        public string ErrowText
        {
            get { return _ErrowText; }
            set { _ErrowText = value; }
        }

        private bool _IsConver;
        public bool IsConver
        {
            get { return _IsConver; }
            set
            {
                _IsConver = value;
                RaisePropertyChanged("IsConver");
            }
        }

        private Visibility _CoverVisibility;
        public Visibility CoverVisibility
        {
            get { return _CoverVisibility; }
            set
            {
                _CoverVisibility = value;
                RaisePropertyChanged("CoverVisibility");
            }
        }
        private bool _IsImportSuccess;
        /// <summary>
        /// Setting this switches which flyout is open. True hides the error details, closes the
        /// error flyout and opens the result flyout. False copies errText into
        /// ImportDataErrowString before opening the error flyout, so the flyout shows every message
        /// gathered up to that point; callers therefore set it only after errText is complete.
        /// </summary>
        public bool IsImportSuccess
        {
            get { return _IsImportSuccess; }
            set
            {
                _IsImportSuccess = value;
                if (_IsImportSuccess)
                {
                    ErrowDetailVisibility = Visibility.Collapsed;
                    IsOpenFlyImportDataErrow = !_IsImportSuccess;
                    IsOpenFlyImportDataResult = _IsImportSuccess;
                }
                else
                {
                    IsOpenFlyImportDataResult = _IsImportSuccess;
                    ErrowDetailVisibility = Visibility.Visible;
                    this.ImportDataErrowString = errText.ToString();
                    IsOpenFlyImportDataErrow = !_IsImportSuccess;
                }
            }
        }

        private ObservableCollection<KhConfigModel> _khConfigModels = new ObservableCollection<KhConfigModel>();
        public ObservableCollection<KhConfigModel> KhConfigModels
        {
            get { return _khConfigModels; }
            set
            {
                _khConfigModels = value;
                RaisePropertyChanged("KhConfigModels");
            }
        }

        private bool _isOpenFlyShow;
        public bool IsOpenFlyShow
        {
            get { return _isOpenFlyShow; }
            set
            {
                _isOpenFlyShow = value;
                RaisePropertyChanged("IsOpenFlyShow");
            }
        }

        /// <summary>
        /// 数据导出路径
        /// </summary>
        public string DataExportPath
        {
            get
            {
                if (string.IsNullOrEmpty(_DataExportPath))
                {
                    _DataExportPath = GetDataExportPath();
                }
                return _DataExportPath;
            }
            set
            {
                _DataExportPath = value;
            }
        }
        private string _DataExportPath;

        /// <summary>
        /// 导出客户设置操作类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (mExportExcelHelper == null)
                {
                    mExportExcelHelper = new ExcelHelper(DataExportPath);
                }
                return mExportExcelHelper;
            }
            set
            {
                mExportExcelHelper = value;
            }
        }
        private ExcelHelper mExportExcelHelper;

        /// <summary>
        /// Each command getter returns a new RelayCommand instance, and CanExcuteComAddCommand
        /// always allows execution.
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                Action action = CloseImportErrorDetails;
                return new RelayCommand(action, CanExcuteComAddCommand);
            }
        }
        public ICommand BrowseDataImportPathCommand
        {
            get
            {
                return new RelayCommand(BrowseDataImportPath, CanExcuteComAddCommand);
            }
        }
        public ICommand DetailMouseClickCommands
        {
            get
            {
                Action action = OpenImportErrorDetails;
                return new RelayCommand(action, CanExcuteComAddCommand);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(Cancel);
            }
        }
        public ICommand DataImportCommand
        {
            get
            {
                return new RelayCommand<Window>(StartImport);
            }
        }
        public ICommand YESCommand
        {
            get
            {
                return new RelayCommand<Window>(ConfirmSave);
            }
        }
        /// <summary>
        /// True from the moment Work finds a selected file until AnalyzsCompleted runs; while it is
        /// set, Cancel refuses to close the window.
        /// </summary>
        public bool ImportIsHaving;

        /// <summary>
        /// Rebuilt by SaveImportData on each save and keyed by declaration number plus item number;
        /// each entry maps a database field name to its trimmed value with single quotes doubled.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> BgdKhnameDic;

        /// <summary>
        /// DoWork runs Work on a pool thread, and RunWorkerCompleted runs AnalyzsCompleted once
        /// Work returns, including when it returns early.
        /// </summary>
        private void InitBackgroundWorker()
        {
            _BackgroundWorker = new BackgroundWorker();
            _BackgroundWorker.WorkerReportsProgress = true;
            _BackgroundWorker.WorkerSupportsCancellation = true;
            _BackgroundWorker.DoWork += new DoWorkEventHandler(Work);
            _BackgroundWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(AnalyzsCompleted);
        }

        /// <summary>
        /// The border is set through the dispatcher because DoWork runs off the UI thread. With no
        /// file selected, the worker ends at once and ImportIsHaving stays false.
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        BorderThicknessVisibility = Visibility.Visible;
                    })
                    );

            if (string.IsNullOrEmpty(this.BrowseDataImportPathText))
            {
                return;
            }
            ImportIsHaving = true;
            ImportData();
        }

        /// <summary>
        /// A pass started by ConfirmSave skips reading and saves the table kept from the earlier
        /// pass. Otherwise the list is cleared and the sheet is read and validated. If any
        /// declaration numbers are listed, the flyout opens and saving waits for confirmation; if
        /// none are, the data is saved in this same pass. Any exception adds a format message to
        /// errText and marks the import failed.
        /// </summary>
        private void ImportData()
        {
            //本地读取EXCEL
            try
            {
                if (IsEscRepeatClick)
                {
                    SaveImportData();
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
               {
                   this.KhConfigModels.Clear();
                   IsOpenFlyShow = false;
               })
                    );

                ErrowDetailVisibility = Visibility.Collapsed;
                errText.Clear();
                IList<ExcelImportErrorInfo> errItems = new List<ExcelImportErrorInfo>();

                // A null DataSet, or one with no tables, is reported as zero data rows and ends
                // the import before DataImport is called.
                using (DataSet oleDsExcle = ExcelHelpers.ExcelImport())
                {
                    if (oleDsExcle == null || oleDsExcle.Tables.Count <= 0)
                    {
                        errText.Append("数据行为０！");
                        IsImportSuccess = false;
                        return;
                    }
                    // DataImport returns null when a required header is missing and leaves its
                    // message in errText; the errText check below then fails the import before
                    // _importTable is used.
                    _importTable = DataImport(oleDsExcle, errItems);
                }

                // Messages are joined with a full-width space. For two row errors, errText holds
                // the first message, a full-width space, then the second.
                foreach (ExcelImportErrorInfo item in errItems)
                {
                    if (errText.Length > 0)
                    {
                        this.errText.Append("　");
                    }
                    this.errText.Append(item.ErrInfo);
                }

                if (this.errText.Length > 0)
                {
                    IsImportSuccess = false;
                    return;
                }

                //pop 窗体
                using (DataTable query = _InvoiceDataLogic.QueryTable("CustomSet", "1=2"))//默认返回0行
                {
                    for (int i = 0; i < _importTable.Rows.Count; i++)
                    {
                        string bgdh = _importTable.Rows[i]["bgdh"].ToString();
                        if (query.Select("bgdh='" + bgdh + "'").Count() >= 1)
                        {
                            continue;
                        }
                        if (KhConfigModels.Count(c => c.FieldBgd == bgdh) > 0)
                        {
                            continue;
                        }
                        string khname = _importTable.Rows[i]["khname"].ToString();
                        // Rows are added through the dispatcher because the collection is bound to
                        // the UI and this loop runs on the worker thread.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            KhConfigModel khConfigModel = new KhConfigModel()
                            {
                                FieldBgd = bgdh,
                                FieldKhname = khname
                            };
                            KhConfigModels.Add(khConfigModel);
                        }));
                    }
                }
                // Opening the flyout and collapsing the busy border ends this pass, and saving
                // then waits for YESCommand.
                if (KhConfigModels.Count > 0)
                {
                    IsOpenFlyShow = true;
                    this.BorderThicknessVisibility = Visibility.Collapsed;
                }
                else
                {
                    SaveImportData();
                }
            }
            catch (Exception ex)
            {
                if (errText.Length > 0)
                {
                    errText.Append("　");
                }
                errText.Append("导入的excel文件失败 ，请检查数据格式。");
                this.IsImportSuccess = false;
                CommonFunctions.WriteExceptionLog(ex, "Work");
            }
        }

        /// <summary>
        /// Builds one UPDATE per sheet row, keyed by bgdh and a two-digit xh, then counts the
        /// matching declarations through GetBgdCountZZ. The updates run only when that count is
        /// positive, and the KhInfo and CmInfo inserts run only when the updates change at least
        /// one row. Every failure appends to errText, which decides IsImportSuccess, and the result
        /// window is shown in every case.
        /// </summary>
        private void SaveImportData()
        {
            int crows = 0;
            BgdKhnameDic.Clear();
            List<string> updateSqls = new List<string>();
            StringBuilder bgdhs = new StringBuilder();
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < _importTable.Rows.Count; i++)
            {
                DataRow row = _importTable.Rows[i];
                sql.Append("update CustomSet set ");
                // Each value is trimmed and its single quotes are doubled so it fits inside a
                // quoted SQL literal; for example a'b becomes a''b.
                sql.AppendFormat("khname='{0}',", row["khname"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("changguan='{0}',", row["changguan"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("yb_netweight='{0}',", row["yb_netweight"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("mz='{0}',", row["mz"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("yb_count='{0}',", row["yb_count"].ToString().Trim().Replace("'", "''"));
                // An empty date is written as SQL null. Any other value is parsed by
                // CommonFunctions.ToDateTime and written as a yyyy-MM-dd literal.
                sql.AppendFormat("xd_date={0},", string.IsNullOrEmpty(row["xd_date"].ToString().Trim())
                    ? "null"
                    : "'" + CommonFunctions.ToDateTime(row["xd_date"].ToString()).ToString("yyyy-MM-dd") + "'");
                sql.AppendFormat("yb_fobtotalprice='{0}',", row["yb_fobtotalprice"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("yb_grossweight='{0}',", row["yb_grossweight"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("cmname='{0}',", row["cmname"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("yb_cbm='{0}',", row["yb_cbm"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("yb_price='{0}',", row["yb_price"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("gg='{0}',", row["gg"].ToString().Trim().Replace("'", "''"));
                sql.AppendFormat("pb='{0}'", row["pb"].ToString().Trim().Replace("'", "''"));
                // xh is left-padded with zeros to two characters, so a sheet value of 3 matches a
                // stored 03.
                sql.AppendFormat(" where bgdh='{0}' and xh='{1}'",
                    row["bgdh"].ToString().Trim().Replace("'", "''"),
                    row["xh"].ToString().Trim().Replace("'", "''").PadLeft(2, '0'));
                updateSqls.Add(sql.ToString());
                sql.Clear();
                // Collects a comma-prefixed list such as ,'A','B' for two rows; the leading comma
                // is removed below, giving 'A','B' for GetBgdCountZZ.
                bgdhs.Append(string.Format(",'{0}'", row["bgdh"].ToString().Replace("'", "''")));

                // The key is the raw bgdh followed by the trimmed, unpadded xh, so bgdh 123 with
                // xh 01 gives 12301. A repeated key overwrites the earlier row's values.
                string key = row["bgdh"].ToString() + row["xh"].ToString().Trim().Replace("'", "''");
                if (!BgdKhnameDic.Keys.Contains(key))
                {
                    BgdKhnameDic[key] = new Dictionary<string, string>();
                }
                BgdKhnameDic[key]["khname"] = row["khname"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["changguan"] = row["changguan"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["yb_netweight"] = row["yb_netweight"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["mz"] = row["mz"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["yb_count"] = row["yb_count"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["xd_date"] = string.IsNullOrEmpty(row["xd_date"].ToString().Trim())
                    ? ""
                    : CommonFunctions.ToDateTime(row["xd_date"].ToString()).ToString("yyyy-MM-dd");
                BgdKhnameDic[key]["yb_fobtotalprice"] = row["yb_fobtotalprice"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["yb_grossweight"] = row["yb_grossweight"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["cmname"] = row["cmname"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["yb_cbm"] = row["yb_cbm"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["yb_price"] = row["yb_price"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["pb"] = row["pb"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["gg"] = row["gg"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["address"] = row["address"].ToString().Trim().Replace("'", "''");
                BgdKhnameDic[key]["tel"] = row["tel"].ToString().Trim().Replace("'", "''");
            }

            // bgdhs is empty only when the table has no rows; crows then stays 0 and the import is
            // reported as failed below.
            if (bgdhs.Length > 0)
            {
                bgdhs.Remove(0, 1);
                crows = _InvoiceDataLogic.GetBgdCountZZ(bgdhs.ToString());
            }

            List<string> insertSqls = new List<string>();
            try
            {
                // The group join with matched.Count() == 0 keeps only sheet rows whose trimmed
                // khname has no equal trimmed cpname in KhInfo. Grouping by name then gives one
                // insert per new customer, taking tel and address from the first row with that
                // name; blank names are skipped.
                using (DataSet khInfo = _InvoiceDataLogic.SelectKhInfoDS(""))
                {
                    var newCustomers = from r in _importTable.AsEnumerable()
                                       join k in khInfo.Tables[0].AsEnumerable()
                                       on r.Field<string>("khname").Trim() equals k.Field<string>("cpname").Trim() into matched
                                       where matched.Count() == 0
                                       select new
                                       {
                                           cpname = r.Field<string>("khname").Trim(),
                                           tel = r.Field<string>("tel"),
                                           address = r.Field<string>("address")
                                       };
                    foreach (var customer in newCustomers.GroupBy(x => x.cpname))
                    {
                        if (string.IsNullOrEmpty(customer.First().cpname))
                        {
                            continue;
                        }
                        insertSqls.Add(string.Concat(new string[]
                        {
                            "insert into KhInfo(id,cpname,tel,address) values('",
                            Guid.NewGuid().ToString().Trim(),
                            "','",
                            customer.First().cpname.Trim().Replace("'", "''"),
                            "','",
                            customer.First().tel.Trim().Replace("'", "''"),
                            "','",
                            customer.First().address.Trim().Replace("'", "''"),
                            "')"
                        }));
                    }
                }

                // Commodities match when the sheet's cmname, gg and yb_price, concatenated, equal
                // CmInfo's cmname, description and price, concatenated. These rows are not
                // grouped, so each unmatched sheet row yields its own insert with a new Guid id.
                using (DataSet cmInfo = _InvoiceDataLogic.SelectCmInfoDS(""))
                {
                    var newCommodities = from r in _importTable.AsEnumerable()
                                         join k in cmInfo.Tables[0].AsEnumerable()
                                         on r["cmname"].ToString().Trim() + r["gg"].ToString().Trim() + r["yb_price"].ToString()
                                         equals k["cmname"].ToString().Trim() + k["description"].ToString().Trim() + k["price"].ToString() into matched
                                         where matched.Count() == 0
                                         select new
                                         {
                                             cmname = r.Field<string>("cmname").Trim(),
                                             description = r.Field<string>("gg"),
                                             yb_price = r.Field<string>("yb_price")
                                         };
                    foreach (var commodity in newCommodities)
                    {
                        insertSqls.Add(string.Concat(new string[]
                        {
                            "insert into CmInfo(id,cmname,description,price) values('",
                            Guid.NewGuid().ToString().Trim(),
                            "','",
                            commodity.cmname.Trim().Replace("'", "''"),
                            "','",
                            commodity.description.Trim().Replace("'", "''"),
                            "','",
                            commodity.yb_price == null ? null : commodity.yb_price.Replace("'", "''"),
                            "')"
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                errText.Append("保存客户信息出错。");
                CommonFunctions.WriteExceptionLog(ex, "SaveImportData");
            }

            if (crows > 0)
            {
                int count = _InvoiceDataLogic.ExcuteSql(updateSqls);
                if (count <= 0)
                {
                    errText.Append("导入失败，未找到对应的报关单数据。");
                }
                else if (insertSqls.Count > 0)
                {
                    _InvoiceDataLogic.ExcuteSql(insertSqls);
                }
            }
            else
            {
                errText.Append("导入失败，未找到对应的报关单数据。");
            }

            if (errText.Length != 0)
            {
                IsImportSuccess = false;
            }
            else
            {
                IsImportSuccess = true;
            }
            // ShowImportResult creates a window, so it is invoked on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ShowImportResult(crows);
            }));
        }

        /// <summary>
        /// Fills the lower-right message from IsImportSuccess. On success it reports crows and the
        /// number of entries in KhConfigModels, or the literal 0 when there are none; on failure it
        /// shows the text of errText. In both cases it sets DialogResult to true on the window
        /// handed to the last import or confirm command.
        /// </summary>
        private void ShowImportResult(int crows)
        {
            WinLowerRightMsg msgWin = new WinLowerRightMsg(true);
            LowerRightMsgViewModel lowerRightMsgViewModel = msgWin.DataContext as LowerRightMsgViewModel;
            lowerRightMsgViewModel.Title = "导入客户设置";
            if (IsImportSuccess)
            {
                string newCustomers = "0";
                if (KhConfigModels.Count > 0)
                {
                    newCustomers = "新增" + KhConfigModels.Count + "个";
                }
                lowerRightMsgViewModel.Text = "导入成功";
                lowerRightMsgViewModel.ExplainText = string.Format("共更新{0}条报关单，收单人：{1}", crows, newCustomers);
                lowerRightMsgViewModel.IsEnableClick = false;
            }
            else
            {
                lowerRightMsgViewModel.Text = "导入失败";
                lowerRightMsgViewModel.ExplainText = errText.ToString();
                lowerRightMsgViewModel.ShowState = ShowState.Error;
                lowerRightMsgViewModel.IsEnableClick = false;
            }
            msgWin.Show();
            _importWin.DialogResult = true;
        }

        private StringBuilder errText;
        /// <summary>
        /// Runs after Work returns, whether Work ended early, opened the confirmation flyout or
        /// saved. It hides the busy border and lets Cancel close the window again.
        /// </summary>
        private void AnalyzsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.BorderThicknessVisibility = Visibility.Collapsed;

            ImportIsHaving = false;
        }

        public string tabName;
        public Dictionary<string, string> _condition;
        public List<string> _importPassColumns;

        /// <summary>
        /// Trims trailing blank rows and checks that every template header in allMustCol is
        /// present. It then drops other columns, renames headers to database names and checks each
        /// value's byte length against GetColumnMaxLength and ColumnMinLength. Missing headers go
        /// to errText and make the method return null. Length problems go to errItems, and the
        /// table is still returned. Exceptions are rethrown with a template message that carries
        /// the caught exception's inner exception.
        /// </summary>
        public DataTable DataImport(DataSet oleDsExcle, IList<ExcelImportErrorInfo> errItems)
        {
            try
            {
                RemoveEmptyRows(oleDsExcle.Tables[0]);

                // This is reported through errItems rather than errText, so ImportData turns it
                // into a failed import.
                if (oleDsExcle.Tables[0].Rows.Count == 0)
                {
                    errItems.Add(new ExcelImportErrorInfo() { ExcelErrRow = 0, ExcelErrColumn = null, ErrInfo = "数据行为０！" });
                    return oleDsExcle.Tables[0];
                }

                // Keys are sheet headers and values are database column names. Every key must
                // appear in the sheet, including other, which is kept in the table but never
                // written by SaveImportData.
                Dictionary<string, string> allMustCol = new Dictionary<string, string>();
                allMustCol.Add("报关单号", "bgdh");
                allMustCol.Add("xh", "xh");
                allMustCol.Add("changguan", "changguan");
                allMustCol.Add("收单人", "khname");
                allMustCol.Add("tel", "tel");
                allMustCol.Add("address", "address");
                allMustCol.Add("yb_netweight", "yb_netweight");
                allMustCol.Add("mz", "mz");
                allMustCol.Add("yb_count", "yb_count");
                allMustCol.Add("yb_fobtotalprice", "yb_fobtotalprice");
                allMustCol.Add("yb_grossweight", "yb_grossweight");
                allMustCol.Add("xd_date", "xd_date");
                allMustCol.Add("cmname", "cmname");
                allMustCol.Add("gg", "gg");
                allMustCol.Add("yb_cbm", "yb_cbm");
                allMustCol.Add("yb_price", "yb_price");
                allMustCol.Add("pb", "pb");
                allMustCol.Add("other", "other");

                List<string> reCol = new List<string>();

                int colNum = oleDsExcle.Tables[0].Columns.Count;
                //是否存在指定的列
                bool isMissColumn = false;

                // errText is seeded with a heading line. After the scan, any text beyond that
                // heading means a header was missing; when every header is present, the buffer is
                // cleared.
                errText.AppendLine("导入失败，请检查模板是否正确，或者表格格式不正确。");
                foreach (KeyValuePair<string, string> kv in allMustCol)
                {
                    isMissColumn = false;
                    // isMissColumn becomes true when the header is found, despite its name.
                    // Headers are compared after trimming.
                    foreach (DataColumn dc in oleDsExcle.Tables[0].Columns)
                    {
                        if (dc.ColumnName.Trim() != kv.Key)
                        {
                            continue;
                        }
                        isMissColumn = true;
                        break;
                    }
                    if (!isMissColumn)
                    {
                        errText.AppendLine("指定的列（" + kv.Key + "）不存在，请检查数据格式。");
                    }
                }
                if (this.errText.ToString().Trim() != "导入失败，请检查模板是否正确，或者表格格式不正确。")
                {
                    return null;
                }
                this.errText.Clear();
                // Columns are walked from last to first, so removing an unknown column does not
                // shift the columns still to be visited.
                for (int i = colNum - 1; i >= 0; i--)
                {
                    if (!allMustCol.ContainsKey(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()))
                    {
                        oleDsExcle.Tables[0].Columns.Remove(oleDsExcle.Tables[0].Columns[i].ColumnName);
                        continue;
                    }
                    string colName = string.Empty;
                    allMustCol.TryGetValue(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), out colName);

                    //替换列名
                    oleDsExcle.Tables[0].Columns[i].ColumnName = colName;
                    int maxLength = GetColumnMaxLength(colName);
                    int minLength = ColumnMinLength(colName);
                    // Lengths are counted in bytes of Encoding.Default, so a character outside the
                    // single-byte range counts more than once. Reported row numbers add 2, one for
                    // the header row and one for 1-based numbering: j = 0 is row 2. For example, a
                    // 17-byte bgdh in the first data row gives a below-minimum error for row 2.
                    for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                    {
                        string temstr = oleDsExcle.Tables[0].Rows[j][colName].ToString().Trim();
                        if (Encoding.Default.GetByteCount(temstr) > maxLength && maxLength != -1)
                        {
                            var dd = allMustCol.First(kv => kv.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()).Key;
                            string CnColName = dd;
                            errItems.Add(new ExcelImportErrorInfo() { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + "行：指定的列(" + CnColName.ToString() + "字符长度超过" + maxLength + ")" });
                        }
                        else if (Encoding.Default.GetByteCount(temstr) < minLength)
                        {
                            var dd = allMustCol.First(kv => kv.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()).Key;
                            string CnColName = dd;
                            var errInfo = "字符长度对应文本数量小于" + minLength + ")";
                            errItems.Add(new ExcelImportErrorInfo() { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + "行：指定的列(" + CnColName.ToString() + ")" + errInfo });
                        }
                    }
                }

                //删除重复列
                for (int i = 0; i < reCol.Count; i++)
                {
                    oleDsExcle.Tables[0].Columns.Remove(reCol[i]);
                    oleDsExcle.Tables[0].Columns[reCol[i] + "(重复）"].ColumnName = reCol[i];
                }

                return oleDsExcle.Tables[0];
            }
            catch (Exception ex)
            {
                oleDsExcle.Dispose(); if (oleDsExcle != null)
                {
                    oleDsExcle = null;
                }
                throw new Exception("Excel文件读取出错或表设计有误！起始表单以CAP_开头，总结以Summary结尾", ex.InnerException);
            }
        }

        /// <summary>
        /// Removes rows from the end while every cell is blank after trimming, and stops at the
        /// first row from the bottom that has any content, so blank rows between data rows stay. A
        /// five-row sheet whose last two rows are blank loses exactly those two.
        /// </summary>
        private void RemoveEmptyRows(DataTable dt1)
        {
            for (int i = dt1.Rows.Count; i > 0; i--)
            {
                for (int j = 0; j < dt1.Columns.Count; j++)
                {
                    if (!string.IsNullOrEmpty(dt1.Rows[i - 1][j].ToString().Trim()))
                        return;
                }
                dt1.Rows.Remove(dt1.Rows[i - 1]);
            }
        }

        /// <summary>
        /// Maximum byte length per column, with 254 for any column not listed; for example, bgdh
        /// allows at most 21 bytes and xh at most 2.
        /// </summary>
        private int GetColumnMaxLength(string ColumnName)
        {
            int length = 254;
            switch (ColumnName)
            {
                case "bgdh":
                    length = 21;
                    break;
                case "xh":
                    length = 2;
                    break;
                case "changguan":
                case "tel":
                    length = 20;
                    break;
                case "address":
                    length = 100;
                    break;
                case "yb_cartonnumber":
                    length = 50;
                    break;
            }
            return length;
        }
        /// <summary>
        /// Minimum byte length, where 0 means no minimum. Combined with the maximums, xh must be
        /// exactly 2 bytes and bgdh between 18 and 21 bytes.
        /// </summary>
        private int ColumnMinLength(string ColumnName)
        {
            int length = 0;
            switch (ColumnName)
            {
                case "bgdh":
                    length = 18;
                    break;
                case "tel":
                case "address":
                case "khname":
                case "changguan":
                case "mz":
                case "cmname":
                case "yb_price":
                case "pb":
                case "gg":
                    length = 1;
                    break;
                case "xh":
                    length = 2;
                    break;
            }
            return length;
        }

        /// <summary>
        /// 导出客户设置路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            string path;
            try
            {
                string exportPath = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(exportPath))
                {
                    path = "";
                }
                else
                {
                    string dateFolder = "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                    if (exportPath.EndsWith(dateFolder))
                    {
                        path = exportPath;
                    }
                    else if (exportPath.EndsWith("\\"))
                    {
                        path = exportPath + DateTime.Now.ToString("yyyy-MM-dd");
                        if (!Directory.Exists(path))
                        {
                            DirectoryInfo info = new DirectoryInfo(path);
                            info.Create();
                        }
                    }
                    else
                    {
                        path = exportPath + dateFolder;
                        if (!Directory.Exists(path))
                        {
                            DirectoryInfo info = new DirectoryInfo(path);
                            info.Create();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                path = null;
            }
            return path;
        }
        private bool CanExcuteComAddCommand()
        {
            return true;
        }

        /// <summary>
        /// The path is cleared before the dialog opens, so cancelling leaves no file selected and a
        /// following import ends at once in Work. The dialog starts in the folder held in
        /// _DataExportPath.
        /// </summary>
        private void BrowseDataImportPath()
        {
            ErrowText = "";
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx";//设置要选择的文件的类型
            dialog.Multiselect = false;//该值确定是否可以选择多个文件
            dialog.InitialDirectory = _DataExportPath;
            this.BrowseDataImportPathText = "";
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                this.BrowseDataImportPathText = dialog.FileName;
                this.ErrowDetailVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Copies each item's public properties, found by reflection on the first item's runtime
        /// type, into new rows of designateTable wherever a column has the same name; other
        /// properties are ignored. DateTime values are stored as yyyy-MM-dd strings. An empty list
        /// returns the table unchanged, without the CustomerSet name.
        /// </summary>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            if (list.Count > 0)
            {
                System.Reflection.PropertyInfo[] ps = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow row = designateTable.NewRow();
                    foreach (System.Reflection.PropertyInfo p in ps)
                    {
                        if (designateTable.Columns.Contains(p.Name))
                        {
                            if (p.PropertyType.Name == "DateTime")
                            {
                                DateTime temp = Convert.ToDateTime(p.GetValue(list[i], null));
                                row[p.Name] = temp.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                var obj = p.GetValue(list[i], null);
                                row[p.Name] = obj;
                            }
                        }
                    }
                    designateTable.Rows.Add(row);
                }
                designateTable.TableName = "CustomerSet";
            }
            return designateTable;
        }

        private void CloseImportErrorDetails()
        {
            IsOpenFlyImportDataErrow = false;
        }

        private void OpenImportErrorDetails()
        {
            IsOpenFlyImportDataErrow = true;
        }

        /// <summary>
        /// Ignored while an import is running. CancelAsync only sets a cancellation request on the
        /// worker. Setting DialogResult to false closes the dialog with a negative result.
        /// </summary>
        private void Cancel(Window b)
        {
            if (ImportIsHaving)
            {
                return;
            }
            if (this._BackgroundWorker != null && _BackgroundWorker.IsBusy)
            {
                _BackgroundWorker.CancelAsync();
            }
            if (b != null)
            {
                b.DialogResult = false;
            }
        }

        /// <summary>
        /// RunWorkerAsync throws when the worker is already busy, so a click during a run is
        /// ignored. The window is kept so that ShowImportResult can set its DialogResult.
        /// IsEscRepeatClick false makes ImportData read the file again.
        /// </summary>
        private void StartImport(Window b)
        {
            if (_BackgroundWorker != null && _BackgroundWorker.IsBusy)
            {
                return;
            }
            IsEscRepeatClick = false;
            _importWin = b;
            _BackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Works like StartImport but sets IsEscRepeatClick to true, so ImportData saves the table
        /// from the earlier pass without reading the file again.
        /// </summary>
        private void ConfirmSave(Window b)
        {
            if (_BackgroundWorker != null && _BackgroundWorker.IsBusy)
            {
                return;
            }
            IsEscRepeatClick = true;
            _importWin = b;
            _BackgroundWorker.RunWorkerAsync();
        }

        //导出模板
        public RelayCommand<Window> btnExportCommond
        {
            get
            {
                return new RelayCommand<Window>(
                    (par) =>
                    {
                        try
                        {
                            if (string.IsNullOrEmpty(this.DataExportPath))
                            {
                                return;
                            }
                            DataTable dt = new DataTable();
                            DataColumn dc_h1_country = new DataColumn();
                            dc_h1_country.ColumnName = "bgdh";
                            dc_h1_country.Caption = "报关单号";
                            dt.Columns.Add(dc_h1_country);
                            DataColumn dc_h1_outcountry = new DataColumn();
                            dc_h1_outcountry.ColumnName = "khname";
                            dc_h1_outcountry.Caption = "收单人";
                            dt.Columns.Add(dc_h1_outcountry);
                            this.DataExportPath = this.ExcelHelper.DataOutput(ToDesignateTable(KhConfigModels, dt), "CustomerSet", true);
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WinLowerRightMsg msgWin = new WinLowerRightMsg(true);

                                LowerRightMsgViewModel lowerRightMsgViewModel = msgWin.DataContext as LowerRightMsgViewModel;
                                lowerRightMsgViewModel.Title = "导出客户设置";
                                // The field is read instead of the property, so an empty result
                                // from DataOutput is shown as a failure rather than being replaced
                                // by a recomputed folder.
                                if (string.IsNullOrEmpty(this._DataExportPath))
                                {
                                    lowerRightMsgViewModel.Text = "导出失败";
                                    lowerRightMsgViewModel.ShowState = ShowState.Error;
                                    lowerRightMsgViewModel.IsEnableClick = false;
                                }
                                else
                                {
                                    lowerRightMsgViewModel.Text = "导出成功";
                                }
                                lowerRightMsgViewModel.ExplainText = this._DataExportPath;
                                // The file path is read when the text is clicked, not when the
                                // message is built.
                                lowerRightMsgViewModel.ExplainCommand = new RelayCommand(() =>  // 点击说明文字打开导出文件
                                {
                                    ExcelHelper.OpenExcelFiles(this._DataExportPath);
                                });

                                msgWin.Show();
                            }));
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "btnExportCommond");
                        }
                    }
                );
            }
        }
    }
}
