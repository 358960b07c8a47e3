using System;

namespace Entities.WM.RiskControlEntities
{
	/// <summary>
	/// There are no comments for gou_ghs in the schema.
	/// </summary>
	public class gou_ghs : ParentClass
	{
		string _ghs_id;
		string _nsrdj_no;
		string _nsrmc;
		string _nsrxydj;
		string _zcdz;
		string _scjydz;
		string _fddbrxm;
		string _fddbrsfzjhm;
		string _frlxfs;
		string _cwfzrxm;
		string _cwfzrsfzjhm;
		string _cwlxfs;
		string _sqr;
		/// <summary>
		/// Every date field starts as null, and null means the step has not happened yet. Code that
		/// reads these dates must check HasValue before taking Value, or it throws
		/// InvalidOperationException on records still in progress.
		/// </summary>
		DateTime? _sq_date=null;
		string _sq_yy;
		string _spr;
		DateTime? _sp_date=null;
		string _sp_flag;
		string _spyj;
		string _qxsqr;
		DateTime? _qxsq_date=null;
		string _qxsq_yy;
		string _qxspr;
		DateTime? _qxsp_date=null;
		string _qxsp_flag;
		string _qxspyj;
		string _zrbz;
		string _shxy_no;
		DateTime? _cl_date=null;
		DateTime? _rd_date=null;
		/// <summary>
		/// Decimal fields start at 0 rather than null. A record that was never loaded cannot be
		/// told apart from one whose stored amount is zero.
		/// </summary>
		decimal _zczb;
		decimal _czh;
		string _cjr;
		DateTime? _cj_date=null;
		string _op_user;
		DateTime? _op_date=null;
		string _tz_user;
		DateTime? _tz_date=null;
		string _note;
		string _khh;
		string _acc_no;
		string _lxr;
		string _lxdh;
		string _yjdz;
		string _flag;
		string _cp_sp_flag;
		string _cp_flag;
		string _cp_tz_user;
		DateTime? _cp_tz_date=null;
		string _g_type;
		string _gb;
		string _gbname;
		DateTime? _yj_gh_st_date=null;
		DateTime? _yj_gh_end_date=null;
		string _yj_qksm;
		DateTime? _yj_cx_date=null;
		DateTime? _yj_hc_date=null;
		string _gzjb;
		string _djyy;
		DateTime? _st_date=null;
		DateTime? _end_date=null;
		string _sffxqy;
		
		/// <summary>
		/// There are no comments for ghs_id in the schema.
		/// </summary>
		[Property("Key")]
		public string ghs_id
		{
			// ghs_id carries the Key property attribute, so it is the field that identifies the
			// record. Changing it on a loaded record changes which row the record stands for.
			get
			{
				return this._ghs_id;
			}
			set
			{
				// There is no equality check, so assigning the same value again still raises a
				// change event. Bound screens will refresh, and may mark the record dirty, even
				// when nothing differs.
				this._ghs_id = value;
				// The change is announced under the column name "ghs_id", not the property name
				// ghs_id. A listener that filters on the property name will never see this event,
				// so any rename here must keep the string and the column in step. The same rule
				// holds for every setter below.
				base.NotifyPropertyChanged("ghs_id");
			}
		}
		

		/// <summary>
		/// There are no comments for nsrdj_no in the schema.
		/// </summary>
		public string nsrdj_no
		{
			get
			{
				return this._nsrdj_no;
			}
			set
			{
				this._nsrdj_no = value;
				base.NotifyPropertyChanged("nsrdj_no");
			}
		}
		

		/// <summary>
		/// There are no comments for nsrmc in the schema.
		/// </summary>
		public string nsrmc
		{
			get
			{
				return this._nsrmc;
			}
			set
			{
				this._nsrmc = value;
				base.NotifyPropertyChanged("nsrmc");
			}
		}
		

