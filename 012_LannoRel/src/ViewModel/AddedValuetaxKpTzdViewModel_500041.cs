/*
 * Holds the bindable state of an invoice-entry view model: flags and Visibility values that show,
 * hide, enable or disable buttons and grid columns, running totals, the invoice-line collection,
 * and the buyer and seller identity fields. Nearly every setter stores its backing field and then
 * raises PropertyChanged with a hard-coded name, and that notification is how the WPF view learns
 * of changes. The rdxx and ghsData setters carry the real logic. Each copies a chosen entity into
 * the name and tax-number properties, branches on MenuTag, and calls SetXhfHZD before storing the
 * entity itself. DeclarationsCollection never keeps an empty collection, and several plain
 * properties store values without notifying anyone.
 */
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.WPFWindow;
using WelveLio;
using LannoRel.Model;
using CylaVio;
using SeldaLix;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Resources;
using ETRIMP_BusinessLogic;

using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using EvmeBex;
using Entities.WM;
using ExchangeRateEntities;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using Entities.MatchingDocuments;


namespace LannoRel.ViewModel
{
    /// <summary>
    /// 税务Kp_tzdo的业务逻辑处理
    /// </summary>
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Each view model creates its own InvoiceDataLogic and InvoiceBizLogic instances when it
        /// is constructed. Being readonly, they are never reassigned, and being protected, derived
        /// view models can reach them.
        /// </summary>
        protected readonly SeldaLix.InvoiceDataLogic _bizLogic = new SeldaLix.InvoiceDataLogic();
        protected readonly SeldaLix.InvoiceBizLogic _bizLogicXml = new SeldaLix.InvoiceBizLogic();
        /// <summary>
        /// This is a public field, not a property, so assigning it raises no change notification
        /// and cannot refresh a binding.
        /// </summary>
        public SeldaLix.CurrentStatus CurrentStatus;
        /// <summary>
        /// The rdxx and ghsData setters compare this with "B02" at the moment they are assigned. It
        /// must therefore be set before either entity is, because changing it later does not re-run
        /// that branch.
        /// </summary>
        public string MenuTag;
        /// <summary>
        /// Backing store of DeclarationsCollection; once the setter has run it never holds an empty
        /// collection.
        /// </summary>
        private ObservableCollection<kp_tzd_glxx> kp_tzd_glDataCollection;
        private kp_tzd_glxx bottomDoubleSelectItemKp_tzd;
        private kp_tzd_glxx bottomDoubleSelectItemKp_tzd2;
        private kp_tzd_glxx bottomDoubleSelectItem;
        /// <summary>
        /// Backing fields of rdxx and ghsData. Each is replaced only after the derived name and
        /// tax-number properties have been updated.
        /// </summary>
        private EnterpriceRDXXEntity cRdxx;
        private ghs cGhs;
        private Visibility bottomVisibility;
        private Visibility btnModifyVisibility;
        private Visibility btnDeleteVisibility;
        private decimal cSum_je;
        private decimal cSum_se;
        private decimal cJshjXx;
        private string cJshjDx;
        private AddedValueTaxInvoiceEntity errorEntity;
        private string gfName;
        private string gfNsrdjNo;
        private string textValue1;
        private string textValue2;
        private string textValue3;
        private string textValue4;
        private string textValue5;
        private string textValue6;
        /// <summary>
        /// These are lookup tables keyed by string. SelectedDC is protected so that derived view
        /// models work on the same map of selected lines.
        /// </summary>
        private Dictionary<string, string> stringMap;
        private Dictionary<string, Dictionary<string, object>> objectMapGroups;
        private Dictionary<string, Dictionary<string, string>> stringMapGroups;
        protected Dictionary<string, kp_tzd_glxx> SelectedDC;
        private bool isFlagSet;
        private kp_hzd kphzdInfo;
        private string gfId;
        /// <summary>
        /// Backing fields of kptzs, kp_hzd_no and kp_tzd_id, which are plain properties that raise
        /// no change notification.
        /// </summary>
        private string _kptzdh;
        private string kp_hzd_no_;
        private string kp_tzd_id_;

