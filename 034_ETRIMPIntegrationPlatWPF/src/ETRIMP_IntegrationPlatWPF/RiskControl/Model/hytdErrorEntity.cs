/*
 * Holds a fixed set of independent bool flags, each exposed as a property that notifies bound
 * listeners whenever it is assigned. Every setter writes its private backing field and then calls
 * RaisePropertyChanged, inherited from ElraDor.Helper.ObservableObject, passing the property's own
 * name as a string literal. The constructor assigns false to every flag through these setters, so
 * a new instance starts fully cleared. No checks or rules live here; the code that reads or sets
 * the flags decides what a true value means.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Deriving from ObservableObject is what supplies RaisePropertyChanged, so every setter below
    /// depends on that base class.
    /// </summary>
    public class hytdErrorEntity : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Each private field stores the value for the public property of the same name without the
        /// underscore, and only that property's setter writes to it.
        /// </summary>
        private bool _hytd_id;
        public bool hytd_id
        {
            get { return _hytd_id; }
            // There is no equality check, so assigning the value the property already holds still
            // raises a notification. For example, setting hytd_id to true twice fires the event
            // for "hytd_id" twice.
            set
            {
                // The field is written before the notification is raised, so a handler that reads
                // hytd_id in response already sees the new value. Swapping these two steps would
                // let handlers read the old value.
                _hytd_id = value;
                // The literal must match the property name exactly. A misspelled or stale name
                // would still compile, but listeners bound to hytd_id would not refresh.
                RaisePropertyChanged("hytd_id");
            }
        }

        private bool _ckht_id;
        public bool ckht_id
        {
            get { return _ckht_id; }
            set
            {
                _ckht_id = value;
                RaisePropertyChanged("ckht_id");
            }
        }

        /// <summary>
        /// Every property in this class follows the same pattern: one bool field and a setter that
        /// raises an event named after its property.
        /// </summary>
        private bool _tdh;
        public bool tdh
        {
            get { return _tdh; }
            set
            {
                _tdh = value;
                RaisePropertyChanged("tdh");
            }
        }

        private bool _ht_mc;
        public bool ht_mc
        {
            get { return _ht_mc; }
            set
            {
                _ht_mc = value;
                RaisePropertyChanged("ht_mc");
            }
        }

        private bool _tyr;
        public bool tyr
        {
            get { return _tyr; }
            set
            {
                _tyr = value;
                RaisePropertyChanged("tyr");
            }
        }

        private bool _shr;
        public bool shr
        {
            get { return _shr; }
            set
            {
                _shr = value;
                RaisePropertyChanged("shr");
            }
        }

        private bool _shdz;
        public bool shdz
        {
            get { return _shdz; }
            set
            {
                _shdz = value;
                RaisePropertyChanged("shdz");
            }
        }

        private bool _fhr;
        public bool fhr
        {
            get { return _fhr; }
            set
            {
                _fhr = value;
                RaisePropertyChanged("fhr");
            }
        }

        private bool _fhdz;
        public bool fhdz
        {
            get { return _fhdz; }
            set
            {
                _fhdz = value;
                RaisePropertyChanged("fhdz");
            }
        }


        /// <summary>
        /// The literal passed here is "cmhc", the property's own name, and the same pairing holds
        /// for each property down to xmht_no.
        /// </summary>
        private bool _cmhc;
        public bool cmhc
        {
            get { return _cmhc; }
            set
            {
                _cmhc = value;
                RaisePropertyChanged("cmhc");
            }
        }

        private bool _hbh;
        public bool hbh
        {
            get { return _hbh; }
            set
            {
                _hbh = value;
                RaisePropertyChanged("hbh");
            }
        }

        private bool _sjlgr;
        public bool sjlgr
        {
            get { return _sjlgr; }
            set
            {
                _sjlgr = value;
                RaisePropertyChanged("sjlgr");
            }
        }

        private bool _zhg;
        public bool zhg
        {
            get { return _zhg; }
            set
            {
                _zhg = value;
                RaisePropertyChanged("zhg");
            }
        }

        private bool _xhg;
        public bool xhg
        {
            get { return _xhg; }
            set
            {
                _xhg = value;
                RaisePropertyChanged("xhg");
            }
        }

        private bool _bgs;
        public bool bgs
        {
            get { return _bgs; }
            set
            {
                _bgs = value;
                RaisePropertyChanged("bgs");
            }
        }

        private bool _hw_mc;
        public bool hw_mc
        {
            get { return _hw_mc; }
            set
            {
                _hw_mc = value;
                RaisePropertyChanged("hw_mc");
            }
        }

        private bool _hw_mz;
        public bool hw_mz
        {
            get { return _hw_mz; }
            set
            {
                _hw_mz = value;
                RaisePropertyChanged("hw_mz");
            }
        }

        private bool _hw_cm;
        public bool hw_cm
        {
            get { return _hw_cm; }
            set
            {
                _hw_cm = value;
                RaisePropertyChanged("hw_cm");
            }
        }

        private bool _hw_wxxsm;
        public bool hw_wxxsm
        {
            get { return _hw_wxxsm; }
            set
            {
                _hw_wxxsm = value;
                RaisePropertyChanged("hw_wxxsm");
            }
        }

        /// <summary>
        /// Although zh_date has a date-like suffix, it holds only a bool flag like the rest, not a
        /// date value.
        /// </summary>
        private bool _zh_date;
        public bool zh_date
        {
            get { return _zh_date; }
            set
            {
                _zh_date = value;
                RaisePropertyChanged("zh_date");
            }
        }

        private bool _yf;
        public bool yf
        {
            get { return _yf; }
            // This single-line setter behaves the same as the longer form above: it stores the
            // value first, then raises the notification.
            set { _yf = value; RaisePropertyChanged("yf"); }
        }

        private bool _cyr;
        public bool cyr
        {
            get { return _cyr; }
            set { _cyr = value; RaisePropertyChanged("cyr"); }
        }

        private bool _jbr;
        public bool jbr
        {
            get { return _jbr; }
            set { _jbr = value; RaisePropertyChanged("jbr"); }
        }

        private bool _jb_date;
        public bool jb_date
        {
            get { return _jb_date; }
            set { _jb_date = value; RaisePropertyChanged("jb_date"); }
        }

        private bool _op_user;
        public bool op_user
        {
            get { return _op_user; }
            set { _op_user = value; RaisePropertyChanged("op_user"); }
        }

        private bool _op_date;
        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged("op_date"); }
        }

        private bool _tz_user;
        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged("tz_user"); }
        }

        private bool _tz_date;
        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged("tz_date"); }
        }

        /// <summary>
        /// The note flag follows the same pattern, and a string literal naming the property is the
        /// only link between the setter and its listeners.
        /// </summary>
        private bool _note;
        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        private bool _fj_name;
        public bool fj_name
        {
            get { return _fj_name; }
            set { _fj_name = value; RaisePropertyChanged("fj_name"); }
        }

        private bool _xmht_id;
        public bool xmht_id
        {
            get { return _xmht_id; }
            set { _xmht_id = value; RaisePropertyChanged("xmht_id"); }
        }

        /// <summary>
        /// When adding a new flag, copy this pattern and also reset the flag in the constructor, so
        /// every instance begins with all flags false.
        /// </summary>
        private bool _xmht_no;
        public bool xmht_no
        {
            get { return _xmht_no; }
            set { _xmht_no = value; RaisePropertyChanged("xmht_no"); }
        }


        /// <summary>
        /// 错误验证
        /// </summary>
        public hytdErrorEntity()
        {
            // The assignments go through the public setters, not the fields, so each one raises a
            // PropertyChanged event. The backing fields would already default to false without
            // them.
            hytd_id = false;
            ckht_id = false;
            tdh = false;
            ht_mc = false;
            tyr = false;
            shr = false;
            shdz = false;
            fhr = false;
            fhdz = false;
            cmhc = false;
            hbh = false;
            sjlgr = false;
            zhg = false;
            xhg = false;
            bgs = false;
            hw_mc = false;
            hw_mz = false;
            hw_cm = false;
            hw_wxxsm = false;
            zh_date = false;
            yf = false;
            cyr = false;
            jbr = false;
            jb_date = false;
            // Setting jb_date to false again leaves its value unchanged but still raises one more
            // notification for "jb_date".
            jb_date = false;
            op_user = false;
            op_date = false;
            tz_user = false;
            tz_date = false;
            note = false;
            fj_name = false;
            xmht_id = false;
            // After this last assignment every flag reads false, which is the cleared state the
            // rest of the program starts from.
            xmht_no = false;
        }
    }
}