		/// <summary>
		/// There are no comments for nsrxydj in the schema.
		/// </summary>
		public string nsrxydj
		{
			get
			{
				return this._nsrxydj;
			}
			set
			{
				this._nsrxydj = value;
				base.NotifyPropertyChanged("nsrxydj");
			}
		}
		

		/// <summary>
		/// There are no comments for zcdz in the schema.
		/// </summary>
		public string zcdz
		{
			get
			{
				return this._zcdz;
			}
			set
			{
				this._zcdz = value;
				base.NotifyPropertyChanged("zcdz");
			}
		}
		

		/// <summary>
		/// There are no comments for scjydz in the schema.
		/// </summary>
		public string scjydz
		{
			get
			{
				return this._scjydz;
			}
			set
			{
				this._scjydz = value;
				base.NotifyPropertyChanged("scjydz");
			}
		}
		

		/// <summary>
		/// There are no comments for fddbrxm in the schema.
		/// </summary>
		public string fddbrxm
		{
			get
			{
				return this._fddbrxm;
			}
			set
			{
				this._fddbrxm = value;
				base.NotifyPropertyChanged("fddbrxm");
			}
		}
		

		/// <summary>
		/// There are no comments for fddbrsfzjhm in the schema.
		/// </summary>
		public string fddbrsfzjhm
		{
			get
			{
				return this._fddbrsfzjhm;
			}
			set
			{
				// ID numbers are kept as strings for the same reason: leading zeros and any letter
				// check characters are preserved exactly.
				this._fddbrsfzjhm = value;
				base.NotifyPropertyChanged("fddbrsfzjhm");
			}
		}
		

		/// <summary>
		/// There are no comments for frlxfs in the schema.
		/// </summary>
		public string frlxfs
		{
			get
			{
				return this._frlxfs;
			}
			set
			{
				this._frlxfs = value;
				base.NotifyPropertyChanged("frlxfs");
			}
		}
		

		/// <summary>
		/// There are no comments for cwfzrxm in the schema.
		/// </summary>
		public string cwfzrxm
		{
			get
			{
				return this._cwfzrxm;
			}
			set
			{
				this._cwfzrxm = value;
				base.NotifyPropertyChanged("cwfzrxm");
			}
		}
		

		/// <summary>
		/// There are no comments for cwfzrsfzjhm in the schema.
		/// </summary>
		public string cwfzrsfzjhm
		{
			get
			{
				return this._cwfzrsfzjhm;
			}
			set
			{
				this._cwfzrsfzjhm = value;
				base.NotifyPropertyChanged("cwfzrsfzjhm");
			}
		}
		

		/// <summary>
		/// There are no comments for cwlxfs in the schema.
		/// </summary>
		public string cwlxfs
		{
			get
			{
				return this._cwlxfs;
			}
			set
			{
				this._cwlxfs = value;
				base.NotifyPropertyChanged("cwlxfs");
			}
		}
		

		/// <summary>
		/// There are no comments for sqr in the schema.
		/// </summary>
		public string sqr
		{
			get
			{
				return this._sqr;
			}
			set
			{
				this._sqr = value;
				base.NotifyPropertyChanged("sqr");
			}
		}
		

		/// <summary>
		/// There are no comments for sq_date in the schema.
		/// </summary>
		public DateTime? sq_date
		{
			get
			{
				return this._sq_date;
			}
			set
			{
				// The value is stored as given, with no check against the approval or revoke
				// dates. The order of apply, approve and revoke dates is not enforced by this
				// class.
				this._sq_date = value;
				// This property and its event share the column name sq_date. Only here, and on the
				// other lower-case properties, does a listener see the same string for both.
				base.NotifyPropertyChanged("sq_date");
			}
		}
		

		/// <summary>
		/// There are no comments for sq_yy in the schema.
		/// </summary>
		public string sq_yy
		{
			get
			{
				return this._sq_yy;
			}
			set
			{
				this._sq_yy = value;
				base.NotifyPropertyChanged("sq_yy");
			}
		}
		