        #region 暂时



        /// <summary>
        /// 蓝票_未开具发票按钮不可用
        /// </summary>
        public bool Fp_noVisible
        {
            get { return fp_noVisible; }
            // Like the other setters here, this stores the value and then raises PropertyChanged
            // with a literal name. That string must match the property name exactly, or bindings
            // on the property stop refreshing.
            set { fp_noVisible = value; RaisePropertyChanged("Fp_noVisible"); }
        }
        /// <summary>
        /// 蓝票_未开具发票按钮不可用
        /// </summary>
        private bool fp_noVisible;
        /// <summary>
        /// 蓝票_未开具发票按钮不可用
        /// </summary>
        public bool Fp_noEnable
        {
            get { return fp_noEnable; }
            set { fp_noEnable = value; RaisePropertyChanged("Fp_noEnable"); }
        }
        /// <summary>
        /// 蓝票_未开具发票按钮不可用
        /// </summary>
        private bool fp_noEnable;
        /// <summary>
        ///控制增值税专用发票上一步按钮显示
        /// </summary>
        public bool BtnVisible
        {
            get { return btnVisible; }
            set { btnVisible = value; RaisePropertyChanged("BtnVisible"); }
        }
        /// <summary>
        ///控制增值税专用发票上一步按钮显示
        /// </summary>
        private bool btnVisible;
        /// <summary>
        ///全选，取消按钮
        /// </summary>
        public bool CheckBoxVisible
        {
            get { return checkBoxVisible; }
            set { checkBoxVisible = value; RaisePropertyChanged("CheckBoxVisible"); }
        }
        /// <summary>
        ///全选，取消按钮
        /// </summary>
        private bool checkBoxVisible;
        /// <summary>
        /// 控制发票行信息中折扣额列的显示
        /// </summary>
        public bool BgdVisible
        {
            get { return bgdVisible; }
            set { bgdVisible = value; RaisePropertyChanged("BgdVisible"); }
        }
        /// <summary>
        /// 控制发票行信息中折扣额列的显示
        /// </summary>
        private bool bgdVisible;
        /// <summary>
        /// 控制发票行信息中发票行性质列的显示
        /// </summary>
        public bool JeVisible
        {
            get { return jeVisible; }
            set { jeVisible = value; RaisePropertyChanged("JeVisible"); }
        }
        /// <summary>
        /// 控制发票行信息中发票行性质列的显示
        /// </summary>
        private bool jeVisible;
        /// <summary>
        /// 控制发票行信息中价税合计显示的列
        /// </summary>
        public bool JshjVisible
        {
            get { return jshjVisible; }
            set { jshjVisible = value; RaisePropertyChanged("JshjVisible"); }
        }
        /// <summary>
        /// 控制发票行信息中价税合计显示的列
        /// </summary>
        private bool jshjVisible;
        /// <summary>
        /// 控制发信息中金额合计显示
        /// </summary>
        public bool AmtVisible
        {
            get { return amtVisible; }
            set { amtVisible = value; RaisePropertyChanged("AmtVisible"); }
        }
        /// <summary>
        /// 控制发信息中金额合计显示
        /// </summary>
        private bool amtVisible;
        /// <summary>
        /// 控制发票特定要素中的稀土名称的显示
        /// </summary>
        public bool XhVisibility
        {
            // Despite its name this property is a bool, so binding it to a Visibility target needs
            // a converter. The same holds for ZslVisible, DqslVisible, KkslVisible and TslVisible.
            get
            {
                return xhVisibility;
            }
            set
            {
                xhVisibility = value;
                RaisePropertyChanged("XhVisibility");
            }
        }
        /// <summary>
        /// 控制发票特定要素中的稀土名称的显示
        /// </summary>
        private bool xhVisibility;
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        public bool ZslVisible
        {
            get
            {
                return zslVisible;
            }
            set
            {
                zslVisible = value;
                RaisePropertyChanged("ZslVisible");
            }
        }
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        private bool zslVisible;
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        public bool DqslVisible
        {
            get
            {
                return dqslVisible;
            }
            set
            {
                dqslVisible = value;
                RaisePropertyChanged("DqslVisible");
            }
        }
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        private bool dqslVisible;
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        public bool KkslVisible
        {
            get
            {
                return kkslVisible;
            }
            set
            {
                kkslVisible = value;
                RaisePropertyChanged("KkslVisible");
            }
        }
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        private bool kkslVisible;
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        public bool TslVisible
        {
            get
            {
                return tslVisible;
            }
            set
            {
                tslVisible = value;
                RaisePropertyChanged("TslVisible");
            }
        }
        /// <summary>
        /// 控制发票特定要素中的废料代码显示
        /// </summary>
        private bool tslVisible;
        /// <summary>
        /// 控制勾选发票明细中的基本信息栏位是否能编辑
        /// </summary>
        public bool UnitEnable
        {
            get { return unitEnable; }
            set { unitEnable = value; RaisePropertyChanged("UnitEnable"); }
        }
        /// <summary>
        /// 控制勾选发票明细中的基本信息栏位是否能编辑
        /// </summary>
        private bool unitEnable;
        /// <summary>
        /// 增专发票行信息隐藏
        /// </summary>
        public Visibility InvoiceVisibility
        {
            // This is a real Visibility value, so it binds directly. Its backing field starts at
            // Visibility.Visible, the enum's zero value, until something assigns it.
            get { return invoiceVisibility; }
            set
            {
                invoiceVisibility = value;
                RaisePropertyChanged("InvoiceVisibility");
            }
        }
        /// <summary>
        /// 增专发票行信息隐藏
        /// </summary>
        private Visibility invoiceVisibility;
        /// <summary>
        /// 转出红字信息按钮的显示控制
        /// </summary>
        public Visibility InvoiceHztxVisibility
        {
            get { return invoiceHztxVisibility; }
            set
            {
                invoiceHztxVisibility = value;
                RaisePropertyChanged("InvoiceHztxVisibility");
            }
        }
        /// <summary>
        /// 转出红字信息按钮的显示控制
        /// </summary>
        private Visibility invoiceHztxVisibility;
        /// <summary>
        /// 商品名称是否可以编辑
        /// </summary>
        public bool CmnameEnabled
        {
            get { return cmnameEnabled; }
            set { cmnameEnabled = value; RaisePropertyChanged("CmnameEnabled"); }
        }
        /// <summary>
        /// 商品名称是否可以编辑
        /// </summary>
        private bool cmnameEnabled;
        /// <summary>
        /// 数据金额总数。
        /// </summary>
        public decimal Sum_amt_je
        {
            get
            {
                return sum_amt_je;
            }
            set
            {
                sum_amt_je = value;
                RaisePropertyChanged("Sum_amt_je");
            }
        }
        /// <summary>
        /// The explicit 0m is the same as the decimal default and stays until a total is assigned.
        /// </summary>
        private decimal sum_amt_je = 0m;
        /// <summary>
        /// 发票状态数据
        /// </summary>
        public zzsfp DataEntity
        {
            // Only the reference is tracked, so changing fields inside the zzsfp object raises
            // nothing through this property.
            get { return dataEntity; }
            set { dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }
        private zzsfp dataEntity;
        /// <summary>
        /// 发票开具信息
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> DeclarationsCollection
        {
            get { return kp_tzd_glDataCollection; }
            set
            {
                // A null value throws a NullReferenceException here before anything is stored.
                if (value.Count == 0)
                {
                    // Assigning an empty collection stores a new collection holding one default
                    // kp_tzd_glxx, so the grid always has a row to edit. The caller's empty
                    // instance is dropped, and items added to it later do not appear.
                    ObservableCollection<kp_tzd_glxx> Oc = new ObservableCollection<kp_tzd_glxx>();
                    Oc.Add(new kp_tzd_glxx()); value = Oc;
                }
                this.kp_tzd_glDataCollection = value;
                base.RaisePropertyChanged("DeclarationsCollection");
            }
        }
        /// <summary>
        /// 手动选择数据，报关单Entity
        /// </summary>
        public kp_tzd_glxx BottomDoubleSelectItemKp_tzd
        {
            get { return bottomDoubleSelectItemKp_tzd; }
            // These selection properties hold whatever line the view hands them. Nothing here
            // checks that the line belongs to DeclarationsCollection.
            set { bottomDoubleSelectItemKp_tzd = value; RaisePropertyChanged("BottomDoubleSelectItemKp_tzd"); }
        }
        public kp_hzd KphzdInfo
        {
            get { return kphzdInfo; }
            // This setter raises no notification, so bindings to KphzdInfo do not refresh when it
            // is replaced.
            set { kphzdInfo = value; }
        }

        public kp_tzd_glxx BottomDoubleSelectItemKp_tzd2
        {
            get { return bottomDoubleSelectItemKp_tzd2; }
            set { bottomDoubleSelectItemKp_tzd2 = value; RaisePropertyChanged("BottomDoubleSelectItemKp_tzd2"); }
        }
        /// <summary>
        /// 手动选择数据，报关单Entity
        /// </summary>
        public kp_tzd_glxx BottomDoubleSelectItem
        {
            get { return bottomDoubleSelectItem; }
            set { bottomDoubleSelectItem = value; RaisePropertyChanged("BottomDoubleSelectItem"); }
        }
        /// <summary>
        /// 购方
        /// </summary>
        public EnterpriceRDXXEntity rdxx
        {
            get { return cRdxx; }
            set
            {
                // For null the setter stores null, notifies and returns early. gf_Name, ghsName,
                // ghs_Nsrdj_no and gf_nsrdj_no keep the previous entity's values.
                if (value == null)
                {
                    cRdxx = value;
                    RaisePropertyChanged("SellerCompanyInfo");
                    return;
                }
                // With MenuTag "B02", NSRDJHMC goes to gf_Name and ghsName is left alone. With any
                // other tag, null included, it goes to ghsName and SetXhfHZD runs.
                if (MenuTag == "B02")
                {
                    // 专二发票
                    gf_Name = value.NSRDJHMC;
                }
                else
                {
                    ghsName = value.NSRDJHMC;
                    // SetXhfHZD runs before cRdxx is replaced, so anything it reads through rdxx
                    // still sees the previous entity.
                    SetXhfHZD();
                }
                cRdxx = value;
                // For every non-null entity, NSRDJHM is copied into both ghs_Nsrdj_no and
                // gf_nsrdj_no, whatever MenuTag holds.
                ghs_Nsrdj_no = value.NSRDJHM;

                // Listeners receive the name SellerCompanyInfo rather than rdxx.
                RaisePropertyChanged("SellerCompanyInfo");
                gf_nsrdj_no = value.NSRDJHM;
            }
        }



        /// <summary>
        /// 购方信息
        /// </summary>
        public ghs ghsData
        {
            get { return cGhs; }
            set
            {
                // For null this mirrors rdxx: it stores null, raises Buyer and returns, leaving
                // every derived name and tax number unchanged.
                if (value == null)
                {
                    cGhs = value;
                    RaisePropertyChanged("Buyer");
                    return;
                }
                // Unlike rdxx, this setter updates ghsName and the tax number and runs SetXhfHZD
                // for every non-null value, before cGhs is replaced. MenuTag only decides whether
                // gf_Name also takes ghs_mc.
                ghs_Nsrdj_no = value.ghs_nsrdj_no;
                ghsName = value.ghs_mc;
                SetXhfHZD();
                cGhs = value;
                // Listeners receive the name Buyer rather than ghsData.
                RaisePropertyChanged("Buyer");
                if (MenuTag == "B02")
                {
                    // 专二发票
                    gf_Name = value.ghs_mc;
                }
                // gf_nsrdj_no is updated last, after Buyer has been raised, and its own setter
                // raises a separate notification.
                gf_nsrdj_no = value.ghs_nsrdj_no;
            }
        }
        /// <summary>
        /// 购方编码
        /// </summary>
        public string ghs_id
        {
            // The ghsData setter never writes this value, so it can differ from the code of the
            // ghs entity currently stored.
            get { return gfId; }
            set { gfId = value; }
        }
        /// <summary>
        /// 下游发票界面底部提交申请方式显示Visibility
        /// </summary>
        public Visibility BottomVisibility
        {
            get { return bottomVisibility; }
            set
            {
                bottomVisibility = value;
                RaisePropertyChanged("BottomVisibility");
            }
        }
        /// <summary>
        /// 修改按钮的显示
        /// </summary>
        public Visibility BtnModifyVisibility
        {
            get { return btnModifyVisibility; }
            set
            {
                btnModifyVisibility = value;
                RaisePropertyChanged("BtnModifyVisibility");
            }
        }
        /// <summary>
        /// 作废等按钮显示
        /// </summary>
        public Visibility BtnDeleteVisibility
        {
            get { return btnDeleteVisibility; }
            set
            {
                btnDeleteVisibility = value;
                RaisePropertyChanged("BtnDeleteVisibility");
            }
        }
        /// <summary>
        /// 客评但组ID缓存
        /// </summary>
        public string kptzs
        {
            // This value lives in the field _kptzdh and raises no change notification when set.
            get { return _kptzdh; }
            set { _kptzdh = value; }
        }
        /// <summary>
        /// 金额合计
        /// </summary>
        public decimal Sum_je
        {
            get { return cSum_je; }
            set
            {
                // The totals are not recomputed from one another here. For example, setting Sum_je
                // to 100 and Sum_se to 13 leaves jshjXx unchanged until something assigns it 113
                // explicitly.
                cSum_je = value;
                RaisePropertyChanged("Sum_je");
            }
        }
        /// <summary>
        /// 税额合计
        /// </summary>
        public decimal Sum_se
        {
            get { return cSum_se; }
            set
            {
                cSum_se = value;
                RaisePropertyChanged("Sum_se");
            }
        }
        /// <summary>
        /// 应计价款合计小写
        /// </summary>
        public decimal jshjXx
        {
            get { return cJshjXx; }
            set
            {
                cJshjXx = value;
                RaisePropertyChanged("jshjXx");
            }
        }
        /// <summary>
        /// 应计价款合计大写
        /// </summary>
        public string jshjDx
        {
            get { return cJshjDx; }
            set
            {
                // This string is stored as given. It is not derived from jshjXx, so the caller
                // must keep the two consistent.
                cJshjDx = value;
                RaisePropertyChanged("jshjDx");
            }
        }
        /// <summary>
        /// 下游界面传递的销方票种HZD对象
        /// </summary>
        public string kp_hzd_no
        {
            // This property and kp_tzd_id only store a value. They raise no notification, so
            // assigning them after the view is bound refreshes nothing.
            get { return kp_hzd_no_; }
            set { kp_hzd_no_ = value; }
        }
        /// <summary>
        /// 下游界面传递的销方客户开票清单ID
        /// </summary>
        public string kp_tzd_id
        {
            get { return kp_tzd_id_; }
            set { kp_tzd_id_ = value; }
        }

        /// <summary>
        /// 发票错误数据实体
        /// </summary>
        public AddedValueTaxInvoiceEntity ErrorEntity
        {
            get { return errorEntity; }
            // Replacing the whole error entity notifies the view. Changing fields inside it does
            // not notify through this property.
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }
        /// <summary>
        /// 购方名称
        /// </summary>
        public string gf_Name
        {
            get { return gfName; }
            // Besides direct assignment, the rdxx and ghsData setters write this value, but only
            // while MenuTag is "B02".
            set { gfName = value; RaisePropertyChanged("gf_Name"); }
        }
        /// <summary>
        /// 购方识别号
        /// </summary>
        public string gf_nsrdj_no
        {
            // Both entity setters write this for every non-null value, so the last one assigned
            // wins. Setting rdxx and then ghsData, for example, leaves it holding ghs_nsrdj_no.
            get { return gfNsrdjNo; }
            set { gfNsrdjNo = value; RaisePropertyChanged("gf_nsrdj_no"); }
        }

        #endregion
    }
}
