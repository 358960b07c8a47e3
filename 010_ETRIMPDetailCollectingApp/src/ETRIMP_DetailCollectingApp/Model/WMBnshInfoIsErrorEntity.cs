/*
 * Keeps one independent true/false value per named property and announces each change by name to
 * whatever observes the object. Every property is backed by its own private field, and its setter
 * writes that field before passing the property's own name, as a string, to RaisePropertyChanged
 * inherited from ObservableObject. No property reads or updates another, so callers may set them
 * in any order. There is no constructor and no initializer, so every value starts as false.
 */
namespace ETRIMP_DetailCollectingApp.Model
{
    using ElraDor.Helper;

    /// <summary>
    /// The setters do not compare the old and new value, so assigning the same value again still
    /// calls RaisePropertyChanged. For example, setting sb_pc to true twice raises "sb_pc" twice.
    /// </summary>
    public class WMBnshInfoIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Backing fields are camelCase forms of the snake_case property names. Each field is read
        /// and written only through its matching property, so every change goes through a setter
        /// that raises a notification.
        /// </summary>
        private bool sbYm;
        private bool sbPc;
        private bool sbNo;
        private bool invNo;
        private bool bgdNo;
        private bool jxsDate;
        private bool bicodeId;
        private bool bicodeValue;
        /// <summary>
        /// The Value suffix avoids a clash, because C# does not allow a field and a property with
        /// the same name in one class. The same applies to bicodeValue, noteValue, bsyValue and
        /// flagValue, whose properties have no underscore to drop.
        /// </summary>
        private bool binameValue;
        private bool ybAmt;
        private bool ybHl;
        private bool rmbAmt;
        private bool shBicodeId;
        private bool shBicode;
        private bool shBiname;
        private bool yshYbAmt;
        private bool wshYbAmt;
        private bool wshBl;
        private bool bnshYycd;
        private bool bnshYy;
        private bool zmType;
        private bool htshDate;
        private bool htNo;
        private bool noteValue;
        private bool sbFlag;
        private bool shFlag;
        private bool bsyValue;
        private bool rsvStr;
        private bool flagValue;

        /// <summary>
        /// The string literal in each setter must match the property name exactly, including case
        /// and underscores. If a property is renamed and its literal is not, the notification still
        /// carries the old name.
        /// </summary>
        public bool sb_ym
        {
            get
            {
                return this.sbYm;
            }
            set
            {
                this.sbYm = value;
                // The field is assigned first, so any code reacting to the notification and
                // reading sb_ym back gets the new value. Swapping the two lines would let that
                // code see the old value.
                this.RaisePropertyChanged("sb_ym");
            }
        }

        public bool sb_pc
        {
            get
            {
                return this.sbPc;
            }
            set
            {
                this.sbPc = value;
                this.RaisePropertyChanged("sb_pc");
            }
        }

        public bool sb_no
        {
            get
            {
                return this.sbNo;
            }
            set
            {
                this.sbNo = value;
                this.RaisePropertyChanged("sb_no");
            }
        }

        public bool inv_no
        {
            get
            {
                return this.invNo;
            }
            set
            {
                this.invNo = value;
                this.RaisePropertyChanged("inv_no");
            }
        }

        public bool bgd_no
        {
            get
            {
                return this.bgdNo;
            }
            set
            {
                this.bgdNo = value;
                this.RaisePropertyChanged("bgd_no");
            }
        }

        public bool jxs_date
        {
            get
            {
                return this.jxsDate;
            }
            set
            {
                this.jxsDate = value;
                this.RaisePropertyChanged("jxs_date");
            }
        }

        /// <summary>
        /// The literal keeps the upper-case ID, matching the property name. bicode_ID and bicode
        /// are separate properties with separate fields (bicodeId and bicodeValue), so setting one
        /// leaves the other unchanged.
        /// </summary>
        public bool bicode_ID
        {
            get
            {
                return this.bicodeId;
            }
            set
            {
                this.bicodeId = value;
                this.RaisePropertyChanged("bicode_ID");
            }
        }

        public bool bicode
        {
            get
            {
                return this.bicodeValue;
            }
            set
            {
                this.bicodeValue = value;
                this.RaisePropertyChanged("bicode");
            }
        }

        public bool biname
        {
            get
            {
                return this.binameValue;
            }
            set
            {
                this.binameValue = value;
                this.RaisePropertyChanged("biname");
            }
        }

        public bool yb_amt
        {
            get
            {
                return this.ybAmt;
            }
            set
            {
                this.ybAmt = value;
                this.RaisePropertyChanged("yb_amt");
            }
        }

        public bool yb_hl
        {
            get
            {
                return this.ybHl;
            }
            set
            {
                this.ybHl = value;
                this.RaisePropertyChanged("yb_hl");
            }
        }

