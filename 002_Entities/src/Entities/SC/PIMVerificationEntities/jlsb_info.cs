/*
 * Holds one row of a record as private fields behind properties, each setter raising a change
 * notification through ParentClass so bound views update. The fields are text identifiers and
 * flags, two nullable dates, plain and nullable decimal amounts, a bool, and audit user and time
 * strings. No property checks or recomputes another; every value is stored as assigned. Clone
 * returns a field-by-field copy that an add dialog can start from.
 */
using System;
using System.Data.SqlTypes;
namespace Entities.SC.PIMVerificationEntities
{
	public class jlsb_info : ParentClass
	{
		/// <summary>Column of another program version the verification screens (016) read and write.</summary>
		public string gg { get; set; }
		public jlsb_info()
		{;}
		#region Model
		private string _jlsb_id;
        /// <summary>
        /// jlsb_ID is the key, and its setter alone raises no change notification; gg above is an
        /// auto-property and notifies nothing either.
        /// </summary>
        [Property("Key")]
		public string jlsb_ID
		{
			get{ return this._jlsb_id; }
			set{ this._jlsb_id = value;}
		}
		private string _sb_ym;
		public string sb_ym
		{
			get{ return this._sb_ym; }
			set{ this._sb_ym = value;this.NotifyPropertyChanged("sb_ym");}
		}
		private string _sb_no;
		public string sb_no
		{
			get{ return this._sb_no; }
			set{ this._sb_no = value;this.NotifyPropertyChanged("sb_no");}
		}
		private string _hgdjc_no;
		public string hgdjc_no
		{
			get{ return this._hgdjc_no; }
			set{ this._hgdjc_no = value;this.NotifyPropertyChanged("hgdjc_no");}
		}
		private DateTime? _hxst_date;
		/// <summary>
		/// These dates are nullable, so an unset date stays null. The non-nullable decimals below
		/// instead start at 0, which a listener cannot tell apart from an entered zero.
		/// </summary>
		public DateTime? hxst_date
		{
			get{ return this._hxst_date; }
			set{ this._hxst_date = value;NotifyPropertyChanged("hxst_date");}
		}
		private DateTime? _hghx_date;
		public DateTime? hghx_date
		{
			get{ return this._hghx_date; }
			set{ this._hghx_date = value;NotifyPropertyChanged("hghx_date");}
		}
		private string _fpl_year;
		public string fpl_year
		{
			get{ return this._fpl_year; }
			set{ this._fpl_year = value;this.NotifyPropertyChanged("fpl_year");}
		}
		private decimal _jhfpl;
		public decimal PaymentBase
		{
			get{ return this._jhfpl; }
			// Several setters notify with the column name instead of the property name:
			// PaymentBase sends "jhfpl", AdjustedAmount "tzmdtdje", SocialBase "ssfpl", StatusCode
			// "bsy", PensionYearMonth "sy_ym". A listener filtering on the property name does not
			// see these changes.
			set{ this._jhfpl = value;this.NotifyPropertyChanged("jhfpl");}
		}
		private decimal _rmb_amt;
		public decimal rmb_amt
		{
			get{ return this._rmb_amt; }
			set{ this._rmb_amt = value;this.NotifyPropertyChanged("rmb_amt");}
		}
		private decimal _tzmdtdje;
		public decimal AdjustedAmount
		{
			get{ return this._tzmdtdje; }
			set{ this._tzmdtdje = value;this.NotifyPropertyChanged("tzmdtdje");}
		}
		private decimal _tzbmzdkdje;
		public decimal AdjustedPersonalAmount
		{
			get{ return this._tzbmzdkdje; }
			set{ this._tzbmzdkdje = value;this.NotifyPropertyChanged("tzbmzdkdje");}
		}
		private decimal _ssfpl;
		public decimal SocialBase
		{
			get{ return this._ssfpl; }
			set{ this._ssfpl = value;this.NotifyPropertyChanged("ssfpl");}
		}
		private string _note;
		public string note
		{
			get{ return this._note; }
			set{ this._note = value;this.NotifyPropertyChanged("note");}
		}
		private string _sb_flag;
		public string sb_flag
		{
			get{ return this._sb_flag; }
			set{ this._sb_flag = value;this.NotifyPropertyChanged("sb_flag");}
		}
		private string _sh_flag;
		public string sh_flag
		{
			get{ return this._sh_flag; }
			set{ this._sh_flag = value;this.NotifyPropertyChanged("sh_flag");}
		}
		private string _rsv_str;
		public string rsv_str
		{
			get{ return this._rsv_str; }
			set{ this._rsv_str = value;this.NotifyPropertyChanged("rsv_str");}
		}
		private string _flag;
		public string flag
		{
			get{ return this._flag; }
			set{ this._flag = value;this.NotifyPropertyChanged("flag");}
		}
		private string _adduserid;
		public string AddUserID
		{
			get{ return this._adduserid; }
			set{ this._adduserid = value;this.NotifyPropertyChanged("AddUserID");}
		}
		private string _addtime;
		/// <summary>
		/// AddTime and UpdateTime are plain strings, so assigning them parses or validates nothing;
		/// any text, including null, is kept.
		/// </summary>
		public string AddTime
		{
			get{ return this._addtime; }
			set{ this._addtime = value;this.NotifyPropertyChanged("AddTime");}
		}
		private string _updateuserid;
		public string UpdateUserID
		{
			get{ return this._updateuserid; }
			set{ this._updateuserid = value;this.NotifyPropertyChanged("UpdateUserID");}
		}
		private string _updatetime;
		public string UpdateTime
		{
			get{ return this._updatetime; }
			set{ this._updatetime = value;this.NotifyPropertyChanged("UpdateTime");}
		}
		private string _bsy;
		public string StatusCode
		{
			get{ return this._bsy; }
			set{ this._bsy = value;NotifyPropertyChanged("bsy");}
		}
		private decimal? _mdtdje;
		/// <summary>
		/// AdjustedPaymentAmount and AdjustedPersonalPayment are nullable, unlike AdjustedAmount
		/// and AdjustedPersonalAmount, so they can hold "no value" as null rather than 0.
		/// </summary>
		public decimal? AdjustedPaymentAmount
		{
			get{ return this._mdtdje; }
			set{ this._mdtdje = value;NotifyPropertyChanged("mdtdje");}
		}
		private decimal? _bmzdkdje;
		public decimal? AdjustedPersonalPayment
		{
			get{ return this._bmzdkdje; }
			set{ this._bmzdkdje = value;NotifyPropertyChanged("bmzdkdje");}
		}
		private string _year;
		public string year
		{
			get{ return this._year; }
			set{ this._year = value;NotifyPropertyChanged("year");}
		}
		private string _sy_flag;
		public string sy_flag
		{
			get{ return this._sy_flag; }
			set{ this._sy_flag = value;NotifyPropertyChanged("sy_flag");}
		}
		private string _sy_ym;
		public string PensionYearMonth
		{
			get{ return this._sy_ym; }
			set{ this._sy_ym = value;NotifyPropertyChanged("sy_ym");}
		}
		private decimal _sjfpl;
		public decimal sjfpl
		{
			get{ return this._sjfpl; }
			set{ this._sjfpl = value;NotifyPropertyChanged("sjfpl");}
		}
		private decimal _tzmdtse;
		public decimal tzmdtse
		{
			get{ return this._tzmdtse; }
			set{ this._tzmdtse = value;NotifyPropertyChanged("tzmdtse");}
		}
		private decimal _tzbmzdkse;
		public decimal tzbmzdkse
		{
			get{ return this._tzbmzdkse; }
			set{ this._tzbmzdkse = value;NotifyPropertyChanged("tzbmzdkse");}
		}
		private decimal _jssjfpl;
		/// <summary>
		/// jssjfpl, jstzmdtdje and jstzbmzdkdje are not computed from
		/// the per-month values here; they hold whatever is assigned.
		/// </summary>
		public decimal jssjfpl
		{
			get{ return this._jssjfpl; }
			set{ this._jssjfpl = value;NotifyPropertyChanged("jssjfpl");}
		}
		private decimal _jstzmdtdje;
		public decimal jstzmdtdje
		{
			get{ return this._jstzmdtdje; }
			set{ this._jstzmdtdje = value;NotifyPropertyChanged("jstzmdtdje");}
		}
		private decimal _jstzbmzdkdje;
		public decimal jstzbmzdkdje
		{
			get{ return this._jstzbmzdkdje; }
			set{ this._jstzbmzdkdje = value;NotifyPropertyChanged("jstzbmzdkdje");}
		}
		private bool _tzFlag;
		/// <summary>
		/// Nothing in this class sets tzFlag from the amounts or reads it to change them; it is
		/// false until assigned.
		/// </summary>
		public bool tzFlag
		{
			get{ return this._tzFlag; }
			set{ this._tzFlag = value;NotifyPropertyChanged("tzFlag");}
		}
		private decimal _js_jk_amt;
		/// <summary>
		/// js_jk_amt and js_ck_amt are independent stored decimals, starting at 0, with no relation
		/// to rmb_amt or the other amounts enforced here.
		/// </summary>
		public decimal js_jk_amt
		{
			get{ return this._js_jk_amt; }
			set{ this._js_jk_amt = value;NotifyPropertyChanged("js_jk_amt");}
		}
		private decimal _js_ck_amt;
		public decimal js_ck_amt
		{
			get{ return this._js_ck_amt; }
			set{ this._js_ck_amt = value;NotifyPropertyChanged("js_ck_amt");}
		}
		#endregion
		/// <summary>A copy of the row for an add dialog to start from (the verification screens' add with template).</summary>
		public jlsb_info Clone()
		{
			// MemberwiseClone makes a shallow copy. The fields declared here are strings,
			// decimals, nullable values and a bool, so the copy shares nothing mutable through
			// them. It keeps the same jlsb_ID, and the setters are not called, so no notifications
			// are raised.
			return (jlsb_info)MemberwiseClone();
		}
	}
}
