/*
 * Holds one boolean per named field and exposes each through a property whose setter stores the
 * value and then calls RaisePropertyChanged, inherited from ObservableObject, with that property's
 * name. No member reads or changes another, so flags are independent and can be set in any order.
 * Every flag starts false because the fields are never initialised and the constructor is empty. A
 * caller sets the flags it needs, and each assignment is reported by name to whatever listens
 * through the base class.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// The type has only paired fields and properties, with no logic of its own; behaviour beyond
    /// storing values comes from ObservableObject.
    /// </summary>
    public class WMCkshInfoIsErrorEntity : ObservableObject
    {
		/// <summary>
		/// Each backing field is private and written only by its property's setter, so a direct
		/// write here would skip the notification call.
		/// </summary>
		private bool _sb_ym;

		private bool _sb_pc;

		private bool _sb_no;

		private bool _inv_no;

		private bool _bgd_no;

		private bool _jxs_date;

		private bool _bicode_ID;

		private bool _bicode;

		private bool _biname;

		private bool _yb_amt;

		private bool _yb_hl;

		private bool _rmb_amt;

		private bool _srpz_no;

		private bool _sh_date;

		private bool _jhfscode_ID;

		private bool _jhfscode;

		private bool _jhfsname;

		private bool _bkcode;

		private bool _busicode;

		private bool _sh_bicode_ID;

		private bool _sh_bicode;

		private bool _sh_biname;

		private bool _sh_yb_amt;

		private bool _sh_yb_hl;

		private bool _sh_rmb_amt;

		private bool _fh_user;

		private bool _fh_addr;

		private bool _fjksfh_yy;

		private bool _fjkdfh_yy;

		private bool _note;

		private bool _sb_flag;

		private bool _sh_flag;

		private bool _bsy;

		private bool _rsv_str;

		private bool _flag;
		/// <summary>
		/// Every property follows this shape: the getter returns the field unchanged, and the
		/// setter assigns first and notifies second.
		/// </summary>
		public bool sb_ym
		{
			get
			{
				return _sb_ym;
			}
			set
			{
				// Assigning before the notification means a listener that reads sb_ym during the
				// call sees the new value rather than the old one.
				_sb_ym = value;
				// The string must match the property name exactly; renaming the property without
				// this literal would report a name that no longer exists. The call is made even
				// when the new value equals the old, so setting true twice notifies twice.
				RaisePropertyChanged("sb_ym");
			}
		}
		public bool sb_pc
		{
			get
			{
				return _sb_pc;
			}
			set
			{
				_sb_pc = value;
				RaisePropertyChanged("sb_pc");
			}
		}
		public bool sb_no
		{
			get
			{
				return _sb_no;
			}
			set
			{
				_sb_no = value;
				RaisePropertyChanged("sb_no");
			}
		}
		public bool inv_no
		{
			get
			{
				return _inv_no;
			}
			set
			{
				_inv_no = value;
				RaisePropertyChanged("inv_no");
			}
		}
		public bool bgd_no
		{
			get
			{
				return _bgd_no;
			}
			set
			{
				_bgd_no = value;
				RaisePropertyChanged("bgd_no");
			}
		}
		public bool jxs_date
		{
			get
			{
				return _jxs_date;
			}
			set
			{
				_jxs_date = value;
				RaisePropertyChanged("jxs_date");
			}
		}
		/// <summary>
		/// bicode_ID, bicode and biname are separate flags; setting one leaves the other two as
		/// they were.
		/// </summary>
		public bool bicode_ID
		{
			get
			{
				return _bicode_ID;
			}
			set
			{
				_bicode_ID = value;
				RaisePropertyChanged("bicode_ID");
			}
		}
		public bool bicode
		{
			get
			{
				return _bicode;
			}
			set
			{
				_bicode = value;
				RaisePropertyChanged("bicode");
			}
		}
		public bool biname
		{
			get
			{
				return _biname;
			}
			set
			{
				_biname = value;
				RaisePropertyChanged("biname");
			}
		}
		public bool yb_amt
		{
			get
			{
				return _yb_amt;
			}
			set
			{
				_yb_amt = value;
				RaisePropertyChanged("yb_amt");
			}
		}
		public bool yb_hl
		{
			get
			{
				return _yb_hl;
			}
			set
			{
				_yb_hl = value;
				RaisePropertyChanged("yb_hl");
			}
		}
		public bool rmb_amt
		{
			get
			{
				return _rmb_amt;
			}
			set
			{
				_rmb_amt = value;
				RaisePropertyChanged("rmb_amt");
			}
		}
		public bool srpz_no
		{
			get
			{
				return _srpz_no;
			}
			set
			{
				_srpz_no = value;
				RaisePropertyChanged("srpz_no");
			}
		}
		public bool sh_date
		{
			get
			{
				return _sh_date;
			}
			set
			{
				_sh_date = value;
				RaisePropertyChanged("sh_date");
			}
		}
		public bool jhfscode_ID
		{
			get
			{
				return _jhfscode_ID;
			}
			set
			{
				_jhfscode_ID = value;
				RaisePropertyChanged("jhfscode_ID");
			}
		}
		public bool jhfscode
		{
			get
			{
				return _jhfscode;
			}
			set
			{
				_jhfscode = value;
				RaisePropertyChanged("jhfscode");
			}
		}
		public bool jhfsname
		{
			get
			{
				return _jhfsname;
			}
			set
			{
				_jhfsname = value;
				RaisePropertyChanged("jhfsname");
			}
		}
		public bool bkcode
		{
			get
			{
				return _bkcode;
			}
			set
			{
				_bkcode = value;
				RaisePropertyChanged("bkcode");
			}
		}
		public bool busicode
		{
			get
			{
				return _busicode;
			}
			set
			{
				_busicode = value;
				RaisePropertyChanged("busicode");
			}
		}
		/// <summary>
		/// The sh_ properties repeat earlier names with a prefix but keep their own fields, so
		/// sh_bicode and bicode can hold different values.
		/// </summary>
		public bool sh_bicode_ID
		{
			get
			{
				return _sh_bicode_ID;
			}
			set
			{
				_sh_bicode_ID = value;
				RaisePropertyChanged("sh_bicode_ID");
			}
		}
		public bool sh_bicode
		{
			get
			{
				return _sh_bicode;
			}
			set
			{
				_sh_bicode = value;
				RaisePropertyChanged("sh_bicode");
			}
		}
		public bool sh_biname
		{
			get
			{
				return _sh_biname;
			}
			set
			{
				_sh_biname = value;
				RaisePropertyChanged("sh_biname");
			}
		}
		public bool sh_yb_amt
		{
			get
			{
				return _sh_yb_amt;
			}
			set
			{
				_sh_yb_amt = value;
				RaisePropertyChanged("sh_yb_amt");
			}
		}
		public bool sh_yb_hl
		{
			get
			{
				return _sh_yb_hl;
			}
			set
			{
				_sh_yb_hl = value;
				RaisePropertyChanged("sh_yb_hl");
			}
		}
		public bool sh_rmb_amt
		{
			get
			{
				return _sh_rmb_amt;
			}
			set
			{
				_sh_rmb_amt = value;
				RaisePropertyChanged("sh_rmb_amt");
			}
		}
		public bool fh_user
		{
			get
			{
				return _fh_user;
			}
			set
			{
				_fh_user = value;
				RaisePropertyChanged("fh_user");
			}
		}
		public bool fh_addr
		{
			get
			{
				return _fh_addr;
			}
			set
			{
				_fh_addr = value;
				RaisePropertyChanged("fh_addr");
			}
		}
		public bool fjksfh_yy
		{
			get
			{
				return _fjksfh_yy;
			}
			set
			{
				_fjksfh_yy = value;
				RaisePropertyChanged("fjksfh_yy");
			}
		}
		public bool fjkdfh_yy
		{
			get
			{
				return _fjkdfh_yy;
			}
			set
			{
				_fjkdfh_yy = value;
				RaisePropertyChanged("fjkdfh_yy");
			}
		}
		public bool note
		{
			get
			{
				return _note;
			}
			set
			{
				_note = value;
				RaisePropertyChanged("note");
			}
		}
		public bool sb_flag
		{
			get
			{
				return _sb_flag;
			}
			set
			{
				_sb_flag = value;
				RaisePropertyChanged("sb_flag");
			}
		}
		public bool sh_flag
		{
			get
			{
				return _sh_flag;
			}
			set
			{
				_sh_flag = value;
				RaisePropertyChanged("sh_flag");
			}
		}
		public bool bsy
		{
			get
			{
				return _bsy;
			}
			set
			{
				_bsy = value;
				RaisePropertyChanged("bsy");
			}
		}
		/// <summary>
		/// rsv_str is a bool like every other member here, whatever its name suggests.
		/// </summary>
		public bool rsv_str
		{
			get
			{
				return _rsv_str;
			}
			set
			{
				_rsv_str = value;
				RaisePropertyChanged("rsv_str");
			}
		}
		/// <summary>
		/// flag is a separate field from sb_flag and sh_flag; none of the three is derived from the
		/// others.
		/// </summary>
		public bool flag
		{
			get
			{
				return _flag;
			}
			set
			{
				_flag = value;
				RaisePropertyChanged("flag");
			}
		}
		/// <summary>
		/// The parameterless constructor sets nothing, so a new instance reports false for all
		/// flags until a setter runs, and no notification is sent at construction.
		/// </summary>
		public WMCkshInfoIsErrorEntity()
		{
		}
	}
}
