/*
 * Carries one kp_tzd_glxx row plus many extra columns that callers read and write. The class is a
 * bag of settable properties with no logic linking them. Nearly every setter stores the value in
 * its backing field and then calls NotifyPropertyChanged from ParentClass with a name string, so a
 * bound view re-reads that property. Only GetKey reads another member, and it returns uuid. Values
 * are kept as given: numbers are not rounded or range-checked, strings are not trimmed or parsed,
 * and nullable dates and amounts keep null apart from zero.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
	/// <summary>
	/// The class has no constructor of its own, so a new instance starts with every string and
	/// nullable member null, every decimal and int at zero, and every bool false.
	/// NotifyPropertyChanged is not declared here and comes from ParentClass. No member validates,
	/// copies or compares values, so any rule between columns lives in the code that fills the row.
	/// </summary>
	public class kp_tzd_glxx : ParentClass
	{
		/// <summary>
		/// The Property attribute with the argument "Key" marks uuid, and GetKey returns the same
		/// field, so both agree on which value identifies a row. Nothing here generates or checks
		/// uuid. A new row has it null until a caller assigns one, and two rows given the same
		/// string cannot be told apart by key.
		/// </summary>
		[Property("Key")]
		public string uuid
		{
			get
			{
				return _uuid;
			}
			set
			{
				_uuid = value;
				NotifyPropertyChanged("uuid");
			}
		}

		public string ghs_id
		{
			get
			{
				return _ghs_id;
			}
			set
			{
				// ghs_id is the only setter here with no change notification, so a bound screen is
				// not refreshed when it alone changes.
				_ghs_id = value;
			}
		}

		/// <summary>
		/// xh is a string, so a value that looks numeric is kept as text. If a caller orders rows
		/// on it, ordinal string order applies, for example "10" sorts before "9", which is not
		/// numeric order.
		/// </summary>
		public string xh
		{
			get
			{
				return _xh;
			}
			set
			{
				_xh = value;
				NotifyPropertyChanged("xh");
			}
		}

		/// <summary>
		/// op_user and op_date are separate members, as are tz_user and tz_date. Setting a user
		/// name does not stamp its date, so a caller that records an operation assigns both, and
		/// each raises its own notification.
		/// </summary>
		public string op_user
		{
			get
			{
				return _op_user;
			}
			set
			{
				_op_user = value;
				NotifyPropertyChanged("op_user");
			}
		}

		/// <summary>
		/// A null value means no operation date is recorded. A setter raises its notification even
		/// when the new value equals the old one.
		/// </summary>
		public DateTime? op_date
		{
			get
			{
				return _op_date;
			}
			set
			{
				_op_date = value;
				NotifyPropertyChanged("op_date");
			}
		}

		public string tz_user
		{
			get
			{
				return _tz_user;
			}
			set
			{
				_tz_user = value;
				NotifyPropertyChanged("tz_user");
			}
		}

		/// <summary>
		/// tz_date is nullable like op_date. default(DateTime) is a real date distinct from null,
		/// so a test for a missing date checks HasValue rather than comparing with
		/// DateTime.MinValue.
		/// </summary>
		public DateTime? tz_date
		{
			get
			{
				return _tz_date;
			}
			set
			{
				_tz_date = value;
				NotifyPropertyChanged("tz_date");
			}
		}

		/// <summary>
		/// bgd_no here and bgd_bgdhm, Fbgd_no and Fbgd_id further down are four separate strings.
		/// Assigning one leaves the others as they were.
		/// </summary>
		public string bgd_no
		{
			get
			{
				return _bgd_no;
			}
			set
			{
				_bgd_no = value;
				NotifyPropertyChanged("bgd_no");
			}
		}

		/// <summary>
		/// je, amt, se, jghj and Sum_amt are stored independently. No
		/// setter recomputes another, so the caller keeps them consistent. For example, setting
		/// sl to 3 and pri to 2 leaves je unchanged.
		/// </summary>
		public decimal je
		{
			get
			{
				return _je;
			}
			set
			{
				_je = value;
				NotifyPropertyChanged("je");
			}
		}

		/// <summary>
		/// pri and the other decimal columns keep the scale they are given, because the setter
		/// neither rounds nor truncates. Assigning 2.005m stores 2.005, and 2.50m keeps its
		/// trailing zero when formatted with ToString().
		/// </summary>
		public decimal pri
		{
			get
			{
				return _pri;
			}
			set
			{
				_pri = value;
				NotifyPropertyChanged("pri");
			}
		}

		public decimal amt
		{
			get
			{
				return _amt;
			}
			set
			{
				_amt = value;
				NotifyPropertyChanged("amt");
			}
		}

		public string gxht_no
		{
			get
			{
				return _gxht_no;
			}
			set
			{
				_gxht_no = value;
				NotifyPropertyChanged("gxht_no");
			}
		}

		/// <summary>
		/// sl is one of three similarly named members: sl and Sl are both decimal and SL is a
		/// string. C# names are case-sensitive, so each has its own field and its own notification
		/// name. A binding on "Sl" never sees a change made through sl.
		/// </summary>
		public decimal sl
		{
			get
			{
				return _sl;
			}
			set
			{
				_sl = value;
				NotifyPropertyChanged("sl");
			}
		}

		public decimal se
		{
			get
			{
				return _se;
			}
			set
			{
				_se = value;
				NotifyPropertyChanged("se");
			}
		}

		/// <summary>
		/// jghj is assigned directly and is never derived from je and se in this
		/// class.
		/// </summary>
		public decimal jghj
		{
			get
			{
				return _jghj;
			}
			set
			{
				_jghj = value;
				NotifyPropertyChanged("jghj");
			}
		}

		/// <summary>
		/// note is free text with no length or content check in this class. Null, empty and
		/// whitespace values are all stored as given.
		/// </summary>
		public string note
		{
			get
			{
				return _note;
			}
			set
			{
				_note = value;
				NotifyPropertyChanged("note");
			}
		}

		/// <summary>
		/// fp_no, fp_dm, fpDm and fpHm are four separate strings. Assigning fp_no does not fill any
		/// of the others.
		/// </summary>
		public string fp_no
		{
			get
			{
				return _fp_no;
			}
			set
			{
				_fp_no = value;
				NotifyPropertyChanged("fp_no");
			}
		}

		/// <summary>
		/// kp_tzd_id, kp_tzd_no, kp_tzd_bgd and kp_tzd_glxx_id are separate strings on the row, and
		/// none is filled from another. On a new row, setting kp_tzd_id alone leaves the other
		/// three null.
		/// </summary>
		public string kp_tzd_id
		{
			get
			{
				return _kp_tzd_id;
			}
			set
			{
				_kp_tzd_id = value;
				NotifyPropertyChanged("kp_tzd_id");
			}
		}

		public string ggxh
		{
			get
			{
				return _ggxh;
			}
			set
			{
				_ggxh = value;
				NotifyPropertyChanged("ggxh");
			}
		}

		public string cmname
		{
			get
			{
				return _cmname;
			}
			set
			{
				_cmname = value;
				NotifyPropertyChanged("cmname");
			}
		}

		/// <summary>
		/// cmcode and tz_cmcode are independent strings. Changing cmcode does not copy into
		/// tz_cmcode or the reverse, and cmname is likewise left untouched.
		/// </summary>
		public string cmcode
		{
			get
			{
				return _cmcode;
			}
			set
			{
				_cmcode = value;
				NotifyPropertyChanged("cmcode");
			}
		}

		public string unit
		{
			get
			{
				return _unit;
			}
			set
			{
				_unit = value;
				NotifyPropertyChanged("unit");
			}
		}

		/// <summary>
		/// tsl, wk_qnt and dq_qnt are independent values. The class
		/// enforces no range or sign rule on them, so negative or zero values are accepted as
		/// given.
		/// </summary>
		public decimal tsl
		{
			get
			{
				return _tsl;
			}
			set
			{
				_tsl = value;
				NotifyPropertyChanged("tsl");
			}
		}

		/// <summary>
		/// tse uses the same store-then-notify setter. No code here links it to tsl or se, so a
		/// caller that changes one of them also assigns any of the others that must match.
		/// </summary>
		public decimal tse
		{
			get
			{
				return _tse;
			}
			set
			{
				_tse = value;
				NotifyPropertyChanged("tse");
			}
		}

		public decimal wk_qnt
		{
			get
			{
				return _wk_qnt;
			}
			set
			{
				_wk_qnt = value;
				NotifyPropertyChanged("wk_qnt");
			}
		}

		/// <summary>
		/// zdkkamt accepts any decimal, including negatives. The setter does no arithmetic, so the
		/// assignment itself cannot overflow.
		/// </summary>
		public decimal zdkkamt
		{
			get
			{
				return _zdkkamt;
			}
			set
			{
				_zdkkamt = value;
				NotifyPropertyChanged("zdkkamt");
			}
		}

		public string tz_cmcode
		{
			get
			{
				return _tz_cmcode;
			}
			set
			{
				_tz_cmcode = value;
				NotifyPropertyChanged("tz_cmcode");
			}
		}

		public decimal dq_qnt
		{
			get
			{
				return _dq_qnt;
			}
			set
			{
				_dq_qnt = value;
				NotifyPropertyChanged("dq_qnt");
			}
		}

		public decimal Sum_amt
		{
			get
			{
				return _Sum_amt;
			}
			set
			{
				_Sum_amt = value;
				NotifyPropertyChanged("Sum_amt");
			}
		}

		/// <summary>
		/// AmtErrorText and the other ErrorText properties are plain strings with no link to the
		/// amounts they sit beside. Setting amt neither fills nor clears AmtErrorText. A bound view
		/// changes only when a caller assigns new text, including null or empty to clear it, and
		/// null and an empty string stay distinct values.
		/// </summary>
		public string AmtErrorText
		{
			get
			{
				return _AmtErrorText;
			}
			set
			{
				_AmtErrorText = value;
				NotifyPropertyChanged("AmtErrorText");
			}
		}

		public string PriErrorText
		{
			get
			{
				return _PriErrorText;
			}
			set
			{
				_PriErrorText = value;
				NotifyPropertyChanged("PriErrorText");
			}
		}

		public string JeErrorText
		{
			get
			{
				return _JeErrorText;
			}
			set
			{
				_JeErrorText = value;
				NotifyPropertyChanged("JeErrorText");
			}
		}

		public string SlErrorText
		{
			get
			{
				return _SlErrorText;
			}
			set
			{
				_SlErrorText = value;
				NotifyPropertyChanged("SlErrorText");
			}
		}

		public string UnitErrorText
		{
			get
			{
				return _UnitErrorText;
			}
			set
			{
				_UnitErrorText = value;
				NotifyPropertyChanged("UnitErrorText");
			}
		}

		/// <summary>
		/// dq_qntErrorText and tslErrorText put the lower-case column name first, unlike
		/// AmtErrorText or PriErrorText. Their notification strings match that spelling exactly, so
		/// a binding path has to use it too.
		/// </summary>
		public string dq_qntErrorText
		{
			get
			{
				return _dq_qntErrorText;
			}
			set
			{
				_dq_qntErrorText = value;
				NotifyPropertyChanged("dq_qntErrorText");
			}
		}

		public string tslErrorText
		{
			get
			{
				return _tslErrorText;
			}
			set
			{
				_tslErrorText = value;
				NotifyPropertyChanged("tslErrorText");
			}
		}

		/// <summary>
		/// kp_hzd_id notifies as "kp_hzd_id", and kp_tzd_id notifies as "kp_tzd_id". The two names
		/// differ by one letter, so take care not to swap them.
		/// </summary>
		public string kp_hzd_id
		{
			get
			{
				return _kp_hzd_id;
			}
			set
			{
				_kp_hzd_id = value;
				NotifyPropertyChanged("kp_hzd_id");
			}
		}

		/// <summary>
		/// The backing fields come after the properties, and their position has no effect on
		/// behaviour. Each field is read and written only through its own property. Writing a field
		/// directly from inside this class would skip the notification for that property.
		/// </summary>
		private string _uuid;

		private string _ghs_id;

		private string _xh;

		private string _op_user;

		private DateTime? _op_date;

		private string _tz_user;

		private DateTime? _tz_date;

		private string _bgd_no;

		/// <summary>
		/// _je, _amt, _se and the other non-nullable decimal fields start at 0m. An unfilled row
		/// therefore reads as zero rather than missing, and only the nullable fields can tell the
		/// two apart.
		/// </summary>
		private decimal _je;

		private decimal _pri;

		private decimal _amt;

		private string _gxht_no;

		private decimal _sl;

		private decimal _se;

		private decimal _jghj;

		private string _note;

		private string _fp_no;

		private string _kp_tzd_id;

		private string _ggxh;

		private string _cmname;

		private string _cmcode;

		private string _unit;

		private decimal _tsl;

		private decimal _tse;

		private decimal _wk_qnt;

		private decimal _zdkkamt;

		private string _tz_cmcode;

		private decimal _dq_qnt;

		private decimal _Sum_amt;

		private string _AmtErrorText;

		private string _PriErrorText;

		private string _JeErrorText;

		private string _SlErrorText;

		private string _UnitErrorText;

		private string _dq_qntErrorText;

		private string _tslErrorText;

		/// <summary>
		/// _kp_hzd_id backs kp_hzd_id; the similarly spelled _kp_tzd_id above backs kp_tzd_id.
		/// </summary>
		private string _kp_hzd_id;
	
        #region 调用方使用的列
        /// <summary>
        /// The fields in this region back the one-line properties that follow them. Each starts at
        /// its type's default: for example _BSelected starts false, _CYC starts 0 and
        /// _AddedTaxInvoice starts null.
        /// </summary>
        private string _AddedTaxInvoice;
        private decimal _Amount;
        private string _matching_status;
        private string _matching_msg;
        private decimal _Amount_Final;
        private bool _BSelected;
        private int _CYC;
        private decimal _Decl_price;
        private decimal _Decl_qty;
        private decimal _Decl_total;
        private bool _Delected;
        private string _Fbgd_id;
        private string _Fbgd_no;
        /// <summary>
        /// Several fields here, such as _Fcurrency_amount_invoice, _Fgross_weight and
        /// _Fnet_weight_qnt, are strings even though comparable columns elsewhere are decimal.
        /// Their contents stay text, so any numeric use needs a parse, which can fail on empty or
        /// malformed input.
        /// </summary>
        private string _Fcurrency_amount_invoice;
        private string _Ffactor;
        private string _Ffinal_destination_country;
        private string _Fgoods_packages_qnt;
        private string _Fgross_weight;
        private string _Fnet_value_export_head;
        private string _Fnet_weight_qnt;
        private string _Fpackage_kind;
        private string _HZSL;
        private string _Hash;
        private string _Invoice_notification_id;
        private bool _IsChecked;
        private bool _IsSelected;
        /// <summary>
        /// _Je sits beside the _je field declared earlier. The two names differ only by case and
        /// back two different properties.
        /// </summary>
        private decimal _Je;
        private string _Kptzs_id;
        private string _Merge_Flag;
        private string _SID;
        private string _SL;
        private string _STOCK_NAME;
        private int _SYSL;
        private bool _SelectState;
        private bool _SetMaster;
        /// <summary>
        /// _Sl sits beside the string _SL and the earlier _sl: three fields backing three
        /// properties.
        /// </summary>
        private decimal _Sl;
        private int _TOTAL_CLAIMS;
        private string _UKEY;
        private decimal _Ybtse;
        private string _bgd_bgdhm;
        private string _bgd_bjsl;
        private decimal _bgd_bscslimit;
        private string _bgd_bz;
        private decimal _bgd_dzsl;
        private string _bgd_ggxh;
        private decimal _bgd_je;
        private string _bgd_jldw;
        private string _bgd_kpzd;
        private decimal _bgd_se;
        private decimal _bgd_sl;
        private string _bgd_spbm;
        private string _bgd_spmc;
        private decimal _bgd_tzsl;
        private decimal _bgd_ybse;
        private decimal _bgd_ybtse;
        private decimal _bgd_zdjg;
        private decimal _bgd_zdsl;
        private decimal _bgddzsl;
        private decimal _bhsje;
        private string _bjsl;
        private string _bz;
        private decimal _cdjsl;
        private string _chc;
        private string _ciqname;
        private string _cjgly_zjhm;
        private string _ckbgs_cm;
        private string _clsfzzxXl;
        private string _cpdj;
        private string _cph;
        private string _decl_port;
        private decimal _dj;
        private string _dj_no;
        private string _dlsqddjsj;
        private string _dlsqdjs;
        private string _dlsqdxgfe;
        private string _dpmph;
        private string _dw;
        private string _fpDm;
        private string _fpHm;
        private string _fphxz;
        private string _fplzdm;
        private string _fptdjjg;
        private string _fptdjxh;
        private string _fpzl_dm;
        private string _gcode;
        private string _gfdzdh;
        private string _gfmc;
        private string _gfsh;
        private string _gfyhzh;
        private string _ghf_mc;
        private string _gjm;
        private decimal _gjmxhj;
        private string _gl_dh;
        private string _glxx_no;
        private string _gname;
        private string _gross_wt;
        private string _gxhtWh;
        private decimal _hanse;
        private string _hc;
        private decimal _hjhsje;
        private string _hs_name;
        private decimal _hsdj;
        private string _htdrrq;
        private string _hwlbzt;
        private string _hwmc;
        private string _hydm;
        private string _hzbz;
        private string _hzfpqdbbh;
        private string _hzfpqddm;
        private string _hzfpsqlsh;
        private string _id;
        private string _insert_dept_id;
        private string _insert_op_id;
        /// <summary>
        /// _insert_time and _update_time are nullable, and this class never sets them itself. They
        /// stay null until a caller assigns them.
        /// </summary>
        private DateTime? _insert_time;
        /// <summary>
        /// _isCheck and _ischeck are two separate bool fields whose names differ only by case,
        /// alongside _IsChecked. Each keeps its own value.
        /// </summary>
        private bool _isCheck;
        private bool _ischeck;
        private string _jdjbah;
        private decimal _jehj;
        private string _jeyfb;
        private string _jkshtdbh;
        private string _jldw;
        private decimal _jshj;
        private decimal _jshjXx;
        private string _jshxhyx;
        private string _jyjlbh;
        private string _jylx;
        private decimal _kchjkcwzzbkszshj;
        private decimal _kchzsl;
        private decimal _kp_bhszje;
        private string _kp_cmsxmc;
        private decimal _kp_cost;
        private decimal _kp_je;
        private string _kp_no;
        private string _kp_tzd_bgd;
        private string _kp_tzd_no;
        private string _kp_uuid;
        private string _kpr;
        private string _kxse;
        private string _ldjsyxsjyx;
        private string _lj_date;
        private string _log_amt;
        private string _lwxh;
        private string _mrrq;
        private string _net_wt;
        private string _part_no;
        private string _pk_g_qty;
        private string _qddh;
        private string _qjh;
        private string _qnt;
        private string _qycjgly_zjlx_dm;
        private string _qylx;
        private string _qzbz;
        private decimal _rzdz;
        private decimal _sehj;
        private string _seyfb;
        private string _sffkht;
        private string _sfyjdjbah;
        private string _sheqxh;
        private string _sjxl;
        private decimal _slv;
        private decimal _spareqty;
        private decimal _spareqtycal;
        private string _spbm;
        private decimal _spdj;
        private decimal _spje;
        private string _spmc;
        private decimal _spse;
        private decimal _spsl;
        private string _swry;
        private string _sxh;
        private decimal _tax_amount;
        private decimal _tsje;
        private bool _tycflag;
        private string _tzd_id;
        /// <summary>
        /// _tzd_je and _tzd_zje are decimal? rather than decimal, so they start null. Reading
        /// .Value on an unset row throws InvalidOperationException, while GetValueOrDefault()
        /// yields 0 instead.
        /// </summary>
        private decimal? _tzd_je;
        private string _tzd_no;
        private decimal? _tzd_zje;
        private string _tzdbh;
        private string _update_op_id;
        private DateTime? _update_time;
        private decimal _wspz_amount;
        private string _wzbm_no;
        private string _wzsphfwmc;
        private string _xfdzdh;
        private string _xfmc;
        private string _xfsh;
        private string _xfyhzh;
        private string _xhfsbh;
        private string _xpbb;
        private string _xxcpzt;
        private decimal _ydj;
        private decimal _yfje_cz;
        private string _yfpmxxh;
        private string _yjfhrq;
        private string _yjwctime;
        private decimal _yshj;
        private decimal _yspsl;
        private string _zcxlh;
        private string _zffs;
        private string _zqbmbh;
        private decimal _zs;
        private decimal _zsl;
        private string _zsqylbdm;
        private string _zxbh;
        private string _zzqyhyx;
        private string _zztymc;
        /// <summary>
        /// From here each property is written on one line with the same body as the longer ones
        /// above: assign the field, then notify with the property's exact name. A new property
        /// added here has to keep that pairing, because a string that differs from the property
        /// name notifies a name no binding listens for.
        /// </summary>
        public string AddedTaxInvoice { get { return _AddedTaxInvoice; } set { _AddedTaxInvoice = value; this.NotifyPropertyChanged("AddedTaxInvoice"); } }
        public string matching_status { get { return _matching_status; } set { _matching_status = value; this.NotifyPropertyChanged("matching_status"); } }
        public string matching_msg { get { return _matching_msg; } set { _matching_msg = value; this.NotifyPropertyChanged("matching_msg"); } }
        public decimal Amount { get { return _Amount; } set { _Amount = value; this.NotifyPropertyChanged("Amount"); } }
        public decimal Amount_Final { get { return _Amount_Final; } set { _Amount_Final = value; this.NotifyPropertyChanged("Amount_Final"); } }
        /// <summary>
        /// BSelected, IsChecked, IsSelected, SelectState, isCheck, ischeck and Zj are seven
        /// independent booleans. Toggling one in a view flips only the property it is bound to.
        /// </summary>
        public bool BSelected { get { return _BSelected; } set { _BSelected = value; this.NotifyPropertyChanged("BSelected"); } }
        public int CYC { get { return _CYC; } set { _CYC = value; this.NotifyPropertyChanged("CYC"); } }
        public decimal Decl_price { get { return _Decl_price; } set { _Decl_price = value; this.NotifyPropertyChanged("Decl_price"); } }
        public decimal Decl_qty { get { return _Decl_qty; } set { _Decl_qty = value; this.NotifyPropertyChanged("Decl_qty"); } }
        public decimal Decl_total { get { return _Decl_total; } set { _Decl_total = value; this.NotifyPropertyChanged("Decl_total"); } }
        public bool Delected { get { return _Delected; } set { _Delected = value; this.NotifyPropertyChanged("Delected"); } }
        public string Fbgd_id { get { return _Fbgd_id; } set { _Fbgd_id = value; this.NotifyPropertyChanged("Fbgd_id"); } }
        public string Fbgd_no { get { return _Fbgd_no; } set { _Fbgd_no = value; this.NotifyPropertyChanged("Fbgd_no"); } }
        public string Fcurrency_amount_invoice { get { return _Fcurrency_amount_invoice; } set { _Fcurrency_amount_invoice = value; this.NotifyPropertyChanged("Fcurrency_amount_invoice"); } }
        public string Ffactor { get { return _Ffactor; } set { _Ffactor = value; this.NotifyPropertyChanged("Ffactor"); } }
        public string Ffinal_destination_country { get { return _Ffinal_destination_country; } set { _Ffinal_destination_country = value; this.NotifyPropertyChanged("Ffinal_destination_country"); } }
        public string Fgoods_packages_qnt { get { return _Fgoods_packages_qnt; } set { _Fgoods_packages_qnt = value; this.NotifyPropertyChanged("Fgoods_packages_qnt"); } }
        public string Fgross_weight { get { return _Fgross_weight; } set { _Fgross_weight = value; this.NotifyPropertyChanged("Fgross_weight"); } }
        public string Fnet_value_export_head { get { return _Fnet_value_export_head; } set { _Fnet_value_export_head = value; this.NotifyPropertyChanged("Fnet_value_export_head"); } }
        public string Fnet_weight_qnt { get { return _Fnet_weight_qnt; } set { _Fnet_weight_qnt = value; this.NotifyPropertyChanged("Fnet_weight_qnt"); } }
        public string Fpackage_kind { get { return _Fpackage_kind; } set { _Fpackage_kind = value; this.NotifyPropertyChanged("Fpackage_kind"); } }
        public string HZSL { get { return _HZSL; } set { _HZSL = value; this.NotifyPropertyChanged("HZSL"); } }
        public string Hash { get { return _Hash; } set { _Hash = value; this.NotifyPropertyChanged("Hash"); } }
        public string Invoice_notification_id { get { return _Invoice_notification_id; } set { _Invoice_notification_id = value; this.NotifyPropertyChanged("Invoice_notification_id"); } }
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; this.NotifyPropertyChanged("IsChecked"); } }
        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.NotifyPropertyChanged("IsSelected"); } }
        /// <summary>
        /// Je notifies "Je" while je notifies "je". A listener that compares names with an ordinal
        /// comparison treats them as different properties.
        /// </summary>
        public decimal Je { get { return _Je; } set { _Je = value; this.NotifyPropertyChanged("Je"); } }
        public string Kptzs_id { get { return _Kptzs_id; } set { _Kptzs_id = value; this.NotifyPropertyChanged("Kptzs_id"); } }
        public string Merge_Flag { get { return _Merge_Flag; } set { _Merge_Flag = value; this.NotifyPropertyChanged("Merge_Flag"); } }
        public string SID { get { return _SID; } set { _SID = value; this.NotifyPropertyChanged("SID"); } }
        /// <summary>
        /// SL is the string member of the trio with sl and Sl. Assigning "13" here leaves both
        /// decimals at their previous values, for example 0m on a new row.
        /// </summary>
        public string SL { get { return _SL; } set { _SL = value; this.NotifyPropertyChanged("SL"); } }
        public string STOCK_NAME { get { return _STOCK_NAME; } set { _STOCK_NAME = value; this.NotifyPropertyChanged("STOCK_NAME"); } }
        public int SYSL { get { return _SYSL; } set { _SYSL = value; this.NotifyPropertyChanged("SYSL"); } }
        public bool SelectState { get { return _SelectState; } set { _SelectState = value; this.NotifyPropertyChanged("SelectState"); } }
        public bool SetMaster { get { return _SetMaster; } set { _SetMaster = value; this.NotifyPropertyChanged("SetMaster"); } }
        public decimal Sl { get { return _Sl; } set { _Sl = value; this.NotifyPropertyChanged("Sl"); } }
        /// <summary>
        /// TOTAL_CLAIMS, CYC and SYSL are int, so they cannot hold fractions. A caller converting a
        /// decimal quantity into them chooses how to round, and an explicit cast from a decimal
        /// outside the int range throws OverflowException.
        /// </summary>
        public int TOTAL_CLAIMS { get { return _TOTAL_CLAIMS; } set { _TOTAL_CLAIMS = value; this.NotifyPropertyChanged("TOTAL_CLAIMS"); } }
        public string UKEY { get { return _UKEY; } set { _UKEY = value; this.NotifyPropertyChanged("UKEY"); } }
        public decimal Ybtse { get { return _Ybtse; } set { _Ybtse = value; this.NotifyPropertyChanged("Ybtse"); } }
        public string bgd_bgdhm { get { return _bgd_bgdhm; } set { _bgd_bgdhm = value; this.NotifyPropertyChanged("bgd_bgdhm"); } }
        public string bgd_bjsl { get { return _bgd_bjsl; } set { _bgd_bjsl = value; this.NotifyPropertyChanged("bgd_bjsl"); } }
        public decimal bgd_bscslimit { get { return _bgd_bscslimit; } set { _bgd_bscslimit = value; this.NotifyPropertyChanged("bgd_bscslimit"); } }
        public string bgd_bz { get { return _bgd_bz; } set { _bgd_bz = value; this.NotifyPropertyChanged("bgd_bz"); } }
        public decimal bgd_dzsl { get { return _bgd_dzsl; } set { _bgd_dzsl = value; this.NotifyPropertyChanged("bgd_dzsl"); } }
        public string bgd_ggxh { get { return _bgd_ggxh; } set { _bgd_ggxh = value; this.NotifyPropertyChanged("bgd_ggxh"); } }
        public decimal bgd_je { get { return _bgd_je; } set { _bgd_je = value; this.NotifyPropertyChanged("bgd_je"); } }
        public string bgd_jldw { get { return _bgd_jldw; } set { _bgd_jldw = value; this.NotifyPropertyChanged("bgd_jldw"); } }
        public string bgd_kpzd { get { return _bgd_kpzd; } set { _bgd_kpzd = value; this.NotifyPropertyChanged("bgd_kpzd"); } }
        public decimal bgd_se { get { return _bgd_se; } set { _bgd_se = value; this.NotifyPropertyChanged("bgd_se"); } }
        public decimal bgd_sl { get { return _bgd_sl; } set { _bgd_sl = value; this.NotifyPropertyChanged("bgd_sl"); } }
        public string bgd_spbm { get { return _bgd_spbm; } set { _bgd_spbm = value; this.NotifyPropertyChanged("bgd_spbm"); } }
        public string bgd_spmc { get { return _bgd_spmc; } set { _bgd_spmc = value; this.NotifyPropertyChanged("bgd_spmc"); } }
        public decimal bgd_tzsl { get { return _bgd_tzsl; } set { _bgd_tzsl = value; this.NotifyPropertyChanged("bgd_tzsl"); } }
        public decimal bgd_ybse { get { return _bgd_ybse; } set { _bgd_ybse = value; this.NotifyPropertyChanged("bgd_ybse"); } }
        public decimal bgd_ybtse { get { return _bgd_ybtse; } set { _bgd_ybtse = value; this.NotifyPropertyChanged("bgd_ybtse"); } }
        public decimal bgd_zdjg { get { return _bgd_zdjg; } set { _bgd_zdjg = value; this.NotifyPropertyChanged("bgd_zdjg"); } }
        public decimal bgd_zdsl { get { return _bgd_zdsl; } set { _bgd_zdsl = value; this.NotifyPropertyChanged("bgd_zdsl"); } }
        public decimal bgddzsl { get { return _bgddzsl; } set { _bgddzsl = value; this.NotifyPropertyChanged("bgddzsl"); } }
        public decimal bhsje { get { return _bhsje; } set { _bhsje = value; this.NotifyPropertyChanged("bhsje"); } }
        public string bjsl { get { return _bjsl; } set { _bjsl = value; this.NotifyPropertyChanged("bjsl"); } }
        public string bz { get { return _bz; } set { _bz = value; this.NotifyPropertyChanged("bz"); } }
        public decimal cdjsl { get { return _cdjsl; } set { _cdjsl = value; this.NotifyPropertyChanged("cdjsl"); } }
        public string chc { get { return _chc; } set { _chc = value; this.NotifyPropertyChanged("chc"); } }
        public string ciqname { get { return _ciqname; } set { _ciqname = value; this.NotifyPropertyChanged("ciqname"); } }
        public string cjgly_zjhm { get { return _cjgly_zjhm; } set { _cjgly_zjhm = value; this.NotifyPropertyChanged("cjgly_zjhm"); } }
        public string ckbgs_cm { get { return _ckbgs_cm; } set { _ckbgs_cm = value; this.NotifyPropertyChanged("ckbgs_cm"); } }
        public string clsfzzxXl { get { return _clsfzzxXl; } set { _clsfzzxXl = value; this.NotifyPropertyChanged("clsfzzxXl"); } }
        public string cpdj { get { return _cpdj; } set { _cpdj = value; this.NotifyPropertyChanged("cpdj"); } }
        public string cph { get { return _cph; } set { _cph = value; this.NotifyPropertyChanged("cph"); } }
        public string decl_port { get { return _decl_port; } set { _decl_port = value; this.NotifyPropertyChanged("decl_port"); } }
        public decimal dj { get { return _dj; } set { _dj = value; this.NotifyPropertyChanged("dj"); } }
        public string dj_no { get { return _dj_no; } set { _dj_no = value; this.NotifyPropertyChanged("dj_no"); } }
        public string dlsqddjsj { get { return _dlsqddjsj; } set { _dlsqddjsj = value; this.NotifyPropertyChanged("dlsqddjsj"); } }
        public string dlsqdjs { get { return _dlsqdjs; } set { _dlsqdjs = value; this.NotifyPropertyChanged("dlsqdjs"); } }
        public string dlsqdxgfe { get { return _dlsqdxgfe; } set { _dlsqdxgfe = value; this.NotifyPropertyChanged("dlsqdxgfe"); } }
        public string dpmph { get { return _dpmph; } set { _dpmph = value; this.NotifyPropertyChanged("dpmph"); } }
        public string dw { get { return _dw; } set { _dw = value; this.NotifyPropertyChanged("dw"); } }
        public string fpDm { get { return _fpDm; } set { _fpDm = value; this.NotifyPropertyChanged("fpDm"); } }
        public string fpHm { get { return _fpHm; } set { _fpHm = value; this.NotifyPropertyChanged("fpHm"); } }
        public string fphxz { get { return _fphxz; } set { _fphxz = value; this.NotifyPropertyChanged("fphxz"); } }
        public string fplzdm { get { return _fplzdm; } set { _fplzdm = value; this.NotifyPropertyChanged("fplzdm"); } }
        public string fptdjjg { get { return _fptdjjg; } set { _fptdjjg = value; this.NotifyPropertyChanged("fptdjjg"); } }
        public string fptdjxh { get { return _fptdjxh; } set { _fptdjxh = value; this.NotifyPropertyChanged("fptdjxh"); } }
        public string fpzl_dm { get { return _fpzl_dm; } set { _fpzl_dm = value; this.NotifyPropertyChanged("fpzl_dm"); } }
        public string gcode { get { return _gcode; } set { _gcode = value; this.NotifyPropertyChanged("gcode"); } }
        public string gfdzdh { get { return _gfdzdh; } set { _gfdzdh = value; this.NotifyPropertyChanged("gfdzdh"); } }
        public string gfmc { get { return _gfmc; } set { _gfmc = value; this.NotifyPropertyChanged("gfmc"); } }
        public string gfsh { get { return _gfsh; } set { _gfsh = value; this.NotifyPropertyChanged("gfsh"); } }
        public string gfyhzh { get { return _gfyhzh; } set { _gfyhzh = value; this.NotifyPropertyChanged("gfyhzh"); } }
        public string ghf_mc { get { return _ghf_mc; } set { _ghf_mc = value; this.NotifyPropertyChanged("ghf_mc"); } }
        public string gjm { get { return _gjm; } set { _gjm = value; this.NotifyPropertyChanged("gjm"); } }
        public decimal gjmxhj { get { return _gjmxhj; } set { _gjmxhj = value; this.NotifyPropertyChanged("gjmxhj"); } }
        public string gl_dh { get { return _gl_dh; } set { _gl_dh = value; this.NotifyPropertyChanged("gl_dh"); } }
        public string glxx_no { get { return _glxx_no; } set { _glxx_no = value; this.NotifyPropertyChanged("glxx_no"); } }
        public string gname { get { return _gname; } set { _gname = value; this.NotifyPropertyChanged("gname"); } }
        public string gross_wt { get { return _gross_wt; } set { _gross_wt = value; this.NotifyPropertyChanged("gross_wt"); } }
        public string gxhtWh { get { return _gxhtWh; } set { _gxhtWh = value; this.NotifyPropertyChanged("gxhtWh"); } }
        public decimal hanse { get { return _hanse; } set { _hanse = value; this.NotifyPropertyChanged("hanse"); } }
        public string hc { get { return _hc; } set { _hc = value; this.NotifyPropertyChanged("hc"); } }
        public decimal hjhsje { get { return _hjhsje; } set { _hjhsje = value; this.NotifyPropertyChanged("hjhsje"); } }
        public string hs_name { get { return _hs_name; } set { _hs_name = value; this.NotifyPropertyChanged("hs_name"); } }
        public decimal hsdj { get { return _hsdj; } set { _hsdj = value; this.NotifyPropertyChanged("hsdj"); } }
        public string htdrrq { get { return _htdrrq; } set { _htdrrq = value; this.NotifyPropertyChanged("htdrrq"); } }
        public string hwlbzt { get { return _hwlbzt; } set { _hwlbzt = value; this.NotifyPropertyChanged("hwlbzt"); } }
        public string hwmc { get { return _hwmc; } set { _hwmc = value; this.NotifyPropertyChanged("hwmc"); } }
        public string hydm { get { return _hydm; } set { _hydm = value; this.NotifyPropertyChanged("hydm"); } }
        public string hzbz { get { return _hzbz; } set { _hzbz = value; this.NotifyPropertyChanged("hzbz"); } }
        public string hzfpqdbbh { get { return _hzfpqdbbh; } set { _hzfpqdbbh = value; this.NotifyPropertyChanged("hzfpqdbbh"); } }
        public string hzfpqddm { get { return _hzfpqddm; } set { _hzfpqddm = value; this.NotifyPropertyChanged("hzfpqddm"); } }
        public string hzfpsqlsh { get { return _hzfpsqlsh; } set { _hzfpsqlsh = value; this.NotifyPropertyChanged("hzfpsqlsh"); } }
        /// <summary>
        /// id is separate from uuid, ID and kp_id, and GetKey ignores it. Two rows that share an id
        /// but carry different uuid values therefore get different keys.
        /// </summary>
        public string id { get { return _id; } set { _id = value; this.NotifyPropertyChanged("id"); } }
        public string insert_dept_id { get { return _insert_dept_id; } set { _insert_dept_id = value; this.NotifyPropertyChanged("insert_dept_id"); } }
        public string insert_op_id { get { return _insert_op_id; } set { _insert_op_id = value; this.NotifyPropertyChanged("insert_op_id"); } }
        /// <summary>
        /// insert_time takes a DateTime? and is not stamped automatically, so assigning the current
        /// time is the caller's step. The notification fires even when null is assigned.
        /// </summary>
        public DateTime? insert_time { get { return _insert_time; } set { _insert_time = value; this.NotifyPropertyChanged("insert_time"); } }
        public bool isCheck { get { return _isCheck; } set { _isCheck = value; this.NotifyPropertyChanged("isCheck"); } }
        public bool ischeck { get { return _ischeck; } set { _ischeck = value; this.NotifyPropertyChanged("ischeck"); } }
        public string jdjbah { get { return _jdjbah; } set { _jdjbah = value; this.NotifyPropertyChanged("jdjbah"); } }
        public decimal jehj { get { return _jehj; } set { _jehj = value; this.NotifyPropertyChanged("jehj"); } }
        public string jeyfb { get { return _jeyfb; } set { _jeyfb = value; this.NotifyPropertyChanged("jeyfb"); } }
        public string jkshtdbh { get { return _jkshtdbh; } set { _jkshtdbh = value; this.NotifyPropertyChanged("jkshtdbh"); } }
        public string jldw { get { return _jldw; } set { _jldw = value; this.NotifyPropertyChanged("jldw"); } }
        public decimal jshj { get { return _jshj; } set { _jshj = value; this.NotifyPropertyChanged("jshj"); } }
        public decimal jshjXx { get { return _jshjXx; } set { _jshjXx = value; this.NotifyPropertyChanged("jshjXx"); } }
        public string jshxhyx { get { return _jshxhyx; } set { _jshxhyx = value; this.NotifyPropertyChanged("jshxhyx"); } }
        public string jyjlbh { get { return _jyjlbh; } set { _jyjlbh = value; this.NotifyPropertyChanged("jyjlbh"); } }
        public string jylx { get { return _jylx; } set { _jylx = value; this.NotifyPropertyChanged("jylx"); } }
        public decimal kchjkcwzzbkszshj { get { return _kchjkcwzzbkszshj; } set { _kchjkcwzzbkszshj = value; this.NotifyPropertyChanged("kchjkcwzzbkszshj"); } }
        public decimal kchzsl { get { return _kchzsl; } set { _kchzsl = value; this.NotifyPropertyChanged("kchzsl"); } }
        public decimal kp_bhszje { get { return _kp_bhszje; } set { _kp_bhszje = value; this.NotifyPropertyChanged("kp_bhszje"); } }
        public string kp_cmsxmc { get { return _kp_cmsxmc; } set { _kp_cmsxmc = value; this.NotifyPropertyChanged("kp_cmsxmc"); } }
        public decimal kp_cost { get { return _kp_cost; } set { _kp_cost = value; this.NotifyPropertyChanged("kp_cost"); } }
        public decimal kp_je { get { return _kp_je; } set { _kp_je = value; this.NotifyPropertyChanged("kp_je"); } }
        public string kp_no { get { return _kp_no; } set { _kp_no = value; this.NotifyPropertyChanged("kp_no"); } }
        public string kp_tzd_bgd { get { return _kp_tzd_bgd; } set { _kp_tzd_bgd = value; this.NotifyPropertyChanged("kp_tzd_bgd"); } }
        public string kp_tzd_no { get { return _kp_tzd_no; } set { _kp_tzd_no = value; this.NotifyPropertyChanged("kp_tzd_no"); } }
        public string kp_uuid { get { return _kp_uuid; } set { _kp_uuid = value; this.NotifyPropertyChanged("kp_uuid"); } }
        public string kpr { get { return _kpr; } set { _kpr = value; this.NotifyPropertyChanged("kpr"); } }
        public string kxse { get { return _kxse; } set { _kxse = value; this.NotifyPropertyChanged("kxse"); } }
        public string ldjsyxsjyx { get { return _ldjsyxsjyx; } set { _ldjsyxsjyx = value; this.NotifyPropertyChanged("ldjsyxsjyx"); } }
        public string lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        /// <summary>
        /// log_amt is a string, so amounts stored here compare as text, not as numbers. For example
        /// "100.0" and "100" are unequal strings although they are equal decimals.
        /// </summary>
        public string log_amt { get { return _log_amt; } set { _log_amt = value; this.NotifyPropertyChanged("log_amt"); } }
        public string lwxh { get { return _lwxh; } set { _lwxh = value; this.NotifyPropertyChanged("lwxh"); } }
        public string mrrq { get { return _mrrq; } set { _mrrq = value; this.NotifyPropertyChanged("mrrq"); } }
        public string net_wt { get { return _net_wt; } set { _net_wt = value; this.NotifyPropertyChanged("net_wt"); } }
        public string part_no { get { return _part_no; } set { _part_no = value; this.NotifyPropertyChanged("part_no"); } }
        public string pk_g_qty { get { return _pk_g_qty; } set { _pk_g_qty = value; this.NotifyPropertyChanged("pk_g_qty"); } }
        public string qddh { get { return _qddh; } set { _qddh = value; this.NotifyPropertyChanged("qddh"); } }
        public string qjh { get { return _qjh; } set { _qjh = value; this.NotifyPropertyChanged("qjh"); } }
        /// <summary>
        /// qnt is text like pk_g_qty and gross_wt, while wk_qnt, dq_qnt and wkqnt are decimal.
        /// Nothing copies values between the text and decimal forms.
        /// </summary>
        public string qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string qycjgly_zjlx_dm { get { return _qycjgly_zjlx_dm; } set { _qycjgly_zjlx_dm = value; this.NotifyPropertyChanged("qycjgly_zjlx_dm"); } }
        public string qylx { get { return _qylx; } set { _qylx = value; this.NotifyPropertyChanged("qylx"); } }
        public string qzbz { get { return _qzbz; } set { _qzbz = value; this.NotifyPropertyChanged("qzbz"); } }
        public decimal rzdz { get { return _rzdz; } set { _rzdz = value; this.NotifyPropertyChanged("rzdz"); } }
        public decimal sehj { get { return _sehj; } set { _sehj = value; this.NotifyPropertyChanged("sehj"); } }
        public string seyfb { get { return _seyfb; } set { _seyfb = value; this.NotifyPropertyChanged("seyfb"); } }
        public string sffkht { get { return _sffkht; } set { _sffkht = value; this.NotifyPropertyChanged("sffkht"); } }
        public string sfyjdjbah { get { return _sfyjdjbah; } set { _sfyjdjbah = value; this.NotifyPropertyChanged("sfyjdjbah"); } }
        public string sheqxh { get { return _sheqxh; } set { _sheqxh = value; this.NotifyPropertyChanged("sheqxh"); } }
        public string sjxl { get { return _sjxl; } set { _sjxl = value; this.NotifyPropertyChanged("sjxl"); } }
        public decimal slv { get { return _slv; } set { _slv = value; this.NotifyPropertyChanged("slv"); } }
        public decimal spareqty { get { return _spareqty; } set { _spareqty = value; this.NotifyPropertyChanged("spareqty"); } }
        public decimal spareqtycal { get { return _spareqtycal; } set { _spareqtycal = value; this.NotifyPropertyChanged("spareqtycal"); } }
        public string spbm { get { return _spbm; } set { _spbm = value; this.NotifyPropertyChanged("spbm"); } }
        public decimal spdj { get { return _spdj; } set { _spdj = value; this.NotifyPropertyChanged("spdj"); } }
        public decimal spje { get { return _spje; } set { _spje = value; this.NotifyPropertyChanged("spje"); } }
        public string spmc { get { return _spmc; } set { _spmc = value; this.NotifyPropertyChanged("spmc"); } }
        public decimal spse { get { return _spse; } set { _spse = value; this.NotifyPropertyChanged("spse"); } }
        public decimal spsl { get { return _spsl; } set { _spsl = value; this.NotifyPropertyChanged("spsl"); } }
        public string swry { get { return _swry; } set { _swry = value; this.NotifyPropertyChanged("swry"); } }
        public string sxh { get { return _sxh; } set { _sxh = value; this.NotifyPropertyChanged("sxh"); } }
        public decimal tax_amount { get { return _tax_amount; } set { _tax_amount = value; this.NotifyPropertyChanged("tax_amount"); } }
        public decimal tsje { get { return _tsje; } set { _tsje = value; this.NotifyPropertyChanged("tsje"); } }
        public bool tycflag { get { return _tycflag; } set { _tycflag = value; this.NotifyPropertyChanged("tycflag"); } }
        public string tzd_id { get { return _tzd_id; } set { _tzd_id = value; this.NotifyPropertyChanged("tzd_id"); } }
        /// <summary>
        /// tzd_je and tzd_zje keep null separate from zero. By lifted operators, tzd_je + tzd_zje
        /// gives null when either one is null, not the other's value.
        /// </summary>
        public decimal? tzd_je { get { return _tzd_je; } set { _tzd_je = value; this.NotifyPropertyChanged("tzd_je"); } }
        public string tzd_no { get { return _tzd_no; } set { _tzd_no = value; this.NotifyPropertyChanged("tzd_no"); } }
        public decimal? tzd_zje { get { return _tzd_zje; } set { _tzd_zje = value; this.NotifyPropertyChanged("tzd_zje"); } }
        public string tzdbh { get { return _tzdbh; } set { _tzdbh = value; this.NotifyPropertyChanged("tzdbh"); } }
        public string update_op_id { get { return _update_op_id; } set { _update_op_id = value; this.NotifyPropertyChanged("update_op_id"); } }
        /// <summary>
        /// update_time is nullable and notifies like the rest. Setting it does not change
        /// insert_time.
        /// </summary>
        public DateTime? update_time { get { return _update_time; } set { _update_time = value; this.NotifyPropertyChanged("update_time"); } }
        public decimal wspz_amount { get { return _wspz_amount; } set { _wspz_amount = value; this.NotifyPropertyChanged("wspz_amount"); } }
        public string wzbm_no { get { return _wzbm_no; } set { _wzbm_no = value; this.NotifyPropertyChanged("wzbm_no"); } }
        public string wzsphfwmc { get { return _wzsphfwmc; } set { _wzsphfwmc = value; this.NotifyPropertyChanged("wzsphfwmc"); } }
        public string xfdzdh { get { return _xfdzdh; } set { _xfdzdh = value; this.NotifyPropertyChanged("xfdzdh"); } }
        public string xfmc { get { return _xfmc; } set { _xfmc = value; this.NotifyPropertyChanged("xfmc"); } }
        public string xfsh { get { return _xfsh; } set { _xfsh = value; this.NotifyPropertyChanged("xfsh"); } }
        public string xfyhzh { get { return _xfyhzh; } set { _xfyhzh = value; this.NotifyPropertyChanged("xfyhzh"); } }
        public string xhfsbh { get { return _xhfsbh; } set { _xhfsbh = value; this.NotifyPropertyChanged("xhfsbh"); } }
        public string xpbb { get { return _xpbb; } set { _xpbb = value; this.NotifyPropertyChanged("xpbb"); } }
        public string xxcpzt { get { return _xxcpzt; } set { _xxcpzt = value; this.NotifyPropertyChanged("xxcpzt"); } }
        public decimal ydj { get { return _ydj; } set { _ydj = value; this.NotifyPropertyChanged("ydj"); } }
        public decimal yfje_cz { get { return _yfje_cz; } set { _yfje_cz = value; this.NotifyPropertyChanged("yfje_cz"); } }
        public string yfpmxxh { get { return _yfpmxxh; } set { _yfpmxxh = value; this.NotifyPropertyChanged("yfpmxxh"); } }
        public string yjfhrq { get { return _yjfhrq; } set { _yjfhrq = value; this.NotifyPropertyChanged("yjfhrq"); } }
        public string yjwctime { get { return _yjwctime; } set { _yjwctime = value; this.NotifyPropertyChanged("yjwctime"); } }
        public decimal yshj { get { return _yshj; } set { _yshj = value; this.NotifyPropertyChanged("yshj"); } }
        public decimal yspsl { get { return _yspsl; } set { _yspsl = value; this.NotifyPropertyChanged("yspsl"); } }
        public string zcxlh { get { return _zcxlh; } set { _zcxlh = value; this.NotifyPropertyChanged("zcxlh"); } }
        public string zffs { get { return _zffs; } set { _zffs = value; this.NotifyPropertyChanged("zffs"); } }
        public string zqbmbh { get { return _zqbmbh; } set { _zqbmbh = value; this.NotifyPropertyChanged("zqbmbh"); } }
        public decimal zs { get { return _zs; } set { _zs = value; this.NotifyPropertyChanged("zs"); } }
        public decimal zsl { get { return _zsl; } set { _zsl = value; this.NotifyPropertyChanged("zsl"); } }
        public string zsqylbdm { get { return _zsqylbdm; } set { _zsqylbdm = value; this.NotifyPropertyChanged("zsqylbdm"); } }
        public string zxbh { get { return _zxbh; } set { _zxbh = value; this.NotifyPropertyChanged("zxbh"); } }
        public string zzqyhyx { get { return _zzqyhyx; } set { _zzqyhyx = value; this.NotifyPropertyChanged("zzqyhyx"); } }
        public string zztymc { get { return _zztymc; } set { _zztymc = value; this.NotifyPropertyChanged("zztymc"); } }
        #endregion
    
        #region 调用方使用的列
        private string _Mark_no;
        private string _Ykje;
        private decimal _hjje;
        private decimal _kp_se;
        /// <summary>
        /// Mark_no, Ykje, hjje and kp_se form their own small group. Ykje is a string while hjje
        /// and kp_se are decimal, so arithmetic mixing them needs a parse first.
        /// </summary>
        public string Mark_no { get { return _Mark_no; } set { _Mark_no = value; this.NotifyPropertyChanged("Mark_no"); } }
        public string Ykje { get { return _Ykje; } set { _Ykje = value; this.NotifyPropertyChanged("Ykje"); } }
        public decimal hjje { get { return _hjje; } set { _hjje = value; this.NotifyPropertyChanged("hjje"); } }
        public decimal kp_se { get { return _kp_se; } set { _kp_se = value; this.NotifyPropertyChanged("kp_se"); } }
        #endregion
    

        /// <summary>
        /// 行的键（主键 uuid），用于按行记录剩余数量
        /// </summary>
        public string GetKey()
        {
            // Returns uuid as it stands at the moment of the call. If uuid changes later, a key
            // taken earlier no longer matches. A row whose uuid was never set yields null, which a
            // Dictionary would reject as a key.
            return uuid;
        }
        #region 调用方使用的列
        private string _flv_tip;
        /// <summary>
        /// flv_tip, hsje_tip, je_tip and spmc_tip are free text with no link to the values their
        /// names resemble. Setting je leaves je_tip untouched.
        /// </summary>
        public string flv_tip { get { return _flv_tip; } set { _flv_tip = value; this.NotifyPropertyChanged("flv_tip"); } }
        private string _hsje_tip;
        public string hsje_tip { get { return _hsje_tip; } set { _hsje_tip = value; this.NotifyPropertyChanged("hsje_tip"); } }
        private string _je_tip;
        public string je_tip { get { return _je_tip; } set { _je_tip = value; this.NotifyPropertyChanged("je_tip"); } }
        private string _spmc_tip;
        public string spmc_tip { get { return _spmc_tip; } set { _spmc_tip = value; this.NotifyPropertyChanged("spmc_tip"); } }
        private string _hzxxbbh;
        public string hzxxbbh { get { return _hzxxbbh; } set { _hzxxbbh = value; this.NotifyPropertyChanged("hzxxbbh"); } }
        private decimal _kp_hcje;
        /// <summary>
        /// kp_hcje and kp_hcse are decimals that start at 0m. kp_je, kp_se and kp_cost are separate
        /// members.
        /// </summary>
        public decimal kp_hcje { get { return _kp_hcje; } set { _kp_hcje = value; this.NotifyPropertyChanged("kp_hcje"); } }
        private decimal _kp_hcse;
        public decimal kp_hcse { get { return _kp_hcse; } set { _kp_hcse = value; this.NotifyPropertyChanged("kp_hcse"); } }
        #endregion
        #region 调用方使用的列
        private string _kp_tzd_glxx_id;
        /// <summary>
        /// kp_tzd_glxx_id is a separate string from uuid, and GetKey does not consult it.
        /// </summary>
        public string kp_tzd_glxx_id { get { return _kp_tzd_glxx_id; } set { _kp_tzd_glxx_id = value; this.NotifyPropertyChanged("kp_tzd_glxx_id"); } }
        private string _kp_id;
        public string kp_id { get { return _kp_id; } set { _kp_id = value; this.NotifyPropertyChanged("kp_id"); } }
        private string _hs_bm;
        public string hs_bm { get { return _hs_bm; } set { _hs_bm = value; this.NotifyPropertyChanged("hs_bm"); } }
        private string _xhh;
        public string xhh { get { return _xhh; } set { _xhh = value; this.NotifyPropertyChanged("xhh"); } }
        private string _shh;
        public string shh { get { return _shh; } set { _shh = value; this.NotifyPropertyChanged("shh"); } }
        private string _shmc;
        public string shmc { get { return _shmc; } set { _shmc = value; this.NotifyPropertyChanged("shmc"); } }
        private string _hslc;
        public string hslc { get { return _hslc; } set { _hslc = value; this.NotifyPropertyChanged("hslc"); } }
        private string _fp_dm;
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        private decimal _hjbchsje;
        public decimal hjbchsje { get { return _hjbchsje; } set { _hjbchsje = value; this.NotifyPropertyChanged("hjbchsje"); } }
        private decimal _hjbcsl;
        public decimal hjbcsl { get { return _hjbcsl; } set { _hjbcsl = value; this.NotifyPropertyChanged("hjbcsl"); } }
        private decimal _hjbcse;
        public decimal hjbcse { get { return _hjbcse; } set { _hjbcse = value; this.NotifyPropertyChanged("hjbcse"); } }
        private decimal _xkjbcje;
        public decimal xkjbcje { get { return _xkjbcje; } set { _xkjbcje = value; this.NotifyPropertyChanged("xkjbcje"); } }
        private decimal _xkjbcse;
        public decimal xkjbcse { get { return _xkjbcse; } set { _xkjbcse = value; this.NotifyPropertyChanged("xkjbcse"); } }
        private bool _Zj;
        /// <summary>
        /// Zj is a bool stored like the selection flags above. Nothing resets it when other members
        /// change.
        /// </summary>
        public bool Zj { get { return _Zj; } set { _Zj = value; this.NotifyPropertyChanged("Zj"); } }
        // the invoicing-notice create tab (012 InvoiceNotificationCreateViewModel) edits these on a detail row
        private string _bill_no;
        public string bill_no { get { return _bill_no; } set { _bill_no = value; this.NotifyPropertyChanged("bill_no"); } }
        private bool _ischarge;
        /// <summary>
        /// ischarge is a bool and bill_corpbond a decimal, and neither depends on bill_no. A row
        /// can therefore carry a bill_corpbond while bill_no is still null.
        /// </summary>
        public bool ischarge { get { return _ischarge; } set { _ischarge = value; this.NotifyPropertyChanged("ischarge"); } }
        private decimal _bill_corpbond;
        public decimal bill_corpbond { get { return _bill_corpbond; } set { _bill_corpbond = value; this.NotifyPropertyChanged("bill_corpbond"); } }
        private string _bj_reason;
        /// <summary>
        /// bj_reason, hb_reason and other_reason are three independent strings. None is required or
        /// checked here, so an empty reason is stored as is.
        /// </summary>
        public string bj_reason { get { return _bj_reason; } set { _bj_reason = value; this.NotifyPropertyChanged("bj_reason"); } }
        private string _hb_reason;
        public string hb_reason { get { return _hb_reason; } set { _hb_reason = value; this.NotifyPropertyChanged("hb_reason"); } }
        private string _other_reason;
        public string other_reason { get { return _other_reason; } set { _other_reason = value; this.NotifyPropertyChanged("other_reason"); } }
        #endregion
    

        // the red-letter write's (012) names on a notice line: amounts of the write panel, the line's states and check texts
        private decimal _BHSJE_w;
        /// <summary>
        /// The fields in this group end in _w while their properties do not, and the notification
        /// string follows the property: BHSJE notifies "BHSJE", not "_BHSJE_w". BHSJE and bhsje
        /// differ only by case and are two separate members.
        /// </summary>
        public decimal BHSJE { get { return _BHSJE_w; } set { _BHSJE_w = value; this.NotifyPropertyChanged("BHSJE"); } }
        private decimal _SE_w;
        /// <summary>
        /// SE and se are distinct decimal properties: SE is backed by _SE_w and se by _se. Changing
        /// one leaves the other as it was.
        /// </summary>
        public decimal SE { get { return _SE_w; } set { _SE_w = value; this.NotifyPropertyChanged("SE"); } }
        private decimal _dkse_w;
        public decimal dkse { get { return _dkse_w; } set { _dkse_w = value; this.NotifyPropertyChanged("dkse"); } }
        private decimal _KCJE_w;
        public decimal KCJE { get { return _KCJE_w; } set { _KCJE_w = value; this.NotifyPropertyChanged("KCJE"); } }
        private decimal _HJ_w;
        /// <summary>
        /// HJ is stored, not computed from BHSJE and SE. For example, with BHSJE at 100 and SE at
        /// 13, HJ still reads 0 until a caller assigns 113.
        /// </summary>
        public decimal HJ { get { return _HJ_w; } set { _HJ_w = value; this.NotifyPropertyChanged("HJ"); } }
        private decimal _KCL_w;
        /// <summary>
        /// KCL, KCJE and kdje are independent decimals, and none is derived from another in this
        /// class.
        /// </summary>
        public decimal KCL { get { return _KCL_w; } set { _KCL_w = value; this.NotifyPropertyChanged("KCL"); } }
        private decimal _slgl_se_w;
        public decimal slgl_se { get { return _slgl_se_w; } set { _slgl_se_w = value; this.NotifyPropertyChanged("slgl_se"); } }
        private decimal _slgl_je_w;
        public decimal slgl_je { get { return _slgl_je_w; } set { _slgl_je_w = value; this.NotifyPropertyChanged("slgl_je"); } }
        private decimal _slgl_jshj_w;
        /// <summary>
        /// slgl_se, slgl_je and slgl_jshj are separate from se, je and jshj. Assigning one set does
        /// not copy into the other.
        /// </summary>
        public decimal slgl_jshj { get { return _slgl_jshj_w; } set { _slgl_jshj_w = value; this.NotifyPropertyChanged("slgl_jshj"); } }
        private decimal _kdje_w;
        public decimal kdje { get { return _kdje_w; } set { _kdje_w = value; this.NotifyPropertyChanged("kdje"); } }
        private decimal _XMSL_w;
        /// <summary>
        /// XMSL, XMDJ and TZSL are separate from sl, pri and tsl and keep their own values. XMSL
        /// times XMDJ is not stored anywhere in this class.
        /// </summary>
        public decimal XMSL { get { return _XMSL_w; } set { _XMSL_w = value; this.NotifyPropertyChanged("XMSL"); } }
        private decimal _XMDJ_w;
        public decimal XMDJ { get { return _XMDJ_w; } set { _XMDJ_w = value; this.NotifyPropertyChanged("XMDJ"); } }
        private decimal _TZSL_w;
        public decimal TZSL { get { return _TZSL_w; } set { _TZSL_w = value; this.NotifyPropertyChanged("TZSL"); } }
        private decimal _bcje_w;
        public decimal bcje { get { return _bcje_w; } set { _bcje_w = value; this.NotifyPropertyChanged("bcje"); } }
        private decimal _wkqnt_w;
        /// <summary>
        /// wkqnt and wk_qnt are two decimal properties with different notification names. A view
        /// bound to one does not refresh when the other changes.
        /// </summary>
        public decimal wkqnt { get { return _wkqnt_w; } set { _wkqnt_w = value; this.NotifyPropertyChanged("wkqnt"); } }
        private string _ID_w;
        /// <summary>
        /// ID is backed by _ID_w and notifies "ID", while the earlier id notifies "id". They are
        /// separate strings.
        /// </summary>
        public string ID { get { return _ID_w; } set { _ID_w = value; this.NotifyPropertyChanged("ID"); } }
        private string _tsxx_w;
        /// <summary>
        /// tsxx, sebz, jhBL, jebz and dkbz are plain text, and nothing here parses or limits them.
        /// </summary>
        public string tsxx { get { return _tsxx_w; } set { _tsxx_w = value; this.NotifyPropertyChanged("tsxx"); } }
        private string _sebz_w;
        public string sebz { get { return _sebz_w; } set { _sebz_w = value; this.NotifyPropertyChanged("sebz"); } }
        private string _jhBL_w;
        public string jhBL { get { return _jhBL_w; } set { _jhBL_w = value; this.NotifyPropertyChanged("jhBL"); } }
        private string _jebz_w;
        public string jebz { get { return _jebz_w; } set { _jebz_w = value; this.NotifyPropertyChanged("jebz"); } }
        private string _XSFPID_w;
        /// <summary>
        /// XSFPID is a string with no link to uuid or ID in this class.
        /// </summary>
        public string XSFPID { get { return _XSFPID_w; } set { _XSFPID_w = value; this.NotifyPropertyChanged("XSFPID"); } }
        private string _dkbz_w;
        public string dkbz { get { return _dkbz_w; } set { _dkbz_w = value; this.NotifyPropertyChanged("dkbz"); } }
        private bool _IsOverdue_w;
        /// <summary>
        /// IsOverdue and DateState are stored flags, and neither is computed from kp_date. A caller
        /// that changes kp_date also sets them when they must agree.
        /// </summary>
        public bool IsOverdue { get { return _IsOverdue_w; } set { _IsOverdue_w = value; this.NotifyPropertyChanged("IsOverdue"); } }
        private bool _DateState_w;
        public bool DateState { get { return _DateState_w; } set { _DateState_w = value; this.NotifyPropertyChanged("DateState"); } }
        private DateTime? _kp_date_w;
        /// <summary>
        /// kp_date is a nullable date backed by _kp_date_w. It starts null and, like the other
        /// dates, keeps null distinct from any real date.
        /// </summary>
        public DateTime? kp_date { get { return _kp_date_w; } set { _kp_date_w = value; this.NotifyPropertyChanged("kp_date"); } }
    }
}
