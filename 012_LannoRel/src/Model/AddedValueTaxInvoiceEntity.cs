/*
 * Holds a set of named boolean flags that other code can read, set and observe through change
 * notification. The first 27 properties all start true, and each setter stores the value and then
 * passes the property's own name to the inherited RaisePropertyChanged. The last six start false
 * and follow the same store-then-notify order. No property depends on another and nothing here
 * needs an order of calls, so any flag can be set at any time without touching the rest.
 */
using ElraDor.Helper;

namespace LannoRel.Model
{
    /// <summary>
    /// Inheriting from ObservableObject supplies RaisePropertyChanged, which every setter in the
    /// class relies on, so changing the base class means each setter needs another way to announce
    /// changes.
    /// </summary>
    public class AddedValueTaxInvoiceEntity : ObservableObject
    {
        /// <summary>
        /// Each flag in this first group starts as true, so a fresh instance reports every one of
        /// them as set until code clears it; the constructor adds nothing to these defaults.
        /// </summary>
        private bool _uuid = true;
        public bool uuid
        {
            get
            {
                return _uuid;
            }
            set
            {
                // The backing field is written before the notification is raised, so anything that
                // reacts to the change and reads uuid already sees the new value.
                _uuid = value;
                // The string must equal the property name exactly, because a mismatch would notify
                // under a name that doesn't match the property. There is no equality check, so
                // assigning the current value again still raises the notification.
                RaisePropertyChanged("uuid");
            }
        }

        private bool _xh = true;
        public bool xh
        {
            get
            {
                return _xh;
            }
            set
            {
                _xh = value;
                RaisePropertyChanged("xh");
            }
        }

