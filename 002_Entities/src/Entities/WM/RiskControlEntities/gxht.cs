using System;
using System.Runtime.CompilerServices;
namespace Entities.WM.RiskControlEntities
{
	/// <summary>
	/// Record for one supply contract. Every setter stores the value first and then raises a change
	/// notice, so a bound view that reads back on the notice sees the new value. Setters never
	/// compare with the old value; assigning the same value still raises a notice.
	/// </summary>
	public class gxht : ParentClass
	{
		private string _taxpayerId;
		private string _projectContractId;
		private string _taxpayerNo;
		private string _contractName;
		private string _registrationNo;
		private string _taxpayerName;
		private string _taxpayerForeignName;
		private string _projectContractNo;
		private string _projectContractName;
		private string _projectContractForeignName;
		private string _sendMode;
		private string _sendModeName;
		private string _destination;
		private decimal _goodsAmount;
		private decimal _prepaidAmount;
		private string _paymentMethod;
		private string _paymentMethodName;
		private string _signerName;
		private DateTime? _signDate;
		private string _applicantName;
		private DateTime? _applyDate;
		private string _creatorName;
		private DateTime? _createDate;
		private string _approverName;
		private DateTime? _approveDate;
		private string _approvalOpinion;
		private string _approveFlag;
		private string _opUser;
		private DateTime? _opDate;
		private string _tzUser;
		private DateTime? _tzDate;
		private string _note;
		private string _flag;
		private string _supplierId;
		private byte[] _attachment;
		private string _attachmentName;
		private bool _haveAttachment;
		private string _accountNo;
		private string _bankName;
		private decimal _remainingAmount;

