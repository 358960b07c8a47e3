/*
 * Holds a fixed set of boolean flags, one per named field, and announces each change so that bound
 * views can react. Every property follows the same pattern: a private backing field whose name is
 * _RSV_ followed by the upper-cased property name, a getter that returns it, and a setter that
 * stores the new value and then calls RaisePropertyChanged with the property's own name as a
 * string literal. The flags share no other state and need no particular call order. The
 * constructor assigns nothing, so every flag starts as false.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// Derives from ObservableObject, which supplies the RaisePropertyChanged method that every
    /// setter below calls; the properties depend on that base class for their change notifications.
    /// </summary>
    public class SCCkshInfoIsErrorEntiy : ObservableObject
    {
        #region real entiy
        /// <summary>
        /// Backing fields are plain bools, so an unassigned flag reads as false rather than null.
        /// </summary>
        private bool _RSV_SB_YM;
        public bool sb_ym
        {
            get { return _RSV_SB_YM; }
            // The value is stored before the notification, so a listener that reads sb_ym while
            // handling the change already sees the new value. There is no equality check, so
            // assigning the value it already holds still raises a notification.
            set
            {
                _RSV_SB_YM = value;
                // The literal has to match the property name exactly, including case, because
                // listeners match notifications to properties by that string. Renaming the
                // property without changing the literal would leave bound views showing the old
                // value.
                this.RaisePropertyChanged("sb_ym");
            }
        }
        private bool _RSV_SB_NO;
        public bool sb_no
        {
            get { return _RSV_SB_NO; }
            set
            {
                _RSV_SB_NO = value;
                this.RaisePropertyChanged("sb_no");
            }
        }
        private bool _RSV_BGD_NO;
        public bool bgd_no
        {
            get { return _RSV_BGD_NO; }
            set
            {
                _RSV_BGD_NO = value;
                this.RaisePropertyChanged("bgd_no");
            }
        }
        private bool _RSV_INV_NO;
        public bool inv_no
        {
            get { return _RSV_INV_NO; }
            set
            {
                _RSV_INV_NO = value;
                this.RaisePropertyChanged("inv_no");
            }
        }
        private bool _RSV_JXS_DATE;
        public bool jxs_date
        {
            get { return _RSV_JXS_DATE; }
            set
            {
                _RSV_JXS_DATE = value;
                this.RaisePropertyChanged("jxs_date");
            }
        }
        /// <summary>
        /// bicode_ID and bicode are separate flags with separate backing fields, so setting one
        /// never changes or announces the other.
        /// </summary>
        private bool _RSV_BICODE_ID;
        public bool bicode_ID
        {
            get { return _RSV_BICODE_ID; }
            set
            {
                _RSV_BICODE_ID = value;
                // The mixed-case suffix "_ID" is part of the name here, so this literal keeps the
                // capital letters that the property name uses.
                this.RaisePropertyChanged("bicode_ID");
            }
        }
        private bool _RSV_BICODE;
        public bool bicode
        {
            get { return _RSV_BICODE; }
            set
            {
                _RSV_BICODE = value;
                this.RaisePropertyChanged("bicode");
            }
        }
        private bool _RSV_BINAME;
        public bool biname
        {
            get { return _RSV_BINAME; }
            set
            {
                _RSV_BINAME = value;
                this.RaisePropertyChanged("biname");
            }
        }
        private bool _RSV_YB_AMT;
        public bool yb_amt
        {
            get { return _RSV_YB_AMT; }
            set
            {
                _RSV_YB_AMT = value;
                this.RaisePropertyChanged("yb_amt");
            }
        }
        private bool _RSV_YB_HL;
        public bool yb_hl
        {
            get { return _RSV_YB_HL; }
            set
            {
                _RSV_YB_HL = value;
                this.RaisePropertyChanged("yb_hl");
            }
        }
        private bool _RSV_RMB_AMT;
        public bool rmb_amt
        {
            get { return _RSV_RMB_AMT; }
            set
            {
                _RSV_RMB_AMT = value;
                this.RaisePropertyChanged("rmb_amt");
            }
        }
        private bool _RSV_SRPZ_NO;
        public bool srpz_no
        {
            get { return _RSV_SRPZ_NO; }
            set
            {
                _RSV_SRPZ_NO = value;
                this.RaisePropertyChanged("srpz_no");
            }
        }
        private bool _RSV_SH_DATE;
        public bool sh_date
        {
            get { return _RSV_SH_DATE; }
            set
            {
                _RSV_SH_DATE = value;
                this.RaisePropertyChanged("sh_date");
            }
        }
        /// <summary>
        /// The jhfscode_ID, jhfscode and jhfsname flags follow the same pattern as the bicode
        /// group, each one independent and announced under its own name.
        /// </summary>
        private bool _RSV_JHFSCODE_ID;
        public bool jhfscode_ID
        {
            get { return _RSV_JHFSCODE_ID; }
            set
            {
                _RSV_JHFSCODE_ID = value;
                this.RaisePropertyChanged("jhfscode_ID");
            }
        }
        private bool _RSV_JHFSCODE;
        public bool jhfscode
        {
            get { return _RSV_JHFSCODE; }
            set
            {
                _RSV_JHFSCODE = value;
                this.RaisePropertyChanged("jhfscode");
            }
        }
        private bool _RSV_JHFSNAME;
        public bool jhfsname
        {
            get { return _RSV_JHFSNAME; }
            set
            {
                _RSV_JHFSNAME = value;
                this.RaisePropertyChanged("jhfsname");
            }
        }
        private bool _RSV_BKCODE;
        public bool bkcode
        {
            get { return _RSV_BKCODE; }
            set
            {
                _RSV_BKCODE = value;
                this.RaisePropertyChanged("bkcode");
            }
        }
        private bool _RSV_BUSICODE;
        public bool busicode
        {
            get { return _RSV_BUSICODE; }
            set
            {
                _RSV_BUSICODE = value;
                this.RaisePropertyChanged("busicode");
            }
        }
        /// <summary>
        /// The sh_ prefixed group mirrors the unprefixed bicode, biname, yb_amt, yb_hl and rmb_amt
        /// flags under different names, so the two groups of flags can hold different values.
        /// </summary>
        private bool _RSV_SH_BICODE_ID;
        public bool sh_bicode_ID
        {
            get { return _RSV_SH_BICODE_ID; }
            set
            {
                _RSV_SH_BICODE_ID = value;
                this.RaisePropertyChanged("sh_bicode_ID");
            }
        }
        private bool _RSV_SH_BICODE;
        public bool sh_bicode
        {
            get { return _RSV_SH_BICODE; }
            set
            {
                _RSV_SH_BICODE = value;
                this.RaisePropertyChanged("sh_bicode");
            }
        }
        private bool _RSV_SH_BINAME;
        public bool sh_biname
        {
            get { return _RSV_SH_BINAME; }
            set
            {
                _RSV_SH_BINAME = value;
                this.RaisePropertyChanged("sh_biname");
            }
        }
        private bool _RSV_SH_YB_AMT;
        public bool sh_yb_amt
        {
            get { return _RSV_SH_YB_AMT; }
            set
            {
                _RSV_SH_YB_AMT = value;
                this.RaisePropertyChanged("sh_yb_amt");
            }
        }
        private bool _RSV_SH_YB_HL;
        public bool sh_yb_hl
        {
            get { return _RSV_SH_YB_HL; }
            set
            {
                _RSV_SH_YB_HL = value;
                this.RaisePropertyChanged("sh_yb_hl");
            }
        }
        private bool _RSV_SH_RMB_AMT;
        public bool sh_rmb_amt
        {
            get { return _RSV_SH_RMB_AMT; }
            set
            {
                _RSV_SH_RMB_AMT = value;
                this.RaisePropertyChanged("sh_rmb_amt");
            }
        }
        private bool _RSV_FH_USER;
        public bool fh_user
        {
            get { return _RSV_FH_USER; }
            set
            {
                _RSV_FH_USER = value;
                this.RaisePropertyChanged("fh_user");
            }
        }
        private bool _RSV_FH_ADDR;
        public bool fh_addr
        {
            get { return _RSV_FH_ADDR; }
            set
            {
                _RSV_FH_ADDR = value;
                this.RaisePropertyChanged("fh_addr");
            }
        }
        private bool _RSV_FJKSFH_YY;
        public bool fjksfh_yy
        {
            get { return _RSV_FJKSFH_YY; }
            set
            {
                _RSV_FJKSFH_YY = value;
                this.RaisePropertyChanged("fjksfh_yy");
            }
        }
        private bool _RSV_FJKDFH_YY;
        public bool fjkdfh_yy
        {
            get { return _RSV_FJKDFH_YY; }
            set
            {
                _RSV_FJKDFH_YY = value;
                this.RaisePropertyChanged("fjkdfh_yy");
            }
        }
        private bool _RSV_NOTE;
        public bool note
        {
            get { return _RSV_NOTE; }
            set
            {
                _RSV_NOTE = value;
                this.RaisePropertyChanged("note");
            }
        }
        /// <summary>
        /// sb_flag, sh_flag and the plain flag further down are three distinct properties, and each
        /// raises a notification only under its own name.
        /// </summary>
        private bool _RSV_SB_FLAG;
        public bool sb_flag
        {
            get { return _RSV_SB_FLAG; }
            set
            {
                _RSV_SB_FLAG = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }
        private bool _RSV_SH_FLAG;
        public bool sh_flag
        {
            get { return _RSV_SH_FLAG; }
            set
            {
                _RSV_SH_FLAG = value;
                this.RaisePropertyChanged("sh_flag");
            }
        }
        private bool _RSV_BSY;
        /// <summary>
        /// 报送异 true/false
        /// </summary>
        public bool bsy
        {
            get { return _RSV_BSY; }
            set
            {
                // Same store-then-notify order as the other setters, so bsy behaves like every
                // other flag apart from its documentation comment.
                _RSV_BSY = value;
                this.RaisePropertyChanged("bsy");
            }
        }
        /// <summary>
        /// The backing field name follows the _RSV_ plus upper-cased property name pattern, so the
        /// property rsv_str gets the field _RSV_RSV_STR. The repeated prefix comes from that
        /// pattern, not from a second, separate field.
        /// </summary>
        private bool _RSV_RSV_STR;
        public bool rsv_str
        {
            get { return _RSV_RSV_STR; }
            set
            {
                _RSV_RSV_STR = value;
                this.RaisePropertyChanged("rsv_str");
            }
        }
        /// <summary>
        /// flag is the last property in the set. Like the rest, its setter raises a notification
        /// even when the same value is assigned twice.
        /// </summary>
        private bool _RSV_FLAG;
        public bool flag
        {
            get { return _RSV_FLAG; }
            set
            {
                _RSV_FLAG = value;
                this.RaisePropertyChanged("flag");
            }
        }
        #endregion
        /// <summary>
        /// The constructor is empty and raises no notifications. A freshly created instance
        /// therefore has every flag false, and a view bound to it shows false until a setter is
        /// called.
        /// </summary>
        public SCCkshInfoIsErrorEntiy()
        {
            
        }
    }
}
