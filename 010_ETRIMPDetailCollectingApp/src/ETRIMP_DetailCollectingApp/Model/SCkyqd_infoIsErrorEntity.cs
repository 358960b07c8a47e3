/*
 * Holds eighteen independent true/false flags, one per property, each starting false, for a view
 * or view model to bind to or read. Every setter stores the new value in its private backing field
 * and then calls RaisePropertyChanged, inherited from ObservableObject, with the property's own
 * name. The class keeps no other state, computes nothing from the flags and needs no order of
 * calls: any flag can be read or written at any time without affecting another.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Every property below has the same shape (a private bool field, a setter that notifies, a
    /// getter that returns the field). Adding a flag means copying one block and making the field,
    /// the property and the nameof argument all agree.
    /// </summary>
    public class SCkyqd_infoIsErrorEntity : ObservableObject//每次更新字段时候（写Set{}）都要写一次这一行：RaisePropertyChanged(nameof(XXX));
    {
        /// <summary>
        /// The empty constructor relies on the field initializers, so a new instance reports every
        /// flag as false until something sets it.
        /// </summary>
        public SCkyqd_infoIsErrorEntity()
        {
        }

        #region 字段
        /// <summary>
        /// Initializing to false matches the bool default; it is written out so the starting state
        /// is visible next to each property.
        /// </summary>
        private bool _sb_ym = false;
        public bool sb_ym
        {
            set
            {
                // The field is assigned before the notification is raised, so a listener that
                // reads sb_ym inside its change handler already sees the new value; reversing the
                // two lines would hand it the old one.
                _sb_ym = value;
                // There is no equality check, so writing the same value again (false over false,
                // say) still raises a change notification each time.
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
                // nameof keeps the notified name in step if the property is renamed in code, but
                // anything that refers to the property by a literal string elsewhere still has to
                // be updated by hand.
                RaisePropertyChanged(nameof(sb_no));
            }
            get
            {
                return _sb_no;
            }
        }

        private bool _qshjlb = false;
        public bool qshjlb
        {
            set
            {
                _qshjlb = value;
                RaisePropertyChanged(nameof(qshjlb));
            }
            get
            {
                return _qshjlb;
            }
        }

        private bool _qshjbh = false;
        public bool qshjbh
        {
            set
            {
                _qshjbh = value;
                RaisePropertyChanged(nameof(qshjbh));
            }
            get
            {
                return _qshjbh;
            }
        }

        private bool _cj_date = false;
        public bool cj_date
        {
            set
            {
                _cj_date = value;
                RaisePropertyChanged(nameof(cj_date));
            }
            get
            {
                return _cj_date;
            }
        }

        private bool _sfk_name = false;
        public bool sfk_name
        {
            set
            {
                _sfk_name = value;
                RaisePropertyChanged(nameof(sfk_name));
            }
            get
            {
                return _sfk_name;
            }
        }

        /// <summary>
        /// bicode and biname are separate flags; setting one leaves the other as it was.
        /// </summary>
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

        /// <summary>
        /// note follows the same pattern as the rest: assigning true here changes only this flag
        /// and sends one notification named "note".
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

        /// <summary>
        /// flag is not derived from the other properties; setting any of the other seventeen never
        /// changes it, and it changes only when assigned directly.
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

        #endregion
    }
}
