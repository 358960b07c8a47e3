using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using Entities;
using Entities.WM.RiskControlEntities;
using LannoRel.Model;
using MahApps.Metro.Controls;
using DataGridColumn = System.Windows.Controls.DataGridColumn;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the members of the red-letter query tab (开票通知书红字单查询) that its pieces use and
    /// none declares. The obfuscated fields stand for the entity description (entityProperty, from GetEntityProperty),
    /// its columns (entityColumns, from GetEntityColums), the shown-column map (shownColumns) and the typed filter texts
    /// (filterTexts, read from the shown filter chips); QueryExecutePage is the page query of .QuerySetup (QueryExecuteData) and
    /// RefreshSelectAll the select-all refresh after a load. The command handlers of .PropertiesAndCommands do the tab's work through the
    /// pieces' own methods (QueryData, OpenUpdateForm, DeleteData, SelectedCustomsCollection ...).
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel
    {
        private Dictionary<string, string> shownColumns;
        private Dictionary<string, Dictionary<string, string>> entityColumns;
        private Dictionary<string, Dictionary<string, object>> entityProperty;

        /// <summary>The show texts of the filter chips (InputCollection reads and trims it), renewed whenever a chip is added or removed.</summary>
        private List<string> filterTexts = new List<string>();

        private void RefreshFilterTexts(ListBoxItemClickWPF removed)
        {
            filterTexts = ListBoxItems.Where(i => i != removed).Select(i => i.ShowText).ToList();
        }

        /// <summary>The select-all state kept across pages.</summary>
        private bool isChecked;

        private CylaVio.ReportHelper HzReportHelper { get { return _reportHelper; } }

        private void Export(object parameter)
        {
            CommonExport(parameter);
        }

        private ObservableCollection<kp_tzd_glxx> _declarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>();
        public ObservableCollection<kp_tzd_glxx> DeclarationsCollectionBgd
        {
            get { return _declarationsCollectionBgd; }
            set { _declarationsCollectionBgd = value; RaisePropertyChanged("DeclarationsCollectionBgd"); }
        }

        public bool IshzdAllSelected
        {
            get { return _isAllSelectedyscCollection2; }
            set { _isAllSelectedyscCollection2 = value; RaisePropertyChanged("IshzdAllSelected"); }
        }

        /// <summary>Ticks or clears every uploaded notice.</summary>
        private void IfAllYscHzdSelectMethod(bool bl)
        {
            foreach (kp_tzd item in DeclarationsCollectionYsc)
            {
                item.Selected = bl;
            }
        }

        /// <summary>Ticks or clears every declaration line of the chosen notice.</summary>
        private void IfAllhzdSelectMethod(bool bl)
        {
            foreach (kp_tzd_glxx item in DeclarationsCollectionBgd)
            {
                item.Selected = bl;
            }
        }

        private ObservableCollection<ParentClass> QueryExecutePage(string strWhere, int pageSize, int currentPage, out int displayCount)
        {
            return QueryExecuteData(strWhere, pageSize, currentPage, out displayCount);
        }

        private ObservableCollection<ParentClass> QueryPageCollection(string strWhere, int pageSize, int currentPage, out int displayCount)
        {
            return QueryExecuteData(strWhere, pageSize, currentPage, out displayCount);
        }

        private void RefreshSelectAll()
        {
            Application.Current.Dispatcher.Invoke(new Action(SwitchIfSelectAll));
        }

        /// <summary>A new entity type: its columns are loaded again and the grid rebuilt.</summary>
        private void OnAsEntityChanged()
        {
            LoadQueryConfigFrom();
        }

        /// <summary>Reads the entity description and its shown columns for the table of the given entity type.</summary>
        private void LoadQueryConfigFrom(string entityTypeName)
        {
            DeclarationColumns.Clear();
            if (entityProperty == null && !GetListBoxColumn())
            {
                return;
            }
            DataOperate(entityTypeName.Substring(entityTypeName.LastIndexOf('.') + 1));
        }

        /// <summary>The fixed leading column: the tick box.</summary>
        private void InitFixedColumns()
        {
            SetDataGridColumns();
        }

        private void DataGridDeclarationSourceUpdated(ExCommandParameter parameter)
        {
            SelectedCustomsCollection();
            SwitchIfSelectAll();
        }

        /// <summary>
        /// The constructor wires the filter chips only outside the designer; the collections no piece creates are
        /// created here first.
        /// </summary>
        private bool ShouldInitialize()
        {
            DeclarationsCollection = new ObservableCollection<ParentClass>();
            GridColumnsCollection = new ObservableCollection<DataGridColumn>();
            DeclarationColumns = new Dictionary<string, string>();
            QueryDic = new Dictionary<string, string>();
            PageSizeList = new List<int>();
            DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>();
            return !DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        /// <summary>The tick-all box: the shown rows follow it, and the selection takes every row of every page (.WindowFocus).</summary>
        private void CheckAllItems()
        {
            isChecked = IsAllSelected;
            IfAllSelectMethod(IsAllSelected);
            WindowFocus_AppBizLogic(string.Empty, IsAllSelected);
        }

        /// <summary>A tab change: the tab's Tag is the SelectTag, which decides the entity the tab queries.</summary>
        private void TabSelect(ExCommandParameter parameter)
        {
            TabControl tabControl = parameter == null ? null : parameter.Sender as TabControl;
            TabItem tabItem = tabControl == null ? null : tabControl.SelectedItem as TabItem;
            if (tabItem == null || tabItem.Tag == null)
            {
                return;
            }
            SelectTag = tabItem.Tag;
            SetAsEntityBySelectTag();
            ClearCheckBox();
            QueryData();
        }

        private void AddItem(object parameter)
        {
            OpenUpdateForm(parameter, false);
            ClearCheckBox();
            QueryData();
        }

        private void Reset()
        {
            ListBoxItems.Clear();
            RefreshFilterTexts(null);
            EmptyFilterVisibility = Visibility.Collapsed;
            InitialQueryValue();
            QueryContent = string.Empty;
            ClearCheckBox();
            QueryData();
        }

        /// <summary>The typed text becomes a filter chip on the chosen column; then the list is read again.</summary>
        private void Query(ExCommandParameter parameter)
        {
            try
            {
                if (SearchItem != null && !string.IsNullOrEmpty(QueryContent))
                {
                    ListBoxItemClickWPF item = new ListBoxItemClickWPF(SearchItem.ColumnName);
                    item.ShowText = SearchItem.ColumnName + " like " + QueryContent;
                    item.RemoveClickEvent += (sender, e, chip) => RefreshFilterTexts(chip);
                    item.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    ListBoxItems.Add(item);
                }
                RefreshFilterTexts(null);
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Collapsed;
                ClearCheckBox();
                QueryData();
                QueryContent = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBoxWPF.Show("查询错误", ex);
            }
        }

        private void DataGridDoubleClick(ExCommandParameter parameter)
        {
            if (parameter == null || !(parameter.Sender is DataGrid) || ((DataGrid)parameter.Sender).SelectedItem == null)
            {
                return;
            }
            DoubleClickOpenChildForm(parameter.Parameter);
        }

        private void Modify(object parameter)
        {
            SelectedCustomsCollection();
            OpenUpdateForm(parameter, false);
            ClearCheckBox();
            QueryData();
        }

        private void Delete(MetroWindow window)
        {
            try
            {
                SelectedCustomsCollection();
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(window, "至少选中一条记录");
                    return;
                }
                bool? isTrue = ETRIMP_MessageBoxWPF.Show(window, "请问确定要删除选中 " + SelectedDC.Count + " 条记录吗？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OkCancel);
                if (isTrue != true)
                {
                    return;
                }
                DeleteData();
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                MessageBoxWPF.Show("删除错误", ex);
            }
        }

        /// <summary>The sending of the selected notices by e-mail (its worker is in .EmailWorkerAndFilters).</summary>
        private void SendEmail()
        {
            SendEmailWorker worker = new SendEmailWorker();
            worker.owner = this;
            worker._sendEmail = new SendEmailProcessing(CommonHelper.Temp);
            worker.tempFiles = worker._sendEmail.TempFilesPath;
            worker.emailModels = new List<EmailModel>();
            worker.Msg = new StringBuilder();
            WaitImgEmail = true;
            Task.Factory.StartNew(worker.SendEmail).ContinueWith(worker.OnSendEmailCompleted);
        }

        /// <summary>The send's attachments: the folder, then the reports zipped per supplier and one mail each (.NotificationEmails).</summary>
        private bool PrepareEmailAttachments(string tempFiles, List<EmailModel> emailModels, StringBuilder msg)
        {
            System.IO.Directory.CreateDirectory(tempFiles);
            return CreateNotificationEmails(tempFiles, emailModels, msg);
        }

        /// <summary>The selected forms are processed after their status check (the worker is in .EmailWorkerAndFilters).</summary>
        private void CreateInvoice()
        {
            ProcessSelectedRecords(true);
        }

        /// <summary>The selected forms are processed without the status check (the worker is in .EmailWorkerAndFilters).</summary>
        private void Recover()
        {
            ProcessSelectedRecords(false);
        }

        private void ProcessSelectedRecords(bool withCheck)
        {
            SelectedCustomsCollection();
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "至少选中一条记录");
                return;
            }
            SelectedRecordsWorker worker = new SelectedRecordsWorker();
            worker.owner = this;
            worker.list = new List<string>();
            worker.str = new StringBuilder();
            if (withCheck)
            {
                Task.Factory.StartNew(worker.ProcessSelectedWithCheck);
            }
            else
            {
                Task.Factory.StartNew(worker.ProcessSelected);
            }
        }

        private void Refresh()
        {
            ClearCheckBox();
            QueryData();
        }

        private void HideEmptyFilter()
        {
            ListBoxItems.Clear();
            RefreshFilterTexts(null);
            EmptyFilterVisibility = Visibility.Collapsed;
            ClearCheckBox();
            QueryData();
        }

        /// <summary>The import of forms from a file (the dialog WPF_Import), as the notice query tab imports notices.</summary>
        private void Import()
        {
            WPF_Import windowImport = new WPF_Import();
            windowImport.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            ImportViewModel importViewModel = (ImportViewModel)windowImport.DataContext;
            importViewModel._theCurrentEntityType = this.TheCurrentEntityType;
            importViewModel._condition.Add("NOTIFICATIONHZ", "NOTIFICATIONHZ");
            importViewModel.tabName = "";
            if (windowImport.ShowDialog() == true)
            {
                ClearCheckBox();
                QueryData();
            }
        }

        private sealed class StatusErrorContext
        {
            public SelectedRecordsWorker owner;
            public StringBuilder errorText;

            public void ShowStatusError()
            {
                owner.owner.WaitImg = false;
                ETRIMP_MessageBoxWPF.Show(null, errorText.ToString());
            }
        }

        private sealed partial class SelectedRecordsWorker
        {
            private void AfterCheckedProcess()
            {
                owner.WaitImg = false;
                owner.ClearCheckBox();
                owner.QueryData();
            }

            private void OnCheckedProcessError()
            {
                owner.WaitImg = false;
            }

            private void BeforeProcess()
            {
                owner.WaitImg = true;
            }

            private void OnProcessDone()
            {
                owner.WaitImg = false;
            }

            private void AfterProcess()
            {
                owner.ClearCheckBox();
                owner.QueryData();
            }

            private void OnProcessError()
            {
                owner.WaitImg = false;
            }
        }
    }

    /// <summary>Written for the build: the message box that logs an error and shows its caption.</summary>
    internal static class MessageBoxWPF
    {
        public static void Show(string caption, Exception ex)
        {
            ElraDor.LogTools.LogHelper.WriteLog(ex, caption);
            ETRIMP_MessageBoxWPF.Show(null, caption);
        }
    }

    /// <summary>Written for the build: the server time where one is reachable, else this machine's (no server here).</summary>
    internal static class TimeHelper
    {
        public static DateTime GetServOrLocalTime()
        {
            return DateTime.Now;
        }
    }

    /// <summary>Written for the build: the characters a fuzzy name pattern drops.</summary>
    internal static class InvalidChars
    {
        public static readonly List<char> ListInvalidChars = new List<char> { '\'', '"', '%', '_', '[', ']', '^', '$', '\\' };
    }
}

namespace BiogLogic
{
    /// <summary>Written for the build: the fuzzy company patterns the red-letter tab's name boxes set.</summary>
    public class InvoiceDataLogic
    {
        public static class InvoiceDataFact
        {
            public static string curr_duifang_name_like;
            public static string curr_khqy_like;
        }
    }
}
