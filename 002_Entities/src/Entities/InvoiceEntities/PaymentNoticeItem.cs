/*
 * Holds one item row of a payment notice as a settable record. Every public property wraps one
 * private field, and each setter first stores the value and then calls the inherited
 * NotifyPropertyChanged with a fixed string. That string usually matches the backing field's name
 * without its underscore, though not always in letter case, and often differs from the property's
 * own name. Any listener or mapping keyed on these strings has to use them exactly. No property
 * validates, converts or derives its value.
 */
namespace Entities.InvoiceEntities
{
    public class PaymentNoticeItem : ParentClass
    {
        #region Model
		/// <summary>
		/// String fields have no initializer, so their getters return null until a setter runs.
		/// </summary>
		private string _sfdmx_id;
        private string _jksfd_id;
        private string _sfdh;
        private string _sh;
        private string _hm;
        /// <summary>
        /// Numeric fields start at 0M, so a new item reports zero quantities, price and tax instead
        /// of needing a null check.
        /// </summary>
        private decimal _sbsl = 0M;
        private string _hwxx_sbdw;
        private string _cjbz;
        private decimal _whzsl = 0M;
        private decimal _wsjg = 0M;
        private decimal _cjsl = 0M;
        private decimal _clsl = 0M;
        private decimal _se = 0M;
        /// <summary>
        /// The audit fields, including both times, are plain strings, so no date parsing or
        /// formatting happens in this class.
        /// </summary>
        private string _adduserid;
        private string _addtime;
        private string _updateuserid;
        private string _updatetime;
        private string _taxHeadSeqNo;
        private string _zmfs;
        private string _zmfsmc;
        private string _goodsNo;
        private string _hwdw;
		private string _rateType;
        /// <summary>
        /// 发票项目ID
        /// </summary>
        [Property("Key")]
        public string ItemId
        {
            // ItemId is the only property marked with the Property("Key") attribute. Its setter
            // raises "sfdmx_ID", which differs from both "ItemId" and the field's lower-case name.
            set { _sfdmx_id = value; NotifyPropertyChanged("sfdmx_ID"); }
            get { return _sfdmx_id; }
        }
        /// <summary>
        /// 发票ID
        /// </summary>
        public string PaymentNoticeId
        {
            // Raises "jksfd_ID", whose upper-case ending differs from the field _jksfd_id, so
            // listeners must use this exact string.
            set { _jksfd_id = value; NotifyPropertyChanged("jksfd_ID"); }
            get { return _jksfd_id; }
        }
        /// <summary>
        /// 发票号
        /// </summary>
        public string NoticeNumber
        {
            set { _sfdh = value; NotifyPropertyChanged("sfdh"); }
            get { return _sfdh; }
        }
        /// <summary>
        /// 税率
        /// </summary>
        public string TaxId
        {
            // TaxId stores a string in _sh and announces "sh". Nothing here ties it to TaxAmount
            // or rateType.
            set { _sh = value; NotifyPropertyChanged("sh"); }
            get { return _sh; }
        }
        /// <summary>
        /// 货命
        /// </summary>
        public string ItemCode
        {
            set { _hm = value; NotifyPropertyChanged("hm"); }
            get { return _hm; }
        }
        /// <summary>
        /// 申报数量
        /// </summary>
        public decimal DeclaredQuantity
        {
            set { _sbsl = value; NotifyPropertyChanged("sbsl"); }
            get { return _sbsl; }
        }
        /// <summary>
        /// 申报单位
        /// </summary>
        public string DeclaredUnit
        {
            set { _hwxx_sbdw = value; NotifyPropertyChanged("hwxx_sbdw"); }
            get { return _hwxx_sbdw; }
        }
        /// <summary>
        /// 操作标志
        /// </summary>
        public string TransactionFlag
        {
            set { _cjbz = value; NotifyPropertyChanged("cjbz"); }
            get { return _cjbz; }
        }
        /// <summary>
        /// verify_sl
        /// </summary>
        public decimal TaxQuantity
        {
            // TaxQuantity, DealQuantity and ClearedQuantity are independent decimals. Setting one
            // never changes another, DeclaredQuantity or TaxAmount.
            set { _whzsl = value; NotifyPropertyChanged("whzsl"); }
            get { return _whzsl; }
        }
        /// <summary>
        /// 不含税价格
        /// </summary>
        public decimal UntaxedPrice
        {
            set { _wsjg = value; NotifyPropertyChanged("wsjg"); }
            get { return _wsjg; }
        }
        /// <summary>
        /// verify_je
        /// </summary>
        public decimal DealQuantity
        {
            set { _cjsl = value; NotifyPropertyChanged("cjsl"); }
            get { return _cjsl; }
        }
        /// <summary>
        /// use_limit
        /// </summary>
        public decimal ClearedQuantity
        {
            set { _clsl = value; NotifyPropertyChanged("clsl"); }
            get { return _clsl; }
        }
        /// <summary>
        /// 税额
        /// </summary>
        public decimal TaxAmount
        {
            // TaxAmount is only stored and is never computed from UntaxedPrice or any quantity.
            // For example, a price of 100 and a quantity of 2 leave it at 0 until a caller sets
            // it.
            set { _se = value; NotifyPropertyChanged("se"); }
            get { return _se; }
        }
        /// <summary>
        /// 创建用户ID
        /// </summary>
        public string AddUserID
        {
            // The four audit setters raise the property name itself, for example "AddUserID", not
            // the field's lower-case name.
            set { _adduserid = value; NotifyPropertyChanged("AddUserID"); }
            get { return _adduserid; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime
        {
            set { _addtime = value; NotifyPropertyChanged("AddTime"); }
            get { return _addtime; }
        }
        /// <summary>
        /// 修改用户ID
        /// </summary>
        public string UpdateUserID
        {
            set { _updateuserid = value; NotifyPropertyChanged("UpdateUserID"); }
            get { return _updateuserid; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            set { _updatetime = value; NotifyPropertyChanged("UpdateTime"); }
            get { return _updatetime; }
        }
        /// <summary>
        /// 发票表头流水号
        /// </summary>
        public string taxHeadSeqNo
        {
            set { _taxHeadSeqNo = value; NotifyPropertyChanged("taxHeadSeqNo"); }
            get { return _taxHeadSeqNo; }
        }
        /// <summary>
        /// 贸易方式
        /// </summary>
        public string ExemptionMode
        {
            // ExemptionMode and ExemptionModeName are stored separately, so setting the code does
            // not fill in its name.
            set { _zmfs = value; NotifyPropertyChanged("zmfs"); }
            get { return _zmfs; }
        }
        /// <summary>
        /// 贸易方式名称
        /// </summary>
        public string ExemptionModeName
        {
            set { _zmfsmc = value; NotifyPropertyChanged("zmfsmc"); }
            get { return _zmfsmc; }
        }
        /// <summary>
        /// 项号
        /// </summary>
        public string goodsNo
        {
            set { _goodsNo = value; NotifyPropertyChanged("goodsNo"); }
            get { return _goodsNo; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string GoodsUnit
        {
            set { _hwdw = value; NotifyPropertyChanged("hwdw"); }
            get { return _hwdw; }
        }
        /// <summary>
        /// 税率类型
        /// </summary>
        public string rateType
        {
            // No allowed values are checked here: any text, including null, is stored and
            // announced as "rateType".
            set { _rateType = value; NotifyPropertyChanged("rateType"); }
            get { return _rateType; }
        }
        #endregion Model

    }
}
