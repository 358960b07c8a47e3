/*
 * Stores 18 boolean flags, each exposed as a property whose setter records the value and raises
 * RaisePropertyChanged under that property's name. The flags share no state, so they can be set in
 * any order. Several names also appear on SCgjys_sbIsErrorEntity, but the two types are separate
 * and a value set on one is never copied to the other by this code.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Each flag behaves the same way: the getter returns its private field, and the setter assigns
    /// the field and then notifies.
    /// </summary>
    public class SChkys_infoIsErrorEntity : ObservableObject
    {
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                // The assignment comes before the notification so that listeners reading sb_ym
                // inside their handler already see the updated value.
                _sb_ym = value;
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
        private bool _qszdbh;
        public bool qszdbh
        {
            get { return _qszdbh; }
            set
            {
                _qszdbh = value;
                // The literal "qszdbh" has to stay identical to the property name, or listeners
                // that watch this property by name will never see its changes.
                RaisePropertyChanged("qszdbh");
            }
        }
        private bool _qszdlb;
        public bool qszdlb
        {
            get { return _qszdlb; }
            set
            {
                _qszdlb = value;
                RaisePropertyChanged("qszdlb");
            }
        }
        private bool _gjyslb;
        public bool gjyslb
        {
            get { return _gjyslb; }
            set
            {
                _gjyslb = value;
                RaisePropertyChanged("gjyslb");
            }
        }
        private bool _cj_date;
        public bool cj_date
        {
            get { return _cj_date; }
            set
            {
                _cj_date = value;
                // Because nothing compares the old and new values, setting cj_date to the value it
                // already holds still raises a notification.
                RaisePropertyChanged("cj_date");
            }
        }
        private bool _sfk_name;
        public bool sfk_name
        {
            get { return _sfk_name; }
            set
            {
                _sfk_name = value;
                RaisePropertyChanged("sfk_name");
            }
        }
        private bool _bicode_ID;
        public bool bicode_ID
        {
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
        /// <summary>
        /// Changing this backing field directly, rather than through ht_no, leaves its listeners
        /// unaware that the value changed.
        /// </summary>
        private bool _ht_no;
        public bool ht_no
        {
            get { return _ht_no; }
            set
            {
                _ht_no = value;
                RaisePropertyChanged("ht_no");
            }
        }
        private bool _yb_amt;
        public bool yb_amt
        {
            get { return _yb_amt; }
            set
            {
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
                // Every setter here raises only its own name, so changing rmb_amt does not report
                // any change to yb_amt or yb_hl.
                _rmb_amt = value;
                RaisePropertyChanged("rmb_amt");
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
        private bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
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
        /// The empty constructor leaves all 18 flags false; for example, sh_flag reads false until
        /// something assigns it.
        /// </summary>
        public SChkys_infoIsErrorEntity()
        {
        }
    }
}
