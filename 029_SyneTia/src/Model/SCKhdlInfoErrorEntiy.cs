/*
 * Holds one boolean flag per named column and tells observers when any flag changes. Every
 * property has the same shape: a private backing field, a getter that returns it, and a setter
 * that stores the new value and then calls RaisePropertyChanged with the property's own name as a
 * string. The constructor sets every flag to true through those setters, so a new instance starts
 * with all flags set. No property reads or depends on another, so flags can be assigned in any
 * order.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    /// <summary>
    /// Gets RaisePropertyChanged from ObservableObject and adds no logic of its own beyond storing
    /// the flags and passing each assignment to that base method.
    /// </summary>
    public class SCKhdlInfoErrorEntiy : ObservableObject
    {
        /// <summary>
        /// Backing fields hold the real state. Writing one directly inside the class changes the
        /// value without any RaisePropertyChanged call for that change.
        /// </summary>
        private bool _ss_ym;
        public bool ss_ym
        {
            get { return _ss_ym; }
            // The setter has no equality check. Assigning true to a flag that is already true
            // still stores it and still calls RaisePropertyChanged, so each repeated assignment
            // produces its own notification call.
            set
            {
                // The field is stored before the notification, so anything RaisePropertyChanged
                // triggers that reads ss_ym back gets the new value. Swapping these two lines
                // would expose the old value at that moment.
                _ss_ym = value;
                // The string passed must match the property name exactly. Renaming the property
                // without editing this literal leaves the notification naming a property that no
                // longer exists. The same rule holds for every setter below.
                RaisePropertyChanged("ss_ym");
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

        private bool _no;
        public bool no
        {
            get { return _no; }
            set
            {
                _no = value;
                RaisePropertyChanged("no");
            }
        }

        private bool _nsrzgswjgmc;
        public bool nsrzgswjgmc
        {
            get { return _nsrzgswjgmc; }
            set
            {
                _nsrzgswjgmc = value;
                RaisePropertyChanged("nsrzgswjgmc");
            }
        }

        private bool _nsrdj_no;
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set
            {
                _nsrdj_no = value;
                RaisePropertyChanged("nsrdj_no");
            }
        }

        private bool _wt_cpcode;
        public bool wt_cpcode
        {
            get { return _wt_cpcode; }
            set
            {
                _wt_cpcode = value;
                RaisePropertyChanged("wt_cpcode");
            }
        }

        private bool _wt_cpname;
        public bool wt_cpname
        {
            get { return _wt_cpname; }
            set
            {
                _wt_cpname = value;
                RaisePropertyChanged("wt_cpname");
            }
        }

        private bool _item_no;
        public bool item_no
        {
            get { return _item_no; }
            set
            {
                _item_no = value;
                RaisePropertyChanged("item_no");
            }
        }

        private bool _lj_date;
        public bool lj_date
        {
            get { return _lj_date; }
            set
            {
                _lj_date = value;
                RaisePropertyChanged("lj_date");
            }
        }

        private bool _bgd_no;
        public bool bgd_no
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
        }

        private bool _hxd_no;
        public bool hxd_no
        {
            get { return _hxd_no; }
            set
            {
                _hxd_no = value;
                RaisePropertyChanged("hxd_no");
            }
        }

        private bool _hxddzbqbz;
        public bool hxddzbqbz
        {
            get { return _hxddzbqbz; }
            set
            {
                _hxddzbqbz = value;
                RaisePropertyChanged("hxddzbqbz");
            }
        }

        /// <summary>
        /// tdcode_ID and tdcode are independent flags with separate fields, and setting one never
        /// changes the other. The same holds for bicode_ID and bicode further down.
        /// </summary>
        private bool _tdcode_ID;
        public bool tdcode_ID
        {
            get { return _tdcode_ID; }
            set
            {
                _tdcode_ID = value;
                RaisePropertyChanged("tdcode_ID");
            }
        }

        private bool _tdcode;
        public bool tdcode
        {
            get { return _tdcode; }
            set
            {
                _tdcode = value;
                RaisePropertyChanged("tdcode");
            }
        }

        private bool _tdname;
        public bool tdname
        {
            get { return _tdname; }
            set
            {
                _tdname = value;
                RaisePropertyChanged("tdname");
            }
        }

        private bool _cmcode;
        public bool cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }

        private bool _cmname;
        public bool cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }

        private bool _hgcmname;
        public bool hgcmname
        {
            get { return _hgcmname; }
            set
            {
                _hgcmname = value;
                RaisePropertyChanged("hgcmname");
            }
        }

        private bool _cmunit;
        public bool cmunit
        {
            get { return _cmunit; }
            set
            {
                _cmunit = value;
                RaisePropertyChanged("cmunit");
            }
        }

        private bool _bg_qnt;
        public bool bg_qnt
        {
            get { return _bg_qnt; }
            set
            {
                _bg_qnt = value;
                RaisePropertyChanged("bg_qnt");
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

        private bool _cjzj;
        public bool cjzj
        {
            get { return _cjzj; }
            set
            {
                _cjzj = value;
                RaisePropertyChanged("cjzj");
            }
        }

        /// <summary>
        /// usd_amt, usd_hl and rmb_amt are stored as three unrelated booleans. Nothing here derives
        /// one from the others, so each has to be assigned on its own.
        /// </summary>
        private bool _usd_amt;
        public bool usd_amt
        {
            get { return _usd_amt; }
            set
            {
                _usd_amt = value;
                RaisePropertyChanged("usd_amt");
            }
        }

        private bool _usd_hl;
        public bool usd_hl
        {
            get { return _usd_hl; }
            set
            {
                _usd_hl = value;
                RaisePropertyChanged("usd_hl");
            }
        }

        private bool _rmb_amt;
        public bool rmb_amt
        {
            get { return _rmb_amt; }
            set
            {
                _rmb_amt = value;
                RaisePropertyChanged("rmb_amt");
            }
        }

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

        private bool _sb_swname;
        public bool sb_swname
        {
            get { return _sb_swname; }
            set
            {
                _sb_swname = value;
                RaisePropertyChanged("sb_swname");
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

        private bool _ycj_no;
        public bool ycj_no
        {
            get { return _ycj_no; }
            set
            {
                _ycj_no = value;
                RaisePropertyChanged("ycj_no");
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

        /// <summary>
        /// flag is one flag among the others, not a summary of them. Nothing here derives it from
        /// sb_flag, sh_flag or xxbq_flag, and setting it leaves those unchanged.
        /// </summary>
        private bool _flag;
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }

        private bool _sb_rsv;
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set
            {
                _sb_rsv = value;
                RaisePropertyChanged("sb_rsv");
            }
        }

        private bool _xxbq_flag;
        public bool xxbq_flag
        {
            get { return _xxbq_flag; }
            set
            {
                _xxbq_flag = value;
                RaisePropertyChanged("xxbq_flag");
            }
        }

        private bool _dzsbh;
        public bool dzsbh
        {
            get { return _dzsbh; }
            set
            {
                _dzsbh = value;
                RaisePropertyChanged("dzsbh");
            }
        }

        /// <summary>
        /// AddTime is declared bool like every other member, so it holds only true or false and
        /// starts as true. It carries no time value.
        /// </summary>
        private bool _AddTime;
        public bool AddTime
        {
            get { return _AddTime; }
            set
            {
                _AddTime = value;
                RaisePropertyChanged("AddTime");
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
        /// The constructor assigns through the properties rather than the fields, so each
        /// assignment also calls RaisePropertyChanged. A freshly built instance therefore reports
        /// every flag as true.
        /// </summary>
        public SCKhdlInfoErrorEntiy()
        {
            // The order of these assignments does not affect the result, because no setter reads
            // another flag. For example, new SCKhdlInfoErrorEntiy().rmb_amt returns true until
            // something assigns false to it.
            this.ss_ym = true;
            this.sb_no = true;
            this.no = true;
            this.nsrzgswjgmc = true;
            this.nsrdj_no = true;
            this.wt_cpcode = true;
            this.wt_cpname = true;
            this.item_no = true;
            this.lj_date = true;
            this.bgd_no = true;
            this.hxd_no = true;
            this.hxddzbqbz = true;
            this.tdcode_ID = true;
            this.tdcode = true;
            this.tdname = true;
            this.cmcode = true;
            this.cmname = true;
            this.hgcmname = true;
            this.cmunit = true;
            this.bg_qnt = true;
            this.bicode_ID = true;
            this.bicode = true;
            this.biname = true;
            this.cjzj = true;
            this.usd_amt = true;
            this.usd_hl = true;
            this.rmb_amt = true;
            this.ht_no = true;
            this.sb_swname = true;
            this.note = true;
            this.ycj_no = true;
            this.sb_flag = true;
            this.sh_flag = true;
            this.flag = true;
            this.sb_rsv = true;
            this.xxbq_flag = true;
            this.dzsbh = true;
            this.AddTime = true;
            // bsy is set last. A flag added to the class needs its own field, a property whose
            // setter literal matches its name, and a line here. If it is left out of this list, it
            // keeps the bool default of false while all the others start as true.
            this.bsy = true;
        }

    }
}
