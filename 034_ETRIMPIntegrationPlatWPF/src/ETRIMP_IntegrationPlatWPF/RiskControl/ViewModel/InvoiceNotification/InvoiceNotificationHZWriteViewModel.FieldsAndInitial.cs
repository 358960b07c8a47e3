/*
 * Holds the bindable state and commands of a WPF view model for an invoice form with a buyer side,
 * a seller side, linked notice records, detail rows and totals. Almost every property stores its
 * backing field and then raises a change notification under its own name, so bound controls
 * refresh. RdxxEntity and GhsEntity copy a name and registration number into one side or the other
 * according to MenuTag, so MenuTag has to be set before either entity is assigned. Initial starts
 * InitialWork on a background task, and ClearData swaps in fresh collections and entities through
 * their notifying properties.
 */
using System;
using System.Collections.Generic;
using Entities.WM.RiskControlEntities;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DradaZo;
using ElraDor.ViewModel;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {

        /// <summary>  
        /// 业务逻辑对象
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();

        /// <summary>
        /// Backs FlyoutIsOpen; false until a binding or handler sets it.
        /// </summary>
        private bool _flyoutIsOpen;
        private string kptzs_no;
        private string kptzs_id;
        /// <summary>
        /// Starts as an empty instance rather than null, so bindings on RdxxEntity have an object
        /// to read before anything is assigned.
        /// </summary>
        private EnterpriceRDXXEntity rdxxEntity = new EnterpriceRDXXEntity();
        private string gf_name = string.Empty;
        private string gf_nsrdjNo = string.Empty;
        private string gf_addr_tel;
        private string gf_yhzh;
        /// <summary>
        /// Backs GhsEntity; starts as an empty instance for the same reason as rdxxEntity.
        /// </summary>
        private ghs ghshthc = new ghs();
        private string ghsname = string.Empty;
        private string ghs_nsrdj_no = string.Empty;
        private string ghs_addr_tel;
        private string ghs_yhzh;
        private string fp_hzdbh;
        private bool _waitImgWriteHzd;
        /// <summary>
        /// Linked notice records shown through DeclarationsHzdCollection; ClearData replaces this
        /// instance instead of emptying it.
        /// </summary>
        private ObservableCollection<kp_tzd_glxx> _declarationsKpTzdCollection = new ObservableCollection<kp_tzd_glxx>();
        private kp_tzd_glxx _selectItemKp_tzd = new kp_tzd_glxx();
        private zzsfp mDataEntity = new zzsfp();
        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.AddedValueTaxInvoiceEntity _errorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.AddedValueTaxInvoiceEntity();
        private Decimal _sum_je;
        private Decimal _sum_se;
        private Decimal _jshjXx;
        private string _jshjDx;
        private string _noteText;
        /// <summary>
        /// Invoice detail rows behind DeclarationsFpDetailCollection; ClearData also replaces this
        /// instance.
        /// </summary>
        private ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.FpDetailInfo> _declarationsFpDetailCollection = new ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.FpDetailInfo>();
        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.FpDetailInfo _fpDetailInfo;
        /// <summary>
        /// Private and without a property, so changes to it raise no notification; ClearData resets
        /// it to an empty string.
        /// </summary>
        private string kpZsbhPrefix = string.Empty;
        private bool _isLoading;
        /// <summary>
        /// Decimal amounts keyed by string; starts empty and is not exposed by any property.
        /// </summary>
        private Dictionary<string, decimal> _amountDict = new Dictionary<string, decimal>();

        public bool FlyoutIsOpen
        {
            get { return _flyoutIsOpen; }
            set
            { 
                _flyoutIsOpen = value;
                RaisePropertyChanged("FlyoutIsOpen");
            }
        }

        /// <summary>
        /// 开票通知书编号
        /// </summary>
        public string Kptzs_no
        {
            get
            {
                return kptzs_no;
            }
            set
            {
                kptzs_no = value;
                RaisePropertyChanged("Kptzs_no");
            }
        }

        /// <summary>
        /// 开票通知书内部编号
        /// </summary>
        public string Kptzs_id
        {
            get { return kptzs_id; }
            set
            {
                kptzs_id = value;
                RaisePropertyChanged("Kptzs_id");
            }
        }

        /// <summary>
        /// 购方货物合同编号
        /// </summary>
        public string Gxht_no
        {
            // Unlike most properties here, the setter raises no change notification, so a value
            // set from code does not reach bound controls until they read it again.
            get { return gxht_no; }
            set { gxht_no = value; }
        }

        /// <summary>
        /// 企业基本信息
        /// </summary>
        public EnterpriceRDXXEntity RdxxEntity
        {
            get { return rdxxEntity; }
            set
            {
                rdxxEntity = value;
                // Assigning null stores null and notifies, but leaves the current name and
                // registration-number fields as they were.
                if (value != null)
                {
                    // MenuTag decides which side the company record fills. With the placeholder
                    // tag it fills the seller fields (ghsName, ghs_Nsrdj_no). With any other tag,
                    // including the default empty string, it fills the buyer fields (gf_Name,
                    // gf_nsrdj_no).
                    if (MenuTag == "MENU_TAG_PLACEHOLDER")
                    {
                        ghsName = (string)value.name;
                        ghs_Nsrdj_no = (string)value.nsrdj_no;
                    }
                    else
                    {
                        gf_Name = (string)value.name;
                        gf_nsrdj_no = (string)value.nsrdj_no;
                    }
                }
                // The notification comes after the party fields are copied, so each copied field
                // has already raised its own notification.
                RaisePropertyChanged("RdxxEntity");
            }
        }

        /// <summary>
        /// 购方名称
        /// </summary>
        public string gf_Name
        {
            get { return gf_name; }
            set
            {
                gf_name = value;
                RaisePropertyChanged("gf_Name");
            }
        }

        /// <summary>
        /// 纳税人登记号（also known as 购方纳税人识别号）
        /// </summary>
        public string gf_nsrdj_no
        {
            get { return gf_nsrdjNo; }
            set
            {
                gf_nsrdjNo = value;
                RaisePropertyChanged("gf_nsrdj_no");
            }
        }

        /// <summary>
        /// 地址电话
        /// </summary>
        public string AddressPhone
        {
            get { return gf_addr_tel; }
            set
            {
                gf_addr_tel = value;
                RaisePropertyChanged("AddressPhone");
            }
        }

        /// <summary>
        /// 开户行及账号
        /// </summary>
        public string KhhAndNumber
        {
            get { return gf_yhzh; }
            set
            {
                gf_yhzh = value;
                RaisePropertyChanged("KhhAndNumber");
            }
        }

        public ghs GhsEntity
        {
            get { return ghshthc; }
            set
            {
                ghshthc = value;
                // As in RdxxEntity, a null value is stored and announced without touching the
                // party fields.
                if (value != null)
                {
                    // This mirrors RdxxEntity. With the placeholder tag, this record's gf_Name and
                    // gf_nsrdj_no go to the buyer side, and otherwise to the seller side. With the
                    // placeholder tag, the company record therefore fills the seller and this
                    // record fills the buyer.
                    if (MenuTag == "MENU_TAG_PLACEHOLDER")
                    {
                        gf_Name = (string)value.gf_Name;
                        gf_nsrdj_no = (string)value.gf_nsrdj_no;
                    }
                    else
                    {
                        ghsName = (string)value.gf_Name;
                        ghs_Nsrdj_no = (string)value.gf_nsrdj_no;
                    }
                }
                RaisePropertyChanged("GhsEntity");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string ghsName
        {
            get { return ghsname; }
            set
            {
                ghsname = value;
                RaisePropertyChanged("ghsName");
            }
        }

        /// <summary>
        /// 纳税人登记号
        /// </summary>
        public string ghs_Nsrdj_no
        {
            get { return ghs_nsrdj_no; }
            set
            {
                ghs_nsrdj_no = value;
                RaisePropertyChanged("ghs_Nsrdj_no");
            }
        }

        /// <summary>
        /// 销方地址电话
        /// </summary>
        public string XfAddressPhone
        {
            get { return ghs_addr_tel; }
            set
            {
                ghs_addr_tel = value;
                RaisePropertyChanged("XfAddressPhone");
            }
        }

        /// <summary>
        /// 销方开户行及账号
        /// </summary>
        public string XfKhhAndNumber
        {
            get { return ghs_yhzh; }
            set
            {
                ghs_yhzh = value;
                RaisePropertyChanged("XfKhhAndNumber");
            }
        }

        public string Kphzd_no
        {
            get
            {
                return fp_hzdbh;
            }

            set
            {
                fp_hzdbh = value;
                RaisePropertyChanged("Kphzd_no");
            }
        }

        /// <summary>
        /// 等待生成图片
        /// </summary>
        public bool WaitImgWriteHzd
        {
            get { return _waitImgWriteHzd; }
            // Raises a notification on every set, even when the value has not changed.
            set { _waitImgWriteHzd = value;
                RaisePropertyChanged("WaitImgWriteHzd");
            }
        }

        /// <summary>
        /// Auto-property with no change notification, so it is meant to be read by code rather than
        /// by bindings.
        /// </summary>
        public string sqlWhere { get; set; }

        public ObservableCollection<kp_tzd_glxx> DeclarationsHzdCollection
        {
            // Replacing the whole collection raises DeclarationsHzdCollection. Adding or removing
            // items relies on ObservableCollection's own notifications.
            get { return _declarationsKpTzdCollection; }
            set
            {
                _declarationsKpTzdCollection = value;
                RaisePropertyChanged("DeclarationsHzdCollection");
            }
        }

        public kp_tzd_glxx SelectItemKp_tzd
        {
            get
            {
                // Starts as an empty kp_tzd_glxx instance, not null, until a selection is made.
                return _selectItemKp_tzd;
            }

            set
            {
                _selectItemKp_tzd = value;
                RaisePropertyChanged("SelectItemKp_tzd");
            }
        }


        public zzsfp DataEntity
        {
            get
            {
                return mDataEntity;
            }

            set
            {
                mDataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.AddedValueTaxInvoiceEntity ErrorEntity
        {
            get
            {
                return _errorEntity;
            }

            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 合计金额 
        /// </summary>
        public Decimal Sum_je
        {
            // Setting Sum_je or Sum_se does not recompute JshjXx or JshjDx. Each total is assigned
            // on its own, and keeping them consistent is up to the code that sets them.
            get { return _sum_je; }
            set { _sum_je = value;
                RaisePropertyChanged("Sum_je");
            }
        }
        /// <summary>
        /// 合计税额 
        /// </summary>
        public Decimal Sum_se
        {
            get { return _sum_se; }
            set { _sum_se = value;
                RaisePropertyChanged("Sum_se");
            }
        }

        /// <summary>
        /// 价税合计小写
        /// </summary>
        public Decimal JshjXx
        {
            get { return _jshjXx; }
            set { _jshjXx = value; RaisePropertyChanged("JshjXx");
            }
        }
        /// <summary>
        /// 价税合计大写
        /// </summary>
        public string JshjDx
        {
            // Holds the amount written out as text, separately from JshjXx. Nothing here derives
            // one from the other.
            get { return _jshjDx; }
            set { _jshjDx = value; RaisePropertyChanged("JshjDx");
            }
        }

        public string NoteText
        {
            get { return _noteText; }
            set
            {
                _noteText = value;
                RaisePropertyChanged("NoteText");
            }
        }

        public ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.FpDetailInfo> DeclarationsFpDetailCollection
        {
            get { return _declarationsFpDetailCollection; }
            set
            {
                _declarationsFpDetailCollection = value;
                RaisePropertyChanged("DeclarationsFpDetailCollection");
            }
        }

        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.FpDetailInfo SelectFpDetailItem
        {
            get
            {
                // No initializer, so this is null until a detail row is selected, unlike
                // SelectItemKp_tzd, which starts with an empty instance.
                return _fpDetailInfo;
            }

            set
            {
                _fpDetailInfo = value;
                RaisePropertyChanged("SelectFpDetailItem");
            }
        }
        /// <summary>
        /// A public field, not a property, so changing it raises no notification. It is read only
        /// when RdxxEntity or GhsEntity is assigned, so it must hold the intended tag before those
        /// assignments.
        /// </summary>
        public string MenuTag = "";

        /// <summary>
        /// Backs Gxht_no; null until assigned.
        /// </summary>
        private string gxht_no;

        /// <summary>
        /// Does no setup; loading is started separately through Initial.
        /// </summary>
        public InvoiceNotificationHZWriteViewModel()
        {
        }


        #region 命令定义

        public RelayCommand<ExCommandParameter> TextChangedCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand that forwards the
                // ExCommandParameter from the view's event binding to OnTextChanged.
                return new RelayCommand<ExCommandParameter>(OnTextChanged);
            }
        }

        public ICommand BtnOKCommand
        {
            get
            {
                // Each read returns a new command; the object parameter from the view goes to
                // OnBtnOK.
                return new RelayCommand<object>(OnBtnOK);
            }
        }

        //明细表格选择变化
        public ICommand FpSelectionChangedCommand
        {
            get
            {
                // Takes no parameter, so FpSelectionChanged must get the selected row from
                // SelectFpDetailItem rather than from the command argument.
                return new RelayCommand(FpSelectionChanged);
            }
        }

        //删除关联的开票通知单
        public ICommand BtnDeleteKpGlxxCommand
        {
            get
            {
                // The bound parameter is passed through as an object to DeleteKpGlxx.
                return new RelayCommand<object>(DeleteKpGlxx);
            }
        }
        /// <summary>
        /// 新增行
        /// </summary>
        public RelayCommand<ExCommandParameter> BtnAddFpCommand
        {
            get
            {
                // Passes an ExCommandParameter to AddFpRow, so the handler receives the event
                // context and not a plain row object.
                return new RelayCommand<ExCommandParameter>(AddFpRow);
            }
        }

        /// <summary>
        /// 删除行
        /// </summary>
        public ICommand BtnDeleteFpCommand
        {
            get
            {
                // The bound parameter is passed to DeleteFpRow as an object.
                return new RelayCommand<object>(DeleteFpRow);
            }
        }

        /// <summary>
        /// 返回命令
        /// </summary>
        public ICommand BtnReturnCommand
        {
            get
            {
                // Parameterless command that runs ReturnCommand.
                return new RelayCommand(ReturnCommand);
            }
        }




        #endregion

        #region 方法
        /// <summary>
        /// 进入界面的初始化工作
        /// </summary>
        public void Initial()
        {
            // InitialWork runs on a thread-pool task, so any property it sets is set off the UI
            // thread.
            Action action = new Action(InitialWork);
            // The Task is not kept, so Initial returns as soon as the work is queued, and nothing
            // here waits for it or observes its result.
            Task.Factory.StartNew(action);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        private void ClearData()
        {
            // Assigning through the properties rather than the fields raises their notifications,
            // so bound grids switch to the new empty collections.
            DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>();
            DeclarationsFpDetailCollection = new ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.FpDetailInfo>();
            // ErrorEntity and DataEntity get fresh instances instead of null, so bindings on their
            // members still have an object to read.
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.AddedValueTaxInvoiceEntity();
            DataEntity = new zzsfp();
            // Reset directly because the field has no property and nothing is bound to it.
            kpZsbhPrefix = "";
        }
        #endregion

    }
}
