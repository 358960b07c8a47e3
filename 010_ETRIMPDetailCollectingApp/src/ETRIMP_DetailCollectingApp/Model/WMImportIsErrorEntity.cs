/*
 * Holds a set of independent true/false flags, one per named property, all starting false. Each
 * setter stores the new value in its backing field and then calls the inherited
 * RaisePropertyChanged with a name constant, so observers of the object learn which flag moved.
 * Almost every property takes its name from TSJHStr; yw_no, the last one, takes it from Str
 * instead. No flag reads or changes another, and no call order is needed beyond setting and
 * reading.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Gets RaisePropertyChanged from ObservableObject. With no constructor, a new instance has
    /// every flag false. There is no method that clears all flags at once, so to reuse an instance
    /// each property must be set back to false one by one, or a fresh instance made.
    /// </summary>
    public class WMImportIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// The explicit false matches the bool default and is repeated on every backing field, so a
        /// flag reads false until some caller sets it.
        /// </summary>
        private bool _tsjh_ID = false;
        public bool tsjh_ID
        {
            get { return _tsjh_ID; }
            set
            {
                // The value is stored before the notification, so any handler that reads tsjh_ID
                // during the notification sees the new value; swapping the two lines would let it
                // read the old one.
                _tsjh_ID = value;
                // The name sent is whatever string TSJHStr.TSJH_ID holds, not one derived from the
                // property, so renaming tsjh_ID leaves the notification unchanged; listeners that
                // match by name react only when that string equals the name they watch.
                RaisePropertyChanged(TSJHStr.TSJH_ID);
            }
        }
        private bool _ldlp_no = false;
        public bool ldlp_no
        {
            get { return _ldlp_no; }
            set
            {
                _ldlp_no = value;
                RaisePropertyChanged(TSJHStr.LDLP_NO);
            }
        }

        /// <summary>
        /// No equality check guards the setter: setting sz to false twice in a row raises two
        /// notifications even though nothing changed.
        /// </summary>
        private bool _sz = false;
        public bool sz
        {
            get { return _sz; }
            set
            {
                _sz = value;
                RaisePropertyChanged(TSJHStr.SZ);
            }
        }

        private bool _dpcode_ID = false;
        public bool dpcode_ID
        {
            get { return _dpcode_ID; }
            set
            {
                _dpcode_ID = value;
                RaisePropertyChanged(TSJHStr.DPCODE_ID);
            }
        }
        private bool _dpcode = false;
        /// <summary>
        /// Separate from dpcode_ID and dpname: setting dpcode to true leaves those two as they
        /// were, and each raises only its own name.
        /// </summary>
        public bool dpcode
        {
            get { return _dpcode; }
            set
            {
                _dpcode = value;
                RaisePropertyChanged(TSJHStr.DPCODE);
            }
        }
        private bool _dpname = false;
        public bool dpname
        {
            get { return _dpname; }
            set
            {
                _dpname = value;
                RaisePropertyChanged(TSJHStr.DPNAME);
            }
        }
        private bool _sb_ym = false;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged(TSJHStr.SB_YM);
            }
        }
        private bool _sb_pc = false;
        public bool sb_pc
        {
            get { return _sb_pc; }
            set
            {
                _sb_pc = value;
                RaisePropertyChanged(TSJHStr.SB_PC);
            }
        }
        private bool _sb_no = false;
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged(TSJHStr.SB_NO);
            }
        }
        private bool _fpcode_ID = false;
        public bool fpcode_ID
        {
            get { return _fpcode_ID; }
            set
            {
                // The setter takes either bool value with no further check, because a bool has
                // just the two states to store.
                _fpcode_ID = value;
                RaisePropertyChanged(TSJHStr.FPCODE_ID);
            }
        }
        private bool _fp_no = false;
        public bool fp_no
        {
            get { return _fp_no; }
            set
            {
                _fp_no = value;
                RaisePropertyChanged(TSJHStr.FP_NO);
            }
        }
        private bool _fp_dm = false;
        public bool fp_dm
        {
            get { return _fp_dm; }
            set
            {
                _fp_dm = value;
                RaisePropertyChanged(TSJHStr.FP_DM);
            }
        }
        private bool _zyfp_no = false;
        public bool zyfp_no
        {
            get { return _zyfp_no; }
            set
            {
                _zyfp_no = value;
                RaisePropertyChanged(TSJHStr.ZYFP_NO);
            }
        }
        private bool _fp_flag = false;
        public bool fp_flag
        {
            // The getter only returns the backing field, so reading fp_flag never raises a
            // notification or changes state.
            get { return _fp_flag; }	
            set
            {
                _fp_flag = value;
                RaisePropertyChanged(TSJHStr.FP_FLAG);
            }
        }
        private bool _ghfns_no = false;
        public bool ghfns_no
        {
            get { return _ghfns_no; }
            set
            {
                _ghfns_no = value;
                RaisePropertyChanged(TSJHStr.GHFNS_NO);
            }
        }
        private bool _kpdate = false;
        public bool kpdate
        {
            get { return _kpdate; }
            set
            {
                _kpdate = value;
                RaisePropertyChanged(TSJHStr.KPDATE);
            }
        }
        private bool _cmcode = false;
        public bool cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                RaisePropertyChanged(TSJHStr.CMCODE);
            }
        }
        private bool _cmname = false;
        public bool cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                RaisePropertyChanged(TSJHStr.CMNAME);
            }
        }
        private bool _cmunit = false;
        public bool cmunit
        {
            get { return _cmunit; }
            set
            {
                _cmunit = value;
                RaisePropertyChanged(TSJHStr.CMUNIT);
            }
        }
        /// <summary>
        /// Same store-then-notify order as the other setters; a handler on qnt that sets a second
        /// flag triggers that flag's own notification in turn.
        /// </summary>
        private bool _qnt = false;
        public bool qnt
        {
            get { return _qnt; }
            set
            {
                _qnt = value;
                RaisePropertyChanged(TSJHStr.QNT);
            }
        }
        private bool _amt = false;
        public bool amt
        {
            get { return _amt; }
            set
            {
                _amt = value;
                RaisePropertyChanged(TSJHStr.AMT);
            }
        }
        private bool _sl = false;
        public bool sl
        {
            get { return _sl; }
            set
            {
                _sl = value;
                RaisePropertyChanged(TSJHStr.SL);
            }
        }
        private bool _zsl = false;
        public bool zsl
        {
            get { return _zsl; }
            set
            {
                _zsl = value;
                RaisePropertyChanged(TSJHStr.ZSL);
            }
        }
        private bool _se = false;
        public bool se
        {
            get { return _se; }
            set
            {
                _se = value;
                RaisePropertyChanged(TSJHStr.SE);
            }
        }
        private bool _tsl = false;
        public bool tsl
        {
            get { return _tsl; }
            set
            {
                _tsl = value;
                RaisePropertyChanged(TSJHStr.TSL);
            }
        }
        /// <summary>
        /// ts_amt and tsl are set and notified separately, so a caller that wants both marked must
        /// set each one.
        /// </summary>
        private bool _ts_amt = false;
        public bool ts_amt
        {
            get { return _ts_amt; }
            set
            {
                _ts_amt = value;
                RaisePropertyChanged(TSJHStr.TS_AMT);
            }
        }
        private bool _zysp_no = false;
        public bool zysp_no
        {
            get { return _zysp_no; }
            set
            {
                _zysp_no = value;
                RaisePropertyChanged(TSJHStr.ZYSP_NO);
            }
        }
        private bool _ywlxcode = false;
        public bool ywlxcode
        {
            get { return _ywlxcode; }
            set
            {
                _ywlxcode = value;
                RaisePropertyChanged(TSJHStr.YWLXCODE);
            }
        }
        private bool _ywlx = false;
        public bool ywlx
        {
            get { return _ywlx; }
            set
            {
                _ywlx = value;
                RaisePropertyChanged(TSJHStr.YWLX);
            }
        }
        private bool _note = false;
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged(TSJHStr.NOTE);
            }
        }
        private bool _zh_flag = false;
        public bool zh_flag
        {
            get { return _zh_flag; }	
            set
            {
                _zh_flag = value;
                RaisePropertyChanged(TSJHStr.ZH_FLAG);
            }
        }
        private bool _by_flag = false;
        public bool by_flag
        {
            get { return _by_flag; }	
            set
            {
                _by_flag = value;
                RaisePropertyChanged(TSJHStr.BY_FLAG);
            }
        }
        private bool _sb_rsv = false;
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set
            {
                _sb_rsv = value;
                RaisePropertyChanged(TSJHStr.SB_RSV);
            }
        }
        /// <summary>
        /// The name flag is plain, but it follows the same pattern as the rest and sends
        /// TSJHStr.FLAG on every assignment, changed or not.
        /// </summary>
        private bool _flag = false;
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged(TSJHStr.FLAG);
            }
        }
        private bool _sb_flag = false;
        public bool sb_flag
        {
            get { return _sb_flag; }	
            set
            {
                _sb_flag = value;
                RaisePropertyChanged(TSJHStr.SB_FLAG);
            }
        }
        private bool _tz_flag = false;
        public bool tz_flag
        {
            get { return _tz_flag; }
            set
            {
                _tz_flag = value;
                RaisePropertyChanged(TSJHStr.TZ_FLAG);
            }
        }
        private bool _sh_flag = false;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged(TSJHStr.SH_FLAG);
            }
        }
        private bool _bsy = false;
        public bool bsy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                RaisePropertyChanged(TSJHStr.BSY);
            }
        }
        private bool _AddTime = false;
        public bool AddTime
        {
            get { return _AddTime; }
            set
            {
                _AddTime = value;
                // The constant ADDTIME differs in case from the property AddTime; what a listener
                // receives is that constant's string, so whether a name-based binding refreshes
                // depends on that string and not on the property's spelling.
                RaisePropertyChanged(TSJHStr.ADDTIME);
            }
        }
        private bool _sh_time = false;
        public bool sh_time
        {
            get { return _sh_time; }
            set
            {
                _sh_time = value;
                // The property is sh_time but the constant is SHTIME, without the underscore; as
                // with AddTime, the string the constant holds is what gets sent.
                RaisePropertyChanged(TSJHStr.SHTIME);
            }
        }
        private bool _Upbool = false;
        public bool Upbool
        {
            get { return _Upbool; }
            set
            {
                _Upbool = value;
                // Upbool follows the same pattern: the value is stored first, then TSJHStr.UPBOOL
                // is raised on every assignment.
                RaisePropertyChanged(TSJHStr.UPBOOL);
            }
        }
        private bool _yw_no = false;
        public bool yw_no
        {
            get { return _yw_no; }
            set
            {
                _yw_no = value;
                // This is the only property that takes its name from Str rather than TSJHStr, so
                // any change to the name constants has to cover both holders or this flag's
                // notification drifts from the rest.
                RaisePropertyChanged(Str.YW_NO);
            }
        }
    }
}