		/// <summary>
		/// There are no comments for spr in the schema.
		/// </summary>
		public string spr
		{
			get
			{
				return this._spr;
			}
			set
			{
				this._spr = value;
				base.NotifyPropertyChanged("spr");
			}
		}
		

		/// <summary>
		/// There are no comments for sp_date in the schema.
		/// </summary>
		public DateTime? sp_date
		{
			get
			{
				return this._sp_date;
			}
			set
			{
				this._sp_date = value;
				base.NotifyPropertyChanged("sp_date");
			}
		}
		

		/// <summary>
		/// There are no comments for sp_flag in the schema.
		/// </summary>
		public string sp_flag
		{
			get
			{
				return this._sp_flag;
			}
			set
			{
				// The flag is a free string with no allowed set checked here. Any value, null or
				// empty included, is stored and announced as is.
				this._sp_flag = value;
				base.NotifyPropertyChanged("sp_flag");
			}
		}
		

		/// <summary>
		/// There are no comments for spyj in the schema.
		/// </summary>
		public string spyj
		{
			get
			{
				return this._spyj;
			}
			set
			{
				this._spyj = value;
				base.NotifyPropertyChanged("spyj");
			}
		}
		

		/// <summary>
		/// There are no comments for qxsqr in the schema.
		/// </summary>
		public string qxsqr
		{
			get
			{
				return this._qxsqr;
			}
			set
			{
				this._qxsqr = value;
				base.NotifyPropertyChanged("qxsqr");
			}
		}
		

		/// <summary>
		/// There are no comments for qxsq_date in the schema.
		/// </summary>
		public DateTime? qxsq_date
		{
			get
			{
				return this._qxsq_date;
			}
			set
			{
				this._qxsq_date = value;
				base.NotifyPropertyChanged("qxsq_date");
			}
		}
		

		/// <summary>
		/// There are no comments for qxsq_yy in the schema.
		/// </summary>
		public string qxsq_yy
		{
			get
			{
				return this._qxsq_yy;
			}
			set
			{
				this._qxsq_yy = value;
				base.NotifyPropertyChanged("qxsq_yy");
			}
		}
		

		/// <summary>
		/// There are no comments for qxspr in the schema.
		/// </summary>
		public string qxspr
		{
			get
			{
				return this._qxspr;
			}
			set
			{
				this._qxspr = value;
				base.NotifyPropertyChanged("qxspr");
			}
		}
		

		/// <summary>
		/// There are no comments for qxsp_date in the schema.
		/// </summary>
		public DateTime? qxsp_date
		{
			get
			{
				return this._qxsp_date;
			}
			set
			{
				this._qxsp_date = value;
				base.NotifyPropertyChanged("qxsp_date");
			}
		}
		

		/// <summary>
		/// There are no comments for qxsp_flag in the schema.
		/// </summary>
		public string qxsp_flag
		{
			get
			{
				return this._qxsp_flag;
			}
			set
			{
				// The revoke flag is set independently of sp_flag. Nothing in this class stops a
				// revoke state from being recorded on a record whose approval flag is unset.
				this._qxsp_flag = value;
				base.NotifyPropertyChanged("qxsp_flag");
			}
		}
		

		/// <summary>
		/// There are no comments for qxspyj in the schema.
		/// </summary>
		public string qxspyj
		{
			get
			{
				return this._qxspyj;
			}
			set
			{
				this._qxspyj = value;
				base.NotifyPropertyChanged("qxspyj");
			}
		}
		

		/// <summary>
		/// There are no comments for zrbz in the schema.
		/// </summary>
		public string zrbz
		{
			get
			{
				return this._zrbz;
			}
			set
			{
				this._zrbz = value;
				base.NotifyPropertyChanged("zrbz");
			}
		}
		

		/// <summary>
		/// There are no comments for shxy_no in the schema.
		/// </summary>
		public string shxy_no
		{
			get
			{
				return this._shxy_no;
			}
			set
			{
				this._shxy_no = value;
				base.NotifyPropertyChanged("shxy_no");
			}
		}
		

