using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ETRIMP_BusinessLogic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using Entities;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using CommodityCode = Entities.CommodityCode;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the list members of the invoicing-notice query tab (开票通知书查询) that its
    /// pieces use and none declares: the notice rows (kp_tzd) of the built condition, paged; the ticked rows
    /// by key; the filter chips. Obfuscated name bound to the named one: chipTexts = the chips' texts
    /// ("column==value") that InputCollection turns into the condition (it removes the ones it handles itself,
    /// so it is refilled before each query).
    /// </summary>
    public partial class InvoiceNotificationQueryViewModel
    {
        public static InvoiceNotificationQueryViewModel instance;

        /// <summary>the notice tab's toolbar (the parent shows refresh, export, send and recover on this tab; no piece holds a recover job) and
        /// the grid's double-click (opens the notice dialog, OpenUpdateForm); the window comes as the command parameter</summary>
        public System.Windows.Input.ICommand BtnRefreshCommand { get { return new ElraDor.Helper.RelayCommand(ResetAndQuery); } }
        public System.Windows.Input.ICommand BtnExportCommand { get { return new ElraDor.Helper.RelayCommand<object>(Excute_ExcelExport); } }
        public System.Windows.Input.ICommand BtnSendEmailCommand { get { return new ElraDor.Helper.RelayCommand(SendReport); } }
        public System.Windows.Input.ICommand DataGridDoubleClickCommand { get { return new ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter>(p => { if (p != null) DoubleClickOpenChildForm(p.Parameter); }); } }

        protected readonly InvoiceDataLogic _bizDataLogic = new InvoiceDataLogic();

        /// <summary>the chips' texts of the current query</summary>
        private List<string> chipTexts = new List<string>();

        /// <summary>column captions by column name, for the generic filter</summary>
        public Dictionary<string, string> QueryColumns = new Dictionary<string, string>();

        /// <summary>ticked rows by key</summary>
        public Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>();

        /// <summary>ticked notices of the received-notice (ysc) list by key</summary>
        public Dictionary<string, kp_tzd> SelectedyscDC = new Dictionary<string, kp_tzd>();

        /// <summary>ticked red-letter lists (kp_hzd) of the received-notice list by key</summary>
        public Dictionary<string, ParentClass> SelectedYscHzdDC = new Dictionary<string, ParentClass>();

        /// <summary>the received notices (ysc) list, the ids it was read for, its tick-all flag</summary>
        private ObservableCollection<kp_tzd> _DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>();
        private List<string> _yscKpData = new List<string>();
        private bool _IsyscAllSelected;

        protected readonly InvoiceBizLogic _bizLogic = new InvoiceBizLogic();

        bool _waitImgEmail;
        /// <summary>a mail send is running</summary>
        public bool WaitImgEmail { get { return _waitImgEmail; } set { _waitImgEmail = value; RaisePropertyChanged("WaitImgEmail"); } }

        /// <summary>the tick-all box of the received-notice list: every row follows it</summary>
        private void HandlyscAllSelected(object sender, string propertyName)
        {
            foreach (var item in DeclarationsCollectionYsc)
            {
                item.Selected = _IsyscAllSelected;
                if (_IsyscAllSelected)
                {
                    SelectedyscDC[item.GetPrimaryKeyValue()] = item;
                }
            }
            if (!_IsyscAllSelected)
            {
                SelectedyscDC.Clear();
            }
            RaisePropertyChanged(propertyName);
        }

        /// <summary>the mails of a send: DoSend (.PreReviewAndSend) adds one per taxpayer, with its zipped notices attached</summary>
        private List<EmailModel> CreateEmailModel(string tempFiles)
        {
            Directory.CreateDirectory(tempFiles);
            return new List<EmailModel>();
        }

        /// <summary>renders the chosen notices into the folder and fills the mails (DoSend)</summary>
        private bool CallDoSend(string dirParent, List<EmailModel> emailModels, System.Text.StringBuilder sb)
        {
            return DoSend(dirParent, emailModels, sb);
        }

        /// <summary>the detail rows a notice is made from (the ticked declarations)</summary>
        public ObservableCollection<kp_tzd_glxx> KpTadData = new ObservableCollection<kp_tzd_glxx>();

        /// <summary>packages per declaration of the ticked rows</summary>
        public Dictionary<string, decimal> Bgd_noSumQnt = new Dictionary<string, decimal>();

        /// <summary>the buyers the notice can go to, read for the ticked declarations</summary>
        private ObservableCollection<Kp_Tzd_Ghs> noticeBuyers;

        ObservableCollection<Kp_Tzd_Ghs> _bottomCollectionGxht = new ObservableCollection<Kp_Tzd_Ghs>();
        public ObservableCollection<Kp_Tzd_Ghs> BottomCollectionGxht { get { return _bottomCollectionGxht; } set { _bottomCollectionGxht = value; RaisePropertyChanged("BottomCollectionGxht"); } }

        Kp_Tzd_Ghs _bottomCollectionSelectedItemGhs;
        public Kp_Tzd_Ghs BottomCollectionSelectedItemGhs { get { return _bottomCollectionSelectedItemGhs; } set { _bottomCollectionSelectedItemGhs = value; RaisePropertyChanged("BottomCollectionSelectedItemGhs"); } }

        /// <summary>the entity kind the import dialog takes the tab's rows as</summary>
        public TheCurrentEntityType TheCurrentEntityType { get; set; } = TheCurrentEntityType.开票通知书;

        /// <summary>drops the filter chips and goes back to the first page</summary>
        private void ResetQueryConditions()
        {
            ListBoxItems.Clear();
            chipTexts.Clear();
            EmptyFilterVisibility = Visibility.Collapsed;
            PageCurrent = 1;
            ClearCheckBox();
        }

        /// <summary>the export dialog's callback: the chosen notices' reports into the chosen folder</summary>
        private bool CanExportFile(string directory)
        {
            return CreateReport(directory);
        }

        /// <summary>one mail send of the chosen rows (SendReport in .ExcelExportAndSendReport): the reports and mails are made (DoSend), sent,
        /// the folder removed, and the result shown</summary>
        private class SendEmailContext
        {
            public InvoiceNotificationQueryViewModel Owner;
            public SendEmailProcessing _sendEmail;
            public bool isSuccese;
            public string tempFiles;
            public List<EmailModel> emailModels;
            public System.Text.StringBuilder Msg;

            public void Send()
            {
                isSuccese = Owner.CallDoSend(tempFiles, emailModels, Msg);
                if (isSuccese && emailModels.Count > 0)
                {
                    isSuccese = _sendEmail.Send(emailModels, Msg);
                }
                try
                {
                    Directory.Delete(tempFiles, true);
                }
                catch (Exception)
                {
                }
            }

            public void OnSendCompleted(Task task)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var win = new ElraDor.WPFWindow.WinLowerRightMsg(isSuccese || Msg.Length == 0);
                    var vm = (ElraDor.ViewModel.LowerRightMsgViewModel)win.DataContext;
                    vm.Title = "提示！";
                    vm.Text = isSuccese ? "发送成功!" : "发送失败!";
                    if (!isSuccese)
                    {
                        vm.IsEnableClick = false;
                        vm.ExplainText = Msg.ToString();
                    }
                    Owner.WaitImgEmail = false;
                    win.Show();
                }));
            }
        }

        /// <summary>the report maker of the notice report export (GetReportObj / ToExcel)</summary>
        private readonly CylaVio.ReportHelper _noticeReportHelper = new CylaVio.ReportHelper();

        public InvoiceNotificationQueryViewModel()
        {
            instance = this;
        }

        /// <summary>the list's columns (name → caption)</summary>
        public Dictionary<string, string> DeclarationColumns = new Dictionary<string, string>();

        /// <summary>the entity description (column name → its attributes)</summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute = new Dictionary<string, Dictionary<string, string>>();

        ObservableCollection<DataGridColumn> _gridColumnsCollection = new ObservableCollection<DataGridColumn>();
        public ObservableCollection<DataGridColumn> GridColumnsCollection { get { return _gridColumnsCollection; } set { _gridColumnsCollection = value; RaisePropertyChanged("GridColumnsCollection"); } }

        bool _isAllSelected;
        public bool IsAllSelected { get { return _isAllSelected; } set { _isAllSelected = value; RaisePropertyChanged("IsAllSelected"); } }

        /// <summary>the list's columns from the entity description</summary>
        private void InitDeclarationColumns()
        {
            DeclarationColumns.Clear();
            foreach (var item in EntityAttribute.Values.Where(t => t.ContainsKey("Name") && t.ContainsKey("DisplayName")))
            {
                DeclarationColumns[item["Name"]] = item["DisplayName"];
            }
        }

        ObservableCollection<ParentClass> _declarationsCollection = new ObservableCollection<ParentClass>();
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return _declarationsCollection; }
            set { _declarationsCollection = value; RaisePropertyChanged("DeclarationsCollection"); }
        }

        ParentClass _asEntity = new kp_tzd();
        /// <summary>the entity whose table the tab lists</summary>
        public ParentClass AsEntity { get { return _asEntity; } set { _asEntity = value; RaisePropertyChanged("AsEntity"); } }

        ParentClass _selectItem;
        public ParentClass SelectItem { get { return _selectItem; } set { _selectItem = value; RaisePropertyChanged("SelectItem"); } }

        object _selectTag = "Wm";
        public object SelectTag { get { return _selectTag; } set { _selectTag = value; RaisePropertyChanged("SelectTag"); } }

        bool _waitImg;
        public bool WaitImg { get { return _waitImg; } set { _waitImg = value; RaisePropertyChanged("WaitImg"); } }

        int _pageSize = 200;
        public int PageSize { get { return _pageSize; } set { _pageSize = value; RaisePropertyChanged("PageSize"); } }

        int _pageCurrent = 1;
        public int PageCurrent { get { return _pageCurrent; } set { _pageCurrent = value; RaisePropertyChanged("PageCurrent"); } }

        int _nMax;
        /// <summary>record count (the pager's maximum)</summary>
        public int NMax { get { return _nMax; } set { _nMax = value; RaisePropertyChanged("NMax"); } }

        ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems { get { return _listBoxItems; } set { _listBoxItems = value; RaisePropertyChanged("ListBoxItems"); } }

        Visibility _emptyFilterVisibility = Visibility.Collapsed;
        public Visibility EmptyFilterVisibility { get { return _emptyFilterVisibility; } set { _emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); } }

        /// <summary>one page of the tab's rows under the built condition</summary>
        private ObservableCollection<ParentClass> GetListByPage(string condition, int pageSize, int currentPage, out int total)
        {
            var rows = _bizDataLogic.GetBgdDataOnConditionGroupby<kp_tzd>(AsEntity.GetType().Name, condition, null, pageSize, currentPage, out total, null);
            return new ObservableCollection<ParentClass>(rows.Cast<ParentClass>());
        }

        private ObservableCollection<ParentClass> QueryPageData(string condition, int pageSize, int currentPage, out int total)
        {
            return GetListByPage(condition, pageSize, currentPage, out total);
        }

        /// <summary>the ticked rows changed: the view's count follows them</summary>
        public void GetData()
        {
            RaisePropertyChanged("SelectedDC");
        }

        /// <summary>loads the current page off the UI thread, then shows it</summary>
        public void QueryData()
        {
            QueryData(null);
        }

        public void QueryData(Action done)
        {
            chipTexts = ListBoxItems.Select(b => b.ShowText).Where(t => !string.IsNullOrEmpty(t)).ToList();
            string condition = InputCollection();
            WaitImg = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    int total;
                    var page = GetListByPage(condition, PageSize, PageCurrent, out total);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowQueryResult(page, total);
                        ModifyViewData();
                        done?.Invoke();
                    }));
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ShowErrorMessageBox("数据显示失败", e)));
                }
                finally
                {
                    WaitImg = false;
                }
            });
        }

        /// <summary>drops the filter chips of the tab's entity type</summary>
        private void ClearCheckItem(string entityType)
        {
            ListBoxItems.Clear();
            chipTexts.Clear();
        }

        /// <summary>the clear-filter control follows the chips left</summary>
        private void LoadCheckBoxState()
        {
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>logs and shows a failed step</summary>
        public void ShowErrorMessageBox(string caption, Exception e)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, caption);
            MessageBox.Show(e.Message, caption);
        }
    }

    /// <summary>the notices' collection states the query's "gjz" filter names</summary>
    public enum InvoiceCollectionStatus
    {
        WAIT_INVOICE,
        WAIT_YTZDYS
    }

    /// <summary>the names the notice mails use for their subjects, folders and failure note</summary>
    public static class StringResource
    {
        public const string CKKPTZS = "出口开票通知书";
        public const string CKYCHZQD = "出口异常核注清单";
        public const string KpTzsSendFail = "开票通知书发送失败";
    }

    /// <summary>tables the notice mails read their rows from</summary>
    public static class SQLStatement
    {
        /// <summary>the notices' detail rows</summary>
        public const string SelectCKInvoiceNotificationXX = "kp_tzd_glxx";
    }

    /// <summary>a notice's state column values</summary>
    public enum InvoiceState
    {
        NORMAL = 0
    }

    /// <summary>an adjustment row's original and adjusted commodity, under the names the query tab's join reads</summary>
    public class CommodityAdjustmentSide
    {
        public string FullName { get; set; }
        public string bgdh { get; set; }
        public string clbgdh { get; set; }
        public DateTime? xhgzdate { get; set; }
    }

    public static class CommodityAdjustmentSides
    {
        extension(AdjustmentCommodityCode code)
        {
            /// <summary>the original commodity (cmcode; the row holds no original name) of the declaration bgd_no</summary>
            public CommodityAdjustmentSide oldValue { get { return new CommodityAdjustmentSide { FullName = code.cmcode, bgdh = code.bgd_no }; } }

            /// <summary>the adjusted commodity</summary>
            public CommodityAdjustmentSide newValue { get { return new CommodityAdjustmentSide { FullName = code.tz_cmname, bgdh = code.bgd_no }; } }
        }

        extension(ghs row)
        {
            /// <summary>the supplier's taxpayer number under the notice mails' name</summary>
            public string nsrdj_id { get { return row.nsrdj_no; } }
        }

        extension(gou_ghs row)
        {
            /// <summary>the buyer's taxpayer number under the notice mails' name</summary>
            public string nsrdj_id { get { return row.nsrdj_no; } }
        }

        extension(kp_tzd_glxx row)
        {
            /// <summary>the line's total with tax (价税合计), which the notice report writes in words</summary>
            public decimal zjs { get { return row.jshj; } }
        }

        extension(ExportViewModel vm)
        {
            /// <summary>the window the export dialog closes when done</summary>
            public void SetExportWindow(Window window) { vm.ExportWindow = window; }
        }

        extension(SendEmailProcessing mail)
        {
            /// <summary>the mail settings under the notice mail's names: server, sender, its password, and the
            /// account user (the fourth setting the send checks)</summary>
            public string SmtpServer { get { return mail.EMailServerName; } }
            public string SenderAddress { get { return mail.EMailFromAddress; } }
            public string SenderPassword { get { return mail.EMailFromPassword; } }
            public string ReceiverAddress { get { return mail.EMailFromUserName; } }
        }

        extension(CommodityCode code)
        {
            /// <summary>the code's start date (st_date)</summary>
            public DateTime ksrq { get { return code.st_date; } }

            /// <summary>the code's end date (end_date; none when unset)</summary>
            public DateTime? jzrq { get { return code.createtime_end; } }
        }
    }
}

namespace ETRIMP_Common
{
    /// <summary>
    /// Hidden-string lookup by number (messages of another edition): holds no strings and no decoder, every
    /// number gives string.Empty.
    /// </summary>
    public static class MessageHint
    {
        public static string GetMsg(int id)
        {
            return string.Empty;
        }
    }
}
