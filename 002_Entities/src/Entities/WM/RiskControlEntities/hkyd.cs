using System;
using System.ComponentModel;

namespace Entities.WM.RiskControlEntities
{
	/// <summary>
	/// This is a flat record with one backing field per property. No setter validates or converts
	/// its value: null strings, negative decimals and unset dates are all stored as given.
	/// </summary>
	public class hkyd : ParentClass
	{  
		/// <summary>
		/// 主键
		/// </summary>
		private string _hkyd_id;

		/// <summary>
		/// The Property("Key") attribute is on this member only, which makes it the one property
		/// that the Core.EntityObject layer can tell apart as the record's key.
		/// </summary>
		[Property("Key")]
		public string hkyd_id 
		{
			get { return _hkyd_id; }
			set 
			{ 
				// The field is assigned before the notification so that handlers reading the
				// property get the new value. There is no equality check, so setting the same
				// value still raises the event.
				_hkyd_id = value; 
				// Subscribers receive the string "hkyd_id", not "RecordId". Every setter here
				// follows this pattern, so handlers must match on these lowercase names, and
				// renaming a property does not change what they receive.
				base.NotifyPropertyChanged("hkyd_id");
			}
		} 
		/// <summary>
		/// 还款合同ID
		/// </summary>
		private string _ckht_id;

		/// <summary>
		/// This field and xmht_id hold two separate contract ids. Setting one leaves the
		/// other unchanged.
		/// </summary>
		public string ckht_id 
		{
			get { return _ckht_id; }
			set 
			{ 
				_ckht_id = value; 
				base.NotifyPropertyChanged("ckht_id");
			}
		} 
		/// <summary>
		/// 提单号
		/// </summary>
		private string _tdh;

		public string tdh 
		{
			get { return _tdh; }
			set 
			{ 
				_tdh = value; 
				base.NotifyPropertyChanged("tdh");
			}
		} 
		/// <summary>
		/// 合同编号
		/// </summary>
		private string _ht_mc;

		public string ht_mc 
		{
			get { return _ht_mc; }
			set 
			{ 
				_ht_mc = value; 
				base.NotifyPropertyChanged("ht_mc");
			}
		} 
		/// <summary>
		/// 托运人
		/// </summary>
		private string _tyr;

		public string tyr 
		{
			get { return _tyr; }
			set 
			{ 
				_tyr = value; 
				base.NotifyPropertyChanged("tyr");
			}
		} 
		/// <summary>
		/// 收货人
		/// </summary>
		private string _shr;

		public string shr 
		{
			get { return _shr; }
			set 
			{ 
				_shr = value; 
				base.NotifyPropertyChanged("shr");
			}
		} 
		/// <summary>
		/// 送货地址
		/// </summary>
		private string _shdz;

		public string shdz 
		{
			get { return _shdz; }
			set 
			{ 
				_shdz = value; 
				base.NotifyPropertyChanged("shdz");
			}
		} 
		/// <summary>
		/// 发货人
		/// </summary>
		private string _fhr;

		public string fhr 
		{
			get { return _fhr; }
			set 
			{ 
				_fhr = value; 
				base.NotifyPropertyChanged("fhr");
			}
		} 
		/// <summary>
		/// 发货地址
		/// </summary>
		private string _fhdz;

		public string fhdz 
		{
			get { return _fhdz; }
			set 
			{ 
				_fhdz = value; 
				base.NotifyPropertyChanged("fhdz");
			}
		} 
		/// <summary>
		/// 回单号
		/// </summary>
		private string _hbh;

		public string hbh 
		{
			get { return _hbh; }
			set 
			{ 
				_hbh = value; 
				base.NotifyPropertyChanged("hbh");
			}
		} 
		/// <summary>
		/// 回单日期
		/// </summary>
		private System.DateTime? _hb_date;