        public bool rmb_amt
        {
            get
            {
                return this.rmbAmt;
            }
            set
            {
                this.rmbAmt = value;
                this.RaisePropertyChanged("rmb_amt");
            }
        }

        /// <summary>
        /// This property, together with sh_bicode and sh_biname, follows the same pattern as
        /// bicode_ID, bicode and biname. Each of the six has its own field and its own notification
        /// name.
        /// </summary>
        public bool sh_bicode_ID
        {
            get
            {
                return this.shBicodeId;
            }
            set
            {
                this.shBicodeId = value;
                this.RaisePropertyChanged("sh_bicode_ID");
            }
        }

        public bool sh_bicode
        {
            get
            {
                return this.shBicode;
            }
            set
            {
                this.shBicode = value;
                this.RaisePropertyChanged("sh_bicode");
            }
        }

        public bool sh_biname
        {
            get
            {
                return this.shBiname;
            }
            set
            {
                this.shBiname = value;
                this.RaisePropertyChanged("sh_biname");
            }
        }

        /// <summary>
        /// ysh_yb_amt and wsh_yb_amt have separate fields, and neither setter touches the other.
        /// Setting ysh_yb_amt raises only "ysh_yb_amt".
        /// </summary>
        public bool ysh_yb_amt
        {
            get
            {
                return this.yshYbAmt;
            }
            set
            {
                this.yshYbAmt = value;
                this.RaisePropertyChanged("ysh_yb_amt");
            }
        }

        public bool wsh_yb_amt
        {
            get
            {
                return this.wshYbAmt;
            }
            set
            {
                this.wshYbAmt = value;
                this.RaisePropertyChanged("wsh_yb_amt");
            }
        }

        public bool wsh_bl
        {
            get
            {
                return this.wshBl;
            }
            set
            {
                this.wshBl = value;
                this.RaisePropertyChanged("wsh_bl");
            }
        }

        /// <summary>
        /// bnsh_yycd and bnsh_yy are likewise independent flags. The literal "bnsh_yycd" must not
        /// be shortened to "bnsh_yy", or a change here would be announced under the other
        /// property's name.
        /// </summary>
        public bool bnsh_yycd
        {
            get
            {
                return this.bnshYycd;
            }
            set
            {
                this.bnshYycd = value;
                this.RaisePropertyChanged("bnsh_yycd");
            }
        }

        public bool bnsh_yy
        {
            get
            {
                return this.bnshYy;
            }
            set
            {
                this.bnshYy = value;
                this.RaisePropertyChanged("bnsh_yy");
            }
        }

        public bool zm_type
        {
            get
            {
                return this.zmType;
            }
            set
            {
                this.zmType = value;
                this.RaisePropertyChanged("zm_type");
            }
        }

        public bool htsh_date
        {
            get
            {
                return this.htshDate;
            }
            set
            {
                this.htshDate = value;
                this.RaisePropertyChanged("htsh_date");
            }
        }

        public bool ht_no
        {
            get
            {
                return this.htNo;
            }
            set
            {
                this.htNo = value;
                this.RaisePropertyChanged("ht_no");
            }
        }

        /// <summary>
        /// note is backed by noteValue rather than a field named note, because that name is already
        /// taken by this property.
        /// </summary>
        public bool note
        {
            get
            {
                return this.noteValue;
            }
            set
            {
                this.noteValue = value;
                this.RaisePropertyChanged("note");
            }
        }

        /// <summary>
        /// sb_flag, sh_flag and flag are three unrelated values. Changing sb_flag raises only
        /// "sb_flag" and has no effect on the other two.
        /// </summary>
        public bool sb_flag
        {
            get
            {
                return this.sbFlag;
            }
            set
            {
                this.sbFlag = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }

        public bool sh_flag
        {
            get
            {
                return this.shFlag;
            }
            set
            {
                this.shFlag = value;
                this.RaisePropertyChanged("sh_flag");
            }
        }

        public bool bsy
        {
            get
            {
                return this.bsyValue;
            }
            set
            {
                this.bsyValue = value;
                this.RaisePropertyChanged("bsy");
            }
        }

        /// <summary>
        /// rsv_str is declared bool like every other property here, so it holds only true or false.
        /// </summary>
        public bool rsv_str
        {
            get
            {
                return this.rsvStr;
            }
            set
            {
                this.rsvStr = value;
                this.RaisePropertyChanged("rsv_str");
            }
        }

        /// <summary>
        /// flag is backed by flagValue, for the same name-clash reason as note and bsy. Like the
        /// rest, it starts false and raises "flag" on every assignment.
        /// </summary>
        public bool flag
        {
            get
            {
                return this.flagValue;
            }
            set
            {
                this.flagValue = value;
                this.RaisePropertyChanged("flag");
            }
        }
    }
}
