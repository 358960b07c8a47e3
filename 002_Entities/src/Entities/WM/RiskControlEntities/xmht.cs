using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Each setter reports its change under a short column-style name rather than the C# property
    /// name, for example xmht_no reports "xmht_no". Listeners match on these strings, so renaming
    /// a property must leave its reported name alone, and editing a reported name changes what
    /// listeners see.
    /// </summary>
    public class xmht : ParentClass
    {
        /// <summary>
        /// Setters store and notify on every assignment, even when the new value equals the old
        /// one, so writing the same value again still raises a change.
        /// </summary>
        private string _RecordId;
        /// <summary>
        /// ID
        /// </summary>
        [Property("Key")]
        public string xmht_id { get { return _RecordId; } set { _RecordId = value; NotifyPropertyChanged("xmht_id"); } }

        private string _RecordNo;
        /// <summary>
        /// 项目合同号
        /// </summary>
        public string xmht_no { get { return _RecordNo; } set { _RecordNo = value; NotifyPropertyChanged("xmht_no"); } }

        private string _ContractName;
        /// <summary>
        /// 合同名称
        /// </summary>
        public string ht_mc { get { return _ContractName; } set { _ContractName = value; NotifyPropertyChanged("ht_mc"); } }

        private string _Status;
        /// <summary>
        /// 业主
        /// </summary>
        public string yz { get { return _Status; } set { _Status = value; NotifyPropertyChanged("yz"); } }

        /// <summary>
        /// je and ck_amt are decimal and start at zero rather than null, so a zero here
        /// does not tell an unset amount from an entered one.
        /// </summary>
        private decimal _Amount;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal je { get { return _Amount; } set { _Amount = value; NotifyPropertyChanged("je"); } }

        private decimal _CheckAmount;
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal ck_amt { get { return _CheckAmount; } set { _CheckAmount = value; NotifyPropertyChanged("ck_amt"); } }

        private string _BidCode;
        /// <summary>
        /// 拆分主体
        /// </summary>
        public string bi_dm { get { return _BidCode; } set { _BidCode = value; NotifyPropertyChanged("bi_dm"); } }

        private string _gbcode;
        /// <summary>
        /// 管辖城市编码
        /// </summary>
        public string gbcode { get { return _gbcode; } set { _gbcode = value; NotifyPropertyChanged("gbcode"); } }

        private string _gbname;
        /// <summary>
        /// 管辖城市
        /// </summary>
        public string gbname { get { return _gbname; } set { _gbname = value; NotifyPropertyChanged("gbname"); } }

        /// <summary>
        /// Unlike the amounts, the dates are nullable, and null means the date has not been filled
        /// in.
        /// </summary>
        private DateTime? _kg_date;
        /// <summary>
        /// 开工时间
        /// </summary>
        public System.DateTime? kg_date { get { return _kg_date; } set { _kg_date = value; NotifyPropertyChanged("kg_date"); } }

        /// <summary>
        /// The period is kept as free text, so it is not computed from kg_date and jg_date, and
        /// nothing here keeps the three consistent.
        /// </summary>
        private string _ExpiryText;
        /// <summary>
        /// 工期
        /// </summary>
        public string gq { get { return _ExpiryText; } set { _ExpiryText = value; NotifyPropertyChanged("gq"); } }

        private DateTime? _jg_date;
        /// <summary>
        /// 竣工时间
        /// </summary>
        public DateTime? jg_date { get { return _jg_date; } set { _jg_date = value; NotifyPropertyChanged("jg_date"); } }

        /// <summary>
        /// gcgm reports itself as "gcgm" and is described as project scale. Code that works
        /// from the reported name depends on "gcgm".
        /// </summary>
        private string _AuditStatus;
        /// <summary>
        /// 工程规模
        /// </summary>
        public string gcgm { get { return _AuditStatus; } set { _AuditStatus = value; NotifyPropertyChanged("gcgm"); } }

        /// <summary>
        /// hwzz, like the amounts, defaults to zero when never set.
        /// </summary>
        private decimal _Weight;
        /// <summary>
        /// 货物重量
        /// </summary>
        public decimal hwzz { get { return _Weight; } set { _Weight = value; NotifyPropertyChanged("hwzz"); } }

        /// <summary>
        /// cjfs and cjfsmc are stored separately, and setting one never
        /// updates the other.
        /// </summary>
        private string _SettlementMethod;
        /// <summary>
        /// 承建方式
        /// </summary>
        public string cjfs { get { return _SettlementMethod; } set { _SettlementMethod = value; NotifyPropertyChanged("cjfs"); } }

        private string _SettlementMethodName;
        /// <summary>
        /// 承建方式名称
        /// </summary>
        public string cjfsmc { get { return _SettlementMethodName; } set { _SettlementMethodName = value; NotifyPropertyChanged("cjfsmc"); } }

        private DateTime? _jb_date;
        /// <summary>
        /// 参建--拍地时间
        /// </summary>
        public DateTime? jb_date { get { return _jb_date; } set { _jb_date = value; NotifyPropertyChanged("jb_date"); } }

        private string _Bidder;
        /// <summary>
        /// 参建--拍地操作人
        /// </summary>
        public string jbr { get { return _Bidder; } set { _Bidder = value; NotifyPropertyChanged("jbr"); } }

        private string _PaymentMethod;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string fkfs { get { return _PaymentMethod; } set { _PaymentMethod = value; NotifyPropertyChanged("fkfs"); } }

        private string _Guarantee;
        /// <summary>
        /// 保证期
        /// </summary>
        public string bzq { get { return _Guarantee; } set { _Guarantee = value; NotifyPropertyChanged("bzq"); } }

        private string _Signer;
        /// <summary>
        /// 签订人
        /// </summary>
        public string qdr { get { return _Signer; } set { _Signer = value; NotifyPropertyChanged("qdr"); } }

        private DateTime? _qd_date;
        /// <summary>
        /// 签订时间
        /// </summary>
        public DateTime? qd_date { get { return _qd_date; } set { _qd_date = value; NotifyPropertyChanged("qd_date"); } }

        /// <summary>
        /// The array is stored by reference, so writing into its elements afterwards changes the
        /// record without raising a change. Only assigning a new array notifies.
        /// </summary>
        private byte[] _Attachment;
        /// <summary>
        /// 附件
        /// </summary>
        public byte[] fj { get { return _Attachment; } set { _Attachment = value; NotifyPropertyChanged("fj"); } }

        private string _fj_name;
        /// <summary>
        /// 附件名称
        /// </summary>
        public string fj_name { get { return _fj_name; } set { _fj_name = value; NotifyPropertyChanged("fj_name"); } }

        /// <summary>
        /// This flag starts false and is set on its own. Assigning fj or fj_name does not
        /// change it, so whatever sets the attachment has to set this too.
        /// </summary>
        private bool _have_fj = false;
        /// <summary>
        /// 是否有附件
        /// </summary>
        public bool have_fj { get { return _have_fj; } set { _have_fj = value; NotifyPropertyChanged("have_fj"); } }

        private string _Approver;
        /// <summary>
        /// 审签人
        /// </summary>
        public string sqr { get { return _Approver; } set { _Approver = value; NotifyPropertyChanged("sqr"); } }

        private DateTime? _sq_date;
        /// <summary>
        /// 审签时间
        /// </summary>
        public DateTime? sq_date { get { return _sq_date; } set { _sq_date = value; NotifyPropertyChanged("sq_date"); } }

        /// <summary>
        /// cjr reports itself as "cjr" and is described as the assessor. It pairs with cj_date
        /// for the assessment step.
        /// </summary>
        private string _Settler;
        /// <summary>
        /// 评估人
        /// </summary>
        public string cjr { get { return _Settler; } set { _Settler = value; NotifyPropertyChanged("cjr"); } }

        private DateTime? _cj_date;
        /// <summary>
        /// 评估时间
        /// </summary>
        public DateTime? cj_date { get { return _cj_date; } set { _cj_date = value; NotifyPropertyChanged("cj_date"); } }

        /// <summary>
        /// spr reports "spr" while its date reports "sp_date". The two descriptions differ
        /// slightly, but both properties belong to the same step.
        /// </summary>
        private string _Reviewer;
        /// <summary>
        /// 审核人
        /// </summary>
        public string spr { get { return _Reviewer; } set { _Reviewer = value; NotifyPropertyChanged("spr"); } }

        private DateTime? _sp_date;
        /// <summary>
        /// 复核时间
        /// </summary>
        public DateTime? sp_date { get { return _sp_date; } set { _sp_date = value; NotifyPropertyChanged("sp_date"); } }

        private string _sp_flag;
        /// <summary>
        /// 复核意见
        /// </summary>
        public string sp_flag { get { return _sp_flag; } set { _sp_flag = value; NotifyPropertyChanged("sp_flag"); } }

        /// <summary>
        /// spyj ("spyj") and sp_flag are separate fields, and setting one leaves the other
        /// unchanged.
        /// </summary>
        private string _ReviewOpinion;
        /// <summary>
        /// 审批意见
        /// </summary>
        public string spyj { get { return _ReviewOpinion; } set { _ReviewOpinion = value; NotifyPropertyChanged("spyj"); } }

        private string _op_user;
        /// <summary>
        /// 申请人
        /// </summary>
        public string op_user { get { return _op_user; } set { _op_user = value; NotifyPropertyChanged("op_user"); } }

        private DateTime? _op_date;
        /// <summary>
        /// 申请时间
        /// </summary>
        public DateTime? op_date { get { return _op_date; } set { _op_date = value; NotifyPropertyChanged("op_date"); } }

        private string _tz_user;
        /// <summary>
        /// 填制人
        /// </summary>
        public string tz_user { get { return _tz_user; } set { _tz_user = value; NotifyPropertyChanged("tz_user"); } }

        private DateTime? _tz_date;
        /// <summary>
        /// 填制时间
        /// </summary>
        public DateTime? tz_date { get { return _tz_date; } set { _tz_date = value; NotifyPropertyChanged("tz_date"); } }

        private string _note;
        /// <summary>
        /// 备注
        /// </summary>
        public string note { get { return _note; } set { _note = value; NotifyPropertyChanged("note"); } }

        private string _flag;
        /// <summary>
        /// 状态
        /// </summary>
        public string flag { get { return _flag; } set { _flag = value; NotifyPropertyChanged("flag"); } }

        private string _ProcessType;
        /// <summary>
        /// 工程类型
        /// </summary>
        public string gclx { get { return _ProcessType; } set { _ProcessType = value; NotifyPropertyChanged("gclx"); } }

        /// <summary>
        /// The change type, bg_sp_flag and bgzt ("bgzt") are three independent fields, and
        /// no setter here derives one from another.
        /// </summary>
        private string _bg_flag;
        /// <summary>
        /// 变更类型
        /// </summary>
        public string bg_flag { get { return _bg_flag; } set { _bg_flag = value; NotifyPropertyChanged("bg_flag"); } }

        private string _bg_sp_flag;
        /// <summary>
        /// 变更审批意见
        /// </summary>
        public string bg_sp_flag { get { return _bg_sp_flag; } set { _bg_sp_flag = value; NotifyPropertyChanged("bg_sp_flag"); } }

        private string _ht_type;
        /// <summary>
        /// 项目是否合作
        /// </summary>
        public string ht_type { get { return _ht_type; } set { _ht_type = value; NotifyPropertyChanged("ht_type"); } }

        /// <summary>
        /// yqbz reports itself as "yqbz" and is described as a deferral remark. Listeners must
        /// use "yqbz".
        /// </summary>
        private string _StageName;
        /// <summary>
        /// 延期备注
        /// </summary>
        public string yqbz { get { return _StageName; } set { _StageName = value; NotifyPropertyChanged("yqbz"); } }

        private string _ChangeStatus;
        /// <summary>
        /// 项目变更状态
        /// </summary>
        public string bgzt { get { return _ChangeStatus; } set { _ChangeStatus = value; NotifyPropertyChanged("bgzt"); } }
    
        #region 调用方使用的列
        private string _jinchukbgyjbh;
        private string _yunshuhtbh;
        public string jinchukbgyjbh { get { return _jinchukbgyjbh; } set { _jinchukbgyjbh = value; this.NotifyPropertyChanged("jinchukbgyjbh"); } }
        public string yunshuhtbh { get { return _yunshuhtbh; } set { _yunshuhtbh = value; this.NotifyPropertyChanged("yunshuhtbh"); } }
        #endregion
    }
}
