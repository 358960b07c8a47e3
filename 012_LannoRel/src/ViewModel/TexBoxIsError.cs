/*
 * Holds seventeen independent boolean flags, one per named field such as ss_ym, cmcode, qnt_sb or
 * note, and announces each change through RaisePropertyChanged from ObservableObject. Every
 * property follows one pattern: the setter stores the value in a private backing field and then
 * raises a notification carrying the property's name as a string. No flag depends on another, so
 * callers may set them in any order. All of them start false because the constructor sets nothing.
 */
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public class TexBoxIsError : ObservableObject
    {

        /// <summary>
        /// Backing field for ss_ym. It is only read or written through the property, so every
        /// change made that way is announced.
        /// </summary>
        private bool _ss_ym;

        public bool ss_ym
        {
            get { return _ss_ym; }
            // The setter does not compare the new value with the old one, so assigning false over
            // false still raises a notification.
            set
            {
                this._ss_ym = value;
                // This string must match the property name exactly. If a property is renamed
                // without updating its string, the notification will name a property that no
                // longer exists.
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
        /// The _sb trio mirrors qnt, amt and se. This class has no _last or _next variants, unlike
        /// TextBoxEnable.
        /// </summary>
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
        /// The last flag, declared the same way as the others. Its field and property have no blank
        /// line between them.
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
        /// Nothing is assigned here, so all seventeen flags begin false. TextBoxEnable's
        /// constructor instead starts fourteen of its flags true.
        /// </summary>
        public TexBoxIsError()
        {
        }
    }
}
