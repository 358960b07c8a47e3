using System.Runtime.CompilerServices;
namespace Entities.WM.WZFEntities
{
    /// <summary>
    /// One delegated refund filing. Every setter stores the value and then raises a change
    /// notification through the base class, so bound views refresh after each assignment.
    /// </summary>
    public class wtdb_info : ParentClass
    {
        /// <summary>约定时间 of another program version (the agency page counts declared/undeclared rows by it; "1900-01-01" = none); a field, so the property-driven table and entity copies stay as they were.</summary>
        public string ydsj;
        /// <summary>申请类型、申报请款号、撤销请款号、代办退税编号 of another program version (the risk-control customer page reads them); fields, so the table mapping stays as it was.
        /// Nothing in this version writes the two request numbers, so they read as the empty value that page compares against.</summary>
        public string sq_type;
        public string sbqk_no = "";
        public string cxqk_no = "";
        public string DBTSBH;
        /// <summary>申请编号 the agency page's cancel (034 DBTSViewModel.SingleWindowDeclare) reads; nothing in this version sets it. A field, as above.</summary>
        public string sq_no;

		/// <summary>
		/// Backing fields start as null, except the non-nullable date below. A new record therefore
		/// reads null until it is assigned.
		/// </summary>
		private string _recordId;
		private System.DateTime? _declarationDate;
		private string _declarationPeriod;
		private string _declarationNumber;
		private string _taxpayerRegistrationNumber;
		private string _collectionCode;
		private string _collectionAuthorityName;
		private string _agencyAgreementNumber;
		private string _debitAgreementNumber;
		/// <summary>
		/// Unlike sq_date, this date cannot be null. An unassigned record reports DateTime.MinValue
		/// here, so a blank date cannot be told apart from a set one.
		/// </summary>
		private System.DateTime _refundDeclarationDate;
		private string _bankName;
		private string _accountNumber;
		private string _accountTypeCode;
		private string _accountTypeName;
		private string _declarationFlag;
		private string _reportFlag;
		private string _flag;
		/// <summary>
		/// Both timestamps are kept as text, with no format checked here. Any parsing or ordering
		/// of them happens in the caller.
		/// </summary>
		private string _addTime;
		private string _updateTime;
		private string _customerInfoId;
	  
        /// <summary>
		/// 委托电子编号
		/// </summary>
        [Property("Key")]
        public string wtdb_ID {
			// NoInlining keeps every accessor a real call, so each get and set appears as its own
			// frame and is never folded into the caller.
			[MethodImpl(MethodImplOptions.NoInlining)]
            get{ return _recordId;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				 _recordId = value;
				 NotifyPropertyChanged("wtdb_ID");
			}
		}

		/// <summary>
		/// 申报日期
		/// </summary>
		public System.DateTime? sq_date {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _declarationDate;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set{ _declarationDate = value;
				 NotifyPropertyChanged("sq_date");
			}
		}

		/// <summary>
		/// 申报月份
		/// </summary>
		public string sb_ym {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _declarationPeriod;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_declarationPeriod = value;
				 // The notified names for the next several properties are column-style codes, not
				 // the property names. Renaming a property does not change what listeners receive.
				 NotifyPropertyChanged("sb_ym");
			}
		}

		/// <summary>
		/// 申报编号
		/// </summary>
		public string sb_no {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _declarationNumber;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_declarationNumber = value;
				 NotifyPropertyChanged("sb_no");
			}
		}

		/// <summary>
		/// 纳税人代码
		/// </summary>
		public string wt_nsrdj_no {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _taxpayerRegistrationNumber;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_taxpayerRegistrationNumber = value;
				 NotifyPropertyChanged("wt_nsrdj_no");
			}
		}

		/// <summary>
		/// 代征代码
		/// </summary>
		public string wt_cpcode {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _collectionCode;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_collectionCode = value;
				 NotifyPropertyChanged("wt_cpcode");
			}
		}

		/// <summary>
		/// 代征主管税务机关
		/// </summary>
		public string wt_cpname {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _collectionAuthorityName;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_collectionAuthorityName = value;
				 NotifyPropertyChanged("wt_cpname");
			}
		}

		/// <summary>
		/// 代理扣缴编号
		/// </summary>
		public string wm_dlckxy_no {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _agencyAgreementNumber;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_agencyAgreementNumber = value;
				 NotifyPropertyChanged("wm_dlckxy_no");
			}
		}

		/// <summary>
		/// 代办退税销售合同
		/// </summary>
		public string dbtsxy_no {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _debitAgreementNumber;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_debitAgreementNumber = value;
				 NotifyPropertyChanged("dbtsxy_no");
			}
		}

		/// <summary>
		/// 代办退税申报日期
		/// </summary>
		public System.DateTime dbtsbb_date {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _refundDeclarationDate;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_refundDeclarationDate = value;
				 NotifyPropertyChanged("dbtsbb_date");
			}
		}

		/// <summary>
		/// 开户行名称
		/// </summary>
		public string bkname {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _bankName;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_bankName = value;
				 NotifyPropertyChanged("bkname");
			}
		}

		/// <summary>
		/// 被纳税人银行账号
		/// </summary>
		public string acc_no {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _accountNumber;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_accountNumber = value;
				 NotifyPropertyChanged("acc_no");
			}
		}

		/// <summary>
		/// 银行账户类型代码
		/// </summary>
		public string lc_type {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _accountTypeCode;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_accountTypeCode = value;
				 NotifyPropertyChanged("lc_type");
			}
		}

		/// <summary>
		/// 银行账户类型名称
		/// </summary>
		public string lc_type_name {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _accountTypeName;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_accountTypeName = value;
				 NotifyPropertyChanged("lc_type_name");
			}
		}

		/// <summary>
		/// 申报状态
		/// </summary>
		public string sb_flag {
            [MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _declarationFlag;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_declarationFlag = value;
				 // Raised under its own name, like its neighbour sh_flag.
				 NotifyPropertyChanged("sb_flag");
			}
		}

		/// <summary>
		/// 上报状态
		/// </summary>
		public string sh_flag {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _reportFlag;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_reportFlag = value;
				 NotifyPropertyChanged("sh_flag");
			}
		}

		/// <summary>
		/// 标识符
		/// </summary>
		public string flag {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _flag;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_flag = value;
				 NotifyPropertyChanged("flag");
			}
		}

		/// <summary>
		/// 添加时间
		/// </summary>
		public string AddTime {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _addTime;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_addTime = value;
				 NotifyPropertyChanged("AddTime");
			}
		}

		/// <summary>
		/// 修改时间
		/// </summary>
		public string UpdateTime {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _updateTime;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_updateTime = value;
				 NotifyPropertyChanged("UpdateTime");
			}
		}

		/// <summary>
		/// 客户信息_ID
		/// </summary>
		public string khxx_ID {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{ return _customerInfoId;}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_customerInfoId = value;
				 NotifyPropertyChanged("khxx_ID");
			}
		}

        /// <summary>
        /// Does nothing beyond the base constructor. All fields keep their defaults until set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public wtdb_info():base()
		{
			
		}

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public wtdb_info Clone()
        {
            return (wtdb_info)MemberwiseClone();
        }
    }
}
