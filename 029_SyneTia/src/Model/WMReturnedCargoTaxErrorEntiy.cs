/*
 * Holds forty-seven independent boolean flags. Each flag sits behind a public property whose
 * setter stores the new value and then passes the property's own name, as a string literal, to
 * RaisePropertyChanged, which comes from the ObservableObject base. No flag reads or changes any
 * other, and nothing here combines them, so there is no derived state and no required call order:
 * any property can be read or set at any time, in any sequence. A new instance starts with every
 * flag false, the default for a bool field, until a caller assigns otherwise.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    /// <summary>
    /// The class declares no constructor, so creating one runs only the base ObservableObject
    /// constructor and leaves all forty-seven flags false. The property names are the only keys
    /// that the notifications carry, so renaming a property changes the name reported for it unless
    /// its string literal is changed to match.
    /// </summary>
    public class WMReturnedCargoTaxErrorEntiy : ObservableObject
    {
        /// <summary>
        /// Each backing field pairs with exactly one property below, with the same name minus the
        /// leading underscore. That property's setter is the only code in this class that writes
        /// the field, so every change made through the class goes past a RaisePropertyChanged call.
        /// </summary>
        private bool _ss_ym;
        private bool _sb_no;
        /// <summary>
        /// This field and its property use the two-letter name no as it stands. It is a separate
        /// flag from sb_no, ycj_no and the other names ending in _no, and setting it never touches
        /// them.
        /// </summary>
        private bool _no;
        private bool _hgcode_ID;
        private bool _hgDm;
        private bool _hgcode;
        private bool _hgname;
        private bool _lj_date;
        private bool _bgd_no;
        private bool _dlzm_no;
        private bool _hxd_no;
        private bool _inv_no;
        private bool _zyfp_no;
        private bool _cmcode;
        private bool _cmname;
        private bool _cmunit;
        private bool _hgcmname;
        private bool _qnt;
        private bool _ts_amt;
        private bool _tsl;
        private bool _ts_ym;
        private bool _ysbmdtse;
        private bool _cjssq;
        private bool _ycjmdtse;
        private bool _ytse;
        private bool _ytxfsse;
        private bool _th_qnt;
        private bool _usd_amt;
        private bool _ckjh_amt;
        private bool _ybse;
        private bool _ybxfsse;
        private bool _jks_no;
        private bool _rk_date;
        private bool _dzsbh;
        private bool _dwcode;
        private bool _hgqyDm;
        private bool _nsrmc;
        private bool _note;
        private bool _ycj_no;
        private bool _sb_flag;
        private bool _sh_flag;
        private bool _flag;
        private bool _sb_rsv;
        private bool _bsy;
        /// <summary>
        /// AddTime and Upbool are bool like every other field here, so their properties only ever
        /// hold true or false.
        /// </summary>
        private bool _AddTime;
        private bool _Upbool;
        private bool _yckjh_amt;
        public bool ss_ym
        {
            // NoInlining is a standard runtime attribute that stops the JIT from inlining this
            // accessor, so every read or write stays a real method call. Every getter and setter
            // in the class carries it. It affects only how calls are compiled, not the value
            // stored or the name passed on.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The getter returns the stored flag with no side effect, so reading any property
                // never raises a notification, however often it is called.
                return _ss_ym;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The field is written before RaisePropertyChanged runs, so anything that reacts
                // to the call and reads ss_ym through the getter sees the new value, not the old
                // one. There is no comparison with the current value first. For example, assigning
                // true twice in a row leaves the field true and makes two calls with "ss_ym", one
                // per assignment.
                _ss_ym = value;
                // The literal must match the property name exactly, including case, because it is
                // the only thing tying this call to ss_ym. A misspelled literal would still
                // compile but would report a name that no property in this class has.
                RaisePropertyChanged("ss_ym");
            }
        }

        public bool sb_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _sb_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _sb_no = value;
                // Setting several flags one after another gives one RaisePropertyChanged call per
                // assignment, in the order the assignments run. No setter here groups or delays
                // them. Setting sb_no and then ss_ym gives "sb_no" first and "ss_ym" second.
                RaisePropertyChanged("sb_no");
            }
        }

        public bool no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _no = value;
                RaisePropertyChanged("no");
            }
        }

        public bool hgcode_ID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hgcode_ID;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hgcode_ID = value;
                // hgcode_ID, hgDm, hgcode and hgname are four unrelated flags despite the shared
                // prefix. Setting hgcode to true leaves hgcode_ID false if it was false, and only
                // "hgcode" is passed on.
                RaisePropertyChanged("hgcode_ID");
            }
        }

        public bool hgDm
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hgDm;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hgDm = value;
                RaisePropertyChanged("hgDm");
            }
        }

        public bool hgcode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hgcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hgcode = value;
                // The literal "hgcode" is a prefix of "hgcode_ID". Code that tells properties
                // apart by the passed name must compare whole strings. A prefix test for "hgcode"
                // would also match notifications from hgcode_ID.
                RaisePropertyChanged("hgcode");
            }
        }

        public bool hgname
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hgname;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hgname = value;
                RaisePropertyChanged("hgname");
            }
        }

        public bool lj_date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _lj_date;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _lj_date = value;
                RaisePropertyChanged("lj_date");
            }
        }

        public bool bgd_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _bgd_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
        }

        public bool dlzm_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _dlzm_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _dlzm_no = value;
                RaisePropertyChanged("dlzm_no");
            }
        }

        public bool hxd_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hxd_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hxd_no = value;
                RaisePropertyChanged("hxd_no");
            }
        }

        public bool inv_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _inv_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _inv_no = value;
                // inv_no, zyfp_no, bgd_no, dlzm_no and hxd_no each keep their own field. Writing
                // one of them leaves the other four unchanged and reports only its own name.
                RaisePropertyChanged("inv_no");
            }
        }

        public bool zyfp_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _zyfp_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
        }

        public bool cmcode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _cmcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _cmcode = value;
                // cmcode, cmname, cmunit and hgcmname are separate flags. Changing cmname reports
                // "cmname" and never "hgcmname", even though one name contains the other.
                RaisePropertyChanged("cmcode");
            }
        }

        public bool cmname
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _cmname;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }

        public bool cmunit
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _cmunit;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _cmunit = value;
                RaisePropertyChanged("cmunit");
            }
        }

        public bool hgcmname
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hgcmname;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hgcmname = value;
                RaisePropertyChanged("hgcmname");
            }
        }

        public bool qnt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _qnt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _qnt = value;
                // qnt and th_qnt are separate flags, and "qnt" is the ending of "th_qnt". A
                // listener that matches by suffix rather than by the exact name would treat a
                // change to th_qnt as a change to qnt too.
                RaisePropertyChanged("qnt");
            }
        }

        public bool ts_amt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ts_amt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ts_amt = value;
                // ts_amt, usd_amt, ckjh_amt and yckjh_amt are four independent flags. Like every
                // setter here, this one stores whatever bool it is given, true or false, and
                // checks nothing.
                RaisePropertyChanged("ts_amt");
            }
        }

        public bool tsl
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _tsl;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _tsl = value;
                RaisePropertyChanged("tsl");
            }
        }

        public bool ts_ym
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ts_ym;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ts_ym = value;
                // ts_ym and ss_ym differ by one letter and share no state. Each setter reports
                // only its own literal, so setting ts_ym to true leaves ss_ym as it was.
                RaisePropertyChanged("ts_ym");
            }
        }

        public bool ysbmdtse
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ysbmdtse;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ysbmdtse = value;
                RaisePropertyChanged("ysbmdtse");
            }
        }

        public bool cjssq
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _cjssq;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _cjssq = value;
                RaisePropertyChanged("cjssq");
            }
        }

        public bool ycjmdtse
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ycjmdtse;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ycjmdtse = value;
                // ycjmdtse and ysbmdtse are independent flags with similar spellings. The literal
                // here has to match ycjmdtse exactly, or the call would report the other
                // property's name or a name that does not exist.
                RaisePropertyChanged("ycjmdtse");
            }
        }

        public bool ytse
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ytse;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ytse = value;
                // ytse, ytxfsse, ybse and ybxfsse are set one at a time like every other flag. The
                // class offers no single call that sets them together, so a caller changing all
                // four gets four separate notifications.
                RaisePropertyChanged("ytse");
            }
        }

        public bool ytxfsse
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ytxfsse;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ytxfsse = value;
                RaisePropertyChanged("ytxfsse");
            }
        }

        public bool th_qnt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _th_qnt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _th_qnt = value;
                RaisePropertyChanged("th_qnt");
            }
        }

        public bool usd_amt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _usd_amt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _usd_amt = value;
                RaisePropertyChanged("usd_amt");
            }
        }

        public bool ckjh_amt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ckjh_amt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ckjh_amt = value;
                RaisePropertyChanged("ckjh_amt");
            }
        }

        public bool ybse
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ybse;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ybse = value;
                RaisePropertyChanged("ybse");
            }
        }

        public bool ybxfsse
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ybxfsse;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ybxfsse = value;
                RaisePropertyChanged("ybxfsse");
            }
        }

        public bool jks_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _jks_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _jks_no = value;
                // jks_no and the date-named flags lj_date and rk_date are plain bools here. A true
                // or false assigned to rk_date is stored as given and reported as "rk_date".
                RaisePropertyChanged("jks_no");
            }
        }

        public bool rk_date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _rk_date;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _rk_date = value;
                RaisePropertyChanged("rk_date");
            }
        }

        public bool dzsbh
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _dzsbh;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _dzsbh = value;
                RaisePropertyChanged("dzsbh");
            }
        }

        public bool dwcode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _dwcode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _dwcode = value;
                // dwcode, hgqyDm and nsrmc are independent flags, and each setter writes its field
                // and then reports its own name, in that order.
                RaisePropertyChanged("dwcode");
            }
        }

        public bool hgqyDm
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hgqyDm;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hgqyDm = value;
                // The literal keeps the mixed case of hgqyDm, with a capital D. Reporting it in
                // another case would not match the property name exactly.
                RaisePropertyChanged("hgqyDm");
            }
        }

        public bool nsrmc
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _nsrmc;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _nsrmc = value;
                RaisePropertyChanged("nsrmc");
            }
        }

        public bool note
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _note;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _note = value;
                // note is a bool here like the rest. Assigning it true or false stores that value
                // and reports "note", whatever text-like meaning the name might suggest.
                RaisePropertyChanged("note");
            }
        }

        public bool ycj_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ycj_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ycj_no = value;
                RaisePropertyChanged("ycj_no");
            }
        }

        public bool sb_flag
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _sb_flag;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }

        public bool sh_flag
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _sh_flag;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }

        public bool flag
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _flag;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _flag = value;
                // flag, sb_flag and sh_flag are three distinct properties. "flag" is the ending of
                // the other two names, so exact-name comparison is what keeps a change to sb_flag
                // from looking like a change to flag.
                RaisePropertyChanged("flag");
            }
        }

        public bool sb_rsv
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _sb_rsv;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _sb_rsv = value;
                // sb_rsv and bsy follow the same store-then-report pattern as every other setter,
                // with no check and no link to any other field.
                RaisePropertyChanged("sb_rsv");
            }
        }

        public bool bsy
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _bsy;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bsy = value;
                RaisePropertyChanged("bsy");
            }
        }

        public bool AddTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _AddTime;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _AddTime = value;
                // The literal keeps the capital letters of AddTime. Most names in the class are
                // lowercase, but the passed name still has to match this property's own casing
                // exactly.
                RaisePropertyChanged("AddTime");
            }
        }

        public bool Upbool
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _Upbool;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _Upbool = value;
                // Upbool follows the same pattern. Its setter stores the given bool and then
                // reports "Upbool", with a capital U to match the property name.
                RaisePropertyChanged("Upbool");
            }
        }

        public bool yckjh_amt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _yckjh_amt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The last flag behaves like all the others. The order in which fields or
                // properties are declared has no effect on behaviour: only an assignment to a
                // property triggers its single RaisePropertyChanged call.
                _yckjh_amt = value;
                // This is the last RaisePropertyChanged call in the class. Its literal must match
                // yckjh_amt exactly, which keeps it apart from ckjh_amt even though one name ends
                // with the other.
                RaisePropertyChanged("yckjh_amt");
            }
        }
    }
}