		/// <summary>
		/// This property and the other date properties are nullable, so an unset date stays null
		/// rather than becoming DateTime.MinValue.
		/// </summary>
		public System.DateTime? hb_date 
		{
			get { return _hb_date; }
			set 
			{ 
				_hb_date = value; 
				base.NotifyPropertyChanged("hb_date");
			}
		} 
		/// <summary>
		/// 承运人
		/// </summary>
		private string _cyr;

		public string cyr 
		{
			get { return _cyr; }
			set 
			{ 
				_cyr = value; 
				base.NotifyPropertyChanged("cyr");
			}
		} 
		/// <summary>
		/// 始发地
		/// </summary>
		private string _sfd;

		public string sfd 
		{
			get { return _sfd; }
			set 
			{ 
				_sfd = value; 
				base.NotifyPropertyChanged("sfd");
			}
		} 
		/// <summary>
		/// 目的地
		/// </summary>
		private string _mdd;

		public string mdd 
		{
			get { return _mdd; }
			set 
			{ 
				_mdd = value; 
				base.NotifyPropertyChanged("mdd");
			}
		} 
		/// <summary>
		/// 件数
		/// </summary>
		private decimal _bgs;

		/// <summary>
		/// Unlike the dates, the decimal properties are not nullable. A record that was never
		/// filled in reads 0 here, the same as an explicit zero.
		/// </summary>
		public decimal bgs 
		{
			get { return _bgs; }
			set 
			{ 
				_bgs = value; 
				base.NotifyPropertyChanged("bgs");
			}
		} 
		/// <summary>
		/// 货物名称
		/// </summary>
		private string _hw_mc;

		public string hw_mc 
		{
			get { return _hw_mc; }
			set 
			{ 
				_hw_mc = value; 
				base.NotifyPropertyChanged("hw_mc");
			}
		} 
		/// <summary>
		/// 货物重量
		/// </summary>
		private decimal _hw_mz;

		public decimal hw_mz 
		{
			get { return _hw_mz; }
			set 
			{ 
				_hw_mz = value; 
				base.NotifyPropertyChanged("hw_mz");
			}
		} 
		/// <summary>
		/// 计费重量
		/// </summary>
		private decimal _jfzl;

		public decimal jfzl 
		{
			get { return _jfzl; }
			set 
			{ 
				_jfzl = value; 
				base.NotifyPropertyChanged("jfzl");
			}
		} 
		/// <summary>
		/// 付款方式(预到)
		/// </summary>
		private string _fkfs;

		public string fkfs 
		{
			get { return _fkfs; }
			set 
			{ 
				_fkfs = value; 
				base.NotifyPropertyChanged("fkfs");
			}
		} 
		/// <summary>
		/// 付款方式
		/// </summary>
		private string _fkfs_mc;

		/// <summary>
		/// This stores a separate string next to fkfs. Changing one does not update the
		/// other.
		/// </summary>
		public string fkfs_mc 
		{
			get { return _fkfs_mc; }
			set 
			{ 
				_fkfs_mc = value; 
				base.NotifyPropertyChanged("fkfs_mc");
			}
		} 
		/// <summary>
		/// 应付金额
		/// </summary>
		private decimal _yf_amt;

		/// <summary>
		/// This value is independent of df_amt. Nothing in the class derives one from the
		/// other or checks that they are consistent.
		/// </summary>
		public decimal yf_amt 
		{
			get { return _yf_amt; }
			set 
			{ 
				_yf_amt = value; 
				base.NotifyPropertyChanged("yf_amt");
			}
		} 
		/// <summary>
		/// 垫付金额
		/// </summary>
		private decimal _df_amt;

		public decimal df_amt 
		{
			get { return _df_amt; }
			set 
			{ 
				_df_amt = value; 
				base.NotifyPropertyChanged("df_amt");
			}
		} 
		/// <summary>
		/// 附件
		/// </summary>
		private string _fj_name;

