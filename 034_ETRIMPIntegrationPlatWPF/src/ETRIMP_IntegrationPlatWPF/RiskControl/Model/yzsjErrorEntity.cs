/*
 * Keeps the same per-field flag pattern for a record whose fields are named yzsj_id, fhr, kdgs,
 * sjr and so on: 23 bool properties, each raising a notification through the ObservableObject base
 * when set, plus a constructor-run Init that assigns all 23. Ten start false and 13 start true.
 * Many names also appear in tlydErrorEntity (ckht_id, tdh, ht_mc, shr, shdz, hw_mc, qnt, note,
 * fj_name, the jbr to tz_date group, xmht_id, xmht_no), and each shared name gets the same
 * starting value in both classes.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Neither class derives from the other, so changing the preset of a flag the two share must be
    /// done in each class separately.
    /// </summary>
    public class yzsjErrorEntity : ObservableObject
    {
        private bool _yzsj_id;
        public bool yzsj_id
        {
            get { return _yzsj_id; }
            set
            {
                _yzsj_id = value;
                // As elsewhere, the notification is raised unconditionally after the store, so any
                // consumer reacting to it reads the new value.
                RaisePropertyChanged("yzsj_id");
            }
        }
        private bool _ckht_id;
        public bool ckht_id
        {
            get { return _ckht_id; }
            set
            {
                _ckht_id = value;
                RaisePropertyChanged("ckht_id");
            }
        }
        private bool _tdh;
        public bool tdh
        {
            get { return _tdh; }
            set
            {
                _tdh = value;
                RaisePropertyChanged("tdh");
            }
        }
        private bool _ht_mc;
        public bool ht_mc
        {
            get { return _ht_mc; }
            set
            {
                _ht_mc = value;
                RaisePropertyChanged("ht_mc");
            }
        }
        private bool _fhr;
        public bool fhr
        {
            get { return _fhr; }
            set
            {
                _fhr = value;
                RaisePropertyChanged("fhr");
            }
        }
        private bool _fhdz;
        public bool fhdz
        {
            get { return _fhdz; }
            set
            {
                _fhdz = value;
                RaisePropertyChanged("fhdz");
            }
        }
        private bool _shr;
        public bool shr
        {
            get { return _shr; }
            set
            {
                _shr = value;
                RaisePropertyChanged("shr");
            }
        }
        private bool _shdz;
        public bool shdz
        {
            get { return _shdz; }
            set
            {
                _shdz = value;
                RaisePropertyChanged("shdz");
            }
        }
        private bool _hw_mc;
        public bool hw_mc
        {
            get { return _hw_mc; }
            set
            {
                _hw_mc = value;
                RaisePropertyChanged("hw_mc");
            }
        }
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
        private bool _hw_mz;
        public bool hw_mz
        {
            get { return _hw_mz; }
            set
            {
                _hw_mz = value;
                RaisePropertyChanged("hw_mz");
            }
        }

        /// <summary>
        /// Declaration order differs from the order of assignments in Init, where sjr comes before
        /// kdgs, which has no effect because each flag is set independently of the rest.
        /// </summary>
        private bool _jbr;
        public bool jbr
        {
            get { return _jbr; }
            set
            {
                _jbr = value;
                RaisePropertyChanged("jbr");
            }
        }
        private bool _jb_date;
        public bool jb_date
        {
            get { return _jb_date; }
            set
            {
                _jb_date = value;
                RaisePropertyChanged("jb_date");
            }
        }
        private bool _op_user;
        public bool op_user
        {
            get { return _op_user; }
            set
            {
                _op_user = value;
                RaisePropertyChanged("op_user");
            }
        }
        private bool _op_date;
        public bool op_date
        {
            get { return _op_date; }
            set
            {
                _op_date = value;
                RaisePropertyChanged("op_date");
            }
        }
        private bool _tz_user;
        public bool tz_user
        {
            get { return _tz_user; }
            set
            {
                _tz_user = value;
                RaisePropertyChanged("tz_user");
            }
        }
        private bool _tz_date;
        public bool tz_date
        {
            get { return _tz_date; }
            set
            {
                _tz_date = value;
                RaisePropertyChanged("tz_date");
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
        private bool _fj_name;
        public bool fj_name
        {
            get { return _fj_name; }
            set
            {
                _fj_name = value;
                RaisePropertyChanged("fj_name");
            }
        }
        /// <summary>
        /// kdgs starts false in Init while the sjr flag declared just below starts true.
        /// </summary>
        private bool _kdgs;
        public bool kdgs
        {
            get { return _kdgs; }
            set
            {
                _kdgs = value;
                RaisePropertyChanged("kdgs");
            }
        }
        private bool _sjr;
        public bool sjr
        {
            get { return _sjr; }
            set
            {
                _sjr = value;
                RaisePropertyChanged("sjr");
            }
        }
        private bool _xmht_id;
        public bool xmht_id
        {
            get { return _xmht_id; }
            set
            {
                _xmht_id = value;
                RaisePropertyChanged("xmht_id");
            }
        }
        private bool _xmht_no;
        public bool xmht_no
        {
            get { return _xmht_no; }
            set
            {
                _xmht_no = value;
                RaisePropertyChanged("xmht_no");
            }
        }

        /// <summary>
        /// All backing fields are instance fields, so each new instance gets its own fresh preset
        /// and changing a flag on one instance leaves every other instance untouched.
        /// </summary>
        public yzsjErrorEntity()
        {
            Init();
        }

        /// <summary>
        /// 将不需要报关的字段设置为true
        /// </summary>
        private void Init()
        {
            // Each line here goes through a property setter, so constructing one instance raises
            // 23 notifications.
            yzsj_id = false;
            ckht_id = false;

            tdh = false;
            ht_mc = false;

            fhr = false;

            // fhdz starts true although fhr starts false, matching the shr/shdz pair just below.
            fhdz = true;

            shr = false;
            shdz = true;

            hw_mc = false;
            qnt = false;

            // hw_mz starts true while hw_mc and qnt above it start false.
            hw_mz = true;

            sjr = true;

            kdgs = false;
            note = true;

            fj_name = true;

            // jbr through xmht_id, seven flags in a row, all start true.
            jbr = true;
            jb_date = true;
            op_user = true;
            op_date = true;
            tz_user = true;
            tz_date = true;
            xmht_id = true;
            // xmht_no starts false, in contrast to xmht_id set just before it.
            xmht_no = false;
        }
    }
}