		/// <summary>
		/// There are no comments for cl_date in the schema.
		/// </summary>
		public DateTime? cl_date
		{
			get
			{
				return this._cl_date;
			}
			set
			{
				this._cl_date = value;
				base.NotifyPropertyChanged("cl_date");
			}
		}
		

		/// <summary>
		/// There are no comments for rd_date in the schema.
		/// </summary>
		public DateTime? rd_date
		{
			get
			{
				return this._rd_date;
			}
			set
			{
				this._rd_date = value;
				base.NotifyPropertyChanged("rd_date");
			}
		}
		

		/// <summary>
		/// There are no comments for zczb in the schema.
		/// </summary>
		public decimal zczb
		{
			get
			{
				return this._zczb;
			}
			set
			{
				// Registered capital accepts any decimal, including negative values, since the
				// setter does no range check.
				this._zczb = value;
				base.NotifyPropertyChanged("zczb");
			}
		}
		

		/// <summary>
		/// There are no comments for czh in the schema.
		/// </summary>
		public decimal czh
		{
			get
			{
				return this._czh;
			}
			set
			{
				this._czh = value;
				base.NotifyPropertyChanged("czh");
			}
		}
		

		/// <summary>
		/// There are no comments for cjr in the schema.
		/// </summary>
		public string cjr
		{
			get
			{
				return this._cjr;
			}
			set
			{
				this._cjr = value;
				base.NotifyPropertyChanged("cjr");
			}
		}
		

		/// <summary>
		/// There are no comments for cj_date in the schema.
		/// </summary>
		public DateTime? cj_date
		{
			get
			{
				return this._cj_date;
			}
			set
			{
				this._cj_date = value;
				base.NotifyPropertyChanged("cj_date");
			}
		}
		

		/// <summary>
		/// There are no comments for op_user in the schema.
		/// </summary>
		public string op_user
		{
			get
			{
				return this._op_user;
			}
			set
			{
				this._op_user = value;
				base.NotifyPropertyChanged("op_user");
			}
		}
		

		/// <summary>
		/// There are no comments for op_date in the schema.
		/// </summary>
		public DateTime? op_date
		{
			get
			{
				return this._op_date;
			}
			set
			{
				// op_user and op_date are likewise set one at a time, with one event per field.
				this._op_date = value;
				base.NotifyPropertyChanged("op_date");
			}
		}
		

		/// <summary>
		/// There are no comments for tz_user in the schema.
		/// </summary>
		public string tz_user
		{
			get
			{
				return this._tz_user;
			}
			set
			{
				// tz_user and tz_date are separate setters. Each raises its own event, so a
				// listener may briefly see a new user paired with the old date.
				this._tz_user = value;
				base.NotifyPropertyChanged("tz_user");
			}
		}
		

		/// <summary>
		/// There are no comments for tz_date in the schema.
		/// </summary>
		public DateTime? tz_date
		{
			get
			{
				return this._tz_date;
			}
			set
			{
				this._tz_date = value;
				base.NotifyPropertyChanged("tz_date");
			}
		}
		

		/// <summary>
		/// There are no comments for note in the schema.
		/// </summary>
		public string note
		{
			get
			{
				return this._note;
			}
			set
			{
				this._note = value;
				base.NotifyPropertyChanged("note");
			}
		}
		

		/// <summary>
		/// There are no comments for khh in the schema.
		/// </summary>
		public string khh
		{
			get
			{
				return this._khh;
			}
			set
			{
				this._khh = value;
				base.NotifyPropertyChanged("khh");
			}
		}
		

		/// <summary>
		/// There are no comments for acc_no in the schema.
		/// </summary>
		public string acc_no
		{
			get
			{
				return this._acc_no;
			}
			set
			{
				// The account number is kept as a string, so leading zeros and separators survive
				// as entered.
				this._acc_no = value;
				base.NotifyPropertyChanged("acc_no");
			}
		}
		

