/*
 * Holds one boolean flag per snake_case name (sb_ym, sb_no, ht_no and so on), and exposes each
 * flag as a bindable property. Each property is a plain get over a private field. Its set stores
 * the value and then raises a change notification through the inherited RaisePropertyChanged, so a
 * bound view re-reads only that one flag. No flag is validated or tied to another, so setting one
 * never changes the rest. The constructor makes a single inherited setup call once the field
 * defaults are in place.
 */
namespace ETRIMP_DetailCollectingApp.Model
{
    #region 主子表共同基類
    /// <summary>
    /// ObservableObject supplies the RaisePropertyChanged used by every setter below. The region
    /// label marks this class as the shared base for master and detail tables, so derived types
    /// inherit all of these flags and their notifications.
    /// </summary>
    public class SChtsk_infoIsErrorEntity : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Every backing field is a bool, so each holds false before the constructor body runs. The
        /// trailing comment on each field repeats the name that its property exposes, with one
        /// exception: bicode_id and gbcode_id appear there in lower case, while their properties
        /// end in "ID".
        /// </summary>
        private bool _sbYm;//sb_ym
        private bool _sbNo;//sb_no
        private bool _ssYear;//ss_year
        private bool _htNo;//ht_no
        private bool _skDate;//sk_date
        private bool _skpzNo; //skpz_no
        private bool _bicodeId;//bicode_id
        private bool _bicode;//bicode
        private bool _biname;//biname
        private bool _ybAmt;//yb_amt
        private bool _ybHl;//yb_hl
        private bool _rmbAmt;//rmb_amt
        private bool _usdAmt;//usd_amt
        private bool _usdHl;//usd_hl
        private bool _skBank;//sk_bank
        private bool _fkdwName;//fkdw_name
        private bool _gbcodeId;//gbcode_id
        private bool _gbcode;//gbcode
        private bool _name;//name
        private bool _fkdwBank;//fkdw_bank
        private bool _ljUsdAmt;//lj_usd_amt
        private bool _ljRmbAmt;//lj_rmb_amt
        private bool _sbFlag;//sb_flag
        private bool _shFlag;//sh_flag
        private bool _flag;//flag
        private bool _bsy;//bsy
        #region 屬性
        /// <summary>
        /// 申報統編
        /// </summary>
        public bool sb_ym
        {
            get { return _sbYm; }
            // The notification is raised on every assignment, even when the new value equals the
            // stored one, so listeners can receive repeated events for a flag that did not change.
            // The string literal must match the property name exactly, or bound views will not
            // refresh for that flag.
            set { _sbYm = value; RaisePropertyChanged("sb_ym"); }
        }
        /// <summary>
        /// 申報單號
        /// </summary>
        public bool sb_no
        {
            get { return _sbNo; }
            set { _sbNo = value; RaisePropertyChanged("sb_no"); }
        }
        /// <summary>
        /// 稅申編號
        /// </summary>
        public bool ss_year
        {
            get { return _ssYear; }
            set { _ssYear = value; RaisePropertyChanged("ss_year"); }
        }
        /// <summary>
        /// 特管核可
        /// </summary>
        public bool ht_no
        {
            get { return _htNo; }
            set { _htNo = value; RaisePropertyChanged("ht_no"); }
        }
        /// <summary>
        /// 清關日期
        /// </summary>
        public bool sk_date
        {
            get { return _skDate; }
            set { _skDate = value; RaisePropertyChanged("sk_date"); }
        }
        /// <summary>
        /// 退款證號碼
        /// </summary>
        public bool skpz_no
        {
            get { return _skpzNo; }
            set { _skpzNo = value; RaisePropertyChanged("skpz_no"); }
        }
        /// <summary>
        /// 銀行代碼ID
        /// </summary>
        public bool bicode_ID
        {
            get { return _bicodeId; }
            // The notified name keeps the capital "ID" of the property, not the lower-case form in
            // the field comment. Renaming the property means changing this literal as well.
            set { _bicodeId = value; RaisePropertyChanged("bicode_ID"); }
        }
        /// <summary>
        /// 銀行代碼
        /// </summary>
        public bool bicode
        {
            get { return _bicode; }
            set { _bicode = value; RaisePropertyChanged("bicode"); }
        }
        /// <summary>
        /// 銀行名稱
        /// </summary>
        public bool biname
        {
            get { return _biname; }
            set { _biname = value; RaisePropertyChanged("biname"); }
        }
        /// <summary>
        /// 印花稅金額
        /// </summary>
        public bool yb_amt
        {
            get { return _ybAmt; }
            set { _ybAmt = value; RaisePropertyChanged("yb_amt"); }
        }
        /// <summary>
        /// 印花稅匯率
        /// </summary>
        public bool yb_hl
        {
            get { return _ybHl; }
            set { _ybHl = value; RaisePropertyChanged("yb_hl"); }
        }
        /// <summary>
        /// 折人民幣金額
        /// </summary>
        public bool rmb_amt
        {
            get { return _rmbAmt; }
            set { _rmbAmt = value; RaisePropertyChanged("rmb_amt"); }
        }
        /// <summary>
        /// 美元金額
        /// </summary>
        public bool usd_amt
        {
            get { return _usdAmt; }
            set { _usdAmt = value; RaisePropertyChanged("usd_amt"); }
        }
        /// <summary>
        /// 美元匯率
        /// </summary>
        public bool usd_hl
        {
            get { return _usdHl; }
            set { _usdHl = value; RaisePropertyChanged("usd_hl"); }
        }
        /// <summary>
        /// 國外付款行代碼
        /// </summary>
        public bool sk_bank
        {
            get { return _skBank; }
            set { _skBank = value; RaisePropertyChanged("sk_bank"); }
        }
        /// <summary>
        /// 付款單位
        /// </summary>
        public bool fkdw_name
        {
            get { return _fkdwName; }
            set { _fkdwName = value; RaisePropertyChanged("fkdw_name"); }
        }
        /// <summary>
        /// 國家代碼ID
        /// </summary>
        public bool gbcode_ID
        {
            get { return _gbcodeId; }
            // As with bicode_ID, the literal must stay "gbcode_ID" to match the property name,
            // including the case of its suffix.
            set { _gbcodeId = value; RaisePropertyChanged("gbcode_ID"); }
        }
        /// <summary>
        /// 國家代碼
        /// </summary>
        public bool gbcode
        {
            get { return _gbcode; }
            set { _gbcode = value; RaisePropertyChanged("gbcode"); }
        }
        /// <summary>
        /// 付款國家
        /// </summary>
        public bool name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name"); }
        }
        /// <summary>
        /// 付款國家銀行
        /// </summary>
        public bool fkdw_bank
        {
            get { return _fkdwBank; }
            set { _fkdwBank = value; RaisePropertyChanged("fkdw_bank"); }
        }
        /// <summary>
        /// 累計KAB檔的美元金額
        /// </summary>
        public bool lj_usd_amt
        {
            get { return _ljUsdAmt; }
            set { _ljUsdAmt = value; RaisePropertyChanged("lj_usd_amt"); }
        }
        /// <summary>
        /// 累計KAB檔的折人民幣金額
        /// </summary>
        public bool lj_rmb_amt
        {
            get { return _ljRmbAmt; }
            set { _ljRmbAmt = value; RaisePropertyChanged("lj_rmb_amt"); }
        }
        /// <summary>
        /// 申報時徵免代碼
        /// </summary>
        public bool sb_flag
        {
            // The flags sb_flag, sh_flag and flag are independent of one another. Setting one
            // raises only its own notification and leaves the other two as they were.
            get { return _sbFlag; }
            set { _sbFlag = value; RaisePropertyChanged("sb_flag"); }
        }
        /// <summary>
        /// 審核時征免代碼
        /// </summary>
        public bool sh_flag
        {
            get { return _shFlag; }
            set { _shFlag = value; RaisePropertyChanged("sh_flag"); }
        }
        /// <summary>
        /// 征免代碼
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }
        /// <summary>
        /// BSY
        /// </summary>
        public bool bsy
        {
            get { return _bsy; }
            set { _bsy = value; RaisePropertyChanged("bsy"); }
        }

        #endregion 屬性
        #region 建構式
        public SChtsk_infoIsErrorEntity()
        {
            // This call runs after all field initializers, so anything it assigns overrides the
            // false defaults. It also runs before the body of any derived class's constructor, so
            // a subclass can still override the values it sets.
            this.SetAllIsEditFlag();
        }
        #endregion 建構式
    }
    #endregion 主子表共同基類
}
