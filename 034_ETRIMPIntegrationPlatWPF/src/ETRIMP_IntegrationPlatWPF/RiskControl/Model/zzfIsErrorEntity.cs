/*
 * Holds two separate sets of boolean flags in classes that derive from ObservableObject. Each
 * property is a plain flag: its getter returns the backing field, and its setter stores the value
 * and then calls RaisePropertyChanged with the property's own name. Neither class computes or
 * validates anything, and the two share no state. A few property names appear in both classes, but
 * each class keeps its own fields.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Twelve independent flags, each stored in its own private field and exposed through an
    /// identical get/set pair.
    /// </summary>
    public class zzfIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Bool fields default to false, so a new instance reads every flag as unset until
        /// something assigns it.
        /// </summary>
        private bool _fylx;
        private bool _fynr;
        private bool _kplx;
        private bool _zyfp_no;
        private bool _kprq;
        private bool _amt;
        private bool _sl;
        private bool _se;
        private bool _xfswsbh;
        private bool _xfmc;
        private bool _qsym;
        private bool _jzym;
        public bool fylx 
        {
            get
            {
                return _fylx;
            }
            set
            {
                // The field is written before the notification is raised, so a handler that reads
                // fylx during the notification sees the new value.
                _fylx = value;
                // The setter notifies on every assignment, even when the value has not changed, so
                // writing false over false still raises the call. The string literal must match
                // the property name exactly, so renaming the property without updating it breaks
                // anything that listens by name.
                RaisePropertyChanged("fylx");
            }
        }

        public bool fynr
        {
            get
            {
                return _fynr;
            }
            set
            {
                _fynr = value;
                RaisePropertyChanged("fynr");
            }
        }
        public bool kplx
        {
            get
            {
                return _kplx;
            }
            set
            {
                _kplx = value;
                RaisePropertyChanged("kplx");
            }
        }
        public bool zyfp_no
        {
            get
            {
                return _zyfp_no;
            }
            set
            {
                _zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
        }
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
        public bool xfswsbh
        {
            get
            {
                return _xfswsbh;
            }
            set
            {
                _xfswsbh = value;
                RaisePropertyChanged("xfswsbh");
            }
        }
        public bool xfmc
        {
            get
            {
                return _xfmc;
            }
            set
            {
                _xfmc = value;
                RaisePropertyChanged("xfmc");
            }
        }
        public bool qsym
        {
            get
            {
                return _qsym;
            }
            set
            {
                _qsym = value;
                RaisePropertyChanged("qsym");
            }
        }
        public bool jzym
        {
            get
            {
                return _jzym;
            }
            set
            {
                _jzym = value;
                // Same store-then-notify order as every other setter, so every flag in this class
                // behaves the same way under assignment.
                RaisePropertyChanged("jzym");
            }
        }
    }

    /// <summary>
    /// Eight flags in the same pattern as the class above. The zyfp_no, sl and se properties here
    /// have their own fields, so setting them on this class never changes the same-named flags of
    /// the other class.
    /// </summary>
    public class zzf_fymxIsErrorEntity : ObservableObject
    {
        private bool _zyfp_no;
        private bool _fymc;
        private bool _unit;
        private bool _qnt;
        private bool _pri;
        private bool _je;
        private bool _sl;
        private bool _se;
        public bool zyfp_no
        {
            get
            {
                return _zyfp_no;
            }
            set
            {
                // The field is stored first and the notification uses the literal "zyfp_no", the
                // same text the other class uses for its own, unrelated property.
                _zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
        }
        public bool fymc
        {
            get
            {
                return _fymc;
            }
            set
            {
                _fymc = value;
                RaisePropertyChanged("fymc");
            }
        }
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
        public bool qnt
        {
            get
            {
                return _qnt;
            }
            set
            {
                _qnt = value;
                RaisePropertyChanged("qnt");
            }
        }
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
        public bool se
        {
            get
            {
                return _se;
            }
            set
            {
                // Like every other setter here, it overwrites the field unconditionally with no
                // comparison against the old value.
                _se = value;
                // The property name passed here must stay in step with the property declaration,
                // as in every other setter.
                RaisePropertyChanged("se");
            }
        }
    }
}
