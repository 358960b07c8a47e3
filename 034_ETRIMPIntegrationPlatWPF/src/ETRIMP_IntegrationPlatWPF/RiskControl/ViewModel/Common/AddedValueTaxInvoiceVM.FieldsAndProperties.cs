/*
 * Holds the bindable state of the added-value tax invoice view model: bool and Visibility switches
 * that show, hide or enable parts of the form, decimal totals, the current zzsfp record, the
 * kp_tzd_glxx rows shown in the grid and the rows picked in the bottom panel. Most property
 * setters store the value and then raise RaisePropertyChanged with the property's own name, so the
 * view refreshes on every assignment, even an unchanged one. The rdxx and ghsData setters also
 * copy a name and a number into the ghs or gf_ fields, choosing the target by the MenuTag field,
 * so MenuTag has to be set before either is assigned. DeclarationsCollection never stores an empty
 * collection: it swaps in one holding a single blank row.
 */
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Animation;
using EvmeBex;
using Entities;
using System.Windows.Controls;
using System.Windows.Ink;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using CylaVio;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    /// <summary>
    /// 增值税发票
    /// </summary>
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        /// <summary>
        /// Readonly, so it can only be given a value by an initializer or a constructor of this
        /// class; being protected, derived view models can reach it too.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;
        /// <summary>
        /// A public field rather than a property, created with the view model, so it is non-null
        /// from the start unless someone assigns null; replacing it raises no change notification.
        /// </summary>
        public CurrentStatus CurrentStatus = new CurrentStatus();
        #region

        /// <summary>
        /// 发票号码是否可见
        /// </summary>
        private bool _Fp_noVisible;
        /// <summary>
        /// Like the other bool switches here it starts out false and stays so until something sets
        /// it true.
        /// </summary>
        public bool Fp_noVisible
        {
            get { return _Fp_noVisible; }
            // Every assignment raises the notification, even when the new value equals the old
            // one; the string must match the property name exactly or bindings to it will not
            // refresh.
            set { _Fp_noVisible = value; RaisePropertyChanged("Fp_noVisible"); }
        }

        /// <summary>
        /// 发票号码是否可以编辑
        /// </summary>
        private bool _Fp_noEnable;
        public bool Fp_noEnable
        {
            get { return _Fp_noEnable;}
            set { _Fp_noEnable = value; RaisePropertyChanged("Fp_noEnable"); }
        }
        /// <summary>
        /// 全选按钮可见性
        /// </summary>
        private bool _BtnVisible;
        /// <summary>
        /// This flag and CheckBoxVisible are set independently, so nothing here keeps the
        /// select-all button and the row check boxes in step.
        /// </summary>
        public bool BtnVisible
        {
            get { return _BtnVisible; }
            set { _BtnVisible = value; RaisePropertyChanged("BtnVisible"); }
        }
        /// <summary>
        /// 选择的checkbox的可见性
        /// </summary>
        private bool _CheckBoxVisible;
        public bool CheckBoxVisible
        {
            get { return _CheckBoxVisible; }
            set { _CheckBoxVisible = value; RaisePropertyChanged("CheckBoxVisible"); }
        }
        /// <summary>
        /// 保存报关单按钮的可见性
        /// </summary>
        private bool _BgdVisible;
        public bool BgdVisible
        {
            get { return _BgdVisible; }
            set { _BgdVisible = value; RaisePropertyChanged("BgdVisible"); }
        }
        /// <summary>
        /// 金额的可见性
        /// </summary>
        private bool _JeVisible;
        public bool JeVisible
        {
            get { return _JeVisible; }
            set { _JeVisible = value; RaisePropertyChanged("JeVisible"); }
        }
        /// <summary>
        /// 价税合计的可见性
        /// </summary>
        private bool _JshjVisible;
        public bool JshjVisible
        {
            get { return _JshjVisible; }
            set { _JshjVisible = value; RaisePropertyChanged("JshjVisible"); }
        }
		/// <summary>
        /// 金额合计的可见性
        /// </summary>
        private bool _AmtVisible;
        /// <summary>
        /// Hiding the total does not reset Sum_amt_je; visibility and value are separate members.
        /// </summary>
        public bool AmtVisible
        {
            get { return _AmtVisible; }
            set { _AmtVisible = value; RaisePropertyChanged("AmtVisible"); }
        }


        /// <summary>
        /// 序号在订购附件不可见
        /// </summary>
        private bool _XhVisibility;
        public bool XhVisibility
        {
            get { return _XhVisibility; }
            set { _XhVisibility = value; RaisePropertyChanged("XhVisibility"); }
        }

        /// <summary>
        /// 征免方式可见性
        /// </summary>
        private bool _ZslVisible;
        /// <summary>
        /// ZslVisible, DqslVisible, KkslVisible and TslVisible are independent flags; no setter
        /// here changes one when another is assigned.
        /// </summary>
        public bool ZslVisible
        {
            get { return _ZslVisible; }
            set { _ZslVisible = value; RaisePropertyChanged("ZslVisible"); }
        }

        /// <summary>
        /// 订单数量
        /// </summary>
        private bool _DqslVisible;
        public bool DqslVisible
        {
            get { return _DqslVisible; }
            set { _DqslVisible = value; RaisePropertyChanged("DqslVisible"); }
        }

        /// <summary>
        /// 可抗数量
        /// </summary>
        private bool _KkslVisible;
        public bool KkslVisible
        {
            get { return _KkslVisible; }
            set { _KkslVisible = value; RaisePropertyChanged("KkslVisible"); }
        }

        /// <summary>
        /// 退增数量
        /// </summary>
        private bool _TslVisible;
        public bool TslVisible
        {
            get { return _TslVisible; }
            set { _TslVisible = value; RaisePropertyChanged("TslVisible"); }
        }

        /// <summary>
        /// 计量单位是否可以编辑
        /// </summary>
        private bool _UnitEnable;
        /// <summary>
        /// Editability is controlled per field: UnitEnable, Fp_noEnable and CmnameEnabled are set
        /// one by one.
        /// </summary>
        public bool UnitEnable
        {
            get { return _UnitEnable; }
            set { _UnitEnable = value; RaisePropertyChanged("UnitEnable"); }
        }

        /// <summary>
        /// 发票信息中的数据
        /// </summary>
        private Visibility _InvoiceVisibility;
        /// <summary>
        /// Typed as Visibility, unlike the bool switches above; because Visibility.Visible is the
        /// enum's zero value, this and the other Visibility properties start out visible until
        /// assigned.
        /// </summary>
        public Visibility InvoiceVisibility
        {
            get { return _InvoiceVisibility; }
            set { _InvoiceVisibility = value; RaisePropertyChanged("InvoiceVisibility"); }
        }
       /// <summary>
        /// 汇总发票中的数据
        /// </summary>
        private Visibility _InvoiceHztxVisibility;
        public Visibility InvoiceHztxVisibility
        {
            get { return _InvoiceHztxVisibility; }
            set { _InvoiceHztxVisibility = value; RaisePropertyChanged("InvoiceHztxVisibility"); }
        }


        /// <summary>
        /// 名称是否启用
        /// </summary>
        private bool _CmnameEnabled;
        public bool CmnameEnabled
        {
            get { return _CmnameEnabled; }
            set { _CmnameEnabled = value; RaisePropertyChanged("CmnameEnabled"); }
        }

        /// <summary>
        /// 金额合计
        /// </summary>
        private decimal _Sum_amt_je;
        /// <summary>
        /// Totals start at 0 and are stored exactly as given, with no rounding or recomputation
        /// from the rows.
        /// </summary>
        public decimal Sum_amt_je
        {
            get { return _Sum_amt_je; }
            set { _Sum_amt_je = value; RaisePropertyChanged("Sum_amt_je"); }
        }
        /// <summary>
        /// 增值税发票数据
        /// </summary>
        private zzsfp _DataEntity;
        /// <summary>
        /// Replacing the whole zzsfp object raises notification for DataEntity only; edits to its
        /// own members notify the view only if zzsfp raises them itself.
        /// </summary>
        public zzsfp DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>
        /// 展示的数据
        /// </summary>
        private ObservableCollection<kp_tzd_glxx> _DeclarationsCollection;

        public ObservableCollection<kp_tzd_glxx> DeclarationsCollection
        {
            get { return _DeclarationsCollection; }
            // Callers must pass a non-null collection: value.Count is read first, so null throws a
            // NullReferenceException.
            set
            {
                // An empty collection is replaced by a new one holding one default kp_tzd_glxx, so
                // the grid always has a row; assigning a collection with 0 items leaves
                // DeclarationsCollection.Count at 1. The caller's empty instance is not kept, so
                // items added to it later do not appear.
                if (value.Count == 0)
                {
                    ObservableCollection<kp_tzd_glxx> oj = new ObservableCollection<kp_tzd_glxx>();
                    oj.Add(new kp_tzd_glxx());
                    value = oj;
                }
                _DeclarationsCollection = value; 
                RaisePropertyChanged("DeclarationsCollection"); 
            }
        }
        /// <summary>
        /// 底部开票信息当前选中的进口开票信息
        /// </summary>
        private kp_tzd_glxx _BottomDoubleSelectItemKp_tzd;
        /// <summary>
        /// The import row, the export row and BottomDoubleSelectItem are three separate selection
        /// slots; setting one leaves the others untouched.
        /// </summary>
        public kp_tzd_glxx BottomDoubleSelectItemKp_tzd
        {
            get { return _BottomDoubleSelectItemKp_tzd; }
            set { _BottomDoubleSelectItemKp_tzd = value; RaisePropertyChanged("BottomDoubleSelectItemKp_tzd"); }
        }
        /// <summary>
        /// Auto-property without change notification, so a bound view does not see a new kp_hzd
        /// assigned after binding.
        /// </summary>
        public kp_hzd KphzdInfo { get; set; }

        /// <summary>
        /// 底部开票信息当前选中的出口开票信息
        /// </summary>
        private kp_tzd_glxx _BottomDoubleSelectItemKp_tzd2;
        public kp_tzd_glxx BottomDoubleSelectItemKp_tzd2
        {
            get { return _BottomDoubleSelectItemKp_tzd2; }
            set { _BottomDoubleSelectItemKp_tzd2 = value; RaisePropertyChanged("BottomDoubleSelectItemKp_tzd2"); }
        }
        /// <summary>
        /// 当前选中的开票信息
        /// </summary>
        private kp_tzd_glxx _BottomDoubleSelectItem;
        public kp_tzd_glxx BottomDoubleSelectItem
        {
            get { return _BottomDoubleSelectItem; }
            set { _BottomDoubleSelectItem = value; RaisePropertyChanged("BottomDoubleSelectItem"); }
        }

        /// <summary>
        /// 关联合同编号
        /// </summary>
        private string _Gxht_no;
        /// <summary>
        /// Unlike most properties here, the setter raises no notification, so a view bound to
        /// Gxht_no will not refresh when it changes.
        /// </summary>
        public string Gxht_no
        {
            get { return _Gxht_no; }
            set { _Gxht_no = value; }
        }

        /// <summary>
        /// 企业信息
        /// </summary>
        private EnterpriceRDXXEntity _rdxx;
        public EnterpriceRDXXEntity rdxx
        {
            get { return _rdxx; }
            // The value is stored first because the branches below read it back through the rdxx
            // getter.
            set
            {
                _rdxx = value;
                // Assigning null clears the stored entity but leaves the previously copied name
                // and number as they were; the notification is still raised.
                if (value != null)
                {
                    // MenuTag is read at the moment of assignment: under "6.7.2" the entity's name
                    // and nsrdj_no fill ghsName and ghs_Nsrdj_no, otherwise gf_Name and
                    // gf_nsrdj_no, so changing MenuTag later does not move values already copied.
                    if (MenuTag == "6.7.2")
                    {
                        ghsName = rdxx.name;
                        ghs_Nsrdj_no = rdxx.nsrdj_no;
                    }
                    else
                    {
                        gf_Name = rdxx.name;
                        gf_nsrdj_no = rdxx.nsrdj_no;
                    }
                }
                // Raised only after the copies, so handlers of the rdxx notification already see
                // the updated name fields.
                RaisePropertyChanged("rdxx");
            }
        }

        /// <summary>
        /// 供货商信息
        /// </summary>
        private ghs _ghsData;
        public ghs ghsData
        {
            get { return _ghsData; }
            set
            {
                _ghsData = value;
                // As with rdxx, null only clears _ghsData; the fields filled earlier keep their
                // values.
                if (value != null)
                {
                    // Mirror of the rdxx routing: under "6.7.2" the ghs record fills the gf_
                    // fields while rdxx fills the ghs fields, and otherwise the reverse, so with
                    // the same MenuTag each pair of fields gets exactly one source. khid is copied
                    // as the name and ts as the number.
                    if (MenuTag == "6.7.2")
                    {
                        gf_Name = ghsData.khid;
                        gf_nsrdj_no = ghsData.ts;
                    }
                    else
                    {
                        ghsName = ghsData.khid;
                        ghs_Nsrdj_no = ghsData.ts;
                    }
                }
                RaisePropertyChanged("ghsData");
            }
        }

        /// <summary>
        /// 供货商地址电话
        /// </summary>
        private string _AddressPhone;
        /// <summary>
        /// The ghsData setter does not fill this or KhhAndNumber; they change only when assigned
        /// directly.
        /// </summary>
        public string AddressPhone
        {
            get { return _AddressPhone; }
            set { _AddressPhone = value; RaisePropertyChanged("AddressPhone"); }
        }

        /// <summary>
        /// 供货商开户行及账号
        /// </summary>
        private string _KhhAndNumber;
        public string KhhAndNumber
        {
            get { return _KhhAndNumber; }
            set { _KhhAndNumber = value; RaisePropertyChanged("KhhAndNumber"); }
        }
        /// <summary>
        /// 销方地址电话
        /// </summary>
        private string _XfAddressPhone;
        /// <summary>
        /// The Xf strings are independent of AddressPhone and KhhAndNumber; nothing here copies
        /// between the two pairs.
        /// </summary>
        public string XfAddressPhone
        {
            get { return _XfAddressPhone; }
            set { _XfAddressPhone = value; RaisePropertyChanged("XfAddressPhone"); }
        }

        /// <summary>
        /// 销方开户行及账号
        /// </summary>
        private string _XfKhhAndNumber;
        public string XfKhhAndNumber
        {
            get { return _XfKhhAndNumber; }
            set { _XfKhhAndNumber = value; RaisePropertyChanged("XfKhhAndNumber"); }
        }

        /// <summary>
        /// 底部界面的可见性
        /// </summary>
        private Visibility _BottomVisibility;
        public Visibility BottomVisibility
        {
            get { return _BottomVisibility; }
            set { _BottomVisibility = value; RaisePropertyChanged("BottomVisibility"); }
        }

        /// <summary>
        /// 底部修改按钮是否可见
        /// </summary>
        private Visibility _BtnModifyVisibility;
        /// <summary>
        /// Setting BottomVisibility does not change this or BtnDeleteVisibility; each button's
        /// visibility is assigned on its own.
        /// </summary>
        public Visibility BtnModifyVisibility
        {
            get { return _BtnModifyVisibility; }
            set { _BtnModifyVisibility = value; RaisePropertyChanged("BtnModifyVisibility"); }
        }

        /// <summary>
        /// 底部删除按钮是否可见
        /// </summary>
        private Visibility _BtnDeleteVisibility;
        public Visibility BtnDeleteVisibility
        {
            get { return _BtnDeleteVisibility; }
            set { _BtnDeleteVisibility = value; RaisePropertyChanged("BtnDeleteVisibility"); }
        }
        /// <summary>
        /// 当前报关单价号相同的开票信息编号
        /// </summary>
        private string _kptzs;

        /// <summary>
        /// The setter raises no notification, so a view bound to kptzs will not refresh when it
        /// changes.
        /// </summary>
        public string kptzs
        {
            get { return _kptzs; }
            set { _kptzs = value; }
        }
        /// <summary>
        /// 金额合计
        /// </summary>
        private decimal _Sum_je;
        /// <summary>
        /// Sum_je, Sum_se and jshjXx are stored as given; nothing here ties them together, so after
        /// setting Sum_je to 100 and Sum_se to 13, jshjXx stays at its old value until 113 is
        /// assigned.
        /// </summary>
        public decimal Sum_je
        {
            get { return _Sum_je; }
            set { _Sum_je = value; RaisePropertyChanged("Sum_je"); }
        }
        /// <summary>
        /// 税额合计
        /// </summary>
        private decimal _Sum_se;
        public decimal Sum_se
        {
            get { return _Sum_se; }
            set { _Sum_se = value; RaisePropertyChanged("Sum_se"); }
        }
        /// <summary>
        /// 价税合计
        /// </summary>
        private decimal _jshjXx;
        public decimal jshjXx
        {
            get { return _jshjXx; }
            set { _jshjXx = value; RaisePropertyChanged("jshjXx"); }
        }

        /// <summary>
        /// 发票信息模型
        /// </summary>
        private AddedValueTaxInvoiceEntity _ET;

        /// <summary>
        /// 从选择表格切换到设置页面的名称
        /// </summary>
        public string MenuTag;

        #endregion

        #region 增值税发票重新调整实体对象

        /// <summary>
        /// 企业编码
        /// </summary>
        private string _gsdm;

        /// <summary>
        /// 出口企业名称
        /// </summary>
        private string _cmname;

        /// <summary>
        /// 进口企业名称
        /// </summary>
        private string _gf_Name;

        #endregion

        #region 字典

        /// <summary>
        /// 发票类型
        /// </summary>
        private string MenuTagType;
        /// <summary>
        /// 折扣额栏次
        /// </summary>
        private string _yhzckjyszslj;

        /// <summary>
        /// 总代理免费数量
        /// </summary>
        private string _ygzdlmfsl;

        /// <summary>
        /// 全面不计折扣金额的退货发票中的折扣额合计
        /// </summary>
        private string _sfbjykjhjj;

        /// <summary>
        /// 字典表集合
        /// </summary>
        private Dictionary<string, string> _dictionaryService;
        /// <summary>
        /// 字典服务返回的数据集合
        /// 第一个参数为dic_no,第二个参数是dic_no对应的list集合，第三个参数list集合中对应的数据
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _Sreach;
        /// <summary>
        /// 暂时返回的所有的数据
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _Sreach2;

        #endregion

        #region  订单附件
        /// <summary>
        /// 订单附件勾选的数据
        /// </summary>
        protected Dictionary<string, kp_tzd_glxx> SelectedDC;
        #endregion

        #region Loaded
        /// <summary>
        /// 判读是否是第一次显示窗体的标记
        /// </summary>
        bool _IsLoaded;
        #endregion

        #region 方法


        /// <summary>
        /// 关联合同号当前选中的数据
        /// </summary>
        private gxht _BottomCollectionSelectedItemGxht;
        /// <summary>
        /// The setter only stores the gxht without notification, so a view bound to this property
        /// will not refresh when code replaces the selection.
        /// </summary>
        public gxht BottomCollectionSelectedItemGxht
        {
            get { return _BottomCollectionSelectedItemGxht; }
            set
            {
                _BottomCollectionSelectedItemGxht = value;
            }
        }
        #endregion
    }
}
