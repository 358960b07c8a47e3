/*
 * Loads pending customs declaration rows into a bindable collection and lets the user tick rows
 * and enter a six-digit year-month. It then computes amounts on a BackgroundWorker and writes the
 * ticked rows into declaration tables as one batch of SQL statements. The constructor fills
 * ConfirmationDb through SelectDBCkbgdData; btnOkMethd checks sb_ym and YMErrorText, and
 * BackImportMaterial copies the collection into confirmDates before starting the worker.
 * worker_DoWork runs CalculateImportData and then InsertData, and worker_RunWorkerCompleted turns
 * b_ExportSucceed and m_ExportCount into TipsText and switches the wait and result boxes.
 * GlobalSystemParam.CurrentSBVersionType picks the source query, the amount formulas and the
 * target table, and the cancel command sets _doWorkStop, which this class reads once, at the start
 * of InsertData.
 */
using ElraDor.Interactivity;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using SyneTia.Model;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.ExchangeRateEntities;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entities.CustomsDeclaration;
using MahApps.Metro.Controls;
using DeclareSystemType = ETRIMP_Common.CommonEnum.DeclareSystemType;

namespace SyneTia.ViewModel
{
    public class CustomsDeclarationImportViewModel : ObservableObject
    {
        /// <summary>
        /// Runs the HlCode rate query in CalculateImportData and executes the whole list of built
        /// INSERT and UPDATE statements in InsertData.
        /// </summary>
        private DataOperationFunctions m_DataOperation = new DataOperationFunctions();

        /// <summary>
        /// Supplies the lookup tables, the rows offered for import and the current highest sb_no
        /// for the chosen prefix and period.
        /// </summary>
        private CertificationCollectingQuery m_Query = new CertificationCollectingQuery();

        /// <summary>
        /// 导出数据条数
        /// </summary>
        int m_ExportCount = 0;

        /// <summary>
        /// 导出成功
        /// </summary>
        bool b_ExportSucceed = false;

        /// <summary>
        /// 是否停止导出
        /// </summary>
        public bool _doWorkStop = false;

        /// <summary>
        /// 正在导入
        /// </summary>
        bool b_IsWaitOpen = false;
        /// <summary>
        /// Filled on the UI thread in BackImportMaterial and read by the worker. It holds the same
        /// model objects as ConfirmationDb, so values computed on the worker are written onto the
        /// objects the bound collection holds.
        /// </summary>
        CustomsDeclarationImportModel[] confirmDates;
        /// <summary>
        /// Created on the first import and kept, so its handlers are attached once and later
        /// imports reuse the same instance.
        /// </summary>
        BackgroundWorker worker = null;
        /// <summary>
        /// Cache for Collections_Cmcode; null means the table has not been loaded yet.
        /// </summary>
        DataTable dt_Cmcode;
        DataTable dt_Cmdy;

        public CustomsDeclarationImportViewModel()
        {
            SelectDBCkbgdData();
        }

        /// <summary>
        /// Loads the "Cmcode" table on first read and returns the cached table afterwards.
        /// CalculateImportData joins rows on its cmcode column and reads han_name, cmunit, szssl,
        /// tsl and qi_reserve. Setting null makes the next read reload it.
        /// </summary>
        public DataTable Collections_Cmcode
        {
            get
            {
                if (dt_Cmcode == null)
                {
                    dt_Cmcode = m_Query.SelectFromTableName("Cmcode", "", "");
                }
                return dt_Cmcode;
            }
            set
            {
                dt_Cmcode = value;
            }
        }

        /// <summary>
        /// Loads the "Cmdy" table on first read and caches it. CalculateImportData uses its cmcode,
        /// dy_no, dywz, dy_value and dy_name columns to replace a row's tz_cmcode and tz_cmname.
        /// </summary>
        public DataTable Collections_Cmdy
        {
            get
            {
                if (dt_Cmdy == null)
                {
                    dt_Cmdy = m_Query.SelectFromTableName("Cmdy", "", "");
                }
                return dt_Cmdy;
            }
            set
            {
                dt_Cmdy = value;
            }
        }

        /// <summary>
        /// Backing field for the select-all checkbox. CheckAllAction pushes its value into every
        /// row, and DataGridDeclaration_SourceUpdatedMethod recomputes it from the rows.
        /// </summary>
        private bool b_IsAllSelected;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllSelected
        {
            get { return b_IsAllSelected; }
            set
            {
                b_IsAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// 报关单数据
        /// </summary>
        private ObservableCollection<CustomsDeclarationImportModel> confirmationDb;
        /// <summary>
        /// Replaced as a whole by SelectDBCkbgdData; the setter raises the change so the grid
        /// rebinds to the new collection.
        /// </summary>
        public ObservableCollection<CustomsDeclarationImportModel> ConfirmationDb
        {
            get { return confirmationDb; }
            set
            {
                confirmationDb = value;
                this.RaisePropertyChanged("ConfirmationDb");
            }
        }


        /// <summary>
        /// 弹出打开文件的界面
        /// </summary>
        private bool b_IsOpenFlyOpenFiles;
        public bool IsOpenFlyOpenFiles
        {
            get
            {
                return b_IsOpenFlyOpenFiles;
            }
            set
            {
                b_IsOpenFlyOpenFiles = value;
                this.RaisePropertyChanged("IsOpenFlyOpenFiles");
            }
        }

        /// <summary>
        /// Set by worker_RunWorkerCompleted. When a run fails without an exception, the text is not
        /// changed and keeps its earlier value.
        /// </summary>
        private string b_TipsText = "";
        /// <summary>
        /// 提示信息
        /// </summary>
        public string TipsText
        {
            get
            {
                return b_TipsText;
            }
            set
            {
                b_TipsText = value;
                this.RaisePropertyChanged("TipsText");
            }
        }

        /// <summary>
        /// Starts empty, so btnOkMethd refuses to start an import until a year-month has been
        /// typed.
        /// </summary>
        private string gt_Sbym = "";


        /// <summary>
        /// An empty value means the year-month is accepted; btnOkMethd stops the import whenever
        /// this holds any text.
        /// </summary>
        private string b_YMErrorText;
        /// <summary>
        /// 判断年月的报错
        /// </summary>
        public string YMErrorText
        {
            get
            {
                return b_YMErrorText;
            }
            set
            {
                b_YMErrorText = value;
                this.RaisePropertyChanged("YMErrorText");
            }
        }

        /// <summary>
        /// 年月
        /// </summary>
        public string sb_ym
        {
            get
            {
                return gt_Sbym;
            }
            // The value is also written into every inserted row and passed to GetMaxSbNoImp to
            // find the last sb_no of that period.
            set
            {
                gt_Sbym = value;
                this.RaisePropertyChanged("sb_ym");
            }
        }

        /// <summary>
        /// Set to true by btnOkMethd just before BackImportMaterial runs; this class does not set
        /// it back.
        /// </summary>
        private bool b_IsOpenDataImportCommang;
        /// <summary>
        /// 开始导入数据
        /// </summary>
        public bool IsOpenDataImportCommang
        {
            get
            {
                return b_IsOpenDataImportCommang;
            }
            set
            {
                b_IsOpenDataImportCommang = value;
                this.RaisePropertyChanged("IsOpenDataImportCommang");
            }
        }

        /// <summary>
        /// 切换一个错误提示的text
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand around OnTextChanged.
                return new RelayCommand(new Action(OnTextChanged));
            }
        }

