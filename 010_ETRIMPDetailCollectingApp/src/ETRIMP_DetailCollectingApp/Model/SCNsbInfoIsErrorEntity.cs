/*
 * Holds nineteen independent boolean flags, each stored in its own private field and exposed
 * through a getter and a setter. Each setter writes its field and then calls RaisePropertyChanged
 * from the ObservableObject base with that property's name. No property reads or changes another,
 * and the class has nothing besides its accessors and an empty constructor. Any meaning of a flag,
 * and any rule linking flags, lives in the code that sets and reads them, and callers may set the
 * flags in any order.
 */
using ElraDor.Helper;
using System.Runtime.CompilerServices;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Every flag starts false, the default for a bool field, because neither the field
    /// declarations nor the constructor assign anything. A new instance therefore reads all false
    /// until a caller sets values.
    /// </summary>
    public class SCNsbInfoIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Backing field for sb_ym; the same pattern of one private field, read by the getter and
        /// written by the setter, repeats for each property below.
        /// </summary>
        private bool _sb_ym;
        public bool sb_ym
        {
            // Each accessor carries NoInlining, which keeps it a separate method call rather than
            // being inlined into its callers; this does not change the value read or stored.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sb_ym;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field is written before the notification call, so code that reacts to the
                // notification and reads the getter sees the new value. The old value is never
                // compared, so assigning the same value again still triggers the call.
                this._sb_ym = value;
                // The name is a literal string that must equal the property name; renaming the
                // property without changing the literal leaves the call passing a name that no
                // longer matches the property.
                this.RaisePropertyChanged("sb_ym");
            }
        }

        private bool _rmb_amt;
        public bool rmb_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._rmb_amt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._rmb_amt = value;
                this.RaisePropertyChanged("rmb_amt");
            }
        }

        /// <summary>
        /// rmb_amt_lj is stored separately from rmb_amt, and setting either one neither reads nor
        /// changes the other, so keeping the two consistent is left to the caller.
        /// </summary>
        private bool _rmb_amt_lj;
        public bool rmb_amt_lj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._rmb_amt_lj;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._rmb_amt_lj = value;
                this.RaisePropertyChanged("rmb_amt_lj");
            }
        }

        private bool _bmzdkse;
        public bool bmzdkse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._bmzdkse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._bmzdkse = value;
                this.RaisePropertyChanged("bmzdkse");
            }
        }

        /// <summary>
        /// Like the rmb_amt pair, bmzdkse_lj and bmzdkse are independent fields with independent
        /// notifications.
        /// </summary>
        private bool _bmzdkse_lj;
        public bool bmzdkse_lj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._bmzdkse_lj;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._bmzdkse_lj = value;
                this.RaisePropertyChanged("bmzdkse_lj");
            }
        }

        private bool _xxse;
        public bool xxse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._xxse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._xxse = value;
                this.RaisePropertyChanged("xxse");
            }
        }

        private bool _jxse;
        public bool jxse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._jxse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._jxse = value;
                this.RaisePropertyChanged("jxse");
            }
        }

        private bool _sqldse;
        public bool sqldse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sqldse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._sqldse = value;
                this.RaisePropertyChanged("sqldse");
            }
        }

        /// <summary>
        /// jxsezc and jxse likewise share no state.
        /// </summary>
        private bool _jxsezc;
        public bool jxsezc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._jxsezc;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._jxsezc = value;
                this.RaisePropertyChanged("jxsezc");
            }
        }

        private bool _ytse;
        public bool ytse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ytse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ytse = value;
                this.RaisePropertyChanged("ytse");
            }
        }

        private bool _cbse;
        public bool cbse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._cbse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._cbse = value;
                this.RaisePropertyChanged("cbse");
            }
        }

        private bool _ydkse;
        public bool ydkse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ydkse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ydkse = value;
                this.RaisePropertyChanged("ydkse");
            }
        }

        private bool _sdkse;
        public bool sdkse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sdkse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._sdkse = value;
                this.RaisePropertyChanged("sdkse");
            }
        }

        private bool _ynse;
        public bool ynse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ynse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ynse = value;
                this.RaisePropertyChanged("ynse");
            }
        }

        private bool _qmldse;
        public bool qmldse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._qmldse;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._qmldse = value;
                this.RaisePropertyChanged("qmldse");
            }
        }

        /// <summary>
        /// sb_flag, sh_flag and flag are plain booleans with no link to one another, and setting
        /// one raises a notification only under its own name.
        /// </summary>
        private bool _sb_flag;
        public bool sb_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sb_flag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._sb_flag = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }

        private bool _sh_flag;
        public bool sh_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sh_flag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._sh_flag = value;
                this.RaisePropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// note holds a bool, not text; it carries the same true or false state as the other
        /// properties and is notified under the name "note".
        /// </summary>
        private bool _note;
        public bool note
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._note;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._note = value;
                this.RaisePropertyChanged("note");
            }
        }

        private bool _flag;
        public bool flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._flag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._flag = value;
                this.RaisePropertyChanged("flag");
            }
        }

        /// <summary>
        /// Takes no arguments and sets nothing, leaving all nineteen flags false. Callers populate
        /// them afterwards one property at a time, and each assignment produces its own separate
        /// notification, so setting five flags makes five calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SCNsbInfoIsErrorEntity()
        {
        }
    }
}
