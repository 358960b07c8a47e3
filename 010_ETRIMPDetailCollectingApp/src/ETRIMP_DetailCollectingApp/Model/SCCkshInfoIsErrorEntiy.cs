/*
 * Holds one boolean per named field in a notifying model, one flag for each of thirty-four
 * snake_case properties. Each property reads its private backing field, and its setter stores the
 * new value and then passes the property's own name string to RaisePropertyChanged from the
 * ObservableObject base. No flag depends on another, no value is derived, and there is no required
 * order of calls. All flags start false, because no field has an initializer and the constructor
 * is empty.
 */
namespace ETRIMP_DetailCollectingApp.Model
{
    using ElraDor.Helper;

    /// <summary>
    /// The only state is the private backing bools, one per public property. The class adds no
    /// other members or behaviour beyond what it inherits from ObservableObject.
    /// </summary>
    public class SCCkshInfoIsErrorEntiy : ObservableObject
    {
        /// <summary>
        /// These backing fields are written only by their matching property setters. Assigning a
        /// field directly would skip the RaisePropertyChanged call that the setters make.
        /// </summary>
        private bool sbYm;
        private bool sbNo;
        private bool bgdNo;
        private bool invNo;
        private bool jxsDate;
        private bool bicodeId;
        private bool bicodeValue;
        /// <summary>
        /// Fields such as binameValue and bicodeValue carry a Value suffix because C# forbids two
        /// members with the same name. Without the suffix, a field named biname would clash with
        /// the property biname.
        /// </summary>
        private bool binameValue;
        private bool ybAmt;
        private bool ybHl;
        private bool rmbAmt;
        private bool srpzNo;
        private bool shDate;
        private bool jhfscodeId;
        private bool jhfscodeValue;
        private bool jhfsnameValue;
        private bool bkcodeValue;
        private bool busicodeValue;
        private bool shBicodeId;
        private bool shBicode;
        private bool shBiname;
        private bool shYbAmt;
        private bool shYbHl;
        private bool shRmbAmt;
        private bool fhUser;
        private bool fhAddr;
        private bool fjksfhYy;
        private bool fjkdfhYy;
        /// <summary>
        /// noteValue, bsyValue and flagValue follow the same suffix rule, since note, bsy and flag
        /// are also property names.
        /// </summary>
        private bool noteValue;
        private bool sbFlag;
        private bool shFlag;
        private bool bsyValue;
        private bool rsvStr;
        private bool flagValue;

        /// <summary>
        /// Every setter assigns first and raises second, so the getter already returns the new
        /// value when RaisePropertyChanged runs. No setter compares the old and new value, so
        /// assigning true to a flag that is already true still calls RaisePropertyChanged.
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
                // The string must match the property name exactly, including its underscores and
                // case. If sb_ym were renamed without updating this literal, the name passed here
                // would no longer refer to an existing property.
                this.RaisePropertyChanged("sb_ym");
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
        /// bicode_ID, bicode and biname form one group of names. sh_bicode_ID, sh_bicode and
        /// sh_biname repeat the same names with an sh_ prefix, and so do yb_amt, yb_hl and rmb_amt
        /// with sh_yb_amt, sh_yb_hl and sh_rmb_amt. Each flag is still stored and set separately,
        /// and none of them updates its sh_ counterpart.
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
                // The literal keeps the upper-case ID suffix, as do jhfscode_ID and sh_bicode_ID,
                // to match their property names letter for letter.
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

        public bool srpz_no
        {
            get
            {
                return this.srpzNo;
            }
            set
            {
                this.srpzNo = value;
                this.RaisePropertyChanged("srpz_no");
            }
        }

        public bool sh_date
        {
            get
            {
                return this.shDate;
            }
            set
            {
                this.shDate = value;
                this.RaisePropertyChanged("sh_date");
            }
        }

        /// <summary>
        /// jhfscode_ID, jhfscode and jhfsname follow the same three-part naming as the bicode
        /// group. Setting one of them leaves the other two unchanged.
        /// </summary>
        public bool jhfscode_ID
        {
            get
            {
                return this.jhfscodeId;
            }
            set
            {
                this.jhfscodeId = value;
                this.RaisePropertyChanged("jhfscode_ID");
            }
        }

        public bool jhfscode
        {
            get
            {
                return this.jhfscodeValue;
            }
            set
            {
                this.jhfscodeValue = value;
                this.RaisePropertyChanged("jhfscode");
            }
        }

        public bool jhfsname
        {
            get
            {
                return this.jhfsnameValue;
            }
            set
            {
                this.jhfsnameValue = value;
                this.RaisePropertyChanged("jhfsname");
            }
        }

        public bool bkcode
        {
            get
            {
                return this.bkcodeValue;
            }
            set
            {
                this.bkcodeValue = value;
                this.RaisePropertyChanged("bkcode");
            }
        }

        public bool busicode
        {
            get
            {
                return this.busicodeValue;
            }
            set
            {
                this.busicodeValue = value;
                this.RaisePropertyChanged("busicode");
            }
        }

        /// <summary>
        /// The sh_-prefixed properties have their own backing fields, such as shBicodeId. Setting
        /// sh_bicode_ID has no effect on bicode_ID.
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

        public bool sh_yb_amt
        {
            get
            {
                return this.shYbAmt;
            }
            set
            {
                this.shYbAmt = value;
                this.RaisePropertyChanged("sh_yb_amt");
            }
        }

        public bool sh_yb_hl
        {
            get
            {
                return this.shYbHl;
            }
            set
            {
                this.shYbHl = value;
                this.RaisePropertyChanged("sh_yb_hl");
            }
        }

        public bool sh_rmb_amt
        {
            get
            {
                return this.shRmbAmt;
            }
            set
            {
                this.shRmbAmt = value;
                this.RaisePropertyChanged("sh_rmb_amt");
            }
        }

        public bool fh_user
        {
            get
            {
                return this.fhUser;
            }
            set
            {
                this.fhUser = value;
                this.RaisePropertyChanged("fh_user");
            }
        }

        public bool fh_addr
        {
            get
            {
                return this.fhAddr;
            }
            set
            {
                this.fhAddr = value;
                this.RaisePropertyChanged("fh_addr");
            }
        }

        /// <summary>
        /// fjksfh_yy and fjkdfh_yy differ by a single letter and are separate flags. When editing
        /// or binding them, check that the property and its literal refer to the intended one.
        /// </summary>
        public bool fjksfh_yy
        {
            get
            {
                return this.fjksfhYy;
            }
            set
            {
                this.fjksfhYy = value;
                this.RaisePropertyChanged("fjksfh_yy");
            }
        }

        public bool fjkdfh_yy
        {
            get
            {
                return this.fjkdfhYy;
            }
            set
            {
                this.fjkdfhYy = value;
                this.RaisePropertyChanged("fjkdfh_yy");
            }
        }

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
        /// sb_flag, sh_flag and flag are ordinary bools with no link between them. Setting one of
        /// them neither reads nor clears the others.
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
        /// rsv_str is typed bool like every other member here, despite its name, and behaves
        /// exactly like the other flags.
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
        /// flag is the last of the thirty-four properties. Its backing field carries the Value
        /// suffix for the same naming reason as noteValue.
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

        /// <summary>
        /// The public parameterless constructor does no work. A new instance therefore reports
        /// false for every property, and it calls RaisePropertyChanged only when a setter is first
        /// used.
        /// </summary>
        public SCCkshInfoIsErrorEntiy()
        {
        }
    }
}