        /// <summary>
        /// 切换一个错误提示的text
        /// </summary>
        private void OnTextChanged()
        {
            try
            {
                // The error is cleared first, then the checks run in order and the first failing
                // one sets the message and returns, so only one message is shown at a time.
                YMErrorText = "";
                // The pattern also matches an empty string, so an empty value passes here and is
                // caught by the length check. A null sb_ym makes IsMatch throw inside the try, and
                // the catch leaves the error text empty.
                if (!Regex.IsMatch(sb_ym, "^[0-9]*$"))
                {
                    YMErrorText = "格式错误";
                    return;
                }
                if (sb_ym.Length != 6)
                {
                    YMErrorText = "格式错误";
                    return;
                }
                // Reaching this point means six digits, so the Substring and conversion cannot
                // fail. For example, a value ending in "00" or "13" is rejected by the two month
                // checks that follow.
                int month = Convert.ToInt32(sb_ym.Substring(4, 2));
                if (month < 1)
                {
                    YMErrorText = "格式错误";
                    return;
                }
                if (month > 12)
                {
                    YMErrorText = "格式错误";
                    return;
                }
                // Together with the next check, this accepts only the current calendar year and
                // the year before it.
                if (Convert.ToDecimal(sb_ym.Substring(0, 4)) < (Convert.ToDecimal(DateTime.Now.Year - 1)))
                {
                    YMErrorText = "格式错误";
                    return;
                }
                if (Convert.ToDecimal(sb_ym.Substring(0, 4)) > (Convert.ToDecimal(DateTime.Now.Year)))
                {
                    YMErrorText = "格式错误";
                    return;
                }

            }
            catch (Exception e)
            {

            }

        }

        /// <summary>
        /// 检查年月格式
        /// </summary>
        /// <returns></returns>
        public bool CheckSbym()
        {
            DateTime date;
            // Parses with the "yyyyMM" pattern and the current culture. It accepts any real year
            // and month, without the two-year window that OnTextChanged applies.
            return DateTime.TryParseExact(sb_ym, "yyyyMM", null, DateTimeStyles.None, out date);
        }