		/// <summary>
		/// There are no comments for lxr in the schema.
		/// </summary>
		public string lxr
		{
			get
			{
				return this._lxr;
			}
			set
			{
				this._lxr = value;
				base.NotifyPropertyChanged("lxr");
			}
		}
		

		/// <summary>
		/// There are no comments for lxdh in the schema.
		/// </summary>
		public string lxdh
		{
			get
			{
				return this._lxdh;
			}
			set
			{
				this._lxdh = value;
				base.NotifyPropertyChanged("lxdh");
			}
		}
		

		/// <summary>
		/// There are no comments for yjdz in the schema.
		/// </summary>
		public string yjdz
		{
			get
			{
				return this._yjdz;
			}
			set
			{
				this._yjdz = value;
				base.NotifyPropertyChanged("yjdz");
			}
		}
		

		/// <summary>
		/// There are no comments for flag in the schema.
		/// </summary>
		public string flag
		{
			get
			{
				return this._flag;
			}
			set
			{
				this._flag = value;
				base.NotifyPropertyChanged("flag");
			}
		}
		

		/// <summary>
		/// There are no comments for cp_sp_flag in the schema.
		/// </summary>
		public string cp_sp_flag
		{
			get
			{
				return this._cp_sp_flag;
			}
			set
			{
				this._cp_sp_flag = value;
				base.NotifyPropertyChanged("cp_sp_flag");
			}
		}
		

		/// <summary>
		/// There are no comments for cp_flag in the schema.
		/// </summary>
		public string cp_flag
		{
			get
			{
				return this._cp_flag;
			}
			set
			{
				this._cp_flag = value;
				base.NotifyPropertyChanged("cp_flag");
			}
		}
		

		/// <summary>
		/// There are no comments for cp_tz_user in the schema.
		/// </summary>
		public string cp_tz_user
		{
			get
			{
				return this._cp_tz_user;
			}
			set
			{
				this._cp_tz_user = value;
				base.NotifyPropertyChanged("cp_tz_user");
			}
		}
		

		/// <summary>
		/// There are no comments for cp_tz_date in the schema.
		/// </summary>
		public DateTime? cp_tz_date
		{
			get
			{
				return this._cp_tz_date;
			}
			set
			{
				// The cp_ prefixed fields form their own flag, user and date group, set apart from
				// the main sp_ and tz_ fields. Updating one group does not touch the other.
				this._cp_tz_date = value;
				base.NotifyPropertyChanged("cp_tz_date");
			}
		}
		

		/// <summary>
		/// There are no comments for g_type in the schema.
		/// </summary>
		public string g_type
		{
			get
			{
				return this._g_type;
			}
			set
			{
				this._g_type = value;
				base.NotifyPropertyChanged("g_type");
			}
		}
		

		/// <summary>
		/// There are no comments for gb in the schema.
		/// </summary>
		public string gb
		{
			get
			{
				return this._gb;
			}
			set
			{
				this._gb = value;
				base.NotifyPropertyChanged("gb");
			}
		}
		

		/// <summary>
		/// There are no comments for gbname in the schema.
		/// </summary>
		public string gbname
		{
			get
			{
				return this._gbname;
			}
			set
			{
				this._gbname = value;
				base.NotifyPropertyChanged("gbname");
			}
		}
		

		/// <summary>
		/// There are no comments for yj_gh_st_date in the schema.
		/// </summary>
		public DateTime? yj_gh_st_date
		{
			get
			{
				return this._yj_gh_st_date;
			}
			set
			{
				// The start and end of this warning period are set separately. An end date earlier
				// than the start date is stored without complaint.
				this._yj_gh_st_date = value;
				base.NotifyPropertyChanged("yj_gh_st_date");
			}
		}
		

		/// <summary>
		/// There are no comments for yj_gh_end_date in the schema.
		/// </summary>
		public DateTime? yj_gh_end_date
		{
			get
			{
				return this._yj_gh_end_date;
			}
			set
			{
				this._yj_gh_end_date = value;
				base.NotifyPropertyChanged("yj_gh_end_date");
			}
		}
		

