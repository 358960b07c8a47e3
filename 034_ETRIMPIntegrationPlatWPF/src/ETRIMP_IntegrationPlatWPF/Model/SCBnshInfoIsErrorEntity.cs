/*
 * Holds twenty-eight bool flags, each exposed as a property whose setter raises a change
 * notification through the ObservableObject base, so bound views can react as single flags change.
 * Every flag starts false, because the constructor does nothing and bool defaults to false. Each
 * setter raises its notification even when the new value equals the old one.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class SCBnshInfoIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Each field backs the property of the same name; adding a flag needs a field, a property
        /// and a matching notification string.
        /// </summary>
        private bool _sb_ym;
        private bool _sb_no;
        private bool _inv_no;
        private bool _bgd_no;
        private bool _jxs_date;
        private bool _bicode_ID;
        private bool _bicode;
        private bool _biname;
        private bool _yb_amt;
        private bool _yb_hl;
        private bool _rmb_amt;
        private bool _sh_bicode_ID;
        private bool _sh_bicode;
        private bool _sh_biname;
        private bool _ysh_yb_amt;
        private bool _wsh_yb_amt;
        private bool _wsh_bl;
        private bool _bnsh_yycd;
        private bool _bnsh_yy;
        private bool _zm_type;
        private bool _htsh_date;
        private bool _ht_no;
        private bool _note;
        private bool _sb_flag;
        private bool _sh_flag;
        private bool _bsy;
        private bool _rsv_str;
        private bool _flag;

        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly; if a
        /// property is renamed and its string is not, bindings to the new name get no
        /// notifications.
        /// </summary>
        public bool sb_ym { get { return _sb_ym; } set { _sb_ym = value; RaisePropertyChanged("sb_ym"); } }

        public bool sb_no { get { return _sb_no; } set { _sb_no = value; RaisePropertyChanged("sb_no"); } }

        public bool inv_no { get { return _inv_no; } set { _inv_no = value; RaisePropertyChanged("inv_no"); } }

        public bool bgd_no { get { return _bgd_no; } set { _bgd_no = value; RaisePropertyChanged("bgd_no"); } }

        public bool jxs_date { get { return _jxs_date; } set { _jxs_date = value; RaisePropertyChanged("jxs_date"); } }

        public bool bicode_ID { get { return _bicode_ID; } set { _bicode_ID = value; RaisePropertyChanged("bicode_ID"); } }

        public bool bicode { get { return _bicode; } set { _bicode = value; RaisePropertyChanged("bicode"); } }

        public bool biname { get { return _biname; } set { _biname = value; RaisePropertyChanged("biname"); } }

        public bool yb_amt { get { return _yb_amt; } set { _yb_amt = value; RaisePropertyChanged("yb_amt"); } }

        public bool yb_hl { get { return _yb_hl; } set { _yb_hl = value; RaisePropertyChanged("yb_hl"); } }

        public bool rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; RaisePropertyChanged("rmb_amt"); } }

        /// <summary>
        /// No setter compares old and new values, so assigning false to a flag that is already
        /// false still notifies listeners and makes bindings read it again.
        /// </summary>
        public bool sh_bicode_ID { get { return _sh_bicode_ID; } set { _sh_bicode_ID = value; RaisePropertyChanged("sh_bicode_ID"); } }

        public bool sh_bicode { get { return _sh_bicode; } set { _sh_bicode = value; RaisePropertyChanged("sh_bicode"); } }

        public bool sh_biname { get { return _sh_biname; } set { _sh_biname = value; RaisePropertyChanged("sh_biname"); } }

        public bool ysh_yb_amt { get { return _ysh_yb_amt; } set { _ysh_yb_amt = value; RaisePropertyChanged("ysh_yb_amt"); } }

        public bool wsh_yb_amt { get { return _wsh_yb_amt; } set { _wsh_yb_amt = value; RaisePropertyChanged("wsh_yb_amt"); } }

        public bool wsh_bl { get { return _wsh_bl; } set { _wsh_bl = value; RaisePropertyChanged("wsh_bl"); } }

        public bool bnsh_yycd { get { return _bnsh_yycd; } set { _bnsh_yycd = value; RaisePropertyChanged("bnsh_yycd"); } }

        /// <summary>
        /// Setting several flags raises one notification per property, since nothing batches them,
        /// so a view bound to many flags refreshes once per assignment.
        /// </summary>
        public bool bnsh_yy { get { return _bnsh_yy; } set { _bnsh_yy = value; RaisePropertyChanged("bnsh_yy"); } }

        public bool zm_type { get { return _zm_type; } set { _zm_type = value; RaisePropertyChanged("zm_type"); } }

        public bool htsh_date { get { return _htsh_date; } set { _htsh_date = value; RaisePropertyChanged("htsh_date"); } }

        public bool ht_no { get { return _ht_no; } set { _ht_no = value; RaisePropertyChanged("ht_no"); } }

        public bool note { get { return _note; } set { _note = value; RaisePropertyChanged("note"); } }

        public bool sb_flag { get { return _sb_flag; } set { _sb_flag = value; RaisePropertyChanged("sb_flag"); } }

        public bool sh_flag { get { return _sh_flag; } set { _sh_flag = value; RaisePropertyChanged("sh_flag"); } }

        public bool bsy { get { return _bsy; } set { _bsy = value; RaisePropertyChanged("bsy"); } }

        public bool rsv_str { get { return _rsv_str; } set { _rsv_str = value; RaisePropertyChanged("rsv_str"); } }

        /// <summary>
        /// Setters hold no validation and touch no other flag, so each property can be set on its
        /// own and in any order.
        /// </summary>
        public bool flag { get { return _flag; } set { _flag = value; RaisePropertyChanged("flag"); } }


        /// <summary>
        /// Leaves every flag false; callers set the ones they need afterwards, and each assignment
        /// raises its own notification.
        /// </summary>
        public SCBnshInfoIsErrorEntity()
        {
        }
    }
}
