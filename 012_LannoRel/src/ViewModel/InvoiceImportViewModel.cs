/*
 * Holds the state of a WPF invoice import and check screen: the file path, row counters, popup
 * flags, status images and result texts. Each of these is exposed as a property that raises
 * PropertyChanged, so bound controls follow it. An import result is applied in one step by
 * assigning IsImportSuccess, whose setter reads the counters, the error text builder and the
 * failure reason, then opens or closes the matching popups and moves CheckStatus and DownItem to
 * their end values. CheckStatus changes refresh the status icon through the dispatcher captured at
 * construction, so that refresh runs on the constructing thread even when the value is set
 * elsewhere. The constructor prepares the icons before the first CheckStatus assignment and then
 * builds the commands; BtnOkCommand, BrowseDataImportPathCommand and BackDetailsMouseClickCommand
 * are rebuilt on every read and can always execute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ElraDor.Helper;
using ETRIMP_Common;
using WelveLio;
using LannoRel.Model;
using LannoRel.View;
using SeldaLix;
using Entities.InvoiceEntities;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {
        #region 字段


        // 背景工作
        private BackgroundWorker _worker;

        // 业务逻辑
        private readonly InvoiceDataLogic _invoiceDataLogic = new InvoiceDataLogic();
        private readonly InvoiceBizLogic _invoiceBizLogic = new InvoiceBizLogic();
     
        /// <summary>
        /// 获取发票表名称的方法
        /// </summary>
        private ExcelHelper excelHelper_geTN;

        private Visibility _borderThicknessVisibility = Visibility.Collapsed;

        /// <summary>
        /// Error popup flag. IsImportSuccess opens it on failure and closes it on success, or when
        /// a failure reason takes over the display.
        /// </summary>
        private bool _isOpenFlyImportDataErrow;

        private string _importDataErrowString = "";

        /// <summary>
        /// Result popup flag. IsImportSuccess sets it to the outcome itself, so success opens it
        /// and failure closes it.
        /// </summary>
        private bool _isOpenFlyImportDataResult;

        /// <summary>
        /// Template with two placeholders: {0} takes the number of imported rows and {1} takes an
        /// extra text that stays empty in folder mode.
        /// </summary>
        private const string ImportDataRowsFormat = "成功导入：{0}行，{1}";

        /// <summary>
        /// Holds the raw template, placeholders included, until the first successful import
        /// overwrites it through ImportDataRows.
        /// </summary>
        private string _importDataRows = ImportDataRowsFormat;

        private string _browseDataImportPathText;

        private Visibility _errowDetailVisibility = Visibility.Collapsed;

        /// <summary>
        /// Collects error text during an import. On failure, IsImportSuccess copies its current
        /// contents into ImportDataErrowString.
        /// </summary>
        private StringBuilder stringBuilder = new StringBuilder();

        /// <summary>
        /// Backs IsConver. When false, the success message gets the exported-invoice text in {1};
        /// when true, {1} is left empty.
        /// </summary>
        private bool _isCover;

        private Visibility _coverVisibility;

        /// <summary>
        /// Number of rows counted as imported, formatted into {0} of the success message.
        /// </summary>
        private int _importRowsThrough;

        /// <summary>
        /// Count appended to the exported-invoice text, used only when _isCover is false.
        /// </summary>
        private int _exportedRows;

        private bool _isImportSuccess;

        private DataTable _importDataTable;

        public string tabName = string.Empty;

        public Dictionary<string, string> _condition = new Dictionary<string, string>();

        public List<string> _importPassColumns = new List<string>();

        private string importCorrect = string.Empty;

        public bool ImportIsHaving;

        /// <summary>
        /// Dispatcher of the thread that constructed the view model. The CheckStatus setter runs
        /// RefreshCheckStatusIco on it.
        /// </summary>
        public Dispatcher newDispatcher = Dispatcher.CurrentDispatcher;

        private Image _imageContent_tj = new Image();

        /// <summary>
        /// Backs ImageContent_zx.
        /// </summary>
        private Image _imageContent = new Image();

        private Image _imageContent_jg = new Image();

        /// <summary>
        /// Backs CheckStatus. The constructor sets it to Proceed, and IsImportSuccess moves it to
        /// Succeed whenever it reaches a result popup.
        /// </summary>
        private CheckStatus _checkStatus;

        private bool _isFlyInfoDetect;

        private bool _isFlyDownloadResult;

        private bool _isFlyDetail;

        private string _downResult;

        private string _downInfo;

        private Visibility _resultPic;

        private Visibility _isDisplayDetailsButton;

        private List<string> _importFileList = new List<string>();

        /// <summary>
        /// Number of error rows. After a successful import, a value above zero makes the details
        /// button visible.
        /// </summary>
        private int _importRowsError;

        private ObservableCollection<FpInfoDetectEntity> _fpBQCollection = new ObservableCollection<FpInfoDetectEntity>();

        private Visibility _jhbzVisibility = Visibility.Collapsed;

        /// <summary>
        /// Decides how a failed import ends. When empty, the setter stops after opening the error
        /// popup; when set, this text is shown in the download result popup instead.
        /// </summary>
        private string _failReason = string.Empty;

        private string errorImportFilePath = string.Empty;

        private List<VatInvoice> _importDataList = new List<VatInvoice>();

        private ObservableCollection<VatInvoice> _importDataCollections = new ObservableCollection<VatInvoice>();

        private string excelData = "";

        private string importColumnWidth = "";

        private bool _isFirstImport = true;

        /// <summary>
        /// Step of the check download flow. The constructor sets it to 设置条件, and IsImportSuccess
        /// sets it to 下载结束 in both branches, except for a failure without a reason, which returns
        /// first.
        /// </summary>
        private DownItem _downItem;

        #endregion

        #region 属性

        /// <summary>
        /// 发票的条件
        /// </summary>
        public TheCurrentEntityType _theCurrentEntityType;

        /// <summary>
        /// Gets the excel helpers.
        /// </summary>
        /// <value>The excel helpers.</value>
        public ExcelHelper ExcelHelpers
        {
            get
            {
                // Each read builds a new ExcelHelper from the current BrowseDataImportPathText and
                // keeps it in excelHelper_geTN. The path must therefore be chosen before the
                // helper is read, and a later path change needs another read.
                excelHelper_geTN = new ExcelHelper(BrowseDataImportPathText);
                return excelHelper_geTN;
            }
        }

        /// <summary>
        /// Gets or sets the border thickness visibility.
        /// </summary>
        /// <value>The border thickness visibility.</value>
        public Visibility BorderThicknessVisibility
        {
            get
            {
                return _borderThicknessVisibility;
            }
            set
            {
                _borderThicknessVisibility = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        /// <summary>
        /// 是否导入出错，出错弹出窗口
        /// </summary>
        public bool IsOpenFlyImportDataErrow
        {
            get { return _isOpenFlyImportDataErrow; }
            set
            {
                _isOpenFlyImportDataErrow = value;
                RaisePropertyChanged("IsOpenFlyImportDataErrow");
            }
        }

        /// <summary>
        /// 导入Excel错误(string类型） 用于绑定 IsOpenFlyImportDataErrow -》并且打开弹窗
        /// </summary>
        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set
            {
                _importDataErrowString = value;
                RaisePropertyChanged("ImportDataErrowString");
            }
        }

        /// <summary>
        /// 导入结果弹窗是否打开
        /// </summary>
        public bool IsOpenFlyImportDataResult
        {
            get { return _isOpenFlyImportDataResult; }
            set
            {
                _isOpenFlyImportDataResult = value;
                RaisePropertyChanged("IsOpenFlyImportDataResult");
            }
        }

        /// <summary>
        /// 导入数据的行数
        /// </summary>
        public string ImportDataRows
        {
            get { return _importDataRows; }
            set
            {
                _importDataRows = value;
                RaisePropertyChanged("ImportDataRows");
            }
        }

        /// <summary>
        /// 浏览激励文件路径
        /// </summary>
        public String BrowseDataImportPathText
        {
            get { return _browseDataImportPathText; }
            set
            {
                _browseDataImportPathText = value;
                RaisePropertyChanged("BrowseDataImportPathText");
            }
        }

        /// <summary>
        /// 错误详情是否显示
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

        /// <summary>
        /// 选择文件夹还是文件进行导入
        /// </summary>
        public bool IsConver
        {
            get { return _isCover; }
            set
            {
                _isCover = value;
                RaisePropertyChanged("IsConver");
            }
        }

        /// <summary>
        /// 是否遮罩 
        /// </summary>
        public Visibility CoverVisibility
        {
            set
            {
                _coverVisibility = value;
                RaisePropertyChanged("CoverVisibility");
            }
            get
            {
                return _coverVisibility;
            }
        }

        /// <summary>
        /// 是否导入成功
        /// </summary>
        public bool IsImportSuccess
        {
            get { return _isImportSuccess; }
            set
            {
                _isImportSuccess = value;

                // Every assignment reruns the branch below, even with an unchanged value, because
                // there is no equality check. The row counters, _failReason and stringBuilder must
                // hold their final values before the assignment, since both branches read them
                // here.
                if (_isImportSuccess)
                {
                    ErrowDetailVisibility = Visibility.Collapsed;

                    // This is always false in this branch, so an open error popup is closed.
                    IsOpenFlyImportDataErrow = !_isImportSuccess;

                    // Fills the result template with the row count and, when a single file rather
                    // than a folder was imported, the exported-invoice text. For example, 12 rows,
                    // file mode and 5 exported rows give "成功导入：12行，已出口发票查验明细，eIAPO-P-5". The third
                    // argument has no placeholder in the template, so it never appears in the
                    // text. The result is written through ImportDataRows; the template stays in
                    // ImportDataRowsFormat.
                    ImportDataRows = string.Format(ImportDataRowsFormat, _importRowsThrough, !_isCover ? "已出口发票查验明细，eIAPO-P-" + _exportedRows : "", _importRowsError);

                    // The value is true here, so the import result popup opens.
                    IsOpenFlyImportDataResult = _isImportSuccess; //打开弹窗

                    DownResult = "发票查验成功！";

                    DownInfo = ImportDataRows;

                    IsFlyDownloadResult = true;

                    // The info-detect popup closes whenever a result popup is shown.
                    IsFlyInfoDetect = false; //关闭弹窗

                    // For example, 3 error rows show the details button, while 0 hides it.
                    if (_importRowsError > 0)
                    {
                        IsDisplayDetailsButton = Visibility.Visible;
                    }
                    else
                    {
                        IsDisplayDetailsButton = Visibility.Collapsed;
                    }

                    // The CheckStatus setter refreshes the status icon by a synchronous dispatcher
                    // call before the next line runs.
                    CheckStatus = CheckStatus.Succeed;

                    DownItem = DownItem.下载结束;

                    CheckStatus = CheckStatus.Succeed;

                    // The result picture is shown only on success; the failure branch collapses
                    // it.
                    ResultPic = Visibility.Visible;
                }
                else
                {
                    // The value is false here, so the result popup closes while the error popup
                    // opens below.
                    IsOpenFlyImportDataResult = _isImportSuccess; //打开弹窗

                    ErrowDetailVisibility = Visibility.Visible;

                    // Takes a snapshot of the error text accumulated so far; later appends to the
                    // builder do not reach the binding until the next assignment.
                    ImportDataErrowString = stringBuilder.ToString();

                    IsOpenFlyImportDataErrow = !_isImportSuccess;//打开导出错误发票文件

                    // With no failure reason, the setter ends here. The error popup stays open,
                    // and CheckStatus, DownItem and the result texts keep their earlier values.
                    if (string.IsNullOrEmpty(_failReason))
                    {
                        return;
                    }

                    // With a reason, the error popup opened just above is closed again, and the
                    // reason is shown in the download result popup instead.
                    IsOpenFlyImportDataErrow = false;

                    DownResult = "发票查验成功！";

                    DownInfo = _failReason;

                    IsFlyDownloadResult = true;

                    IsFlyInfoDetect = false; //关闭弹窗

                    // The details button stays hidden on failure, whatever _importRowsError holds.
                    IsDisplayDetailsButton = Visibility.Collapsed;

                    CheckStatus = CheckStatus.Succeed;

                    DownItem = DownItem.下载结束;

                    CheckStatus = CheckStatus.Succeed;

                    ResultPic = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 查验效验完成的发票图片
        /// </summary>
        /// <value>The image content_tj.</value>
        public Image ImageContent_tj
        {
            get
            {
                return _imageContent_tj;
            }
            set
            {
                _imageContent_tj = value;
                RaisePropertyChanged("ImageContent_tj");
            }
        }

        /// <summary>
        /// 开始查验的发票的图片
        /// </summary>
        public Image ImageContent_zx
        {
            get
            {
                return _imageContent;

            }
            set
            {
                _imageContent = value;
                RaisePropertyChanged("ImageContent_zx");
            }
        }

        /// <summary>
        /// 发票结果图片
        /// </summary>
        public Image ImageContent_jg
        {
            get
            {
                return _imageContent_jg;

            }
            set
            {
                _imageContent_jg = value;
                RaisePropertyChanged("ImageContent_jg");
            }
        }

        public CheckStatus CheckStatus
        {
            get { return _checkStatus; }
            set
            {
                _checkStatus = value;

                // Raises no PropertyChanged. Instead, Invoke blocks the caller until
                // RefreshCheckStatusIco has run on the captured dispatcher's thread; when called
                // from that same thread, it runs directly.
                newDispatcher.Invoke(new Action(RefreshCheckStatusIco), new object[0]);
            }
        }

        /// <summary>
        /// 发票查验-发票按钮下载流程
        /// </summary>
        public DownItem DownItem
        {
            get
            {
                return _downItem;
            }
            set
            {
                // Stores the step without raising PropertyChanged, so bindings are not told when
                // it changes.
                _downItem = value;
            }
        }

        /// <summary>
        /// 获取或设置是否查询详情
        /// </summary>
        public bool IsFlyInfoDetect
        {
            get { return _isFlyInfoDetect; }
            set
            {
                _isFlyInfoDetect = value;

                RaisePropertyChanged("IsFlyInfoDetect");
            }
        }

        /// <summary>
        /// 详情查询弹出窗口
        /// </summary>
        public bool IsFlyDownloadResult
        {
            get { return _isFlyDownloadResult; }
            set
            {
                _isFlyDownloadResult = value;
                RaisePropertyChanged("IsFlyDownloadResult");
            }
        }

        /// <summary>
        /// 查询详情弹出窗口属性
        /// </summary>
        public bool IsFlyDetail
        {
            get { return _isFlyDetail; }
            set
            {
                _isFlyDetail = value;
                RaisePropertyChanged("IsFlyDetail");
            }

        }

        /// <summary>
        /// 下载结果
        /// </summary>
        public string DownResult
        {
            get
            {
                return _downResult;
            }
            set
            {
                _downResult = value;
                RaisePropertyChanged("DownResult");
            }
        }

        /// <summary>
        /// 下载结果详情
        /// </summary>
        public string DownInfo
        {
            get
            {
                return _downInfo;
            }
            set
            {
                _downInfo = value;
                RaisePropertyChanged("DownInfo");
            }
        }

        /// <summary>
        /// 发票查验的结果图片
        /// </summary>
        public Visibility ResultPic
        {
            get { return _resultPic; }
            set
            {
                _resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// 详情
        /// </summary>
        public Visibility IsDisplayDetailsButton
        {
            get
            {
                return _isDisplayDetailsButton;
            }
            set
            {
                _isDisplayDetailsButton = value;

                RaisePropertyChanged("IsDisplayDetailsButton");
            }
        }

        /// <summary>
        /// 发票详细了信息集合
        /// </summary>
        public ObservableCollection<FpInfoDetectEntity> FpBQCollection
        {
            get { return _fpBQCollection; }
            set
            {
                _fpBQCollection = value;

                base.RaisePropertyChanged("FpBQCollection");
            }
        }

        /// <summary>
        /// 发票详情信息
        /// </summary>
        public Visibility JhbzVisibility
        {
            get { return _jhbzVisibility; }
            set
            {
                _jhbzVisibility = value;
                RaisePropertyChanged("JhbzVisibility");
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 发票导入构造函数
        /// </summary>
        public InvoiceImportViewModel()
        {
            // Runs before the first CheckStatus assignment below, because that setter already
            // calls RefreshCheckStatusIco.
            SetCheckStatusIco();

            DownItem = DownItem.设置条件;

            //目前发票查验功能
            CheckStatus = CheckStatus.Proceed;

            InitializeCommand();
        }

        #endregion



        #region 命令

        public ICommand BtnOkCommand
        {
            get
            {
                // The command parameter must be the Window itself. Setting DialogResult closes a
                // window shown with ShowDialog, and WPF throws InvalidOperationException if the
                // window was not shown that way.
                return new RelayCommand<Window>(w =>
                {
                    w.DialogResult = true;
                });
            }
        }

        /// <summary>
        /// 浏览数据导入文件路径命令
        /// </summary>
        public ICommand BrowseDataImportPathCommand
        {
            get
            {
                // A new command object is created on every read of the property, and its
                // can-execute check always returns true.
                return new RelayCommand(()
                    => BrowseDataImportPath(), () => true);
            }
        }

        /// <summary>
        /// 返回详情按钮命令
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                // Follows the same pattern: the command is rebuilt on each read, is always
                // executable, and hands the click to BackDetailsMouseClick.
                return new RelayCommand(()
                    => BackDetailsMouseClick(), () => true);
            }
        }
        #endregion
    }
}
