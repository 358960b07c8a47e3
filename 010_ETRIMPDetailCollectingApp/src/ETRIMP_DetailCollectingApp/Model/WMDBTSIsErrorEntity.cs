/*
 * Holds twenty-five independent boolean flags, one per property, with no logic linking one flag to
 * another. Each setter writes its backing field and then calls RaisePropertyChanged, inherited
 * from ObservableObject, with a string literal equal to that property's own name, so a listener
 * keyed by name sees every assignment. Beyond the fields themselves there is no shared state and
 * no required call order, so any flag can be read or set at any time.
 */
using System.Windows.Forms;
using ElraDor.Helper;


namespace ETRIMP_DetailCollectingApp.Model {
    /// <summary>
    /// Every flag starts false, because bool fields default to false and the constructor assigns
    /// nothing, so a fresh instance reports all flags as off.
    /// </summary>
    public class WMDBTSIsErrorEntity : ObservableObject {
        private bool _sbYm;
        public bool sb_ym {
            get { return _sbYm; }
            set {
                // The field is written before the notification, so a listener that reads sb_ym
                // while handling the change gets the new value, not the old one.
                _sbYm = value;
                // The notification fires on every assignment, even when the value does not change:
                // setting sb_ym to false while it is already false still raises a change for
                // "sb_ym".
                RaisePropertyChanged("sb_ym");
            }
        }

        private bool _sbPc;
        public bool sb_pc {
            get { return _sbPc; }
            set {
                _sbPc = value;
                RaisePropertyChanged("sb_pc");
            }
        }

        private bool _sbNo;
        public bool sb_no {
            get { return _sbNo; }
            set {
                _sbNo = value;
                RaisePropertyChanged("sb_no");
            }
        }

        private bool _wtNsrdjNo;
        public bool wt_nsrdj_no {
            get { return _wtNsrdjNo; }
            set {
                _wtNsrdjNo = value;
                // The literal must match the property name exactly, including the underscores.
                // Passing "wtNsrdjNo" here would leave listeners keyed on "wt_nsrdj_no" unaware of
                // the change.
                RaisePropertyChanged("wt_nsrdj_no");
            }
        }

        private bool _ljDate;
        public bool lj_date {
            get { return _ljDate; }
            set {
                _ljDate = value;
                RaisePropertyChanged("lj_date");
            }
        }

        private bool _bgdNo;
        public bool bgd_no {
            get { return _bgdNo; }
            set {
                _bgdNo = value;
                RaisePropertyChanged("bgd_no");
            }
        }

        private bool _cmcode;
        public bool cmcode {
            get { return _cmcode; }
            set {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }

        private bool _cmname;
        public bool cmname {
            get { return _cmname; }
            set {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }

        private bool _sbcmcode;
        public bool sbcmcode {
            get { return _sbcmcode; }
            set {
                _sbcmcode = value;
                RaisePropertyChanged("sbcmcode");
            }
        }

        private bool _sbcmname;
        public bool sbcmname {
            get { return _sbcmname; }
            set {
                _sbcmname = value;
                RaisePropertyChanged("sbcmname");
            }
        }

        private bool _cmunit;
        public bool cmunit {
            get { return _cmunit; }
            set {
                _cmunit = value;
                RaisePropertyChanged("cmunit");
            }
        }

        private bool _qnt;
        public bool qnt {
            get { return _qnt; }
            set {
                _qnt = value;
                RaisePropertyChanged("qnt");
            }
        }

        private bool _usdAmt;
        public bool usd_amt {
            get { return _usdAmt; }
            set {
                _usdAmt = value;
                // Renaming a property such as usd_amt means changing this string as well, because
                // nothing ties the literal to the member name at compile time.
                RaisePropertyChanged("usd_amt");
            }
        }

        private bool _zyfpNo;
        public bool zyfp_no {
            get { return _zyfpNo; }
            set {
                _zyfpNo = value;
                RaisePropertyChanged("zyfp_no");
            }
        }

        private bool _kpdate;
        public bool kpdate {
            get { return _kpdate; }
            set {
                _kpdate = value;
                RaisePropertyChanged("kpdate");
            }
        }

        private bool _amt;
        public bool amt {
            get { return _amt; }
            set {
                _amt = value;
                RaisePropertyChanged("amt");
            }
        }

        private bool _sl;
        public bool sl {
            get { return _sl; }
            set {
                _sl = value;
                RaisePropertyChanged("sl");
            }
        }

        private bool _se;
        public bool se {
            get { return _se; }
            set {
                // When a block is copied to add a flag, both the field reference and the string
                // need updating. Otherwise one property would write another's field or notify
                // under another's name.
                _se = value;
                RaisePropertyChanged("se");
            }
        }

        private bool _tsl;
        public bool tsl {
            get { return _tsl; }
            set {
                _tsl = value;
                RaisePropertyChanged("tsl");
            }
        }

        private bool _tsAmt;
        public bool ts_amt {
            get { return _tsAmt; }
            set {
                _tsAmt = value;
                RaisePropertyChanged("ts_amt");
            }
        }

        private bool _hwlxcode;
        public bool hwlxcode {
            get { return _hwlxcode; }
            set {
                _hwlxcode = value;
                RaisePropertyChanged("hwlxcode");
            }
        }

        private bool _hwlx;
        public bool hwlx {
            get { return _hwlx; }
            set {
                _hwlx = value;
                RaisePropertyChanged("hwlx");
            }
        }

        private bool _ywlxcode;
        public bool ywlxcode {
            get { return _ywlxcode; }
            set {
                _ywlxcode = value;
                RaisePropertyChanged("ywlxcode");
            }
        }

        private bool _ywlx;
        public bool ywlx {
            get { return _ywlx; }
            set {
                _ywlx = value;
                RaisePropertyChanged("ywlx");
            }
        }

        private bool _note;
        public bool note {
            get { return _note; }
            set {
                _note = value;
                RaisePropertyChanged("note");
            }
        }

        /// <summary>
        /// The constructor runs no setup, so object initializer syntax works with it. No change
        /// notifications fire during construction, because no setter runs.
        /// </summary>
        public WMDBTSIsErrorEntity() {
        }
    }
}
