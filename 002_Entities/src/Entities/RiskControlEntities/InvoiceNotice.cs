using System;

namespace Entities.RiskControlEntities
{
    /// <summary>
    /// Each setter stores the value and then raises NotifyPropertyChanged with no check for an
    /// unchanged value, so assigning the same value again still notifies listeners. Nothing here
    /// derives one field from another. Amount, TaxAmount and TotalAmount are stored exactly as
    /// assigned, and changing Quantity, UnitPrice or TaxRate leaves them untouched.
    /// </summary>
    public class InvoiceNotice:ParentClass
    {
#region 属性
        /// <summary>
        /// The name passed to NotifyPropertyChanged throughout this class is the backing field's
        /// name without its leading underscore, not the C# property name. Here it is "kp_tzd_id"
        /// rather than "InvoiceNoticeId". Listeners must match on these names, and renaming a
        /// property does not change what is raised.
        /// </summary>
        private string _kp_tzd_id;
        /// <summary>
        /// ID
        ///</summary>
        [Property("Key")]
        public string InvoiceNoticeId
        {
            get
            {
                return _kp_tzd_id;
            }
            set
            {
                _kp_tzd_id=value;
                // Raised as "kp_tzd_id". Code matching on "InvoiceNoticeId" will not see this
                // change.
                NotifyPropertyChanged("kp_tzd_id");
            }
        }
		private string _ghs_id;
        /// <summary>
        /// 供货商ID
        ///</summary>
        public string SupplierIdValue
        {
            get
            {
                return _ghs_id;
            }
            set
            {
                _ghs_id=value;
                // Raised as "ghs_id", not "SupplierIdValue". The same field-name rule applies to
                // every property whose name differs from its field.
                NotifyPropertyChanged("ghs_id");
            }
        }
		private string _gxht_id;
        /// <summary>
        /// 销货合同ID
        ///</summary>
        public string ContractIdValue
        {
            get
            {
                return _gxht_id;
            }
            set
            {
                _gxht_id=value;
                NotifyPropertyChanged("gxht_id");
            }
        }
		private string _gf_mc;
        /// <summary>
        /// 购方单位全称
        ///</summary>
        public string BuyerNameValue
        {
            get
            {
                return _gf_mc;
            }
            set
            {
                _gf_mc=value;
                NotifyPropertyChanged("gf_mc");
            }
        }
		private string _gf_nsrsbh;
        /// <summary>
        /// 购方单位纳税人识别号
        ///</summary>
        public string BuyerTaxIdValue
        {
            get
            {
                return _gf_nsrsbh;
            }
            set
            {
                _gf_nsrsbh=value;
                NotifyPropertyChanged("gf_nsrsbh");
            }
        }
		private string _scjydz;
        /// <summary>
        /// 生产经营地址
        ///</summary>
        public string AddressValue
        {
            get
            {
                return _scjydz;
            }
            set
            {
                _scjydz=value;
                NotifyPropertyChanged("scjydz");
            }
        }
		private string _lxdh;
        /// <summary>
        /// 联系电话
        ///</summary>
        public string PhoneValue
        {
            get
            {
                return _lxdh;
            }
            set
            {
                _lxdh=value;
                NotifyPropertyChanged("lxdh");
            }
        }
		private string _khh;
        /// <summary>
        /// 开户行
        ///</summary>
        public string BankNameValue
        {
            get
            {
                return _khh;
            }
            set
            {
                _khh=value;
                NotifyPropertyChanged("khh");
            }
        }
		private string _acc_no;
        /// <summary>
        /// 账号
        ///</summary>
        public string AccountNumberValue
        {
            get
            {
                return _acc_no;
            }
            set
            {
                _acc_no=value;
                NotifyPropertyChanged("acc_no");
            }
        }
		private string _cmname;
        /// <summary>
        /// 货物名称
        ///</summary>
        public string cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname=value;
                NotifyPropertyChanged("cmname");
            }
        }
		private string _ggxh;
        /// <summary>
        /// 规格型号
        ///</summary>
        public string SpecificationValue
        {
            get
            {
                return _ggxh;
            }
            set
            {
                _ggxh=value;
                NotifyPropertyChanged("ggxh");
            }
        }
		/// <summary>
		/// Decimal fields start at 0 rather than null, so an unset quantity, price or tax figure
		/// cannot be told apart from a real zero.
		/// </summary>
		private decimal _qnt;
        /// <summary>
        /// 数量
        ///</summary>
        public decimal Quantity
        {
            get
            {
                return _qnt;
            }
            // Any decimal is accepted here, including zero and negative values. No range is
            // enforced at this level.
            set
            {
                _qnt=value;
                NotifyPropertyChanged("qnt");
            }
        }
		private string _unit;
        /// <summary>
        /// 单位
        ///</summary>
        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit=value;
                NotifyPropertyChanged("unit");
            }
        }
		/// <summary>
		/// UnitPrice is kept independently of Amount. A caller that changes it must update Amount,
		/// TaxAmount and TotalAmount itself if they are to stay consistent.
		/// </summary>
		private decimal _pri;
        /// <summary>
        /// 单价
        ///</summary>
        public decimal UnitPrice
        {
            get
            {
                return _pri;
            }
            set
            {
                _pri=value;
                NotifyPropertyChanged("pri");
            }
        }
		private decimal _je;
        /// <summary>
        /// 金额
        ///</summary>
        public decimal Amount
        {
            get
            {
                return _je;
            }
            set
            {
                _je=value;
                NotifyPropertyChanged("je");
            }
        }
		/// <summary>
		/// The rate is stored exactly as assigned. This class does not fix whether it is held as a
		/// fraction or as a percentage.
		/// </summary>
		private decimal _sl;
        /// <summary>
        /// 税率
        ///</summary>
        public decimal TaxRate
        {
            get
            {
                return _sl;
            }
            set
            {
                _sl=value;
                NotifyPropertyChanged("sl");
            }
        }
		/// <summary>
		/// TaxAmount is never computed from Amount and TaxRate here. Whatever the caller assigns is
		/// what is kept and notified.
		/// </summary>
		private decimal _se;
        /// <summary>
        /// 税额
        ///</summary>
        public decimal TaxAmount
        {
            get
            {
                return _se;
            }
            set
            {
                _se=value;
                NotifyPropertyChanged("se");
            }
        }
		/// <summary>
		/// TotalAmount is stored separately from Amount and TaxAmount. Nothing here keeps it equal
		/// to their sum.
		/// </summary>
		private decimal _jshj;
        /// <summary>
        /// 价税合计
        ///</summary>
        public decimal TotalAmount
        {
            get
            {
                return _jshj;
            }
            set
            {
                _jshj=value;
                NotifyPropertyChanged("jshj");
            }
        }
		/// <summary>
		/// The status is kept as a free string. No set of allowed values is enforced by this class.
		/// </summary>
		private string _fp_zt;
        /// <summary>
        /// 发票状态(0未开具
        ///</summary>
        public string InvoiceStatus
        {
            get
            {
                return _fp_zt;
            }
            set
            {
                _fp_zt=value;
                NotifyPropertyChanged("fp_zt");
            }
        }
		private string _qsr;
        /// <summary>
        /// 签收人
        ///</summary>
        public string Signer
        {
            get
            {
                return _qsr;
            }
            set
            {
                _qsr=value;
                NotifyPropertyChanged("qsr");
            }
        }
		/// <summary>
		/// Date fields are nullable, so null means no date has been recorded, as distinct from any
		/// real date.
		/// </summary>
		private DateTime? _qs_date;
        /// <summary>
        /// 签收日期
        ///</summary>
        public DateTime? qs_date
        {
            get
            {
                return _qs_date;
            }
            set
            {
                _qs_date=value;
                NotifyPropertyChanged("qs_date");
            }
        }
		/// <summary>
		/// SendStatus, like the other status fields, is a plain string. Any value, including null
		/// or an empty string, is accepted and notified.
		/// </summary>
		private string _fs_zt;
        /// <summary>
        /// 发送状态(0未发送
        ///</summary>
        public string SendStatus
        {
            get
            {
                return _fs_zt;
            }
            set
            {
                _fs_zt=value;
                NotifyPropertyChanged("fs_zt");
            }
        }
		/// <summary>
		/// The property name and its notification name differ here: changes are raised as "zz_fp".
		/// </summary>
		private string _zz_fp;
        /// <summary>
        /// 纸质发票
        ///</summary>
        public string VatInvoice
        {
            get
            {
                return _zz_fp;
            }
            set
            {
                _zz_fp=value;
                NotifyPropertyChanged("zz_fp");
            }
        }
		private string _op_user;
        /// <summary>
        /// 操作人
        ///</summary>
        public string op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                _op_user=value;
                NotifyPropertyChanged("op_user");
            }
        }
		private DateTime? _op_date;
        /// <summary>
        /// 操作日期
        ///</summary>
        public DateTime? op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                _op_date=value;
                NotifyPropertyChanged("op_date");
            }
        }
		private string _tz_user;
        /// <summary>
        /// 填制人
        ///</summary>
        public string tz_user
        {
            get
            {
                return _tz_user;
            }
            set
            {
                _tz_user=value;
                NotifyPropertyChanged("tz_user");
            }
        }
		private DateTime? _tz_date;
        /// <summary>
        /// 填制日期
        ///</summary>
        public DateTime? tz_date
        {
            get
            {
                return _tz_date;
            }
            set
            {
                _tz_date=value;
                NotifyPropertyChanged("tz_date");
            }
        }
		private string _note;
        /// <summary>
        /// 备注
        ///</summary>
        public string Remark
        {
            get
            {
                return _note;
            }
            set
            {
                _note=value;
                NotifyPropertyChanged("note");
            }
        }
		private string _kp_tzd_no;
        /// <summary>
        /// 开票通知单号
        ///</summary>
        public string InvoiceNoticeNo
        {
            get
            {
                return _kp_tzd_no;
            }
            set
            {
                _kp_tzd_no=value;
                NotifyPropertyChanged("kp_tzd_no");
            }
        }
		private DateTime? _kptzdrq;
        /// <summary>
        /// 开票通知单日期
        ///</summary>
        public DateTime? InvoiceDate
        {
            get
            {
                return _kptzdrq;
            }
            set
            {
                _kptzdrq=value;
                NotifyPropertyChanged("kptzdrq");
            }
        }
		private string _cmcode;
        /// <summary>
        /// 产品编码
        ///</summary>
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode=value;
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// DeclarationId is set independently of DeclarationStatus. Neither setter touches the
        /// other.
        /// </summary>
        private string _sb_id;
        /// <summary>
        /// 申报ID
        ///</summary>
        public string DeclarationId
        {
            get
            {
                return _sb_id;
            }
            set
            {
                _sb_id = value;
                NotifyPropertyChanged("sb_id");
            }
        }
		private string _sbzt;
        /// <summary>
        /// 申报状态
        ///</summary>
        public string DeclarationStatus
        {
            get
            {
                return _sbzt;
            }
            set
            {
                _sbzt=value;
                NotifyPropertyChanged("sbzt");
            }
        }
		/// <summary>
		/// NoticeStatus raises "tszt", so listeners keyed on the property name will not match.
		/// </summary>
		private string _tszt;
        /// <summary>
        /// 推送状态
        ///</summary>
        public string NoticeStatus
        {
            get
            {
                return _tszt;
            }
            set
            {
                _tszt=value;
                NotifyPropertyChanged("tszt");
            }
        }
		private DateTime? _yjfs_date;
        /// <summary>
        /// 邮寄发送日期
        ///</summary>
        public DateTime? yjfs_date
        {
            get
            {
                return _yjfs_date;
            }
            set
            {
                _yjfs_date=value;
                NotifyPropertyChanged("yjfs_date");
            }
        }
		/// <summary>
		/// SupplierName is stored beside SupplierIdValue, and nothing here keeps the two in step.
		/// </summary>
		private string _ghs_mc;
        /// <summary>
        /// 供货商名称
        ///</summary>
        public string SupplierName
        {
            get
            {
                return _ghs_mc;
            }
            set
            {
                _ghs_mc=value;
                NotifyPropertyChanged("ghs_mc");
            }
        }
		/// <summary>
		/// ContractNo and ContractIdValue are separate fields. Assigning one does not update the
		/// other.
		/// </summary>
		private string _gxht_no;
        /// <summary>
        /// 销货合同编号
        ///</summary>
        public string ContractNo
        {
            get
            {
                return _gxht_no;
            }
            set
            {
                _gxht_no=value;
                NotifyPropertyChanged("gxht_no");
            }
        }
		private string _xmht_no;
        /// <summary>
        /// 项目合同号
        ///</summary>
        public string ProjectContractNo
        {
            get
            {
                return _xmht_no;
            }
            set
            {
                _xmht_no=value;
                NotifyPropertyChanged("xmht_no");
            }
        }
		private string _kp_state;
        /// <summary>
        /// 开票状态
        ///</summary>
        public string kp_state
        {
            get
            {
                return _kp_state;
            }
            set
            {
                _kp_state=value;
                NotifyPropertyChanged("kp_state");
            }
        }
		/// <summary>
		/// Nullable like the other dates. Null means no correction date has been recorded.
		/// </summary>
		private DateTime? _hzjz_date;
        /// <summary>
        /// 红字校正日期
        ///</summary>
        public DateTime? hzjz_date
        {
            get
            {
                return _hzjz_date;
            }
            set
            {
                _hzjz_date=value;
                NotifyPropertyChanged("hzjz_date");
            }
        }
		/// <summary>
		/// RedLetterStatus raises "hzyqzt", not its property name.
		/// </summary>
		private string _hzyqzt;
        /// <summary>
        /// 红字校正通知状态
        ///</summary>
        public string RedLetterStatus
        {
            get
            {
                return _hzyqzt;
            }
            set
            {
                _hzyqzt=value;
                NotifyPropertyChanged("hzyqzt");
            }
        }
		/// <summary>
		/// TaxpayerRegNo is stored apart from BuyerTaxIdValue, and neither is validated or
		/// formatted here.
		/// </summary>
		private string _nsrdj_no;
        /// <summary>
        /// 纳税人登记号
        ///</summary>
        public string TaxpayerRegNo
        {
            get
            {
                return _nsrdj_no;
            }
            set
            {
                _nsrdj_no=value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }
#endregion
    }
}
