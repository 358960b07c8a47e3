/*
 * Runs a data import screen, keeping bindable state for the file path, flyouts, counts and
 * messages, and doing the checking or reading work on a BackgroundWorker. The constructor only
 * wires the worker's handlers and does not start it. DoWork shows a checking prompt on the UI
 * dispatcher, then either verifies or reads the chosen file, depending on _isVerifyMode. Messages
 * gathered in _errorBuilder are shared by the worker and the completion handler. The completion
 * handler turns them into IsImportSuccess, whose setter opens either the result flyout with
 * formatted counts or the error flyout with the collected text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using ElraDor.Helper;
using EvmeBex;
using WelveLio;
using ETRIMP_ControlLibrary;
using Entities;
using Entities.InvoiceEntities;
using System.Data;
using SeldaLix;
using ExchangeRateEntities;

namespace LannoRel.ViewModel
{
    /// <summary>数据导入界面VM</summary>
    public partial class ImportViewModel : ObservableObject
    {
        #region 公共资源

        /// <summary>是否为校验模式</summary>
        private bool _isVerifyMode = true;

        /// <summary>进度条初始化时BackgroundWorker的实例化，该类的通常用法是在后台工作线程中执行复杂计算，并在复杂计算完成时报告进度</summary>
        private BackgroundWorker _barInitWorker;

        /// <summary>查询商品编码基本信息条件</summary>
        private Dictionary<string, CommodityCode> _dicCommodityCodeAll = new Dictionary<string, CommodityCode>();

        /// <summary>发票数据逻辑</summary>
        private readonly InvoiceDataLogic _dataLogic = new InvoiceDataLogic();

        /// <summary>发票管理逻辑</summary>
        private readonly InvoiceBizLogic _bizLogic = new InvoiceBizLogic();

        /// <summary>
        /// ExcelMange实例化对象
        /// </summary>
        private ExcelHelper externalFiles;

        /// <summary>
        /// ExcelMange实例化对象公共方法（增加导出方法）
        /// </summary>
        public ExcelHelper ExcelHelpers
        {
            // Each read builds a new ExcelHelper from the current BrowseDataImportPathText and
            // overwrites externalFiles. A path changed between two reads therefore gives two
            // helpers on different files.
            get
            {
                //增加this.BrowseDataImportPathText做为参数传入。
                externalFiles = new ExcelHelper(BrowseDataImportPathText);
                return externalFiles;
            }
        }

        /// <summary>
        /// 新加for产品功能和产品类别的跟新查询条件
        /// </summary>
        public TheCurrentEntityType _theCurrentEntityType;

        #endregion

        /// <summary>是否打开疑误数据界面：</summary>
        public bool IsOpenFlyImportDataErrow
        {
            get { return _isOpenFlyImportDataErrow; }
            // The name passed to RaisePropertyChanged has to match the property name, or bindings
            // on IsOpenFlyImportDataErrow are not refreshed; the other setters follow the same
            // pattern.
            set { _isOpenFlyImportDataErrow = value; RaisePropertyChanged("IsOpenFlyImportDataErrow"); }
        }

        /// <summary>是否取得正确数据：</summary>
        public bool IsOpenFlyImportDataResult
        {
            get { return _isOpenFlyImportDataResult; }
            set { _isOpenFlyImportDataResult = value; RaisePropertyChanged("IsOpenFlyImportDataResult"); }

        }

        /// <summary>邊框字段顯示</summary>
        private Visibility _borderThicknessVisibility = Visibility.Collapsed;
        public Visibility BorderThicknessVisibility
        {
            get { return _borderThicknessVisibility; }
            set { _borderThicknessVisibility = value; RaisePropertyChanged("BorderThicknessVisibility"); }
        }

        /// <summary>錯誤字段顯示</summary>
        private bool _isOpenFlyImportDataErrow;

        /// <summary>錯誤字段顯示</summary>
        private string _importDataErrowString = "";

        /// <summary>錯誤字段的顯示(显示在FlyOut)</summary>
        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set { _importDataErrowString = value; RaisePropertyChanged("ImportDataErrowString"); }
        }

        /// <summary>錯誤字段顯示</summary>
        private bool _isOpenFlyImportDataResult;

        /// <summary>正確的字段的顯示(显示在FlyOut)</summary>
        private string _importDataRows = _importDataRowsFormat;

        /// <summary>數據筆數的格式模板</summary>
        private const string _importDataRowsFormat = "共导入 {0} 条数据{1}";

        /// <summary>數據筆數</summary>
        public string ImportDataRows
        {
            get { return _importDataRows; }
            set { _importDataRows = value; RaisePropertyChanged("ImportDataRows"); }
        }

        /// <summary>数据导入的文件路径</summary>
        private string _browseDataImportPathText;

        /// <summary>数据导入的浏览按钮的文本属性 </summary>
        public string BrowseDataImportPathText
        {
            get { return _browseDataImportPathText; }
            set { _browseDataImportPathText = value; RaisePropertyChanged("BrowseDataImportPathText"); }
        }

        /// <summary>错误详细信息的显示</summary>
        private Visibility _errowDetailVisibility = Visibility.Collapsed;

        /// <summary>
        /// 错误详细信息的显示
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return _errowDetailVisibility; }
            set
            {
                _errowDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        /// <summary>校验错误信息</summary>
        private StringBuilder _errorBuilder = new StringBuilder();

        /// <summary>导入类型名称</summary>
        private string _importTypeName = string.Empty;

        /// <summary>导入Sheet名称</summary>
        private string _importSheetName = "";

        /// <summary>导入表名称</summary>
        private string _importTableName = "";

        /// <summary>发票列表</summary>
        private List<VatInvoice> _fpReadInCollection = new List<VatInvoice>();

        /// <summary>发票列表：</summary>
        public List<VatInvoice> FpReadInCollection
        {
            get { return _fpReadInCollection; }
            // Assigning a new list here raises no change notification, unlike the flyout and text
            // properties.
            set { _fpReadInCollection = value; }
        }

        /// <summary>发票重复数据</summary>
        private ObservableCollection<VatInvoice> _fpRepeatCollection = new ObservableCollection<VatInvoice>();

        /// <summary>发票重复数据</summary>
        public ObservableCollection<VatInvoice> FpRepeatCollection
        {
            get { return _fpRepeatCollection; }
            set { _fpRepeatCollection = value; }
        }

        /// <summary>是否折算本币标志</summary>
        private bool _isConver;
        /// <summary>是否折算本币标志</summary>
        public bool IsConver
        {
            get { return _isConver; }
            set
            {
                _isConver = value; RaisePropertyChanged("IsConver");
            }
        }

        /// <summary>遮罩是否可见</summary>
        private Visibility _coverVisibility;

        /// <summary>
        /// 遮罩是否可见
        /// </summary>
        public Visibility CoverVisibility
        {
            get { return _coverVisibility; }
            set
            {
                _coverVisibility = value;
                RaisePropertyChanged("CoverVisibility");
            }
        }

        /// <summary>提示是否可见</summary>
        private Visibility _visibilityPrompt = Visibility.Collapsed;

        /// <summary>
        /// 提示是否可见
        /// </summary>
        public Visibility VisibilityPrompt
        {
            get { return _visibilityPrompt; }
            set
            {
                _visibilityPrompt = value;
                RaisePropertyChanged("VisibilityPrompt");
            }
        }

        /// <summary>导入数据笔数</summary>
        private int _importRowCount;

        /// <summary>其他数据笔数</summary>
        private int _otherRowCount;

        /// <summary>是否导入成功</summary>
        private bool _isImportSuccess;

        /// <summary>
        /// 是否导入成功
        /// </summary>
        public bool IsImportSuccess
        {
            get { return _isImportSuccess; }
            set
            {
                _isImportSuccess = value;
                // Worked example: with _importRowCount 10, _otherRowCount 3 and _isConver false,
                // the text becomes "共导入 10 条数据，另有 3 条". With _isConver true the second part is
                // empty, giving "共导入 10 条数据".
                if (_isImportSuccess)
                {
                    // The error details are hidden and the error flyout is closed before the
                    // result flyout opens, so the two flyouts are not open at once.
                    ErrowDetailVisibility = Visibility.Collapsed;
                    IsOpenFlyImportDataErrow = !_isImportSuccess;
                    // The count text is built from _importDataRowsFormat, the format template, and
                    // written into ImportDataRows, so every success shows its own counts.
                    ImportDataRows = string.Format(_importDataRowsFormat, _importRowCount, !_isConver ? string.Concat("，另有 ", _otherRowCount, " 条") : "");
                    IsOpenFlyImportDataResult = _isImportSuccess;
                }
                else
                {
                    // On failure the result flyout is closed and the error text is copied from
                    // _errorBuilder before the error flyout opens, so the flyout shows the
                    // messages at the moment it appears.
                    IsOpenFlyImportDataResult = _isImportSuccess;
                    ErrowDetailVisibility = Visibility.Visible;
                    ImportDataErrowString = _errorBuilder.ToString();
                    IsOpenFlyImportDataErrow = !_isImportSuccess;
                }
            }
        }

        /// <summary>导入数据表</summary>
        private DataTable _importDataTable;

        #region 租赁单数据导入

        public String tabName = string.Empty;
        #endregion

        /// <summary>条件项添加租赁项</summary>
        public Dictionary<string, string> _condition = new Dictionary<string, string>();


        /// <summary> 导入的时候记住从数据库中把那些字段的数据回写到原始的excel数据里
        /// 有时候原始数据中没有适用税率字段，从数据库中读回来后，想设置到原始的excel里面
        /// </summary>
        public List<string> _importPassColumns = new List<string>();

        /// <summary>Excel Sheet匹配路劲 </summary>
        private string _dataImportPathSheet = String.Empty;

        /// <summary>Sheet匹配是否成功</summary>
        public bool ImportIsHaving;

        /// <summary>发票重复数据的显示信息集合</summary>
        private ObservableCollection<ckbgd_fpzz> _fpzzCollection = new ObservableCollection<ckbgd_fpzz>();

        #region 发票重复数据的显示消息集合属性

        /// <summary>发票重复数据的显示消息集合属性</summary>
        public ObservableCollection<ckbgd_fpzz> FpzzCollection
        {
            get { return _fpzzCollection; }
            set
            {
                _fpzzCollection = value; this.RaisePropertyChanged("FpzzCollection");
            }
        }

        #endregion

        /// <summary>发票重复是否弹出</summary>
        private bool _isOpenFlyFpzz;

        /// <summary>发票复制界面特殊显示</summary>
        public bool IsOpenFlyFpzz
        {
            get { return _isOpenFlyFpzz; }
            set { _isOpenFlyFpzz = value; RaisePropertyChanged("IsOpenFlyFpzz"); }
        }

        /// <summary>发票重复数据的详细信息</summary>
        private bool _isOpenFlyFpzzDetail;

        /// <summary>发票复制界面详细信息特殊显示</summary>
        public bool IsOpenFlyFpzzDetail
        {
            get { return _isOpenFlyFpzzDetail; }
            set { _isOpenFlyFpzzDetail = value; RaisePropertyChanged("IsOpenFlyFpzzDetail"); }
        }

        /// <summary>数据导入界面VM构造</summary>
        public ImportViewModel()
        {
            // Only the worker's handlers are wired here; the worker does not start during
            // construction.
            SetDataImport();
        }

        /// <summary>设置遮罩显示隐藏</summary>
        public void SetCoverVisibility()
        {
            // Only these two entity types change anything. For any other value of
            // _theCurrentEntityType, both CoverVisibility and VisibilityPrompt keep their current
            // values.
            if (_theCurrentEntityType == TheCurrentEntityType.消费税票)
                this.CoverVisibility = Visibility.Collapsed;

            if (_theCurrentEntityType == TheCurrentEntityType.增值税发票)
                this.VisibilityPrompt = System.Windows.Visibility.Visible;
        }

        /// <summary>数据导入项目初始化：初始化后台校验任务</summary>
        private void SetDataImport()
        {
            // A fresh worker is created each time this runs, so handlers attached to an earlier
            // instance do not stay on the new one.
            _barInitWorker = new BackgroundWorker();

            // Progress reporting and cancellation are enabled, but no ProgressChanged handler is
            // attached here; only DoWork and RunWorkerCompleted are wired.
            _barInitWorker.WorkerReportsProgress = true;

            _barInitWorker.WorkerSupportsCancellation = true;

            _barInitWorker.DoWork += new DoWorkEventHandler(_barInitWorker_DoWork);

            _barInitWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_barInitWorker_RunWorkerCompleted);
        }

        /// <summary> 进度条后台任务的处理过程</summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        private void _barInitWorker_DoWork(Object b, DoWorkEventArgs c)
        {
            Action onViewLoaded = null;

            // Dispatcher.Invoke is synchronous, so the worker thread waits until the checking
            // prompt has been shown on the UI thread before it reads anything.
            Application.Current.Dispatcher.Invoke(new Action(ShowCheckingPrompt));

            // An empty or whitespace path skips both verifying and reading, so _errorBuilder
            // receives nothing from this step.
            if (!string.IsNullOrWhiteSpace(BrowseDataImportPathText))
            {
                // _isVerifyMode starts as true, so verification runs unless the flag has been
                // cleared before the worker starts.
                if (_isVerifyMode)
                    VerifyImportData();
                else
                    fp_read_cl();
            }

            // The pass prompt is shown only when no message has been collected and the current
            // type is the VAT invoice type. For other types a clean check shows no prompt from
            // this method.
            if (_errorBuilder.Length < 1 && _theCurrentEntityType == TheCurrentEntityType.增值税发票)
            {
                onViewLoaded = ShowCheckPassedPrompt;

                Application.Current.Dispatcher.Invoke(onViewLoaded);
            }
        }

        /// <summary>
        /// 检查验证操作完成时的响应处理
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        private void _barInitWorker_RunWorkerCompleted(Object b, RunWorkerCompletedEventArgs c)
        {
            Action onViewLoaded = null;

            // ImportIsHaving is reset on every completion, before the early return, so a later run
            // begins with it false.
            ImportIsHaving = false;

            // While duplicate invoice records are waiting in _fpzzCollection, the handler stops
            // here. It sets no success or failure state, shows no flyout and does not close the
            // checking prompt.
            if (_fpzzCollection.Count > 0)
                return;

            // Only an exception thrown inside DoWork reaches c.Error; its message is added after
            // anything the check itself wrote.
            BorderThicknessVisibility = System.Windows.Visibility.Collapsed;

            // An exception from the worker is added to the messages. The result then depends on
            // whether any message was written. An empty builder counts as success, even when no
            // file path was given and nothing was read.
            if (c.Error != null)
                _errorBuilder.AppendLine(c.Error.Message);

            // Setting IsImportSuccess is what opens a flyout. Its setter chooses the result or
            // error view from this value.
            if (_errorBuilder.Length > 0)
                IsImportSuccess = false;
            else
                IsImportSuccess = true;

            // In verify mode the handler returns here, so the checking prompt is closed only after
            // a read run.
            if (_isVerifyMode)
                return;

            // onViewLoaded is still null at this point, so CloseCheckingPrompt is the action that
            // runs.
            if (onViewLoaded == null)
                onViewLoaded = CloseCheckingPrompt;

            // Dispatcher.CurrentDispatcher belongs to the thread running this handler, and Invoke
            // waits for the prompt to close before returning.
            Dispatcher.CurrentDispatcher.Invoke(onViewLoaded);
        }
    }
}
