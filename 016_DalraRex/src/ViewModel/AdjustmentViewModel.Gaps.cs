using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;
using System.Linq;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names and the hidden-string lookup.
    /// </summary>
    public partial class AdjustmentViewModel
    {
        private readonly BizLogic iaPbUrpdHH = new BizLogic();

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string HiddenString(int id)
        {
            return string.Empty;
        }
        private Dictionary<string, ParentClass> selectedItemDic = new Dictionary<string, ParentClass>();
        private readonly BizLogic Ys5bspuVa3 = new BizLogic();
        private IList<Entities.ExchangeRateEntities.HlCodeEntity> BZxbMKG6Sv;
        private IList<CurrencyType> vK0blTAI8O;
        private string wIqbr5imXQ;
        private System.Data.DataTable dayRateTable;
        private List<string> CJcb4y0pJ2 = new List<string>();
        private List<string> CxDb8caMOC = new List<string>();
        private List<string> AqRbFe8yyw = new List<string>();
            /// <summary>The business objects the adjustment pieces call under these names.</summary>
        private readonly BizLogic myBiz = new BizLogic();
        private readonly BizLogic IAPBizLogic = new BizLogic();

        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsCmdy_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsSub_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsKzm_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<HLModelEntity> _comboBoxCollections_HL = new ObservableCollection<HLModelEntity>();
        private ObservableCollection<ParentClass> _dataCollection = new ObservableCollection<ParentClass>();
        private bool _waitImg, _adjustIsEnable = true;
        private Visibility _progressBarVisibility = Visibility.Collapsed, _progressBarVisibility2 = Visibility.Collapsed;

        /// <summary>Commodity / sub / extension codes found missing, handed to the code check (CmdyCodeCheckViewModel).</summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsCmdy_Cmcode
        {
            get { return _collectionsCmdy_Cmcode; }
            set { _collectionsCmdy_Cmcode = value; RaisePropertyChanged("CollectionsCmdy_Cmcode"); }
        }
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsSub_Cmcode
        {
            get { return _collectionsSub_Cmcode; }
            set { _collectionsSub_Cmcode = value; RaisePropertyChanged("CollectionsSub_Cmcode"); }
        }
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsKzm_Cmcode
        {
            get { return _collectionsKzm_Cmcode; }
            set { _collectionsKzm_Cmcode = value; RaisePropertyChanged("CollectionsKzm_Cmcode"); }
        }

        /// <summary>The month rates offered for the declarations' currencies.</summary>
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get { return _comboBoxCollections_HL; }
            set { _comboBoxCollections_HL = value; RaisePropertyChanged("ComboBoxCollections_HL"); }
        }

        /// <summary>The adjustment rows shown (verification declaration feedback rows).</summary>
        public ObservableCollection<ParentClass> DataCollection
        {
            get { return _dataCollection; }
            set { _dataCollection = value; RaisePropertyChanged("DataCollection"); }
        }

        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        public bool AdjustIsEnable
        {
            get { return _adjustIsEnable; }
            set { _adjustIsEnable = value; RaisePropertyChanged("AdjustIsEnable"); }
        }
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        public Visibility ProgressBarVisibility2
        {
            get { return _progressBarVisibility2; }
            set { _progressBarVisibility2 = value; RaisePropertyChanged("ProgressBarVisibility2"); }
        }

        /// <summary>Export and import declaration lines of the month, and the commodity codes they are checked against.</summary>
        public IList<CkbgdAndJkbgdEntity> Collections_CkbgdAndJkbgd = new List<CkbgdAndJkbgdEntity>();
        private IList<CkbgdAndJkbgdEntity> CkbgdParameter = new List<CkbgdAndJkbgdEntity>();
        private List<CkbgdAndJkbgdEntity> CkbgdList = new List<CkbgdAndJkbgdEntity>();
        private List<CkbgdAndJkbgdEntity> JkbgdList = new List<CkbgdAndJkbgdEntity>();
        private List<CkbgdAndJkbgdEntity> ckbgdAndJkbgdList = new List<CkbgdAndJkbgdEntity>();
        private IList<CommodityCode> CommodityCodeList = new List<CommodityCode>();
        private List<CommodityCode> fieldCalculationList = new List<CommodityCode>();

        /// <summary>What the screen keeps while it is open (filled by the constructor).</summary>
        private readonly AdjustmentState us = new AdjustmentState();

        /// <summary>The screen's declaration lines.</summary>
        private List<sbtrspxxEntity> Listsb = new List<sbtrspxxEntity>();

        /// <summary>The window the screen was opened over.</summary>
        public Window Owner { get; private set; }

        /// <summary>Opens the screen's rows (PIMVerificationViewModel.CommandMethods) in the adjustment mode: WaitBackgroundWork loads
        /// the verification declaration feedback rows on a worker.</summary>
        public void SelectData(Window window)
        {
            Owner = window;
            BtnCome = true;
            System.Threading.Tasks.Task.Factory.StartNew(() => WaitBackgroundWork(window));
        }

        /// <summary>The chosen rows under the name .SelectionAndPopups uses (keyed by primary key).</summary>
        private Dictionary<string, ParentClass> SelectedItemDic { get { return selectedItemDic; } }

        private ObservableCollection<ParentClass> _jltzNotInCollection = new ObservableCollection<ParentClass>();
        /// <summary>Ledger rows that have no matching declaration.</summary>
        public ObservableCollection<ParentClass> JltzNotInCollection
        {
            get { return _jltzNotInCollection; }
            set { _jltzNotInCollection = value; RaisePropertyChanged("JltzNotInCollection"); }
        }

        /// <summary>The enterprise's commodity codes the code check offers.</summary>
        public IList<CommodityCode> Collections_Cmcode
        {
            get { return CommodityCodeList; }
            set { CommodityCodeList = value; }
        }

        private string _sb_ymText = string.Empty;
        /// <summary>The month the adjustment is for.</summary>
        public string Sb_ymText
        {
            get { return _sb_ymText; }
            set { _sb_ymText = value; RaisePropertyChanged("Sb_ymText"); }
        }

        private int _selectedCount;
        /// <summary>Number of chosen rows.</summary>
        public int SelectedCount
        {
            get { return _selectedCount; }
            set { _selectedCount = value; RaisePropertyChanged("SelectedCount"); }
        }

        private bool _isAllSelected;
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set { _isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        private ParentClass _selectedItem;
        /// <summary>The row clicked last.</summary>
        public ParentClass SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; RaisePropertyChanged("SelectedItem"); }
        }

        /// <summary>Field attributes of the exported feedback rows (the entity description of hxbgd_fk).</summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return new BizXMLLogic().LoadEntitiesDictionary("hxbgd_fk", "IsChanged"); }
        }

        /// <summary>The month rates of the adjustment (filled by PreLoadBicode).</summary>
        private System.Data.DataTable exchangeRateTable;

        /// <summary>The rows of the chosen declarations are read again for the month (the adjustment's import),
        /// between the adjustment's start and end.</summary>
        private void ImportMethod()
        {
            Application.Current.Dispatcher.Invoke(new Action(_AdjustmentMethod));
            try
            {
                var numbers = new List<string>();
                foreach (var row in selectedItemDic.Values)
                {
                    var fk = row as hxbgd_fk;
                    if (fk != null && !string.IsNullOrEmpty(fk.bgd_no)) numbers.Add(fk.bgd_no);
                }
                var rows = new ObservableCollection<ParentClass>();
                foreach (var number in numbers)
                    foreach (var row in myBiz.GetHxbgdAdjustData<hxbgd_fk>(number)) rows.Add(row);
                Application.Current.Dispatcher.Invoke(new Action(() => DataCollection = rows));
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(new Action(AdjustmentEndMethod));
            }
        }

        /// <summary>Closes the window (not while the adjustment runs).</summary>
        private void CloseMethod(Window window)
        {
            if (window != null) window.Close();
        }

        /// <summary>Ticks or unticks every row (SelectAll keeps the chosen rows).</summary>
        private void IfAllSelectMethod(bool selected)
        {
            foreach (var row in DataCollection) row.Selected = selected;
            SelectAll(selected);
            SelectedCountMethod();
        }

        private void RowClickMethod()
        {
            if (SelectedItem != null) SelectedItem.Selected = !SelectedItem.Selected;
            SelectedCountMethod();
        }

        private void RowDoubleClickMethod()
        {
            RowClickMethod();
        }

        /// <summary>Counts the chosen rows; the tick-all follows.</summary>
        private void SelectedCountMethod()
        {
            SelectedCount = selectedItemDic.Count;
            IsAllSelected = DataCollection.Count > 0 && selectedItemDic.Count == DataCollection.Count;
        }

        private Visibility _sb_ymVisibility = Visibility.Collapsed, _cancelVisibility = Visibility.Collapsed,
            _exportBtnVisibility = Visibility.Collapsed, _tzShortVisibility = Visibility.Collapsed;
        /// <summary>Month entry, cancel and export buttons (adjustment or export mode), the ledger-short notice.</summary>
        public Visibility Sb_ymVisibility
        {
            get { return _sb_ymVisibility; }
            set { _sb_ymVisibility = value; RaisePropertyChanged("Sb_ymVisibility"); }
        }
        public Visibility CancelVisibility
        {
            get { return _cancelVisibility; }
            set { _cancelVisibility = value; RaisePropertyChanged("CancelVisibility"); }
        }
        public Visibility ExportBtnVisibility
        {
            get { return _exportBtnVisibility; }
            set { _exportBtnVisibility = value; RaisePropertyChanged("ExportBtnVisibility"); }
        }
        public Visibility TzShortVisibility
        {
            get { return _tzShortVisibility; }
            set { _tzShortVisibility = value; RaisePropertyChanged("TzShortVisibility"); }
        }

        /// <summary>The grid's columns; the first is the tick column.</summary>
        public ObservableCollection<System.Windows.Controls.DataGridColumn> GridColumnsCollection { get; set; }
            = new ObservableCollection<System.Windows.Controls.DataGridColumn> { new System.Windows.Controls.DataGridCheckBoxColumn() };

        /// <summary>Rows remembered as chosen (by key) from an earlier pass; nothing in the code fills it.</summary>
        private Dictionary<string, string> hs_hxbgd_nos = new Dictionary<string, string>();

        /// <summary>Marks the ledger rows of the declarations (numbers separated by ';') that the adjustment matched.</summary>
        private void UpdateJltzFlag(string numbers)
        {
            myBiz.MarkLedgerAdjusted(numbers.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>Writes the failure of the load to the exception log (the box was shown already).</summary>
        private void ShowMsgBox(Exception ex, string title)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, title);
        }

        /// <summary>After the customs download the adjustment's rows are read again (the download window as owner).</summary>
        public void NewPage(Window window)
        {
            SelectData(window);
        }

        private string _titleText;
        /// <summary>The screen's title line (the customs download sets it when it hands back the unsaved declarations).</summary>
        public string TitleText
        {
            get { return _titleText; }
            set { _titleText = value; RaisePropertyChanged("TitleText"); }
        }

        /// <summary>Whether this machine is on line (AdjustmentViewModel.RatesAndExport's IsConnected): the wininet check.</summary>
        [System.Runtime.InteropServices.DllImport("winInet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool DyV5tRPY7W(int description, int reservedValue);

        /// <summary>The invoice rows whose month rate LoadExchangeRates fills in (currency and invoice date yyyyMMdd).</summary>
        private ObservableCollection<InvoiceRateItem> GaPb7jFRYx = new ObservableCollection<InvoiceRateItem>();

        /// <summary>A failure of the adjustment's steps: written to the exception log under the given title.</summary>
        private void Exception(Exception ex, string title = "error")
        {
            ShowMsgBox(ex, title);
        }

        /// <summary>The export columns of the declaration rows: field -> its name in the entity description (hxbgd_fk).</summary>
        public Dictionary<string, string> DeclarationColumns
        {
            get
            {
                var columns = new Dictionary<string, string>();
                foreach (var column in EntityAttribute)
                {
                    string name;
                    columns[column.Key] = column.Value != null && column.Value.TryGetValue("Name", out name) && !string.IsNullOrEmpty(name) ? name : column.Key;
                }
                return columns;
            }
        }

        /// <summary>The deviation export's worker has ended: its failure, if any, is written to the exception log.</summary>
        private void Print(System.Threading.Tasks.Task task)
        {
            if (task != null && task.IsFaulted) Exception(task.Exception, "ExportDeviation");
        }
    }

    /// <summary>Rows that cannot be chosen are unticked (AdjustmentViewModel.BackgroundWait, on the UI thread).</summary>
    public static class AdjustmentRowExtensions
    {
        public static void SetNoSelect(this ObservableCollection<ParentClass> rows)
        {
            foreach (var row in rows) row.Selected = false;
        }
    }
}

namespace DalraRex.Model
{
    /// <summary>An invoice row whose exchange rate is looked up by its month (AdjustmentViewModel.RatesAndExport LoadExchangeRates).</summary>
    public class InvoiceRateItem : ElraDor.Helper.ObservableObject
    {
        public string ys_invoice_date { get; set; }
        public string currency_cd { get; set; }
        private decimal _calcul_exchange_rate;
        public decimal calcul_exchange_rate
        {
            get { return _calcul_exchange_rate; }
            set { _calcul_exchange_rate = value; RaisePropertyChanged("calcul_exchange_rate"); }
        }
    }
}