		#region Model
		/// <summary>
		/// Marked as the key through the Property attribute. Properties marked this way should stay
		/// unique per record, and changing this value after loading changes which record the object
		/// stands for.
		/// </summary>
		[Property("Key")]
		public string gxht_id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._taxpayerId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._taxpayerId = value;
				// Notice names are the short column-style names, not the C# property names. A
				// binding must use the string passed here, so renaming the property without
				// changing this string keeps the old binding working, and changing the string
				// alone breaks it.
				this.NotifyPropertyChanged("gxht_id");
			}
		}
		public string xmht_id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._projectContractId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._projectContractId = value;
				this.NotifyPropertyChanged("xmht_id");
			}
		}
		public string gxht_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._taxpayerNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._taxpayerNo = value;
				this.NotifyPropertyChanged("gxht_no");
			}
		}
		public string ht_mc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._contractName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._contractName = value;
				this.NotifyPropertyChanged("ht_mc");
			}
		}
		public string nsrdj_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._registrationNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._registrationNo = value;
				this.NotifyPropertyChanged("nsrdj_no");
			}
		}
		public string nsrmc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._taxpayerName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._taxpayerName = value;
				this.NotifyPropertyChanged("nsrmc");
			}
		}
		public string nsrmc_wl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._taxpayerForeignName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._taxpayerForeignName = value;
				this.NotifyPropertyChanged("nsrmc_wl");
			}
		}
		public string xmht_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._projectContractNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._projectContractNo = value;
				this.NotifyPropertyChanged("xmht_no");
			}
		}
		public string xmht_mc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._projectContractName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._projectContractName = value;
				this.NotifyPropertyChanged("xmht_mc");
			}
		}
		public string xmht_mc_wl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._projectContractForeignName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._projectContractForeignName = value;
				this.NotifyPropertyChanged("xmht_mc_wl");
			}
		}
		public string fsfs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._sendMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._sendMode = value;
				this.NotifyPropertyChanged("fsfs");
			}
		}
		public string fsfsmc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._sendModeName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._sendModeName = value;
				this.NotifyPropertyChanged("fsfsmc");
			}
		}
		public string mdd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._destination;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._destination = value;
				this.NotifyPropertyChanged("mdd");
			}
		}
		/// <summary>
		/// Amounts are decimal, so sums of money keep exact base-ten fractions. No range or sign is
		/// checked; zero and negative values are stored as given.
		/// </summary>
		public decimal hw_amt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._goodsAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._goodsAmount = value;
				this.NotifyPropertyChanged("hw_amt");
			}
		}
		public decimal yfk
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._prepaidAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._prepaidAmount = value;
				this.NotifyPropertyChanged("yfk");
			}
		}
		public string fkfs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._paymentMethod;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._paymentMethod = value;
				this.NotifyPropertyChanged("fkfs");
			}
		}
		public string fkfs_mc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._paymentMethodName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._paymentMethodName = value;
				this.NotifyPropertyChanged("fkfs_mc");
			}
		}
		public string qdr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._signerName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._signerName = value;
				this.NotifyPropertyChanged("qdr");
			}
		}
		public DateTime? qd_date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._signDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._signDate = value;
				// Called through base, and the other setters call it through this. Both reach the
				// same method unless this class hides it, and it is not hidden in the code shown.
				base.NotifyPropertyChanged("qd_date");
			}
		}
		public string sqr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._applicantName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._applicantName = value;
				this.NotifyPropertyChanged("sqr");
			}
		}
		public DateTime? sq_date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._applyDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._applyDate = value;
				base.NotifyPropertyChanged("sq_date");
			}
		}
		public string cjr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._creatorName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._creatorName = value;
				this.NotifyPropertyChanged("cjr");
			}
		}
		public DateTime? cj_date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._createDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._createDate = value;
				base.NotifyPropertyChanged("cj_date");
			}
		}
		public string spr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._approverName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._approverName = value;
				this.NotifyPropertyChanged("spr");
			}
		}
		public DateTime? sp_date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._approveDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._approveDate = value;
				base.NotifyPropertyChanged("sp_date");
			}
		}
		public string spyj
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._approvalOpinion;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._approvalOpinion = value;
				this.NotifyPropertyChanged("spyj");
			}
		}
		/// <summary>
		/// Holds the approval state as free text. Nothing here limits its values or ties it to the
		/// approver fields and approval date.
		/// </summary>
		public string sp_flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._approveFlag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._approveFlag = value;
				this.NotifyPropertyChanged("sp_flag");
			}
		}
		public string op_user
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._opUser;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._opUser = value;
				this.NotifyPropertyChanged("op_user");
			}
		}
		public DateTime? op_date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._opDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._opDate = value;
				base.NotifyPropertyChanged("op_date");
			}
		}
		public string tz_user
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._tzUser;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._tzUser = value;
				this.NotifyPropertyChanged("tz_user");
			}
		}
		public DateTime? tz_date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._tzDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._tzDate = value;
				base.NotifyPropertyChanged("tz_date");
			}
		}
		public string note
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._note;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._note = value;
				this.NotifyPropertyChanged("note");
			}
		}
		public string flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._flag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._flag = value;
				this.NotifyPropertyChanged("flag");
			}
		}
		public string ghs_id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._supplierId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._supplierId = value;
				this.NotifyPropertyChanged("ghs_id");
			}
		}
		/// <summary>
		/// The array is stored by reference. Changing its contents afterwards alters the record but
		/// raises no notice; only assigning a new array notifies.
		/// </summary>
		public byte[] fj
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._attachment;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._attachment = value;
				this.NotifyPropertyChanged("fj");
			}
		}
		public string fj_name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._attachmentName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._attachmentName = value;
				this.NotifyPropertyChanged("fj_name");
			}
		}
		/// <summary>
		/// Set on its own and never derived from fj, so it can say true while fj is
		/// null, or the reverse. Code that reads one of them must keep the other in step.
		/// </summary>
		public bool have_fj
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._haveAttachment;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._haveAttachment = value;
				this.NotifyPropertyChanged("have_fj");
			}
		}
		public string acc_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._accountNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._accountNo = value;
				this.NotifyPropertyChanged("acc_no");
			}
		}
		public string khh_mc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._bankName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._bankName = value;
				this.NotifyPropertyChanged("khh_mc");
			}
		}
		/// <summary>
		/// Stored as given; it is never computed from hw_amt or yfk here. For
		/// example, with goods 1000 and prepaid 300, the value still holds whatever was last
		/// assigned, not 700, until a caller sets it.
		/// </summary>
		public decimal syje
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._remainingAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._remainingAmount = value;
				this.NotifyPropertyChanged("syje");
			}
		}
		#endregion
		#region 基本方法
		/// <summary>
		/// The constructor sets nothing, so strings and dates start as null, amounts start at zero
		/// and have_fj starts false. Because fields are assigned directly, no notices are raised
		/// during construction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public gxht()
		{
		}
		#endregion
	
        #region 调用方使用的列
        private string _customer;
        private string _gxhth;
        private string _htbh;
        private string _kaihumingcheng_yinhang;
        private string _kaihuzhanghao_yinhang;
        private string _seler_khh;
        private string _seler_zh;
        private string _tzmbbh;
        public string customer { get { return _customer; } set { _customer = value; this.NotifyPropertyChanged("customer"); } }
        public string gxhth { get { return _gxhth; } set { _gxhth = value; this.NotifyPropertyChanged("gxhth"); } }
        public string htbh { get { return _htbh; } set { _htbh = value; this.NotifyPropertyChanged("htbh"); } }
        public string kaihumingcheng_yinhang { get { return _kaihumingcheng_yinhang; } set { _kaihumingcheng_yinhang = value; this.NotifyPropertyChanged("kaihumingcheng_yinhang"); } }
        public string kaihuzhanghao_yinhang { get { return _kaihuzhanghao_yinhang; } set { _kaihuzhanghao_yinhang = value; this.NotifyPropertyChanged("kaihuzhanghao_yinhang"); } }
        public string seler_khh { get { return _seler_khh; } set { _seler_khh = value; this.NotifyPropertyChanged("seler_khh"); } }
        public string seler_zh { get { return _seler_zh; } set { _seler_zh = value; this.NotifyPropertyChanged("seler_zh"); } }
        public string tzmbbh { get { return _tzmbbh; } set { _tzmbbh = value; this.NotifyPropertyChanged("tzmbbh"); } }
        #endregion
    }
}
