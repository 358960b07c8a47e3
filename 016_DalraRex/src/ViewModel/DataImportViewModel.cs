/*
 * A WPF view model that holds the bindable state of a data-import screen and runs the import on a
 * background thread. Setting SelectedEntityName picks the Excel template path and the button
 * visibilities for the chosen import type. Find lets the user pick an Excel file into FilePath.
 * ImportData then resets the message state and starts a BackgroundWorker whose work and completion
 * are handled by DataImportViewModel_DoWork and DataImportViewModel_RunWorkerCompleted. Each
 * public property setter stores its value and raises PropertyChanged with the property's name so
 * bound controls refresh.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;

using Entities.SC.PIMVerificationEntities;
using DalraRex.Model;
using System.Collections.ObjectModel;
using RelayCommand = ElraDor.Helper.RelayCommand;
using TalviFen;
using System.Reflection.Emit;
using Entities.SC;
using System.Data.SqlClient;
using ETRIMP_BusinessLogic;
using DicDataRow = System.Collections.Generic.Dictionary<string, System.Data.DataRow>;
using ETRIMP_Common;
namespace DalraRex.ViewModel
{
    public partial class DataImportViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Business-logic helper created once with the view model and kept for its whole lifetime.
        /// </summary>
        TalviFen.BizLogic bizLogic = new TalviFen.BizLogic();

        /// <summary>
        /// Created lazily by the first ImportData call and reused by every later call. A
        /// BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called while it
        /// is still busy, so only one import can run at a time.
        /// </summary>
        BackgroundWorker bw;
        string[] heads;
        private Window thisWindow;
        public Window ThisWindow
        {
            get { return thisWindow; }
            set { thisWindow = value; }
        }
        public bool DoWorkStop = false;
        private bool _IsConver = false;
        private System.Windows.Visibility progressBarVisibility;
        private List<string> _Entities = new List<string>();
        private List<string> list1 = new List<string>();
        private System.Windows.Visibility _LbViewVisibility;
        private System.Windows.Visibility _DownloadTemplate;
        /// <summary>
        /// Message buffer shared across an import run. ImportData clears it before each start, so
        /// text from an earlier import does not carry into the next one.
        /// </summary>
        private StringBuilder strbld = new StringBuilder();
        private int skipNum = 0;
        private int iCountPro = 0;
        private string _SelectedEntityName;
        private string haveExample;
        private string templatePath;
        private DataTable _ErrorTable;
        private DataTable _tb;
        private DataTable cloneTable;
        private string _ErrowText;
        private Dictionary<string, Dictionary<string, string>> upDate;//库中修改处理数据，后面写入新数据
        private string path;
        /// <summary>
        /// Starts Collapsed. Find sets it to Visible once a file is chosen, and ImportData
        /// collapses it again before each run.
        /// </summary>
        private System.Windows.Visibility _ImportErrowVisibility = System.Windows.Visibility.Collapsed;
        private bool _FlyImportResultIsOpen;
        private bool _FlyImportErrowIsOpen;
        private bool _IsDataImportDelete;
        private string ImportDataRowsMsg_;
        private Dictionary<string, DataRow> _mergeImportDataRow;
        private System.Windows.Visibility _IsCheckVisibility;
        private bool _IsConverVisible;

        private bool _FlyJltzIsOpen;
        private bool _JltzImportEnable;
        private string jltz_sb_no;
        private string jltz_nian;

        private BizLogic bizLogic1;
        private List<string> _resultData;
        #region property
        private System.Windows.Visibility _VisibilitySkip;

        /// <summary>
        /// 进度条
        /// </summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// 是否导入
        /// </summary>
        public bool IsConver
        {
            get { return _IsConver; }
            set
            {
                _IsConver = value;
                this.RaisePropertyChanged("IsConver");
            }
        }
        /// <summary>
        /// 选中的表中
        /// </summary>
        public System.Windows.Visibility LbViewVisibility
        {
            get { return _LbViewVisibility; }
            set
            {
                _LbViewVisibility = value;
                this.RaisePropertyChanged("LbViewVisibility");
            }
        }
        /// <summary>
        /// 下载模板
        /// </summary>
        public System.Windows.Visibility VisibilityDownloadTemplate
        {
            get { return _DownloadTemplate; }
            set
            {
                _DownloadTemplate = value;
                this.RaisePropertyChanged("VisibilityDownloadTemplate");
            }
        }
        /// <summary>
        /// 选中的表
        /// </summary>
        public string SelectedEntityName
        {
            get { return _SelectedEntityName; }
            set
            {
                // Most recognised import types set templatePath, show the download-template button
                // and hide the check button. This setter never switches those visibilities back.
                // For example, choosing "坏账导入" and then an unlisted name keeps the earlier
                // template path and leaves the download button Visible.
                switch (value)
                {
                    case "加工反馈耗用库存量表":
                        templatePath = @"ExcelTemplate\IMPORT_FeedBack.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    // This case only hides the convert button. templatePath and the other
                    // visibilities keep whatever an earlier selection set.
                    case "序时账标签":
                        IsConverVisible = false;
                        break;
                    case "报关单标签":
                        templatePath = @"ExcelTemplate\BAOGUANDANBIAOQIAN模板.xls";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "进口商品资料标签":
                        templatePath =@"ExcelTemplate\IMPORT_IMTEP.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    // Both import types fall through to the same template file.
                    case "转入库单":
                    case "加工反馈销核资料":
                        templatePath = @"ExcelTemplate\HANGDANDAORUIMothbook.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "返回库单":
                        templatePath = @"ExcelTemplate\IMPORT_反库单.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "内销成品标签":
                        templatePath = @"ExcelTemplate\neixiao_chengpin.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "内销水电气耗资料表标签":
                        templatePath = @"ExcelTemplate\IMPORT_NairetailconsumablesformRe.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "内销备案变更表标签":
                        templatePath = @"ExcelTemplate\IMPORT_NairetailfilChangeRe.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "内销边角料设备表标签":
                        templatePath = @"ExcelTemplate\IMPORT_NairetailconsumablesRe.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "国内采购资料标签":
                        templatePath = @"ExcelTemplate\ValnorioProcurementformRe.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    case "坏账导入":
                        templatePath = @"ExcelTemplate\VALNORIO-ACCOUNTRECEIVABLE.xlsx";
                        VisibilityDownloadTemplate = Visibility.Visible;
                        IsCheckVisibility = Visibility.Collapsed;
                        break;
                    // Unrecognised names change no template or visibility state. The name is still
                    // stored below.
                    default:
                        break;
                }
                // The value is stored after the switch. Unlike the other setters, this one raises
                // no PropertyChanged, so bindings are not told when the name is changed from code.
                _SelectedEntityName = value;
            }
        }
        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrowText
        {
            get { return _ErrowText; }
            set
            {
                _ErrowText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            // FilePath exposes the field named path. Find is the only shown code that sets it, and
            // it does so only after a file is actually chosen.
            get { return path; }
            set
            {
                path = value;
                this.RaisePropertyChanged("FilePath");
            }
        }
        /// <summary>
        /// 错误结果
        /// </summary>
        public System.Windows.Visibility ImportErrowVisibility
        {
            get { return _ImportErrowVisibility; }
            set
            {
                _ImportErrowVisibility = value;
                this.RaisePropertyChanged("ImportErrowVisibility");
            }
        }
        /// <summary>
        /// 是否打开导入结果框
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get { return _FlyImportResultIsOpen; }
            set
            {
                _FlyImportResultIsOpen = value;
                this.RaisePropertyChanged("FlyImportResultIsOpen");
            }
        }
        /// <summary>
        /// 是否打开错误框
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get { return _FlyImportErrowIsOpen; }
            set
            {
                _FlyImportErrowIsOpen = value;
                this.RaisePropertyChanged("FlyImportErrowIsOpen");
            }
        }
        /// <summary>
        /// 是否删除名称行
        /// </summary>
        public bool IsDataImportDelete
        {
            get { return _IsDataImportDelete; }
            set
            {
                _IsDataImportDelete = value;
                this.RaisePropertyChanged("IsDataImportDelete");
            }
        }
        /// <summary>
        /// 导入文件的数据
        /// </summary>
        public string ImportDataRowsMsg
        {
            // Backing field and property names differ, so the string passed to
            // RaisePropertyChanged must match the property name, not the field name.
            get { return ImportDataRowsMsg_; }
            set
            {
                ImportDataRowsMsg_ = value;
                this.RaisePropertyChanged("ImportDataRowsMsg");
            }
        }
        /// <summary>
        /// 是否显示检查按钮
        /// </summary>
        public System.Windows.Visibility IsCheckVisibility
        {
            get { return _IsCheckVisibility; }
            set
            {
                _IsCheckVisibility = value;
                this.RaisePropertyChanged("IsCheckVisibility");
            }
        }
        /// <summary>
        /// 是否显示转换按钮
        /// </summary>
        public bool IsConverVisible
        {
            get { return _IsConverVisible; }
            set
            {
                _IsConverVisible = value;
                this.RaisePropertyChanged("IsConverVisible");
            }
        }

        /// <summary>
        /// 清单账信息
        /// </summary>
        public bool FlyJltzIsOpen
        {
            get { return _FlyJltzIsOpen; }
            set
            {
                _FlyJltzIsOpen = value;
                this.RaisePropertyChanged("FlyJltzIsOpen");
            }
        }
        
        /// <summary>
        /// 校验是否传输数据到app中
        /// </summary>
        public bool JltzImportEnable
        {
            get { return _JltzImportEnable; }
            set
            {
                _JltzImportEnable = value;
                this.RaisePropertyChanged("JltzImportEnable");
            }
        }
        /// <summary>
        /// 帐册备案号
        /// </summary>
        public string Sb_ym
        {
            // The property Sb_ym is backed by jltz_sb_no. The notification uses the property name,
            // which is what WPF bindings listen for.
            get { return jltz_sb_no; }
            set
            {
                jltz_sb_no = value;
                this.RaisePropertyChanged("Sb_ym");
            }
        }
        /// <summary>
        /// 年份
        /// </summary>
        public string year
        {
            // The lower-case property name is also used in the notification string. Renaming the
            // property without changing this string would stop bound controls from updating.
            get { return jltz_nian; }
            set
            {
                jltz_nian = value;
                this.RaisePropertyChanged("year");
            }
        }
       
        /// <summary>
        /// 提交按钮是否隐藏
        /// </summary>
        public System.Windows.Visibility VisibilitySkip
        {
            get { return _VisibilitySkip; }
            set
            {
                _VisibilitySkip = value;
                this.RaisePropertyChanged("VisibilitySkip");
            }
        }
        /// <summary>
        /// Collection of jltz_info rows exposed through Hgdjc.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Entities.SC.PIMVerificationEntities.jltz_info> Hgdjc_;

        /// <summary>
        /// 清单账信息
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Entities.SC.PIMVerificationEntities.jltz_info> Hgdjc
        {
            get { return Hgdjc_; }
            // The setter replaces the whole collection and raises a notification. Items added to
            // or removed from the existing collection are reported by the ObservableCollection
            // itself, not by this setter.
            set
            {
                Hgdjc_ = value;
                // nameof keeps the notification string in step with the property name if the
                // property is renamed.
                this.RaisePropertyChanged(nameof(Hgdjc));
            }
        }
        private string _TextMessage;
        /// <summary>
        /// 消息提示框
        /// </summary>
        public string TextMessage
        {
            get { return _TextMessage; }
            set
            {
                _TextMessage = value;
                this.RaisePropertyChanged("TextMessage");
            }
        }
        #endregion
        /// <summary>
        /// A plain public field with no change notification, so bindings to it are not refreshed
        /// when it changes.
        /// </summary>
        public string FeedBackMaxSb_no;

        #region Method

        #region 文件路径
        /// <summary>
        /// 选择导入文件
        /// </summary>
        private void Find()
        {
            // OpenFileDialog here comes from Microsoft.Win32, the WPF-usable dialog, not from
            // Windows Forms.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            // The filter admits both the .xlsx and .xls extensions in a single entry.
            openFileDialog.Filter = "Excel Files (*.xlsx;*.xls)|*.xlsx;*.xls"; //过虑文件类型
            openFileDialog.FileName = "";
            // The error text is cleared before the dialog opens, so cancelling the dialog still
            // leaves ErrowText empty.
            ErrowText = "";
            // ShowDialog returns bool?; false means the user cancelled, and null is also treated
            // as no choice.
            bool? openResult = openFileDialog.ShowDialog();
            // Any result other than true leaves FilePath and the error area as they were.
            if (openResult != true)
            {
                return;
            }
            // Guards against an accepted dialog that still yields a blank name.
            if (string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                return;
            }
            FilePath = openFileDialog.FileName;
            // The error/result area is shown once a file has been selected.
            ImportErrowVisibility = Visibility.Visible;

        }
        #endregion
        #region 导入清单账
        private void ImportData()
        {
            // The worker and its handlers are set up only once. If the handlers were attached on
            // every call, each later import would run DoWork and the completion handler once per
            // earlier subscription.
            if (bw == null)
            {
                bw = new BackgroundWorker();
                // Progress reporting and cancellation are enabled so the DoWork handler may call
                // ReportProgress and check CancellationPending; without these flags those calls
                // throw or do nothing.
                bw.WorkerReportsProgress = true;
                bw.WorkerSupportsCancellation = true;
                bw.DoWork += new DoWorkEventHandler(DataImportViewModel_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataImportViewModel_RunWorkerCompleted);
            }
            // Reset in this order before starting: clear the message buffer, the error text, and
            // hide the error area. This way the new run begins with no leftovers from the previous
            // one.
            strbld.Clear();
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised on the
            // synchronization context captured here, which is the WPF UI thread when ImportData is
            // invoked from a command.
            bw.RunWorkerAsync();
        }
        #endregion

        #endregion Method
    }
}
