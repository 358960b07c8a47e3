/*
 * Acts as the view model of the invoicing window. It owns one child view model per invoicing
 * screen, exposes visibility, margin and selected-tab properties for WPF binding, and supplies the
 * tab-switch and option commands. The constructor does all setup in a fixed order: it reads the
 * comma-separated module permission list and global settings to decide which menu entries show,
 * computes the menu's top margin and starting tab, and initializes the platform. It then picks
 * automatic or manual invoicing and export from the first tax-device record, builds the batch
 * menu, and finally registers itself as the "InvoicePage" window switcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using SeldaLix;
using Entities.InvoiceEntities;
using static ElraDor.Helper.HomeWindowSwitcher;
using ETRIMP_Common;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Data.SqlClient;
using ETRIMP_ControlLibrary;
using Newtonsoft.Json.Linq;
using EvmeBex;
using WelveLio;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Dynamic;
using MahApps.Metro.Controls;
using SolriRix;
using HtmlAgilityPack;

namespace LannoRel.ViewModel
{
    public partial class InvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// Points at the most recently constructed instance; the constructor assigns it before any
        /// other step.
        /// </summary>
        public static InvoiceViewModel instance;
        #region 开票窗口的子viewmodels
        /// <summary>
        /// Each child view model is created by its field initializer, which runs before the
        /// constructor body, so the constructor's calls on VatInvoiceViewModels act on a live
        /// object. Replacing a child through its setter swaps the object the view binds to.
        /// </summary>
        private VatInvoiceViewModel _vatInvoiceViewModels = new VatInvoiceViewModel();
        /// <summary>
        /// 增值税发票的viewmodel
        /// </summary>
        public VatInvoiceViewModel VatInvoiceViewModels
        {
            get { return _vatInvoiceViewModels; }
            set
            {
                this._vatInvoiceViewModels = value;
                // The string must match the property name exactly, or bound controls won't
                // refresh; the same holds for every setter in this class.
                this.OnPropertyChanged("VatInvoiceViewModels");
            }
        }

        private OutwardInvoiceViewModel _outwardInvoiceViewModels = new OutwardInvoiceViewModel();

        /// <summary>
        /// 出口发票
        /// </summary>
        public OutwardInvoiceViewModel OutwardInvoiceViewModels
        {
            get { return _outwardInvoiceViewModels; }
            set
            {
                this._outwardInvoiceViewModels = value;
                this.OnPropertyChanged("OutwardInvoiceViewModels");
            }
        }

        private BatchDocumentsViewModel _batchDocumentsViewModels = new BatchDocumentsViewModel();

        /// <summary>
        /// 批量开票
        /// </summary>
        public BatchDocumentsViewModel BatchDocumentsViewModels
        {
            get { return _batchDocumentsViewModels; }
            set
            {
                this._batchDocumentsViewModels = value;
                this.OnPropertyChanged("BatchDocumentsViewModels");
            }
        }

        private ConsumptionTaxInvoiceViewModel _consumptionTaxInvoiceViewModels = new ConsumptionTaxInvoiceViewModel();
        /// <summary>
        /// 消费税发票
        /// </summary>
        public ConsumptionTaxInvoiceViewModel ConsumptionTaxInvoiceViewModels
        {
            get { return _consumptionTaxInvoiceViewModels; }
            set
            {
                this._consumptionTaxInvoiceViewModels = value;
                this.OnPropertyChanged("ConsumptionTaxInvoiceViewModels");
            }
        }

        private ImportTaxMemoViewModel _importVatViewModels = new ImportTaxMemoViewModel();

        /// <summary>
        /// 进口补税备案编辑
        /// </summary>
        public ImportTaxMemoViewModel ImportVatViewModels
        {
            get { return _importVatViewModels; }
            set
            {
                this._importVatViewModels = value;
                this.OnPropertyChanged("ImportVatViewModels");
            }
        }


        private GuidanceOfInvoiceViewModel _guidanceOfInvoiceViewModels = new GuidanceOfInvoiceViewModel();

        /// <summary>
        /// 指导价
        /// </summary>
        public GuidanceOfInvoiceViewModel GuidanceOfInvoiceViewModels
        {
            get { return _guidanceOfInvoiceViewModels; }
            set
            {
                this._guidanceOfInvoiceViewModels = value;
                OnPropertyChanged("GuidanceOfInvoiceViewModels");
            }
        }

        /// <summary>
        /// Collapsed by default; the constructor makes it Visible only when the permission list
        /// contains CC050204.
        /// </summary>
        private Visibility _importVatVisibily = Visibility.Collapsed;

        /// <summary>
        /// 进口补缴税款备案编辑可用性
        /// </summary>
        public Visibility ImportVatVisibily
        {
            get { return _importVatVisibily; }
            set
            {
                this._importVatVisibily = value;
                OnPropertyChanged("ImportVatVisibily");
            }
        }
        #endregion

        #region 开票子系统窗口初始化

        /// <summary>
        /// 开票子系统窗口构造函数
        /// </summary>
        public InvoiceViewModel()
        {
            instance = this;

            // Permission codes are matched as whole tokens. For the list "CC050201,CC050204" both
            // codes match, but a token with surrounding spaces such as " CC050204" would not.
            string[] access = GlobalSystemParam.ModulePermissions.Split(',');
            if (access.Contains("CC050201"))
            {
                _hasGuidanceOfInvoice = true;
                GuidanceOfInvoiceVisibily = Visibility.Visible;
            }

            if (access.Contains("CC050204"))
            {
                _hasImportVat = true;
                ImportVatVisibily = Visibility.Visible;
            }

            // The VAT sub-view gets this extra section only when the permission is held and
            // declarations are made the Single way.
            if (access.Contains("CC050203") && GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Single)
            {
                VatInvoiceViewModels.VetVisibilityControl(Visibility.Visible);
            }

            // _hasInitBatchMenu and the Kptzs entry are turned on only when the agent-open
            // function is off; otherwise KptzsVisibility keeps its Hidden default.
            if (!GlobalSystemParam.AgentOpenFunciion)
            {
                _hasInitBatchMenu = true;
                KptzsVisibility = Visibility.Visible;
            }

            // Standard declaration systems start on the export-invoice tab and show customs
            // declaration entry; all other system types start on the VAT-invoice tab and show
            // document matching instead.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Standard)
            {
                CustomsDeclarationVisibily = Visibility.Visible;
                MatchingDocumentVisibily = Visibility.Collapsed;
                // The margin grows by 60 for each optional entry shown. With both the guidance and
                // import-VAT permissions this gives 60+60+60 = 180 here, and 240+60+60 = 360 in
                // the other branch.
                double top = 60d;
                if (_hasGuidanceOfInvoice)
                {
                    top += 60d;
                }
                if (_hasImportVat)
                {
                    top += 60d;
                }
                Mar = new Thickness(0d, top, 0d, 0d);
                SelectTag = InvoiceTabType.CKFP.ToString();
            }
            else
            {
                double top = 240d;
                if (_hasGuidanceOfInvoice)
                {
                    top += 60d;
                }
                if (_hasImportVat)
                {
                    top += 60d;
                }
                Mar = new Thickness(0d, top, 0d, 0d);
                CustomsDeclarationVisibily = Visibility.Collapsed;
                MatchingDocumentVisibily = Visibility.Visible;
                SelectTag = InvoiceTabType.ZZSFP.ToString();
            }

            // Runs after the visibilities and starting tab are set and before the tax-device check
            // below.
            new PlatformProcessing().InitPlatform();

            // Single declaration shows IsOk and the VAT option section; any other way hides IsOk
            // and the VAT agent section.
            if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Single)
            {
                IsOk = Visibility.Visible;
                VatInvoiceViewModels.OptionVisibilityControl(Visibility.Visible);
            }
            else
            {
                IsOk = Visibility.Collapsed;
                VatInvoiceViewModels.AgentVisibilityControl(Visibility.Collapsed);
            }

            // Only this area code hides LtTextShow; elsewhere it keeps its default,
            // Visibility.Visible, which is the enum's zero value.
            if (GlobalSystemParam.TheAreaCode == "3704")
            {
                LtTextShow = Visibility.Collapsed;
            }

            // DkfpExportViewModel.instance and GuidanceOfInvoiceViewModel.instance must already
            // exist, so both screens have to be created before this one.
            // Guard (README): the local SQLite database refuses the tool list's "select top 100" query and an
            // empty table has no first row; either is taken as "no tax device" (an empty tool list).
            try { DkfpExportViewModel.instance.ZdkpSysinf.Count(); } catch (Exception) { DkfpExportViewModel.instance.ZdkpSysinf = new List<zdkpsysinf_info>(); }
            // With an empty tool list, FirstOrDefault gives null and the ?. yields null, so the
            // automatic path is taken. A first record with a non-empty DeviceCode selects manual
            // invoicing and export.
            if (string.IsNullOrEmpty(DkfpExportViewModel.instance.ZdkpSysinf.FirstOrDefault()?.DeviceCode))
            {
                GuidanceOfInvoiceViewModel.instance.SetAutoInvoiceEnabled(true);
                DkfpExportViewModel.instance.SetExportMode("AutoExport");
            }
            else
            {
                GuidanceOfInvoiceViewModel.instance.SetAutoInvoiceEnabled(false);
                DkfpExportViewModel.instance.SetExportMode("ManualExport");
            }

            // The switcher is registered last, so a switch request that reaches SetTabIndex finds
            // the menu and tabs already set up.
            InitBatchMenu();
            ExCommandParameter.SwitcherDictionary.Add("InvoicePage", new WindowSwitcher(SetTabIndex));
        }



        #endregion


        #region 绑定数据属性
        /// <summary>
        /// Holds the tab name the constructor assigns: the ToString of an InvoiceTabType value such
        /// as CKFP or ZZSFP.
        /// </summary>
        private object _selectTag;
        public TheCurrentEntityType TheCurrentEntityType { get; set; }
        public bool RoutedEvent { set; get; }

        private Dictionary<string, Dictionary<string, object>> _fpEntityAttribute;

        /// <summary>
        /// Built on first read by asking InvoiceBizLogic for the properties of the entity type
        /// named by the configured namespace plus EntityString.MatchingRelationship, then cached.
        /// If that call returns null, it is tried again on the next read.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> FpEntityAttribute
        {
            get
            {
                if (_fpEntityAttribute == null)
                {
                    string entityFullName = TheCompanyBaseInformation.EntityString.EntityNamespace + "." + EntityString.MatchingRelationship;
                    _fpEntityAttribute = new InvoiceBizLogic().GetEntityProperty(entityFullName);
                }
                return _fpEntityAttribute;
            }
        }
        private Visibility _ltTextShow;
        public Visibility LtTextShow
        {
            get { return _ltTextShow; }
            set { _ltTextShow = value; OnPropertyChanged("LtTextShow"); }
        }
        /// <summary>
        /// One data-logic instance per view model, fixed for its lifetime.
        /// </summary>
        private readonly InvoiceDataLogic BizLogic = new InvoiceDataLogic();

        /// <summary>
        /// 180 is only the initial value; both constructor branches replace it.
        /// </summary>
        private Thickness _mar = new Thickness(0d, 180d, 0d, 0d);
        /// <summary>
        /// 组件间距离
        /// </summary>
        public Thickness Mar
        {
            get
            {
                return this._mar;
            }
            set
            {
                this._mar = value;
                OnPropertyChanged("Mar");
            }
        }

        /// <summary>
        /// Backing field for CustomsDeclarationVisibily despite its different name.
        /// </summary>
        private Visibility _promptCustomConfigPreinstall = Visibility.Collapsed;

        /// <summary>
        /// 报关单辅助录入
        /// </summary>
        public Visibility CustomsDeclarationVisibily
        {
            get { return _promptCustomConfigPreinstall; }
            set
            {
                this._promptCustomConfigPreinstall = value;
                OnPropertyChanged("CustomsDeclarationVisibily");
            }
        }

        private Visibility _matchingDocumentVisibily = Visibility.Collapsed;

        /// <summary>
        /// 单证关联关系可用性
        /// </summary>
        public Visibility MatchingDocumentVisibily
        {
            get { return _matchingDocumentVisibily; }
            set { this._matchingDocumentVisibily = value; OnPropertyChanged("MatchingDocumentVisibily"); }
        }

        /// <summary>
        /// 当前子菜单的名称
        /// </summary>
        public object SelectTag
        {
            get { return _selectTag; }
            set
            {
                this._selectTag = value;
                OnPropertyChanged("SelectTag");
            }
        }

        private int _pageIndex;
        private int _pageSize;
        private int _totalCount;
        /// <summary>
        /// Set in the constructor from the permission list and settings; the first and third also
        /// add to the menu margin.
        /// </summary>
        private bool _hasGuidanceOfInvoice;
        private bool _hasInitBatchMenu;
        private bool _hasImportVat;

        private Visibility _isOk = Visibility.Collapsed;
        public Visibility IsOk
        {
            get { return _isOk; }
            set
            {
                this._isOk = value;
                OnPropertyChanged("IsOk");
            }
        }

        /// <summary>
        /// Not initialized, so it starts as Visibility.Visible, the enum's default.
        /// </summary>
        private Visibility _batchDocumentsVisibility;

        /// <summary>
        /// 批量开票菜单可视性
        /// </summary>
        public Visibility BatchDocumentsVisibility
        {
            get { return _batchDocumentsVisibility; }
            set
            {
                this._batchDocumentsVisibility = value;
                OnPropertyChanged("BatchDocumentsVisibility");
            }
        }

        private Visibility _guidanceOfInvoiceVisibily = Visibility.Collapsed;

        /// <summary>
        /// 指导价可视性
        /// </summary>
        public Visibility GuidanceOfInvoiceVisibily
        {
            get { return _guidanceOfInvoiceVisibily; }
            set { _guidanceOfInvoiceVisibily = value; OnPropertyChanged("GuidanceOfInvoiceVisibily"); }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the entry keeps its layout space while invisible.
        /// </summary>
        private Visibility _kptzsVisibility = Visibility.Hidden;

        public Visibility KptzsVisibility
        {
            get { return _kptzsVisibility; }
            set { this._kptzsVisibility = value; OnPropertyChanged("KptzsVisibility"); }
        }

        #endregion
        #region 绑定命令方法

        /// <summary>
        /// 切换菜单命令
        /// </summary>
        public ICommand TabSelectCommand
        {
            // Each read creates a new RelayCommand, which passes the ExCommandParameter from the
            // view to InvoiceTypeSelected.
            get { return new RelayCommand<ExCommandParameter>(InvoiceTypeSelected); }
        }
        /// <summary>
        /// 调用设置密码
        /// </summary>
        public ICommand OpenOptionCommand
        {
            // Also created afresh on each read, and it takes no parameter.
            get { return new RelayCommand(OpenOptionExecute); }
        }
        #endregion
    }
}