        #region 命令绑定
        /// <summary>
        /// 全部选中
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(new Action(CheckAllAction));
            }
        }

        /// <summary>
        /// 全部选中
        /// </summary>
        private void CheckAllAction()
        {
            // Passes the current IsAllSelected value to every row through IfAllSelectMethod.
            this.IfAllSelectMethod(IsAllSelected);
        }


        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand btnCancelCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(new Action<System.Windows.Window>(btnCancelAction));
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="w"></param>
        private void btnCancelAction(System.Windows.Window w)
        {
            // The worker is only touched when it exists and is busy. CancelAsync only raises
            // CancellationPending, and worker_DoWork does not read it. _doWorkStop is what
            // InsertData checks on entry, so a cancel during CalculateImportData skips the
            // inserts, while a cancel after InsertData has started does not stop them.
            if (worker != null)
            {
                if (worker.IsBusy)
                {
                    //窗体关闭取消线程
                    worker.CancelAsync();
                    _doWorkStop = true;
                }
            }
            if (w != null)
            {
                // Setting DialogResult closes a window that was opened with ShowDialog and reports
                // false to the caller.
                w.DialogResult = false;
            }
        }


        /// <summary>
        /// 保存
        /// </summary>
        public ICommand btnOKCommand
        {
            get
            {
                return new RelayCommand(new Action(btnOkMethd));
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void btnOkMethd()
        {
            // An empty year-month shows a prompt; an existing validation message makes the command
            // return without a new message, leaving the one already shown.
            if (string.IsNullOrEmpty(sb_ym))
            {
                YMErrorText = "输入年月";
                return;
            }
            if (!string.IsNullOrEmpty(YMErrorText))
            {
                return;
            }
            // The flag is raised before the import starts; BackImportMaterial may still return
            // early when no row is ticked.
            IsOpenDataImportCommang = true;

            this.BackImportMaterial();
        }

        public ICommand FinishCommand
        {
            // Closes the dialog with a true result through ApplyChanges.
            get { return new RelayCommand<Window>(delegate(Window wind) { ApplyChanges(wind); }); }
        }

        void ApplyChanges(object target)
        {
            // The as-cast makes the command do nothing when the parameter is not a Window.
            var wind = target as Window;
            if (wind != null)
            {
                wind.DialogResult = true;
            }
        }

        /// <summary>
        /// 选中导入数据
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(DataGridDeclaration_SourceUpdatedMethod));
            }
        }

        /// <summary>
        /// 根据选中情况更新全选状态
        /// </summary>
        /// <param name="param"></param>
        private void DataGridDeclaration_SourceUpdatedMethod(ExCommandParameter param)
        {
            // All rows ticked in a non-empty collection sets the flag true; any unticked row sets
            // it false; an empty collection leaves it unchanged. For example, three rows with two
            // ticked leave one unticked, so IsAllSelected becomes false.
            if (ConfirmationDb.Count(n => !n.Selected) == 0)
            {
                if (ConfirmationDb.Count > 0)
                {
                    IsAllSelected = true;
                    return;
                }
            }
            if (ConfirmationDb.Count(n => !n.Selected) > 0)
            {
                IsAllSelected = false;
            }
        }
        #endregion

        #region 全选筛选方法
        /// <summary>
        /// 全选方法
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // Writes the same Selected value into every row; any exception thrown in the loop
                // is written to the console and the method returns.
                foreach (CustomsDeclarationForExport t in ConfirmationDb)
                {
                    t.Selected = bl;
                }

                Task.Factory.StartNew(() =>
                {
                });

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 是否成功弹出
        /// </summary>
        private bool isSucesseOpen;

        /// <summary>
        /// Opens the result box. It is set to false when an import starts and to true when it ends,
        /// whether the run succeeded or failed.
        /// </summary>
        public bool IsSucesseOpen
        {
            get { return isSucesseOpen; }
            set 
            { 
                isSucesseOpen = value;
                this.RaisePropertyChanged("IsSucesseOpen");
            }
        }

        /// <summary>
        /// 等待框弹出
        /// </summary>
        public bool IsWaitOpen
        {
            // True while the worker runs; BackImportMaterial sets it and worker_RunWorkerCompleted
            // clears it.
            get
            {
                return b_IsWaitOpen;
            }
            set
            {
                b_IsWaitOpen = value;
                this.RaisePropertyChanged("IsWaitOpen");
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void BackImportMaterial()
        {
            // Reads the backing field; a null collection or one with no ticked row shows a warning
            // and starts no work.
            if (confirmationDb == null || confirmationDb.Count(n => n.Selected) == 0)
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "没选可导出的数据", ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // The whole collection is copied, unticked rows included. CalculateImportData filters
            // on Selected only after the SW rate and total steps, which run over every row.
            confirmDates = new CustomsDeclarationImportModel[ConfirmationDb.Count];
            ConfirmationDb.CopyTo(confirmDates, 0);

            // The handlers are attached only when the worker is first created, so each completed
            // run raises one DoWork and one RunWorkerCompleted.
            if (worker == null)
            {
                worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.WorkerSupportsCancellation = true;
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            }
            // _doWorkStop is cleared so a cancel from an earlier run does not make InsertData skip
            // this one. IsSucesseOpen is cleared so the result box can open again when the run
            // ends.
            IsWaitOpen = true;
            IsSucesseOpen = false;
            _doWorkStop = false;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 导出结束方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Both branches close the wait box and open the result box. A successful run or an
            // error in the background work updates the message text.
            if (e.Error == null && b_ExportSucceed)
            {
                // Success needs both no exception from the worker and a true result from
                // ExecuteSqlListBool. The count shown is the number of INSERT statements built in
                // InsertData.
                TipsText = string.Format("导入成功，共{0}条", m_ExportCount);
                IsWaitOpen = false;
                IsSucesseOpen = true;
            }
            else
            {
                // Only an exception sets a new message; a false result from the batch reaches this
                // branch with TipsText unchanged.
                if (e.Error != null)
                {
                    TipsText = string.Format("导入失败：{0}", e.Error.Message);
                }
                IsWaitOpen = false;
                IsSucesseOpen = true;
            }
        }

        /// <summary>
        /// 导出开始方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The order matters: InsertData writes the amounts, names and codes that
            // CalculateImportData has just set on each model.
            List<CustomsDeclarationImportModel> result = CalculateImportData(confirmDates);
            InsertData(result);
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 正式库查询
        /// </summary>
        public void SelectDBCkbgdData()
        {
            // Outside SW, rows come from SbCkbgd_Product where both bgd_no and jygs_no are empty;
            // under SW, they come from SbCkbgd where at least one of the two is filled.
            if (GlobalSystemParam.CurrentSBVersionType != DeclareSystemType.SW)
            {
                ConfirmationDb = new ObservableCollection<CustomsDeclarationImportModel>(m_Query.GetCkbgdImportData<CustomsDeclarationImportModel>("SELECT * FROM SbCkbgd_Product WHERE bgd_no='' AND jygs_no=''"));
            }
            else
            {
                ConfirmationDb = new ObservableCollection<CustomsDeclarationImportModel>(m_Query.GetCkbgdImportData<CustomsDeclarationImportModel>("SELECT * FROM SbCkbgd WHERE (bgd_no<>'') OR (jygs_no<>'')"));
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="models"></param>
        /// <returns></returns>
        private List<CustomsDeclarationImportModel> CalculateImportData(CustomsDeclarationImportModel[] models)
        {
            #region  拼凑一些属性
            // isSW decides whether rates and per-declaration totals are filled in here and which
            // amount formula is used further down.
            bool isSW = GlobalSystemParam.CurrentSBVersionType.Equals(DeclareSystemType.SW);
            if (isSW)
            {
                // An HlCode row applies when its sb_ym equals the model's lj_date formatted as
                // yyyyMM and its bicode equals the model's currency field. The five passes fill
                // yb_hl, yf_hl, bf_hl, zf_hl and, through the fixed "USD" code, usd_hl. A model
                // with no match keeps its loaded rate. When several rows match, the last one in
                // hlCodes wins.
                IList<HlCodeEntity> hlCodes = m_DataOperation.QueryData<HlCodeEntity>("SELECT * FROM HlCode", "");
                foreach (var item in (from a in models from b in hlCodes where a.lj_date.ToString("yyyyMM") == b.sb_ym && a.yb_bz == b.bicode select new { Model = a, HlCode = b }))
                {
                    item.Model.yb_hl = item.HlCode.hl;
                }
                foreach (var item in (from a in models from b in hlCodes where a.lj_date.ToString("yyyyMM") == b.sb_ym && a.yf_bz == b.bicode select new { Model = a, HlCode = b }))
                {
                    item.Model.yf_hl = item.HlCode.hl;
                }
                foreach (var item in (from a in models from b in hlCodes where a.lj_date.ToString("yyyyMM") == b.sb_ym && a.bf_bz == b.bicode select new { Model = a, HlCode = b }))
                {
                    item.Model.bf_hl = item.HlCode.hl;
                }
                foreach (var item in (from a in models from b in hlCodes where a.lj_date.ToString("yyyyMM") == b.sb_ym && a.zf_bz == b.bicode select new { Model = a, HlCode = b }))
                {
                    item.Model.zf_hl = item.HlCode.hl;
                }
                foreach (var item in (from a in models from b in hlCodes where a.lj_date.ToString("yyyyMM") == b.sb_ym && b.bicode == "USD" select new { Model = a, HlCode = b }))
                {
                    item.Model.usd_hl = item.HlCode.hl;
                }
                // Sums yb_amt per bgd_no over rows whose cj_type is not "S", then stores the sum
                // on every row of that bgd_no, "S" rows included. For example, rows of 100 ("H"),
                // 50 ("F") and 30 ("S") under one bgd_no all get sum_yb_amt 150. A bgd_no whose
                // rows are all "S" gets no sum.
                var sums = from i in models.AsEnumerable() where i.cj_type != "S" group i by i.bgd_no into x select new { bgd_no = x.Key, yb_amt = x.Sum(o => o.yb_amt) };
                foreach (var sum in sums)
                {
                    foreach (var model in models)
                    {
                        if (model.bgd_no == sum.bgd_no)
                        {
                            model.sum_yb_amt = sum.yb_amt;
                        }
                    }
                }
            }
            #endregion

            #region 报关单等导入数据
            List<CustomsDeclarationImportModel> lt = new List<CustomsDeclarationImportModel>();
            // The settings come from the first row of the "Selected" table. An empty table throws
            // here, and the exception reaches worker_RunWorkerCompleted as e.Error.
            using (DataTable dt_setup = m_Query.SelectFromTableName("Selected", "", ""))
            {
                #region 系统设定
                bool SetupHkClIsGt = true;
                bool SetupHkClIsGtbl = false;
                // BZ1 must read "True" or "False" (case ignored) to parse; any other text leaves
                // the flag false.
                bool.TryParse(dt_setup.Rows[0]["BZ1"].ToString(), out SetupHkClIsGtbl);
                bool SetupHkClIsMin = false;
                // Defaults to "Q" and is replaced by BZ2 when BZ2 is not empty. The same string
                // serves as a factor through ToDecimal and as the switch for SetupMode.
                string SetupHkClBl = "Q";
                if (!string.IsNullOrEmpty(dt_setup.Rows[0]["BZ2"].ToString()))
                {
                    SetupHkClBl = dt_setup.Rows[0]["BZ2"].ToString();
                }
                int CkClSetupSeXSW = ETRIMP_Common.CommonFunctions.ToInt(dt_setup.Rows[0]["TSH1"].ToString());
                string CkClSetupSeXSWBL = dt_setup.Rows[0]["BZ3"].ToString();
                decimal CkClSetupSeXSWValue = 0.00M;
                // SetupMode is 2 only when BZ2 is exactly "是".
                int SetupMode = SetupHkClBl == "是" ? 2 : 1;
                // TSH1 chooses the factor for "Q" freight amounts: 1 gives 0.01, 2 gives 0.001, 3
                // parses BZ3, and any other value leaves 0, which makes every "Q" freight amount
                // 0. For example, with TSH1 = 1, yb_amt 1000 and yf 5, the freight amount is 1000
                // × 5 × 0.01 = 50.
                switch (CkClSetupSeXSW)
                {
                    case 1:
                        CkClSetupSeXSWValue = 0.01M;
                        break;
                    case 2:
                        CkClSetupSeXSWValue = 0.001M;
                        break;
                    case 3:
                        CkClSetupSeXSWValue = ETRIMP_Common.CommonFunctions.ToDecimal(CkClSetupSeXSWBL);
                        break;
                    default:
                        break;
                }
                // Same scheme for the bf "Q" factor, read from TSH2 and TSH5.
                int CkTaxSetupSeXSW = ETRIMP_Common.CommonFunctions.ToInt(dt_setup.Rows[0]["TSH2"].ToString());
                string CkTaxSetupSeXSWBL = dt_setup.Rows[0]["TSH5"].ToString();
                decimal CkTaxSetupSeXSWValue = 0.00M;
                switch (CkTaxSetupSeXSW)
                {
                    case 1:
                        CkTaxSetupSeXSWValue = 0.01M;
                        break;
                    case 2:
                        CkTaxSetupSeXSWValue = 0.001M;
                        break;
                    case 3:
                        CkTaxSetupSeXSWValue = ETRIMP_Common.CommonFunctions.ToDecimal(CkTaxSetupSeXSWBL);
                        break;
                    default:
                        break;
                }
                // Same scheme for the zf "Q" factor, read from TSH3 and TSH6.
                int SetupSeXSW = ETRIMP_Common.CommonFunctions.ToInt(dt_setup.Rows[0]["TSH3"].ToString());
                string SetupSeXSWBL = dt_setup.Rows[0]["TSH6"].ToString();
                decimal SetupSeXSWValue = 0.00M;
                switch (SetupSeXSW)
                {
                    case 1:
                        SetupSeXSWValue = 0.01M;
                        break;
                    case 2:
                        SetupSeXSWValue = 0.001M;
                        break;
                    case 3:
                        SetupSeXSWValue = ETRIMP_Common.CommonFunctions.ToDecimal(SetupSeXSWBL);
                        break;
                    default:
                        break;
                }
                #endregion

                foreach (CustomsDeclarationImportModel model in models)
                {
                    // Only ticked rows are computed and returned; the rate and total steps above
                    // have already changed unticked rows as well.
                    if (model.Selected == true)
                    {
                        if (isSW)
                        {
                            #region 报关单等导入dataRow
                            decimal yb_amt = 0, yf_amt = 0, bf_amt = 0, zf_amt = 0;
                            yb_amt = model.yb_amt;
                            // Rows with cj_type "S" skip the deductions and keep their loaded
                            // yb_amt as the base for the RMB amount.
                            if (SetupHkClIsGt == true && model.cj_type != "S")
                            {
                                // "H" computes yf, bf and zf; "F" only yf; "B" only bf; any other
                                // type zeroes all three.
                                switch (model.cj_type)
                                {
                                    case "H":
                                        switch (model.yf_type.ToString())
                                        {
                                            // "Q" takes yb_amt × yf × factor. "W" takes yf_qnt ×
                                            // yf, converted by yf_hl / yb_hl. "S" gives this row a
                                            // share of yf in proportion to yb_amt / sum_yb_amt,
                                            // then converts it. For example, with yb_amt 100,
                                            // sum_yb_amt 400, yf 80 and equal rates, the share is
                                            // 20. A zero divisor yields 0.
                                            case "Q":
                                                yf_amt = model.yb_amt * model.yf * CkClSetupSeXSWValue;
                                                break;
                                            case "W":
                                                yf_amt = model.yf_qnt * model.yf;
                                                yf_amt = model.yb_hl != 0 ? yf_amt * (model.yf_hl / model.yb_hl) : 0;
                                                break;
                                            case "S":
                                                yf_amt = model.sum_yb_amt != 0 ? (model.yb_amt * (model.yf / model.sum_yb_amt)) : 0;
                                                yf_amt = model.yb_hl != 0 ? yf_amt * (model.yf_hl / model.yb_hl) : 0;
                                                break;
                                            default:
                                                yf_amt = 0;
                                                break;
                                        }
                                        // bf supports only "Q" and "S"; other codes, "W" included,
                                        // give 0.
                                        switch (model.bf_type.ToString())
                                        {
                                            case "Q":
                                                bf_amt = model.yb_amt * model.bf * CkTaxSetupSeXSWValue;
                                                break;
                                            case "S":
                                                bf_amt = model.sum_yb_amt != 0 ? (model.yb_amt * (model.bf / model.sum_yb_amt)) : 0;
                                                bf_amt = model.yb_hl != 0 ? bf_amt * (model.bf_hl / model.yb_hl) : 0;
                                                break;
                                            default:
                                                bf_amt = 0;
                                                break;
                                        }
                                        switch (model.zf_type.ToString())
                                        {
                                            // zf is computed like bf, with its own factor and
                                            // rate, and is added to the base below rather than
                                            // subtracted.
                                            case "Q":
                                                zf_amt = model.yb_amt * model.zf * SetupSeXSWValue;
                                                break;
                                            case "S":
                                                zf_amt = model.sum_yb_amt != 0 ? (model.yb_amt * (model.zf / model.sum_yb_amt)) : 0;
                                                zf_amt = model.yb_hl != 0 ? zf_amt * (model.zf_hl / model.yb_hl) : 0;
                                                break;
                                            default:
                                                zf_amt = 0;
                                                break;
                                        }

                                        break;
                                    case "F":
                                        switch (model.yf_type.ToString())
                                        {
                                            case "Q":
                                                yf_amt = model.yb_amt * model.yf * CkClSetupSeXSWValue;
                                                break;
                                            case "W":
                                                yf_amt = model.yf_qnt * model.yf;
                                                yf_amt = model.yb_hl != 0 ? yf_amt * (model.yf_hl / model.yb_hl) : 0;
                                                break;
                                            case "S":
                                                yf_amt = model.sum_yb_amt != 0 ? (model.yb_amt * (model.yf / model.sum_yb_amt)) : 0;
                                                yf_amt = model.yb_hl != 0 ? yf_amt * (model.yf_hl / model.yb_hl) : 0;
                                                break;
                                            default:
                                                yf_amt = 0;
                                                break;
                                        }
                                        bf_amt = 0;
                                        zf_amt = 0;
                                        break;
                                    case "B":
                                        // Only bf is computed for this type; yf and zf are set to
                                        // 0.
                                        switch (model.bf_type.ToString())
                                        {
                                            case "Q":
                                                bf_amt = model.yb_amt * model.bf * CkTaxSetupSeXSWValue;
                                                break;
                                            case "S":
                                                bf_amt = model.sum_yb_amt != 0 ? (model.yb_amt * (model.bf / model.sum_yb_amt)) : 0;
                                                bf_amt = model.yb_hl != 0 ? (bf_amt * (model.bf_hl) / (model.yb_hl)) : 0;
                                                break;
                                            default:
                                                bf_amt = 0;
                                                break;
                                        }
                                        yf_amt = 0;
                                        zf_amt = 0;
                                        break;
                                    default:
                                        yf_amt = 0;
                                        bf_amt = 0;
                                        zf_amt = 0;
                                        break;
                                }
                                #region 判断出口材料是否大于1
                                // When BZ1 parsed true, the base is derived from the yb_amt ×
                                // SetupHkClBl factor; otherwise the base is the net amount yb_amt
                                // − yf_amt − bf_amt + zf_amt.
                                if (SetupHkClIsGtbl)
                                {
                                    // With SetupHkClIsMin at its initial false, the else branch
                                    // applies and the base is yb_amt times the factor.
                                    if (SetupHkClIsMin) //是否导入时材料金额小于设定给出提示
                                    {
                                        yb_amt = Math.Min(model.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl), (model.yb_amt - yf_amt - bf_amt + zf_amt)); //控制材料金额不大于价格(成交金额)
                                    }
                                    else
                                    {
                                        yb_amt = model.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl);
                                    }
                                    if (SetupHkClIsMin)
                                    {
                                        yb_amt = Math.Min(model.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl), (model.yb_amt - yf_amt - bf_amt + zf_amt)); //控制材料金额不大于价格(成交金额)
                                    }
                                    else
                                    {
                                        yb_amt = model.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl);
                                    }
                                    //价格=出口材料+出口运费保费+进口运费保费-出口人工费(出口折费或正费)
                                    if (SetupMode == 2)
                                    {
                                        // In mode 2 a zero net amount becomes the base. Otherwise
                                        // the factor product is kept when its distance from the
                                        // net, divided by the net, is at most 1 − factor; else the
                                        // net amount is used.
                                        if ((model.yb_amt - yf_amt - bf_amt + zf_amt).Equals(0M))
                                        {
                                            yb_amt = model.yb_amt - yf_amt - bf_amt + zf_amt;
                                        }
                                        else
                                        {
                                            //价格
                                            if ((Math.Abs(((model.yb_amt - yf_amt - bf_amt + zf_amt) - (model.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl))) / (model.yb_amt - yf_amt - bf_amt + zf_amt)) <= (1 - ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl))) == true)
                                            {
                                                yb_amt = model.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(SetupHkClBl);
                                            }
                                            else
                                            {
                                                yb_amt = model.yb_amt - yf_amt - bf_amt + zf_amt; //控制材料金额不大于价格(成交金额)
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For example, yb_amt 1000, yf_amt 50, bf_amt 20 and zf_amt 10
                                    // give a base of 1000 − 50 − 20 + 10 = 940.
                                    yb_amt = model.yb_amt - yf_amt - bf_amt + zf_amt; //控制材料金额不大于价格(成交金额)
                                }
                                #endregion
                            }
                            // The adjusted base only feeds rmb_amt and usd_amt; model.yb_amt keeps
                            // its loaded value, and that is what InsertData writes.
                            yb_amt = Math.Round(yb_amt, 2, MidpointRounding.AwayFromZero);
                            // Rates are applied per 100 units. For example, a base of 940 at yb_hl
                            // 712.50 gives 940 × 712.5 / 100 = 6697.50, and at usd_hl 700 the USD
                            // amount is 6697.50 / 700 × 100 = 956.785…, rounded to 956.79.
                            decimal NewRMB_AMT = Math.Round(((yb_amt * model.yb_hl) / 100), 2);
                            NewRMB_AMT = Math.Round(NewRMB_AMT, 2, MidpointRounding.AwayFromZero);
                            decimal NewUSD_AMT = Math.Round(model.usd_hl != 0 ? ((NewRMB_AMT / model.usd_hl) * 100) : 0, 2);
                            model.rmb_amt = Math.Round(NewRMB_AMT, 2, MidpointRounding.AwayFromZero);
                            model.usd_amt = Math.Round(NewUSD_AMT, 2, MidpointRounding.AwayFromZero);
                            #endregion
                        }
                        else
                        {
                            // Outside SW there is no deduction step; the RMB amount comes straight
                            // from usd_amt × usd_hl / 100, rounded to two places.
                            model.rmb_amt = ETRIMP_Common.CommonFunctions.RoundDecimal((model.usd_amt * model.usd_hl) / 100, 2);
                        }

                        string jgBgdNoValue = string.Empty;
                        if (model.lj_date.ToString().Length > 0)
                        {
                            // Builds the display number as bgd_no, "  -  " and spxh left-padded to
                            // two digits; for example, spxh "3" becomes "03". PadLeft does not
                            // shorten a longer spxh.
                            jgBgdNoValue = model.bgd_no + "  -  " + model.spxh.PadLeft(2, '0');
                        }
                        model.bgd = jgBgdNoValue;
                        // These copies fill the fields InsertData writes. tz_cmcode and tz_cmname
                        // start as the original code and name, so rows without a mapping below
                        // keep them.
                        model.qnt = model.fd_qnt;
                        model.bicode = model.yb_bz;
                        model.ht_no = "";
                        model.tz_cmcode = model.cmcode;
                        model.tz_cmname = model.cmname;
                        lt.Add(model);
                    }
                }
            }
            #endregion

            #region 对应商品编码
            // A Cmdy row applies when its trimmed cmcode matches, its dy_no equals the row's
            // bgd_no and its dywz is not "1". A non-empty dy_value replaces the code and name; an
            // empty one restores the originals. With several matches, the last one wins.
            var query = from p in lt
                        join a in Collections_Cmdy.AsEnumerable() on p.cmcode.Trim() equals a["cmcode"].ToString().Trim()
                        where p.bgd_no == a["dy_no"].ToString() && a["dywz"].ToString() != "1"
                        select new { Data = p, tz_cmcode = a["dy_value"].ToString(), tz_cmname = a["dy_name"].ToString() };
            foreach (var q in query)
            {
                if (q.tz_cmcode != null && q.tz_cmcode.Length > 0)
                {
                    q.Data.tz_cmcode = q.tz_cmcode;
                    q.Data.tz_cmname = q.tz_cmname;
                }
                else
                {
                    q.Data.tz_cmcode = q.Data.cmcode;
                    q.Data.tz_cmname = q.Data.cmname;
                }
            }
            #endregion

            #region 退税率判断
            // Joins on the trimmed tz_cmcode against the untrimmed Cmcode column. szssl values
            // longer than two characters keep only the part before the first comma; for example,
            // "13,9" gives "13". The query is deferred and runs twice, once for maxDates and once
            // in the loop.
            var productInfos = from p in lt
                               join a in Collections_Cmcode.AsEnumerable() on p.tz_cmcode.Trim() equals a["cmcode"].ToString()
                               select new
                               {
                                   lj_date = CommonFunctions.ToDateTime(a["qi_reserve"].ToString()),
                                   cmcode = p.cmcode,
                                   Data = p,
                                   cmname = a["han_name"].ToString(),
                                   cmunit = a["cmunit"].ToString(),
                                   zssl = a["szssl"].ToString().Length <= 2 ? a["szssl"].ToString() : a["szssl"].ToString().Split(',')[0],
                                   tsl = CommonFunctions.ToDecimal(a["tsl"].ToString())
                               };
            // For each original cmcode, keeps the latest qi_reserve date among the matched Cmcode
            // rows, so only the newest tax entry is applied. Rows tied on that date are all
            // applied, and the last one wins.
            Dictionary<string, DateTime> maxDates = (from p in productInfos
                                                     group p by p.cmcode into x
                                                     select new { cmcode = x.Key, lj_date = x.Max(o => o.lj_date) }).ToDictionary(o => o.cmcode, o => o.lj_date);
            foreach (var q in productInfos)
            {
                if (q.lj_date == maxDates[q.cmcode])
                {
                    q.Data.cmname = q.cmname;
                    q.Data.tz_cmname = q.cmname;
                    q.Data.cmunit = q.cmunit;
                    q.Data.fd_unit = q.cmunit;
                    q.Data.zssl = q.zssl;
                    q.Data.tsl = q.tsl;
                    // Both values are per-hundred rates on rmb_amt. For example, rmb_amt 6697.50
                    // with zssl 13 and tsl 9 gives ztsce 6697.50 × 4 / 100 = 267.90 and ts_amt
                    // 602.775, rounded away from zero to 602.78.
                    q.Data.ztsce = Math.Round(q.Data.rmb_amt * (CommonFunctions.ToDecimal(q.zssl) - q.tsl) / 100, 2, MidpointRounding.AwayFromZero);
                    q.Data.ts_amt = Math.Round(q.Data.rmb_amt * q.tsl / 100, 2, MidpointRounding.AwayFromZero);
                }
            }
            #endregion
            return lt;
        }

        #region 导入保存数据方法
        /// <summary>
        /// 导入到出口全报关单
        /// </summary>
        /// <param name="confirmDate"></param>
        public void InsertData(List<CustomsDeclarationImportModel> confirmDate)
        {
            // A cancel made before this point skips building and running every statement.
            if (_doWorkStop) return;
            // The product table takes 18 columns; the SbCkbgd list adds yb_hl and ckbgd_id. The
            // appended values must follow these lists in order, so bgd goes into bgd_no and bicode
            // into cj_qfact.
            string TableColumnStr = "EX_ID,sb_ym,Sb_No,lj_date,bgd_no,hxd_no,cmcode,cmname,hgcmname,"
                    + "cmunit,qnt,usd_amt,usd_hl,rmb_amt,cj_type,cj_qfact,tdcode,yb_amt";

            string NewBgdClobeString = "EX_ID,sb_ym,sb_no,lj_date,bgd_no,hxd_no,cmcode,cmname,hgcmname,"
                   + "cmunit,qnt,usd_amt,usd_hl,rmb_amt,cj_type,cj_qfact,tdcode,yb_amt,yb_hl,ckbgd_id";
            string ApplicationBasedConfigFileName = "";

            // XH rows use the "EX" prefix; every other system type uses "EM" when asking for the
            // highest sb_no of sb_ym.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.XH)
            {
                ApplicationBasedConfigFileName = "EX";
            }
            else
            {
                ApplicationBasedConfigFileName = "EM";
            }
            // Calculation_sbno runs before each INSERT, the first included, so the numbers
            // continue after the stored maximum. For example, "00007" makes the rows "00008",
            // "00009" and so on, and the "00001" fallback makes the first row "00002".
            string STRSB_NO = m_Query.GetMaxSbNoImp(ApplicationBasedConfigFileName, sb_ym);
            if (String.IsNullOrEmpty(STRSB_NO))
            {
                STRSB_NO = "00001";
            }

            List<string> sqlList = new List<string>();
            #region 出口全报关单
            // XH inserts into SbCkbgd_Product; other types insert into SbCkbgd. Each row gets a
            // new 32-character GUID as EX_ID, a lj_date formatted "dd-MM-yy", and numbers written
            // with the current culture inside quotes.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.XH)
            {
                StringBuilder bulider = new StringBuilder();
                foreach (CustomsDeclarationImportModel cur in confirmDate)
                {
                    //出口全报关单
                    STRSB_NO = Calculation_sbno(STRSB_NO);
                    bulider.Append("INSERT INTO ");
                    bulider.Append("SbCkbgd_Product");
                    bulider.Append(" ( ");
                    bulider.Append(TableColumnStr);
                    bulider.Append(" ) VALUES(");
                    bulider.Append("'" + System.Guid.NewGuid().ToString("N") + "',");
                    bulider.Append(" ");
                    bulider.Append("'" + SqlText(sb_ym) + "',");
                    bulider.Append("'" + SqlText(STRSB_NO) + "',");
                    bulider.Append("'" + cur.lj_date.ToString("dd-MM-yy") + "',");
                    bulider.Append("'" + SqlText(cur.bgd) + "',");
                    bulider.Append("'" + SqlText(cur.hxd_no) + "',");
                    bulider.Append("'" + SqlText(cur.tz_cmcode) + "',");
                    // In this branch the name is cut to its first 10 characters, and quotes become
                    // spaces instead of being doubled.
                    bulider.Append("'" + (cur.tz_cmname ?? "").Substring(0, (cur.tz_cmname ?? "").Length <= 10 ? (cur.tz_cmname ?? "").Length : 10).Replace("'", " ") + "',");
                    bulider.Append("'" + cur.hgcmname.Replace("'", " ") + "',");
                    bulider.Append("'" + SqlText(cur.cmunit) + "',");
                    bulider.Append("'" + cur.qnt + "',");
                    bulider.Append("'" + cur.usd_amt + "',");
                    bulider.Append("'" + cur.usd_hl + "',");
                    bulider.Append("'" + cur.rmb_amt + "',");
                    bulider.Append("'" + SqlText(cur.cj_type) + "',");
                    bulider.Append("'" + SqlText(cur.bicode) + "',");
                    bulider.Append("'" + SqlText(cur.tdcode) + "',");
                    bulider.Append("'" + cur.yb_amt + "'");
                    bulider.Append(")");
                    // Counts statements as they are built, before the batch runs; the success
                    // message reports this count.
                    m_ExportCount++;
                    sqlList.Add(bulider.ToString());
                    bulider.Clear();
                    // Each row is followed by an UPDATE of the SbCkbgd_Product row whose EX_ID
                    // equals ckbgd_ID, storing yb_hl and usd_hl.
                    sqlList.Add(string.Format("UPDATE SbCkbgd_Product SET yb_hl='{1}',usd_hl='{2}' WHERE EX_ID='{3}'", "1", cur.yb_hl, cur.usd_hl, SqlText(cur.ckbgd_ID)));
                }
            }
            else
            {
                StringBuilder bulider = new StringBuilder();
                foreach (CustomsDeclarationImportModel cur in confirmDate)
                {
                    //出口全报关单
                    STRSB_NO = Calculation_sbno(STRSB_NO);
                    bulider.Append("INSERT INTO ");
                    bulider.Append("SbCkbgd");
                    bulider.Append(" ( ");
                    bulider.Append(NewBgdClobeString);
                    bulider.Append(" ) VALUES(");
                    bulider.Append("'" + System.Guid.NewGuid().ToString("N") + "',");
                    bulider.Append(" ");
                    bulider.Append("'" + SqlText(sb_ym) + "',");
                    bulider.Append("'" + SqlText(STRSB_NO) + "',");
                    bulider.Append("'" + cur.lj_date.ToString("dd-MM-yy") + "',");
                    bulider.Append("'" + SqlText(cur.bgd) + "',");
                    bulider.Append("'" + SqlText(cur.hxd_no) + "',");
                    bulider.Append("'" + SqlText(cur.tz_cmcode) + "',");
                    // Unlike the XH branch, the full name is kept, with quotes turned into spaces.
                    bulider.Append("'" + (cur.tz_cmname ?? "").Replace("'", " ") + "',");
                    bulider.Append("'" + cur.hgcmname.Replace("'", " ") + "',");
                    bulider.Append("'" + SqlText(cur.cmunit) + "',");
                    bulider.Append("'" + cur.qnt + "',");
                    bulider.Append("'" + cur.usd_amt + "',");
                    bulider.Append("'" + cur.usd_hl + "',");
                    bulider.Append("'" + cur.rmb_amt + "',");
                    bulider.Append("'" + SqlText(cur.cj_type) + "',");
                    bulider.Append("'" + SqlText(cur.bicode) + "',");
                    bulider.Append("'" + SqlText(cur.tdcode) + "',");
                    bulider.Append("'" + cur.yb_amt + "',");
                    bulider.Append("'" + cur.yb_hl + "',");
                    bulider.Append("'" + SqlText(cur.ckbgd_ID) + "'");
                    bulider.Append(")");
                    m_ExportCount++;
                    sqlList.Add(bulider.ToString());
                    bulider.Clear();
                    // This branch also queues the same SbCkbgd_Product rate UPDATE for each row
                    // after its SbCkbgd insert.
                    sqlList.Add(string.Format("UPDATE SbCkbgd_Product SET yb_hl='{1}',usd_hl='{2}' WHERE EX_ID='{3}'", "1", cur.yb_hl, cur.usd_hl, SqlText(cur.ckbgd_ID)));
                }
            }
            #endregion

            // Every statement is handed to ExecuteSqlListBool in one call. With an empty list
            // nothing runs and b_ExportSucceed keeps its value.
            if (sqlList.Count > 0)
                b_ExportSucceed = m_DataOperation.ExecuteSqlListBool(sqlList);
        }

        /// <summary>
        /// SQL文本中的单引号转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal; null
            // stays null, which the callers' concatenation turns into ''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        /// <summary>
        /// bgd自动+1
        /// </summary>
        /// <param name="sb_no"></param>
        /// <returns></returns>
        public string Calculation_sbno(string sb_no)
        {
            // Returns the next code at the same width; an empty input starts at "00001". All-digit
            // codes count up, and a leading letter is kept while the rest is incremented
            // recursively.
            int m = sb_no.Length;
            if (sb_no == "")
            {
                return "00001";
            }
            if (char.IsNumber(sb_no[0]))
            {
                // A code starting with a digit must be all digits, or Convert.ToInt32 throws. For
                // example, "00009" becomes "00010", and "99999" overflows its width to "A0000".
                int number = Convert.ToInt32(sb_no) + 1;
                if (number.ToString().Length <= m)
                {
                    return number.ToString().PadLeft(m, '0');
                }
                return "A".PadRight(m, '0');
            }
            char aa_no = sb_no[0];
            if (m == 1)
            {
                // A single letter steps to the next character, and "Z" rolls over to "AA".
                if (aa_no == 'Z')
                {
                    return "AA";
                }
                aa_no = (char)(aa_no + 1);
                return aa_no.ToString();
            }
            string subsbno = sb_no.Substring(1);
            // Recursion handles the tail. For example, "A0009" keeps its letter and becomes
            // "A0010", and "A9999" gets tail "A000" back at the same width and becomes "AA000".
            string nextsbno = Calculation_sbno(subsbno);
            if (nextsbno.Length <= subsbno.Length)
            {
                return aa_no + nextsbno.PadLeft(m - 1, '0');
            }
            // Reached only when the tail grows longer, which happens when the tail is a single
            // "Z". For example, "AZ" becomes "BA", and "ZZ" becomes "AA0".
            if (aa_no == 'Z')
            {
                return "AA".PadRight(m + 1, '0');
            }
            aa_no++;
            return aa_no + nextsbno.Substring(1);
        }
        #endregion
    }
}
