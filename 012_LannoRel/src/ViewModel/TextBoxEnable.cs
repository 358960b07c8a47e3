/*
 * Holds twenty-four boolean flags, each raising a change notification with its own name through
 * RaisePropertyChanged from ObservableObject. It has every flag found in TexBoxIsError plus seven
 * more: jhfpd_ID and the qnt, amt and se variants ending in _last and _next. The constructor sets
 * fourteen flags true and leaves ten false. Because it assigns through the properties rather than
 * the fields, a new instance has already raised a notification for each flag set true. Setters
 * hold no shared state and run no checks, so flags can change in any order after construction.
 */
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public class TextBoxEnable: ObservableObject
    {
        /// <summary>
        /// Flag found only in this class. The constructor never sets it, so it starts false.
        /// </summary>
        private bool _jhfpd_ID;
        //发票头
        public bool jhfpd_ID
        {
            get { return _jhfpd_ID; }
            // Like every setter here, it stores the value and then notifies unconditionally, even
            // when the value has not changed.
            set
            {
                this._jhfpd_ID = value;
                // The name string has to stay identical to the property name, or the change will
                // be reported under a name nothing recognises.
                RaisePropertyChanged("jhfpd_ID");
            }
        }

        private bool _ss_ym;

        public bool ss_ym
        {
            get { return _ss_ym; }
            set
            {
                this._ss_ym = value;
                RaisePropertyChanged("ss_ym");
            }
        }
        private bool _sz;

        public bool sz
        {
            get { return _sz; }
            set
            {
                this._sz = value;
                RaisePropertyChanged("sz");
            }
        }
        private bool _zyfp_no;

        public bool zyfp_no
        {
            get { return _zyfp_no; }
            set
            {
                this._zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
        }

        private bool _kpdate;

        public bool kpdate
        {
            get { return _kpdate; }
            set
            {
                this._kpdate = value;
                RaisePropertyChanged("kpdate");
            }
        }
        private bool _item_no;

        public bool item_no
        {
            get { return _item_no; }
            set
            {
                this._item_no = value;
                RaisePropertyChanged("item_no");
            }
        }

        private bool _fp_flag;

        public bool fp_flag
        {
            get { return _fp_flag; }
            set
            {
                this._fp_flag = value;
                RaisePropertyChanged("fp_flag");
            }
        }
        private bool _cmcode;
        //发票明细

        public bool cmcode
        {
            get { return _cmcode; }
            set
            {
                this._cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }
        private bool _cmname;

        public bool cmname
        {
            get { return _cmname; }
            set
            {
                this._cmname = value;
                RaisePropertyChanged("cmname");
            }
        }
        private bool _cmunit;

        public bool cmunit
        {
            get { return _cmunit; }
            set
            {
                this._cmunit = value;
                RaisePropertyChanged("cmunit");
            }
        }
        private bool _sl;

        public bool sl
        {
            get { return _sl; }
            set
            {
                this._sl = value;
                RaisePropertyChanged("sl");
            }
        }
        private bool _qnt;

        public bool qnt
        {
            get { return _qnt; }
            set
            {
                this._qnt = value;
                RaisePropertyChanged("qnt");
            }
        }
        private bool _amt;

        public bool amt
        {
            get { return _amt; }
            set
            {
                this._amt = value;
                RaisePropertyChanged("amt");
            }
        }
        private bool _se;

        public bool se
        {
            get { return _se; }
            set
            {
                this._se = value;
                RaisePropertyChanged("se");
            }
        }

        /// <summary>
        /// The three _last flags exist only in this class, and the constructor leaves all of them
        /// false.
        /// </summary>
        private bool _qnt_last;
        //红字发票
        public bool qnt_last
        {
            get { return _qnt_last; }
            set
            {
                this._qnt_last = value;
                RaisePropertyChanged("qnt_last");
            }
        }

        private bool _amt_last;

        public bool amt_last
        {
            get { return _amt_last; }
            set
            {
                this._amt_last = value;
                RaisePropertyChanged("amt_last");
            }
        }
        private bool _se_last;

        public bool se_last
        {
            get { return _se_last; }
            set
            {
                this._se_last = value;
                RaisePropertyChanged("se_last");
            }
        }

        private bool _qnt_sb;

        public bool qnt_sb
        {
            get { return _qnt_sb; }
            set
            {
                this._qnt_sb = value;
                RaisePropertyChanged("qnt_sb");
            }
        }
        private bool _amt_sb;

        public bool amt_sb
        {
            get { return _amt_sb; }
            set
            {
                this._amt_sb = value;
                RaisePropertyChanged("amt_sb");
            }
        }
        private bool _se_sb;

        public bool se_sb
        {
            get { return _se_sb; }
            set
            {
                this._se_sb = value;
                RaisePropertyChanged("se_sb");
            }
        }

        /// <summary>
        /// The three _next flags likewise have no counterpart in TexBoxIsError and are not set by
        /// the constructor.
        /// </summary>
        private bool _qnt_next;
        //正确票
        public bool qnt_next
        {
            get { return _qnt_next; }
            set
            {
                this._qnt_next = value;
                RaisePropertyChanged("qnt_next");
            }
        }

        private bool _amt_next;

        public bool amt_next
        {
            get { return _amt_next; }
            set
            {
                this._amt_next = value;
                RaisePropertyChanged("amt_next");
            }
        }
        private bool _se_next;

        public bool se_next
        {
            get { return _se_next; }
            set
            {
                this._se_next = value;
                RaisePropertyChanged("se_next");
            }
        }
        /// <summary>
        /// Backing field for note. It is one of the fourteen flags the constructor turns on.
        /// </summary>
        private bool _note;
        public bool note
        {
            get { return _note; }

            set
            {
                this._note = value;
                RaisePropertyChanged("note");
            }
        }


        /// <summary>
        /// Sets fourteen flags true: sz, zyfp_no, kpdate, item_no, cmcode, cmname, sl, qnt, amt,
        /// se, qnt_sb, amt_sb, se_sb and note. The other ten keep the default false: jhfpd_ID,
        /// ss_ym, fp_flag, cmunit and the six _last and _next flags.
        /// </summary>
        public TextBoxEnable()
        {
            // Each assignment goes through a property setter, so it raises a notification. Writing
            // the backing fields directly would set the same values silently.
            sz = true;
            zyfp_no = true;
            kpdate = true;
            item_no = true;

            // cmunit is skipped in this group, so it stays false while its neighbours cmcode,
            // cmname and sl start true.
            cmcode = true;
            cmname = true;
            sl = true;
            qnt = true;
            amt = true;
            se = true;

            // Only the _sb trio is switched on here. The matching _last and _next trios stay
            // false.
            qnt_sb = true;
            amt_sb = true;
            se_sb = true;

            // note is the last flag set to true. Nothing runs after it, so the order of these
            // assignments has no effect on the result.
            note = true;
        }
    }
}