        private bool _op_user = true;
        public bool op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                _op_user = value;
                RaisePropertyChanged("op_user");
            }
        }

        private bool _op_date = true;
        public bool op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                _op_date = value;
                RaisePropertyChanged("op_date");
            }
        }

        private bool _tz_user = true;
        public bool tz_user
        {
            get
            {
                return _tz_user;
            }
            set
            {
                _tz_user = value;
                RaisePropertyChanged("tz_user");
            }
        }

        private bool _tz_date = true;
        public bool tz_date
        {
            get
            {
                return _tz_date;
            }
            set
            {
                _tz_date = value;
                RaisePropertyChanged("tz_date");
            }
        }

        private bool _bgd_no = true;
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

        private bool _je = true;
        public bool je
        {
            get
            {
                return _je;
            }
            set
            {
                _je = value;
                RaisePropertyChanged("je");
            }
        }

        private bool _pri = true;
        public bool pri
        {
            get
            {
                return _pri;
            }
            set
            {
                _pri = value;
                RaisePropertyChanged("pri");
            }
        }

        private bool _amt = true;
        public bool amt
        {
            get
            {
                return _amt;
            }
            set
            {
                _amt = value;
                RaisePropertyChanged("amt");
            }
        }

        private bool _gxht_no = true;
        public bool gxht_no
        {
            get
            {
                return _gxht_no;
            }
            set
            {
                _gxht_no = value;
                RaisePropertyChanged("gxht_no");
            }
        }

        private bool _sl = true;
        public bool sl
        {
            get
            {
                return _sl;
            }
            set
            {
                _sl = value;
                RaisePropertyChanged("sl");
            }
        }

        private bool _se = true;
        public bool se
        {
            get
            {
                return _se;
            }
            set
            {
                _se = value;
                RaisePropertyChanged("se");
            }
        }

        private bool _jghj = true;
        public bool jghj
        {
            get
            {
                return _jghj;
            }
            set
            {
                _jghj = value;
                RaisePropertyChanged("jghj");
            }
        }

        private bool _note = true;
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

        private bool _fp_dm = true;
        public bool fp_dm
        {
            get
            {
                return _fp_dm;
            }
            set
            {
                _fp_dm = value;
                RaisePropertyChanged("fp_dm");
            }
        }

        private bool _fp_no = true;
        public bool fp_no
        {
            get
            {
                return _fp_no;
            }
            set
            {
                _fp_no = value;
                RaisePropertyChanged("fp_no");
            }
        }

        private bool _kprq = true;
        public bool kprq
        {
            get
            {
                return _kprq;
            }
            set
            {
                _kprq = value;
                RaisePropertyChanged("kprq");
            }
        }

        private bool _kp_tzd_id = true;
        public bool kp_tzd_id
        {
            get
            {
                return _kp_tzd_id;
            }
            set
            {
                _kp_tzd_id = value;
                RaisePropertyChanged("kp_tzd_id");
            }
        }

        private bool _ggxh = true;
        public bool ggxh
        {
            get
            {
                return _ggxh;
            }
            set
            {
                _ggxh = value;
                RaisePropertyChanged("ggxh");
            }
        }

        private bool _cmname = true;
        public bool cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }

        private bool _cmcode = true;
        public bool cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }

        private bool _unit = true;
        public bool unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
                RaisePropertyChanged("unit");
            }
        }

        private bool _tsl = true;
        public bool tsl
        {
            get
            {
                return _tsl;
            }
            set
            {
                _tsl = value;
                RaisePropertyChanged("tsl");
            }
        }

        private bool _tse = true;
        public bool tse
        {
            get
            {
                return _tse;
            }
            set
            {
                _tse = value;
                RaisePropertyChanged("tse");
            }
        }

        private bool _wk_qnt = true;
        public bool wk_qnt
        {
            get
            {
                return _wk_qnt;
            }
            set
            {
                _wk_qnt = value;
                RaisePropertyChanged("wk_qnt");
            }
        }

        /// <summary>
        /// zdkkamt is the last of the true-by-default group; a new flag added to this group needs
        /// its own initialiser of true, since the constructor sets nothing.
        /// </summary>
        private bool _zdkkamt = true;
        public bool zdkkamt
        {
            get
            {
                return _zdkkamt;
            }
            set
            {
                _zdkkamt = value;
                RaisePropertyChanged("zdkkamt");
            }
        }

        /// <summary>
        /// The body is empty because all defaults come from the field initialisers, which run
        /// before it: true for the first group, and false for the six flags below that have no
        /// initialiser.
        /// </summary>
        public AddedValueTaxInvoiceEntity()
        {
        }
    

        // the link dialog's error flags (declaration quantity, commodity code)
        private bool _bgd_dzsl_w;
        /// <summary>
        /// The backing field carries a _w suffix that the notified name does not; the setter
        /// announces "bgd_dzsl", the public name, which is the one observers see.
        /// </summary>
        public bool bgd_dzsl { get { return _bgd_dzsl_w; } set { _bgd_dzsl_w = value; this.RaisePropertyChanged("bgd_dzsl"); } }
        private bool _bgd_spbm_w;
        public bool bgd_spbm { get { return _bgd_spbm_w; } set { _bgd_spbm_w = value; this.RaisePropertyChanged("bgd_spbm"); } }
        // the red-letter write's error flags (invoice code, number, kind, category)
        private bool _WarningFPdm_w;
        /// <summary>
        /// Like the flags above, these setters raise notification on every assignment, so setting
        /// WarningFPdm to false when it is already false still notifies.
        /// </summary>
        public bool WarningFPdm { get { return _WarningFPdm_w; } set { _WarningFPdm_w = value; this.RaisePropertyChanged("WarningFPdm"); } }
        private bool _WarningFPhm_w;
        public bool WarningFPhm { get { return _WarningFPhm_w; } set { _WarningFPhm_w = value; this.RaisePropertyChanged("WarningFPhm"); } }
        private bool _fpzldm_error_w;
        /// <summary>
        /// Starts false as the C# default for bool, unlike the first group, so a new instance shows
        /// none of these six flags as set.
        /// </summary>
        public bool fpzldm_error { get { return _fpzldm_error_w; } set { _fpzldm_error_w = value; this.RaisePropertyChanged("fpzldm_error"); } }
        private bool _cplb_error_w;
        /// <summary>
        /// Last of the six false-by-default flags; it follows the same store-then-notify pattern,
        /// with the notified name cplb_error matching the public property rather than the
        /// _cplb_error_w field.
        /// </summary>
        public bool cplb_error { get { return _cplb_error_w; } set { _cplb_error_w = value; this.RaisePropertyChanged("cplb_error"); } }
    }

}
