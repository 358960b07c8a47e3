/*
 * Entry points that the risk-control and invoice-notice pages call to open their dialogs. Most of
 * them only hand a value over, such as the window, the record or its key, and leave loading to
 * each view model's Initial. The export dialog is the exception: it builds its rows from the
 * ticked rows of the selected work-space page. Several properties are aliases, so reading or
 * setting them acts on the member they wrap.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// How the risk-control pages open an entry dialog: InitData runs the dialog's Initial, SetView gives it
    /// its window (ThisWin).
    /// </summary>
    public partial class RCAddUpdBaseViewModel
    {
        public void InitData()
        {
            Initial();
        }

        public void SetView(Window view)
        {
            ThisWin = view;
        }
    }

    public partial class RCDataExportViewModel
    {
        /// <summary>
        /// Export dialog opened by the invoice-notice page: the rows are the ticked rows of the page shown in
        /// the risk-control work space, count is the number the page counted; the dialog shows modally and
        /// exports on confirm (isWait) or at once.
        /// </summary>
        public void WPF_DataExport(int count, bool isWait, bool isExpand, string sheetName, Window window)
        {
            RCBaseViewModel page = RiskControlViewModel.Instence.SelectedWorkSpaceItem;
            // With no selected page, or a page without a collection, the export set is empty;
            // otherwise only rows with IsChecked are copied.
            ExportCollection = new ObservableCollection<ParentClass>(page == null || page.DeclarationsCollection == null
                ? Enumerable.Empty<ParentClass>()
                : page.DeclarationsCollection.Where(r => r.IsChecked));
            // count appears only in this text and is never compared with ExportCollection.Count.
            NumDoubtfulPoint = "等待导出的数据为" + count + "条。";
            SheetName = sheetName;
            // Without isWait, the QrVis section is hidden and Export runs before the window opens,
            // so the dialog already shows the finished export.
            if (!isWait)
            {
                QrVis = Visibility.Collapsed;
                Export();
            }
            if (window != null)
            {
                // ShowDialog blocks until the window closes; a null window means the export ran
                // without any dialog.
                window.ShowDialog();
            }
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class ModifyOrAddInvoiceNotificationInfoVM
    {
        /// <summary>打开已有通知单：以它为数据</summary>
        public void kpzdInitAdd(kp_tzd tzd)
        {
            DataEntity = tzd;
            // A null record leaves KeyValue null as well, so the two stay consistent.
            KeyValue = tzd == null ? null : tzd.GetPrimaryKeyValue();
        }

        /// <summary>修改（而非新增）</summary>
        public bool IsModify
        {
            // IsModify and IsAdd share one flag: setting IsModify to true sets IsAdd to false.
            get { return !IsAdd; }
            set { IsAdd = !value; }
        }
    }

    public partial class ModifyOrAddSCInvoiceNotificationJSVM
    {
        /// <summary>打开已有结算通知单：以它为数据</summary>
        public void SCkpzdInitAdd(kp_tzd tzd)
        {
            DataEntity = tzd;
            KeyValue = tzd == null ? null : tzd.GetPrimaryKeyValue();
        }
    }

    public partial class ModifyOrAddSCInvoiceNotificationHZVM
    {
        /// <summary>打开汇总单：按编号读取（Initial 以 KeyValue 查询 kp_hzd）</summary>
        public void SCkpzdHZInitAdd(string kpHzdNo)
        {
            // Only the key is stored here; nothing is read until Initial runs.
            KeyValue = kpHzdNo;
        }

        /// <summary>汇总单数据</summary>
        public kp_hzd EditDataSource
        {
            // Never null: the first read creates an empty kp_hzd and keeps it, so later reads
            // return that same object.
            get { return kphzdEntity ?? (kphzdEntity = new kp_hzd()); }
        }
    }

    public partial class ModifyOrAddInvoiceNotificationVM
    {
        private Visibility _btnSaveVisibility;
        public Visibility BtnSaveVisibility
        {
            get { return _btnSaveVisibility; }
            // SaveVisibility is set along with it, so both visibilities change together.
            set { _btnSaveVisibility = value; SaveVisibility = value; RaisePropertyChanged("BtnSaveVisibility"); }
        }

        private Visibility _btnImportVisibility;
        public Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set { _btnImportVisibility = value; RaisePropertyChanged("BtnImportVisibility"); }
        }

        /// <summary>录入页：增值税发票录入（通知单内容）</summary>
        public object InvoiceContent
        {
            // Returns the field directly, so it is null until InitControl has run, and no change
            // notice is raised for it.
            get { return addedValueTaxInvoiceVM; }
        }

        /// <summary>对话框窗口</summary>
        public Window CurrentWindow
        {
            get { return ThisWin; }
            set { ThisWin = value; }
        }

        /// <summary>建立发票录入页并初始化通知书号与合同表体</summary>
        public void InitControl()
        {
            // An existing page is reused, so calling InitControl again keeps the same instance and
            // its entries.
            if (addedValueTaxInvoiceVM == null)
            {
                addedValueTaxInvoiceVM = new AddedValueTaxInvoiceVM();
            }
            Initial();
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM
    {
        /// <summary>选中的购销合同（底部合同列表的选中行）</summary>
        public gxht SelectedGxht
        {
            // Alias over BottomCollectionSelectedItemGxht; it raises no change notice of its own.
            get { return BottomCollectionSelectedItemGxht; }
            set { BottomCollectionSelectedItemGxht = value; }
        }

        private ObservableCollection<CommodityCode> _commodityCodes;
        /// <summary>商品编码列表</summary>
        public ObservableCollection<CommodityCode> CommodityCodes
        {
            get { return _commodityCodes; }
            set { _commodityCodes = value; RaisePropertyChanged("CommodityCodes"); }
        }

        /// <summary>初始化：界面显示状态，再读取数据</summary>
        public void InitData()
        {
            // UI visibility is set before Initial reads the data.
            InitUIVisible();
            Initial();
        }

        /// <summary>读取商品编码列表</summary>
        public void LoadCommodityCode()
        {
            // The whole collection is replaced, which raises the CommodityCodes change;
            // ConnectionName is passed to QueryData as its argument.
            CommodityCodes = new ObservableCollection<CommodityCode>(_bizLogic.QueryData<CommodityCode>(_bizLogic.ConnectionName));
        }
    }
}
