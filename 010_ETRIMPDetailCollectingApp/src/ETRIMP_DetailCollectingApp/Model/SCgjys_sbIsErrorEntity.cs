/*
 * Holds 29 independent boolean flags, one per field name, and announces every assignment through
 * RaisePropertyChanged inherited from ObservableObject, so anything listening for property changes
 * can react to each flag by name. No flag is derived from another and no call order is needed,
 * because each property only stores its value and notifies. Every flag starts false, since the
 * constructor sets nothing and bool fields default to false.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Each property pairs a private backing field with a getter that returns it unchanged and a
    /// setter that stores the value and then raises the change with the property's own name.
    /// </summary>
    public class SCgjys_sbIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Code should write this backing field only through sb_ym, because a direct write to
        /// _sb_ym changes the value without raising any notification.
        /// </summary>
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                // The field is stored before the notification, so a handler that reads sb_ym while
                // handling the event already sees the new value; swapping these two lines would
                // hand listeners the old value.
                _sb_ym = value;
                // The setter does not compare the old and new values, so assigning true to a flag
                // that is already true still raises a notification.
                RaisePropertyChanged("sb_ym");
            }
        }
        private bool _sb_no;
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
        }
        private bool _ss_year;
        public bool ss_year
        {
            get { return _ss_year; }
            set
            {
                _ss_year = value;
                RaisePropertyChanged("ss_year");
            }
        }
        private bool _lj_date;
        public bool lj_date
        {
            get { return _lj_date; }
            set
            {
                _lj_date = value;
                RaisePropertyChanged("lj_date");
            }
        }
        private bool _cmcode;
        public bool cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                // The string passed here must match the property name exactly; renaming cmcode
                // without also changing "cmcode" leaves listeners waiting for the new name without
                // any notification.
                RaisePropertyChanged("cmcode");
            }
        }
        private bool _cmname;
        public bool cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }
        private bool _yscs_num;
        public bool yscs_num
        {
            get { return _yscs_num; }
            set
            {
                _yscs_num = value;
                RaisePropertyChanged("yscs_num");
            }
        }
        private bool _zycd_num;
        public bool zycd_num
        {
            get { return _zycd_num; }
            set
            {
                _zycd_num = value;
                RaisePropertyChanged("zycd_num");
            }
        }
        private bool _zytd_num;
        public bool zytd_num
        {
            get { return _zytd_num; }
            set
            {
                _zytd_num = value;
                RaisePropertyChanged("zytd_num");
            }
        }
        private bool _bicode_ID;
        public bool bicode_ID
        {
            // bicode_ID and bicode are separate flags with separate fields, so setting one leaves
            // the other as it was.
            get { return _bicode_ID; }
            set
            {
                _bicode_ID = value;
                RaisePropertyChanged("bicode_ID");
            }
        }
        private bool _bicode;
        public bool bicode
        {
            get { return _bicode; }
            set
            {
                _bicode = value;
                RaisePropertyChanged("bicode");
            }
        }
        private bool _biname;
        public bool biname
        {
            get { return _biname; }
            set
            {
                _biname = value;
                RaisePropertyChanged("biname");
            }
        }
        private bool _yb_amt;
        public bool yb_amt
        {
            get { return _yb_amt; }
            set
            {
                // These setters do no checking and no rounding, so any bool is accepted and kept
                // as it is.
                _yb_amt = value;
                RaisePropertyChanged("yb_amt");
            }
        }
        private bool _yb_hl;
        public bool yb_hl
        {
            get { return _yb_hl; }
            set
            {
                _yb_hl = value;
                RaisePropertyChanged("yb_hl");
            }
        }
        private bool _rmb_amt;
        public bool rmb_amt
        {
            get { return _rmb_amt; }
            set
            {
                _rmb_amt = value;
                RaisePropertyChanged("rmb_amt");
            }
        }
        private bool _usd_amt;
        public bool usd_amt
        {
            get { return _usd_amt; }
            set
            {
                _usd_amt = value;
                RaisePropertyChanged("usd_amt");
            }
        }
        private bool _usd_hl;
        public bool usd_hl
        {
            get { return _usd_hl; }
            set
            {
                _usd_hl = value;
                RaisePropertyChanged("usd_hl");
            }
        }
        private bool _zfjk_amt;
        public bool zfjk_amt
        {
            get { return _zfjk_amt; }
            set
            {
                _zfjk_amt = value;
                RaisePropertyChanged("zfjk_amt");
            }
        }
        private bool _js_amt;
        public bool js_amt
        {
            get { return _js_amt; }
            set
            {
                _js_amt = value;
                RaisePropertyChanged("js_amt");
            }
        }
        private bool _zssl;
        public bool zssl
        {
            get { return _zssl; }
            set
            {
                _zssl = value;
                // Each setter raises exactly one notification and touches only its own field; no
                // setter here raises the name of any other property.
                RaisePropertyChanged("zssl");
            }
        }
        private bool _tsl;
        public bool tsl
        {
            get { return _tsl; }
            set
            {
                _tsl = value;
                RaisePropertyChanged("tsl");
            }
        }
        private bool _ztsce;
        public bool ztsce
        {
            get { return _ztsce; }
            set
            {
                _ztsce = value;
                RaisePropertyChanged("ztsce");
            }
        }
        private bool _ts_amt;
        public bool ts_amt
        {
            get { return _ts_amt; }
            set
            {
                _ts_amt = value;
                RaisePropertyChanged("ts_amt");
            }
        }
        private bool _mdts_ym;
        public bool mdts_ym
        {
            get { return _mdts_ym; }
            set
            {
                _mdts_ym = value;
                RaisePropertyChanged("mdts_ym");
            }
        }
        private bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                // sb_flag, sh_flag and the plain flag below are three distinct properties, and a
                // change to any one of them is reported under that property's name only.
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }
        private bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }
        private bool _note;
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
        }
        private bool _flag;
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                // The name passed here is the single word "flag", so a listener has to compare it
                // exactly rather than by prefix, or it would also react to sb_flag and sh_flag.
                RaisePropertyChanged("flag");
            }
        }
        private bool _bsy;
        public bool bsy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                RaisePropertyChanged("bsy");
            }
        }
        /// <summary>
        /// The constructor takes no arguments and sets nothing, so for example new
        /// SCgjys_sbIsErrorEntity().bsy is false until a caller assigns it.
        /// </summary>
        public SCgjys_sbIsErrorEntity()
        {
        }
    }
}