		public string fj_name 
		{
			get { return _fj_name; }
			set 
			{ 
				_fj_name = value; 
				base.NotifyPropertyChanged("fj_name");
			}
		} 
		/// <summary>
		/// 附件存在标识
		/// </summary>
		private bool _have_fj;

		/// <summary>
		/// This flag is stored apart from fj_name. The setters do not keep them in step, so have_fj
		/// can be true while fj_name is null, or the reverse.
		/// </summary>
		public bool have_fj 
		{
			get { return _have_fj; }
			set 
			{ 
				_have_fj = value; 
				base.NotifyPropertyChanged("have_fj");
			}
		} 
		/// <summary>
		/// 备注
		/// </summary>
		private string _note;

		public string note 
		{
			get { return _note; }
			set 
			{ 
				_note = value; 
				base.NotifyPropertyChanged("note");
			}
		} 
		/// <summary>
		/// 经办人
		/// </summary>
		private string _jbr;

		public string jbr 
		{
			get { return _jbr; }
			set 
			{ 
				_jbr = value; 
				base.NotifyPropertyChanged("jbr");
			}
		} 
		/// <summary>
		/// 经办时间
		/// </summary>
		private System.DateTime? _jb_date;

		public System.DateTime? jb_date 
		{
			get { return _jb_date; }
			set 
			{ 
				_jb_date = value; 
				base.NotifyPropertyChanged("jb_date");
			}
		} 
		/// <summary>
		/// 创建人员
		/// </summary>
		private string _op_user;

		public string op_user 
		{
			get { return _op_user; }
			set 
			{ 
				_op_user = value; 
				base.NotifyPropertyChanged("op_user");
			}
		} 
		/// <summary>
		/// 创建时间
		/// </summary>
		private System.DateTime? _op_date;

		/// <summary>
		/// Nothing here stamps this value automatically. It stays null until a caller sets it, and
		/// the same is true of op_user.
		/// </summary>
		public System.DateTime? op_date 
		{
			get { return _op_date; }
			set 
			{ 
				_op_date = value; 
				base.NotifyPropertyChanged("op_date");
			}
		} 
		/// <summary>
		/// 暂存人员
		/// </summary>
		private string _tz_user;

		public string tz_user 
		{
			get { return _tz_user; }
			set 
			{ 
				_tz_user = value; 
				base.NotifyPropertyChanged("tz_user");
			}
		} 
		/// <summary>
		/// 暂存时间
		/// </summary>
		private System.DateTime? _tz_date;

		public System.DateTime? tz_date 
		{
			get { return _tz_date; }
			set 
			{ 
				_tz_date = value; 
				base.NotifyPropertyChanged("tz_date");
			}
		} 
		/// <summary>
		/// 借款合同ID
		/// </summary>
		private string _xmht_id;

		/// <summary>
		/// xmht_no and xmht_mc are set independently of this id. No
		/// setter keeps the three properties consistent.
		/// </summary>
		public string xmht_id 
		{
			get { return _xmht_id; }
			set 
			{ 
				_xmht_id = value; 
				base.NotifyPropertyChanged("xmht_id");
			}
		} 
		/// <summary>
		/// 借款合同NO
		/// </summary>
		private string _xmht_no;

		public string xmht_no 
		{
			get { return _xmht_no; }
			set 
			{ 
				_xmht_no = value; 
				base.NotifyPropertyChanged("xmht_no");
			}
		} 
		/// <summary>
		/// 借款合同名称
		/// </summary>
		private string _xmht_mc;

		public string xmht_mc 
		{
			get { return _xmht_mc; }
			set 
			{ 
				_xmht_mc = value; 
				base.NotifyPropertyChanged("xmht_mc");
			}
		} 
	
        #region 调用方使用的列
        private bool _PageState;
        private string _title_num;
        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string title_num { get { return _title_num; } set { _title_num = value; this.NotifyPropertyChanged("title_num"); } }
        #endregion
    } 
}
