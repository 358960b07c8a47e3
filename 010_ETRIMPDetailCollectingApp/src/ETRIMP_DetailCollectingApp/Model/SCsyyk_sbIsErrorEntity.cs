/*
 * Holds twenty-seven independent true/false flags, one per property, all false when an instance is
 * created, for binding or direct reads. Each setter writes its private backing field first and
 * then calls RaisePropertyChanged from the ObservableObject base with the property's name, so
 * listeners are told of every assignment, even one that repeats the current value. Nothing in the
 * class reads one flag to set another. Many names match those in SCkyqd_infoIsErrorEntity, but the
 * two classes share only the ObservableObject base. Adding or changing a flag in one class does
 * not change the other.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// As in the sibling class, each property is a private bool field plus a notifying setter and a
    /// plain getter, and the nameof argument must name the property it sits in for the notification
    /// to reach bindings on that property.
    /// </summary>
    public class SCsyyk_sbIsErrorEntity : ObservableObject//每次更新字段时候（写Set{}）都要写一次这一行：RaisePropertyChanged(nameof(XXX));
    {
        /// <summary>
        /// The constructor does no work; the starting state comes entirely from the false
        /// initializers on each backing field.
        /// </summary>
        public SCsyyk_sbIsErrorEntity()
        {
        }

        #region 字段
        /// <summary>
        /// The explicit false is the same as the bool default and marks the starting state.
        /// </summary>
        private bool _sb_ym = false;
        public bool sb_ym
        {
            set
            {
                // Storing before notifying means a handler that reacts to the change and reads
                // sb_ym gets the value just written, not the previous one.
                _sb_ym = value;
                // Without an equality check, a caller that writes on every refresh will produce a
                // notification each time, even when nothing changed.
                RaisePropertyChanged(nameof(sb_ym));
            }
            get
            {
                return _sb_ym;
            }
        }

        private bool _sb_no = false;
        public bool sb_no
        {
            set
            {
                _sb_no = value;
                RaisePropertyChanged(nameof(sb_no));
            }
            get
            {
                return _sb_no;
            }
        }

        /// <summary>
        /// ss_year, ht_no, sk_date and skpz_no occur only in this class, so code shared between the
        /// two classes cannot rely on them.
        /// </summary>
        private bool _ss_year = false;
        public bool ss_year
        {
            set
            {
                _ss_year = value;
                RaisePropertyChanged(nameof(ss_year));
            }
            get
            {
                return _ss_year;
            }
        }

        private bool _ht_no = false;
        public bool ht_no
        {
            set
            {
                _ht_no = value;
                RaisePropertyChanged(nameof(ht_no));
            }
            get
            {
                return _ht_no;
            }
        }

        private bool _sk_date = false;
        public bool sk_date
        {
            set
            {
                _sk_date = value;
                RaisePropertyChanged(nameof(sk_date));
            }
            get
            {
                return _sk_date;
            }
        }

        private bool _skpz_no = false;
        public bool skpz_no
        {
            set
            {
                _skpz_no = value;
                RaisePropertyChanged(nameof(skpz_no));
            }
            get
            {
                return _skpz_no;
            }
        }

        /// <summary>
        /// bicode_ID and bicode are two unrelated flags in this class; setting bicode_ID to true
        /// leaves bicode false unless it is set too.
        /// </summary>
        private bool _bicode_ID = false;
        public bool bicode_ID
        {
            set
            {
                _bicode_ID = value;
                RaisePropertyChanged(nameof(bicode_ID));
            }
            get
            {
                return _bicode_ID;
            }
        }

        private bool _bicode = false;
        public bool bicode
        {
            set
            {
                _bicode = value;
                RaisePropertyChanged(nameof(bicode));
            }
            get
            {
                return _bicode;
            }
        }

        private bool _biname = false;
        public bool biname
        {
            set
            {
                _biname = value;
                RaisePropertyChanged(nameof(biname));
            }
            get
            {
                return _biname;
            }
        }

        /// <summary>
        /// yb_amt and yb_hl are independent: marking one true and then clearing it again sends two
        /// notifications and never touches the other.
        /// </summary>
        private bool _yb_amt = false;
        public bool yb_amt
        {
            set
            {
                _yb_amt = value;
                RaisePropertyChanged(nameof(yb_amt));
            }
            get
            {
                return _yb_amt;
            }
        }

        private bool _yb_hl = false;
        public bool yb_hl
        {
            set
            {
                _yb_hl = value;
                RaisePropertyChanged(nameof(yb_hl));
            }
            get
            {
                return _yb_hl;
            }
        }

        private bool _rmb_amt = false;
        public bool rmb_amt
        {
            set
            {
                _rmb_amt = value;
                RaisePropertyChanged(nameof(rmb_amt));
            }
            get
            {
                return _rmb_amt;
            }
        }

        private bool _usd_amt = false;
        public bool usd_amt
        {
            set
            {
                _usd_amt = value;
                RaisePropertyChanged(nameof(usd_amt));
            }
            get
            {
                return _usd_amt;
            }
        }

        private bool _usd_hl = false;
        public bool usd_hl
        {
            set
            {
                _usd_hl = value;
                RaisePropertyChanged(nameof(usd_hl));
            }
            get
            {
                return _usd_hl;
            }
        }

        private bool _sk_bank = false;
        public bool sk_bank
        {
            set
            {
                _sk_bank = value;
                RaisePropertyChanged(nameof(sk_bank));
            }
            get
            {
                return _sk_bank;
            }
        }

        private bool _fkdw_name = false;
        public bool fkdw_name
        {
            set
            {
                _fkdw_name = value;
                RaisePropertyChanged(nameof(fkdw_name));
            }
            get
            {
                return _fkdw_name;
            }
        }

        /// <summary>
        /// gbcode_ID and gbcode, like bicode_ID and bicode above, are stored separately, and each
        /// raises a notification only under its own name.
        /// </summary>
        private bool _gbcode_ID = false;
        public bool gbcode_ID
        {
            set
            {
                _gbcode_ID = value;
                RaisePropertyChanged(nameof(gbcode_ID));
            }
            get
            {
                return _gbcode_ID;
            }
        }

        private bool _gbcode = false;
        public bool gbcode
        {
            set
            {
                _gbcode = value;
                RaisePropertyChanged(nameof(gbcode));
            }
            get
            {
                return _gbcode;
            }
        }

        /// <summary>
        /// The property is called name, so nameof(name) sends the string "name"; a rename here
        /// changes the notified name with it.
        /// </summary>
        private bool _name = false;
        public bool name
        {
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(name));
            }
            get
            {
                return _name;
            }
        }

        private bool _fkdw_bank = false;
        public bool fkdw_bank
        {
            set
            {
                _fkdw_bank = value;
                RaisePropertyChanged(nameof(fkdw_bank));
            }
            get
            {
                return _fkdw_bank;
            }
        }

        /// <summary>
        /// lj_usd_amt and lj_rmb_amt are not linked to usd_amt or rmb_amt; each of the four changes
        /// only when it is assigned directly.
        /// </summary>
        private bool _lj_usd_amt = false;
        public bool lj_usd_amt
        {
            set
            {
                _lj_usd_amt = value;
                RaisePropertyChanged(nameof(lj_usd_amt));
            }
            get
            {
                return _lj_usd_amt;
            }
        }

        private bool _lj_rmb_amt = false;
        public bool lj_rmb_amt
        {
            set
            {
                _lj_rmb_amt = value;
                RaisePropertyChanged(nameof(lj_rmb_amt));
            }
            get
            {
                return _lj_rmb_amt;
            }
        }

        private bool _sb_flag = false;
        public bool sb_flag
        {
            set
            {
                _sb_flag = value;
                RaisePropertyChanged(nameof(sb_flag));
            }
            get
            {
                return _sb_flag;
            }
        }

        private bool _sh_flag = false;
        public bool sh_flag
        {
            set
            {
                _sh_flag = value;
                RaisePropertyChanged(nameof(sh_flag));
            }
            get
            {
                return _sh_flag;
            }
        }

        /// <summary>
        /// note, flag and bsy appear in a different order here than in SCkyqd_infoIsErrorEntity;
        /// the order has no effect, since each property is looked up by name.
        /// </summary>
        private bool _note = false;
        public bool note
        {
            set
            {
                _note = value;
                RaisePropertyChanged(nameof(note));
            }
            get
            {
                return _note;
            }
        }

        /// <summary>
        /// flag is not computed from the other twenty-six flags and never changes when they change;
        /// it holds only what was last assigned to it.
        /// </summary>
        private bool _flag = false;
        public bool flag
        {
            set
            {
                _flag = value;
                RaisePropertyChanged(nameof(flag));
            }
            get
            {
                return _flag;
            }
        }

        /// <summary>
        /// bsy is the last property in the region and uses the same write-then-notify order, so a
        /// new flag added after it should follow that order too.
        /// </summary>
        private bool _bsy = false;
        public bool bsy
        {
            set
            {
                _bsy = value;
                RaisePropertyChanged(nameof(bsy));
            }
            get
            {
                return _bsy;
            }
        }
        #endregion
    }
}
