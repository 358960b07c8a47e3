namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Record whose setters each raise a change notice through NotifyPropertyChanged from
    /// ParentClass. Setters never compare old and new values, so assigning the same value still
    /// raises the notice. Nothing is validated: nulls, empty strings and negative amounts are
    /// stored as given.
    /// </summary>
    public class gou_gxht : ParentClass
    {
        private string contractId;
        
        private string projectContractId;

        private string contractNo;

        private string contractName;

        private string taxpayerRegNo;

        private string taxpayerName;

        private string taxpayerNameLegacy;

        private string projectContractNo;

        private string projectContractName;

        private string projectContractNameLegacy;

        private string receiptMethod;

        private string receiptMethodName;

        private string purpose;

        /// <summary>
        /// Decimal amounts start at zero, not null, so an unset amount cannot be told apart from a
        /// real zero.
        /// </summary>
        private decimal goodsAmount;
        
        private decimal prepaymentAmount;
        
        private string paymentMethod;

        private string paymentMethodName;

        private string signatoryName;

        /// <summary>
        /// Nullable dates stay null until assigned. Callers must handle a missing date rather than
        /// expect DateTime.MinValue.
        /// </summary>
        private System.Nullable<System.DateTime> signDate;

        private string applicantName;

        private System.Nullable<System.DateTime> applyDate;

        private string creatorName;

        private System.Nullable<System.DateTime> createDate;

        private string approverName;

        private System.Nullable<System.DateTime> approveDate;

        private string approvalOpinion;

        private string approveFlag;

        private string operatorUser;

        private System.Nullable<System.DateTime> operateDate;

        private string adjustUser;

        private System.Nullable<System.DateTime> adjustDate;

        private string remark;

        private string status;

        private string supplierId;

        private byte[] attachment;

        private string attachmentName;

        private bool hasAttachment;

        private string accountNo;

        private string bankName;

        private decimal balanceAmount;

        /// <summary>
        /// Marked as the key, so this value identifies the record. Changing it on a stored record
        /// changes which row it stands for.
        /// </summary>
        [Property("Key")]
        public string gxht_id
        {
            get => this.contractId;
            set
            {
                this.contractId = value;
                // The notice uses "gxht_id", not "ContractId". Anything that listens by name must
                // match this string, and renaming the property leaves the notice unchanged. Most
                // setters below follow the same pattern, each with its own string.
                this.NotifyPropertyChanged("gxht_id");
            }
        }

        public string xmht_id
        {
            get => this.projectContractId;
            set
            {
                this.projectContractId = value;
                this.NotifyPropertyChanged("xmht_id");
            }
        }

        public string gxht_no
        {
            get => this.contractNo;
            set
            {
                this.contractNo = value;
                this.NotifyPropertyChanged("gxht_no");
            }
        }

        public string ht_mc
        {
            get => this.contractName;
            set
            {
                this.contractName = value;
                this.NotifyPropertyChanged("ht_mc");
            }
        }

        public string nsrdj_no
        {
            get => this.taxpayerRegNo;
            set
            {
                this.taxpayerRegNo = value;
                this.NotifyPropertyChanged("nsrdj_no");
            }
        }

        public string nsrmc
        {
            get => this.taxpayerName;
            set
            {
                this.taxpayerName = value;
                this.NotifyPropertyChanged("nsrmc");
            }
        }

        public string nsrmc_wl
        {
            get => this.taxpayerNameLegacy;
            set
            {
                this.taxpayerNameLegacy = value;
                // This notice differs from nsrmc's only by its suffix. Keep the two strings
                // distinct so listeners can tell them apart.
                this.NotifyPropertyChanged("nsrmc_wl");
            }
        }

        public string xmht_no
        {
            get => this.projectContractNo;
            set
            {
                this.projectContractNo = value;
                this.NotifyPropertyChanged("xmht_no");
            }
        }

        public string xmht_mc
        {
            get => this.projectContractName;
            set
            {
                this.projectContractName = value;
                this.NotifyPropertyChanged("xmht_mc");
            }
        }

        public string xmht_mc_wl
        {
            get => this.projectContractNameLegacy;
            set
            {
                this.projectContractNameLegacy = value;
                // The suffix keeps this notice apart from xmht_mc's "xmht_mc".
                this.NotifyPropertyChanged("xmht_mc_wl");
            }
        }

        public string fsfs
        {
            get => this.receiptMethod;
            set
            {
                this.receiptMethod = value;
                this.NotifyPropertyChanged("fsfs");
            }
        }

        public string fsfsmc
        {
            get => this.receiptMethodName;
            set
            {
                this.receiptMethodName = value;
                this.NotifyPropertyChanged("fsfsmc");
            }
        }
        
        public string mdd
        {
            get => this.purpose;
            set
            {
                this.purpose = value;
                this.NotifyPropertyChanged("mdd");
            }
        }

        public decimal hw_amt
        {
            get => this.goodsAmount;
            set
            {
                this.goodsAmount = value;
                // Only this amount's notice is raised. No total or balance is recalculated here,
                // so syje is not updated when this changes.
                this.NotifyPropertyChanged("hw_amt");
            }
        }

        public decimal yfk
        {
            get => this.prepaymentAmount;
            set
            {
                this.prepaymentAmount = value;
                // Stored independently of hw_amt. No relation between the two, such as
                // prepayment not exceeding goods, is enforced here.
                this.NotifyPropertyChanged("yfk");
            }
        }

        public string fkfs
        {
            get => this.paymentMethod;
            set
            {
                this.paymentMethod = value;
                this.NotifyPropertyChanged("fkfs");
            }
        }

        public string fkfs_mc
        {
            get => this.paymentMethodName;
            set
            {
                this.paymentMethodName = value;
                this.NotifyPropertyChanged("fkfs_mc");
            }
        }

        public string qdr
        {
            get => this.signatoryName;
            set
            {
                this.signatoryName = value;
                this.NotifyPropertyChanged("qdr");
            }
        }

        public System.Nullable<System.DateTime> qd_date
        {
            get => this.signDate;
            set
            {
                this.signDate = value;
                this.NotifyPropertyChanged("qd_date");
            }
        }

        public string sqr
        {
            get => this.applicantName;
            set
            {
                this.applicantName = value;
                this.NotifyPropertyChanged("sqr");
            }
        }

        public System.Nullable<System.DateTime> sq_date
        {
            get => this.applyDate;
            set
            {
                this.applyDate = value;
                this.NotifyPropertyChanged("sq_date");
            }
        }

        public string cjr
        {
            get => this.creatorName;
            set
            {
                this.creatorName = value;
                this.NotifyPropertyChanged("cjr");
            }
        }

        public System.Nullable<System.DateTime> cj_date
        {
            get => this.createDate;
            set
            {
                this.createDate = value;
                this.NotifyPropertyChanged("cj_date");
            }
        }

        public string spr
        {
            get => this.approverName;
            set
            {
                this.approverName = value;
                this.NotifyPropertyChanged("spr");
            }
        }

        public System.Nullable<System.DateTime> sp_date
        {
            get => this.approveDate;
            set
            {
                this.approveDate = value;
                this.NotifyPropertyChanged("sp_date");
            }
        }

        public string spyj
        {
            get => this.approvalOpinion;
            set
            {
                this.approvalOpinion = value;
                this.NotifyPropertyChanged("spyj");
            }
        }

        public string sp_flag
        {
            get => this.approveFlag;
            set
            {
                this.approveFlag = value;
                // Kept as a free string. The allowed flag values are not checked here.
                this.NotifyPropertyChanged("sp_flag");
            }
        }

        public string op_user
        {
            get => this.operatorUser;
            set
            {
                this.operatorUser = value;
                this.NotifyPropertyChanged("op_user");
            }
        }

        public System.Nullable<System.DateTime> op_date
        {
            get => this.operateDate;
            set
            {
                this.operateDate = value;
                this.NotifyPropertyChanged("op_date");
            }
        }

        public string tz_user
        {
            get => this.adjustUser;
            set
            {
                this.adjustUser = value;
                this.NotifyPropertyChanged("tz_user");
            }
        }

        public System.Nullable<System.DateTime> tz_date
        {
            get => this.adjustDate;
            set
            {
                this.adjustDate = value;
                this.NotifyPropertyChanged("tz_date");
            }
        }

        public string note
        {
            get => this.remark;
            set
            {
                this.remark = value;
                // The notice name "note" differs from the property name note. Bindings keyed on
                // the notice must use "note".
                this.NotifyPropertyChanged("note");
            }
        }

        public string flag
        {
            get => this.status;
            set
            {
                this.status = value;
                // flag is announced as "flag", which is separate from sp_flag's "sp_flag". Do
                // not merge the two notices.
                this.NotifyPropertyChanged("flag");
            }
        }

        public string ghs_id
        {
            get => this.supplierId;
            set
            {
                this.supplierId = value;
                this.NotifyPropertyChanged("ghs_id");
            }
        }

        public byte[] fj
        {
            get => this.attachment;
            set
            {
                // The array is kept by reference, not copied. Changing its bytes later alters this
                // record without raising a notice.
                this.attachment = value;
                // have_fj is not updated here. Callers must set have_fj themselves to keep it
                // consistent with fj and fj_name.
                this.NotifyPropertyChanged("fj");
            }
        }

        public string fj_name
        {
            get => this.attachmentName;
            set
            {
                this.attachmentName = value;
                this.NotifyPropertyChanged("fj_name");
            }
        }

        public bool have_fj
        {
            get => this.hasAttachment;
            set
            {
                // Independent of fj: it can be true while fj is null, or false
                // while bytes are present.
                this.hasAttachment = value;
                this.NotifyPropertyChanged("have_fj");
            }
        }

        public string acc_no
        {
            get => this.accountNo;
            set
            {
                this.accountNo = value;
                this.NotifyPropertyChanged("acc_no");
            }
        }

        public string khh_mc
        {
            get => this.bankName;
            set
            {
                this.bankName = value;
                this.NotifyPropertyChanged("khh_mc");
            }
        }

        public decimal syje
        {
            get => this.balanceAmount;
            set
            {
                this.balanceAmount = value;
                // Set directly and never derived from hw_amt or yfk within this
                // class.
                this.NotifyPropertyChanged("syje");
            }
        }

        /// <summary>
        /// Every field keeps its default (null, zero, false) until a setter runs. Setters called
        /// during loading raise notices for each field.
        /// </summary>
        public gou_gxht()
        {
        }
    
        #region 调用方使用的列
        private string _buyer_khh;
        private string _buyer_zh;
        private string _kaihumingcheng_yinhang;
        private string _kaihuzhanghao_yinhang;
        private string _kp_hzd_id;
        private string _tzmbbh;
        public string buyer_khh { get { return _buyer_khh; } set { _buyer_khh = value; this.NotifyPropertyChanged("buyer_khh"); } }
        public string buyer_zh { get { return _buyer_zh; } set { _buyer_zh = value; this.NotifyPropertyChanged("buyer_zh"); } }
        public string kaihumingcheng_yinhang { get { return _kaihumingcheng_yinhang; } set { _kaihumingcheng_yinhang = value; this.NotifyPropertyChanged("kaihumingcheng_yinhang"); } }
        public string kaihuzhanghao_yinhang { get { return _kaihuzhanghao_yinhang; } set { _kaihuzhanghao_yinhang = value; this.NotifyPropertyChanged("kaihuzhanghao_yinhang"); } }
        public string kp_hzd_id { get { return _kp_hzd_id; } set { _kp_hzd_id = value; this.NotifyPropertyChanged("kp_hzd_id"); } }
        public string tzmbbh { get { return _tzmbbh; } set { _tzmbbh = value; this.NotifyPropertyChanged("tzmbbh"); } }
        #endregion
        #region 调用方使用的列
        private string _gx_no;
        public string gx_no { get { return _gx_no; } set { _gx_no = value; this.NotifyPropertyChanged("gx_no"); } }
        #endregion
    }
}