		/// <summary>
		/// There are no comments for yj_qksm in the schema.
		/// </summary>
		public string yj_qksm
		{
			get
			{
				return this._yj_qksm;
			}
			set
			{
				this._yj_qksm = value;
				base.NotifyPropertyChanged("yj_qksm");
			}
		}
		

		/// <summary>
		/// There are no comments for yj_cx_date in the schema.
		/// </summary>
		public DateTime? yj_cx_date
		{
			get
			{
				return this._yj_cx_date;
			}
			set
			{
				this._yj_cx_date = value;
				base.NotifyPropertyChanged("yj_cx_date");
			}
		}
		

		/// <summary>
		/// There are no comments for yj_hc_date in the schema.
		/// </summary>
		public DateTime? yj_hc_date
		{
			get
			{
				return this._yj_hc_date;
			}
			set
			{
				this._yj_hc_date = value;
				base.NotifyPropertyChanged("yj_hc_date");
			}
		}
		

		/// <summary>
		/// There are no comments for gzjb in the schema.
		/// </summary>
		public string gzjb
		{
			get
			{
				return this._gzjb;
			}
			set
			{
				// The risk level is a plain string. Comparisons elsewhere depend on the exact text
				// stored, including case and spacing.
				this._gzjb = value;
				base.NotifyPropertyChanged("gzjb");
			}
		}
		

		/// <summary>
		/// There are no comments for djyy in the schema.
		/// </summary>
		public string djyy
		{
			get
			{
				return this._djyy;
			}
			set
			{
				this._djyy = value;
				base.NotifyPropertyChanged("djyy");
			}
		}
		

		/// <summary>
		/// There are no comments for st_date in the schema.
		/// </summary>
		public DateTime? st_date
		{
			get
			{
				return this._st_date;
			}
			set
			{
				// st_date and end_date are likewise independent, and either may stay null while
				// the other is set.
				this._st_date = value;
				base.NotifyPropertyChanged("st_date");
			}
		}
		

		/// <summary>
		/// There are no comments for end_date in the schema.
		/// </summary>
		public DateTime? end_date
		{
			get
			{
				return this._end_date;
			}
			set
			{
				this._end_date = value;
				base.NotifyPropertyChanged("end_date");
			}
		}
		

		/// <summary>
		/// There are no comments for sffxqy in the schema.
		/// </summary>
		public string sffxqy
		{
			get
			{
				return this._sffxqy;
			}
			set
			{
				// Stored as a string rather than a bool. Null, empty and any other text are all
				// kept, so readers must decide how to treat values outside the expected set.
				this._sffxqy = value;
				base.NotifyPropertyChanged("sffxqy");
			}
		}

	
        #region 调用方使用的列
        private string _KHID;
        private string _KHMC;
        private string _ghs_yx_id;
        private string _ghsbh;
        private string _ghsips_id;
        private string _nsrmc_wl;
        public string KHID { get { return _KHID; } set { _KHID = value; this.NotifyPropertyChanged("KHID"); } }
        public string KHMC { get { return _KHMC; } set { _KHMC = value; this.NotifyPropertyChanged("KHMC"); } }
        public string ghs_yx_id { get { return _ghs_yx_id; } set { _ghs_yx_id = value; this.NotifyPropertyChanged("ghs_yx_id"); } }
        public string ghsbh { get { return _ghsbh; } set { _ghsbh = value; this.NotifyPropertyChanged("ghsbh"); } }
        public string ghsips_id { get { return _ghsips_id; } set { _ghsips_id = value; this.NotifyPropertyChanged("ghsips_id"); } }
        public string nsrmc_wl { get { return _nsrmc_wl; } set { _nsrmc_wl = value; this.NotifyPropertyChanged("nsrmc_wl"); } }
        #endregion
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public gou_ghs Clone()
        {
            return (gou_ghs)MemberwiseClone();
        }
    }
}
