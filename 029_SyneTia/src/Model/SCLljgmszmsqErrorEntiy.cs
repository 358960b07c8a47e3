/*
 * Holds thirty-six independent boolean properties on an ObservableObject subclass, each paired
 * with its own private backing field. Every setter stores the new value and then calls the
 * inherited RaisePropertyChanged, passing that property's name as a string literal, so anything
 * observing through the base class is told about each assignment. No property reads, computes from
 * or depends on another, and no call order is required beyond construction. The constructor goes
 * through all of them and sets each to false through its setter.
 */
using ElraDor.Helper;
using Entities;

namespace SyneTia.Model
{
    /// <summary>
    /// Every property here has the same shape: a private field with a leading underscore, a getter
    /// that returns it unchanged, and a setter with no equality check. Adding a property means
    /// repeating all three parts and adding a matching line to the constructor.
    /// </summary>
    public class SCLljgmszmsqErrorEntiy : ObservableObject
    {
        /// <summary>
        /// Like every backing field in this class, this starts at false, the bool default, even
        /// before the constructor body runs.
        /// </summary>
        private bool _ss_ym;
        public bool ss_ym
        {
            get { return _ss_ym; }
            set
            {
                // Nothing compares the old and new value. Setting ss_ym to true twice in a row
                // stores true both times and raises two notifications for ss_ym.
                _ss_ym = value;
                // The string has to stay identical to the property name. It is a literal rather
                // than nameof, so renaming the property without editing this text would announce a
                // name the class no longer has.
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

        private bool _swcode;
        public bool swcode
        {
            get { return _swcode; }
            set
            {
                _swcode = value;
                RaisePropertyChanged("swcode");
            }
        }

        private bool _swname;
        public bool swname
        {
            get { return _swname; }
            set
            {
                _swname = value;
                RaisePropertyChanged("swname");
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

        private bool _scdw;
        public bool scdw
        {
            get { return _scdw; }
            set
            {
                _scdw = value;
                RaisePropertyChanged("scdw");
            }
        }

        private bool _hgdjc_no;
        public bool hgdjc_no
        {
            get { return _hgdjc_no; }
            set
            {
                _hgdjc_no = value;
                RaisePropertyChanged("hgdjc_no");
            }
        }

        /// <summary>
        /// Same pattern as the fields above: bgd_no owns only _bgd_no, and its setter touches no
        /// other field.
        /// </summary>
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

        private bool _jk_amt;
        public bool jk_amt
        {
            get { return _jk_amt; }
            set
            {
                _jk_amt = value;
                RaisePropertyChanged("jk_amt");
            }
        }

        private bool _jk_qnt;
        public bool jk_qnt
        {
            get { return _jk_qnt; }
            set
            {
                _jk_qnt = value;
                RaisePropertyChanged("jk_qnt");
            }
        }

        private bool _jk_pri;
        public bool jk_pri
        {
            get { return _jk_pri; }
            set
            {
                _jk_pri = value;
                RaisePropertyChanged("jk_pri");
            }
        }

        private bool _jgfs;
        public bool jgfs
        {
            get { return _jgfs; }
            set
            {
                _jgfs = value;
                RaisePropertyChanged("jgfs");
            }
        }

        private bool _zyfp_no;
        public bool zyfp_no
        {
            get { return _zyfp_no; }
            set
            {
                _zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
        }

        private bool _ccl;
        public bool ccl
        {
            get { return _ccl; }
            set
            {
                _ccl = value;
                RaisePropertyChanged("ccl");
            }
        }

        /// <summary>
        /// fccmcode is separate from cmcode. Setting one leaves the other's value alone and raises
        /// a notification under its own name only.
        /// </summary>
        private bool _fccmcode;
        public bool fccmcode
        {
            get { return _fccmcode; }
            set
            {
                _fccmcode = value;
                RaisePropertyChanged("fccmcode");
            }
        }

        private bool _fccmname;
        public bool fccmname
        {
            get { return _fccmname; }
            set
            {
                _fccmname = value;
                RaisePropertyChanged("fccmname");
            }
        }

        private bool _fccmunit;
        public bool fccmunit
        {
            get { return _fccmunit; }
            set
            {
                _fccmunit = value;
                RaisePropertyChanged("fccmunit");
            }
        }

        /// <summary>
        /// qnt, pri and amt are three separate booleans with nothing computed between them.
        /// Changing qnt raises a notification for qnt alone, not for pri or amt.
        /// </summary>
        private bool _qnt;
        public bool qnt
        {
            get { return _qnt; }
            set
            {
                _qnt = value;
                RaisePropertyChanged("qnt");
            }
        }

        private bool _pri;
        public bool pri
        {
            get { return _pri; }
            set
            {
                _pri = value;
                RaisePropertyChanged("pri");
            }
        }

        private bool _amt;
        public bool amt
        {
            get { return _amt; }
            set
            {
                _amt = value;
                RaisePropertyChanged("amt");
            }
        }

        private bool _sjname;
        public bool sjname
        {
            get { return _sjname; }
            set
            {
                _sjname = value;
                RaisePropertyChanged("sjname");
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
        /// flag, sb_flag and sh_flag do not affect each other. Each setter writes only its own
        /// field and announces only its own name.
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
        /// Despite its name, AddTime holds only a bool, like every other property here, and carries
        /// no time value.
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
        /// UpdateTime is also a plain bool. Nothing in this class sets it automatically when
        /// another property changes.
        /// </summary>
        private bool _UpdateTime;
        public bool UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                RaisePropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// Assigns false to all thirty-six properties, in the same order they are declared. Each
        /// assignment goes through its setter, so construction makes thirty-six
        /// RaisePropertyChanged calls, one per property. The stored values end up equal to the bool
        /// defaults the fields already held.
        /// </summary>
        public SCLljgmszmsqErrorEntiy()
        {
            // The order of these lines is the order in which the notifications are raised during
            // construction: ss_ym first, UpdateTime last.
            this.ss_ym=false;
            this.sb_no=false;
            this.no=false;
            this.item_no=false;
            this.swcode=false;
            this.swname=false;
            this.nsrdj_no=false;
            this.scdw=false;
            this.hgdjc_no=false;
            this.bgd_no=false;
            this.cmcode=false;
            this.cmname=false;
            this.cmunit=false;
            this.jk_amt=false;
            this.jk_qnt=false;
            this.jk_pri=false;
            this.jgfs=false;
            this.zyfp_no=false;
            this.ccl=false;
            this.fccmcode=false;
            this.fccmname=false;
            this.fccmunit=false;
            this.qnt=false;
            this.pri=false;
            this.amt=false;
            this.sjname=false;
            this.note=false;
            this.ycj_no=false;
            this.sb_flag=false;
            this.sh_flag=false;
            this.flag=false;
            this.sb_rsv=false;
            this.dzsbh=false;
            this.AddTime=false;
            this.bsy=false;
            // Last of the thirty-six assignments. A new property needs its own line here if it
            // should also be set through its setter, and so announced, during construction.
            this.UpdateTime=false;
        }

    }
}
