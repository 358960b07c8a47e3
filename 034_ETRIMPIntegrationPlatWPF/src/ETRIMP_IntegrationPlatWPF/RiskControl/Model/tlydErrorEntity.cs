/*
 * Holds one bool flag for each field of a record whose fields are named tlyd_id, tdh, hw_mc and so
 * on, and gives every new instance a fixed preset of those flags. Each flag's setter stores the
 * value and then raises a change notification through the ObservableObject base, so a bound view
 * can follow each flag on its own. The constructor runs Init, which assigns all 28 flags once: 13
 * start false and 15 start true. Nothing in the class reads the flags, so what a true or false
 * value means is decided by the code that consumes the instance.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Every property has the same shape: a private bool backing field, a getter returning it, and
    /// a setter that writes it and then notifies; a flag left out of Init simply starts at bool's
    /// default of false.
    /// </summary>
    public class tlydErrorEntity : ObservableObject
    {
        private bool _tlyd_id;
        public bool tlyd_id
        {
            get { return _tlyd_id; }
            // The setter does not compare against the old value, so assigning the same value again
            // still raises a notification.
            set
            {
                _tlyd_id = value;
                // The string must match the property name exactly, because a mismatch would
                // announce a name that no binding listens to; renaming the property does not
                // update this literal.
                RaisePropertyChanged("tlyd_id");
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
        private bool _tyr;
        public bool tyr
        {
            get { return _tyr; }
            set
            {
                _tyr = value;
                RaisePropertyChanged("tyr");
            }
        }
        private bool _tyrdz;
        public bool tyrdz
        {
            get { return _tyrdz; }
            set
            {
                _tyrdz = value;
                RaisePropertyChanged("tyrdz");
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
        private bool _sfd;
        public bool sfd
        {
            get { return _sfd; }
            set
            {
                _sfd = value;
                RaisePropertyChanged("sfd");
            }
        }
        private bool _mdd;
        public bool mdd
        {
            get { return _mdd; }
            set
            {
                _mdd = value;
                RaisePropertyChanged("mdd");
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
        private bool _hw_bz;
        public bool hw_bz
        {
            get { return _hw_bz; }
            set
            {
                _hw_bz = value;
                RaisePropertyChanged("hw_bz");
            }
        }
        private bool _hw_amt;
        public bool hw_amt
        {
            get { return _hw_amt; }
            set
            {
                _hw_amt = value;
                RaisePropertyChanged("hw_amt");
            }
        }
        private bool _jfzl;
        public bool jfzl
        {
            get { return _jfzl; }
            set
            {
                _jfzl = value;
                RaisePropertyChanged("jfzl");
            }
        }
        private bool _tyr_note;
        public bool tyr_note
        {
            get { return _tyr_note; }
            set
            {
                _tyr_note = value;
                RaisePropertyChanged("tyr_note");
            }
        }
        private bool _cyr;
        public bool cyr
        {
            get { return _cyr; }
            set
            {
                _cyr = value;
                RaisePropertyChanged("cyr");
            }
        }
        private bool _jf_date;
        public bool jf_date
        {
            get { return _jf_date; }
            set
            {
                _jf_date = value;
                RaisePropertyChanged("jf_date");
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
        /// Init runs inside the constructor, so the preset is already in place when the caller gets
        /// the object, and a handler attached afterwards sees none of these first notifications.
        /// </summary>
        public tlydErrorEntity()
        {
            Init();
        }

        /// <summary>
        /// 将不需要报关的字段设置为true
        /// </summary>
        private void Init()
        {
            // The assignments go through the properties rather than the backing fields, so each
            // preset value also passes through RaisePropertyChanged, 28 calls per construction; a
            // false here leaves the value at bool's default.
            tlyd_id = false;
            ckht_id = false;

            tdh = false;
            ht_mc = false;

            tyr = false;

            // tyrdz starts true while tyr above it starts false, and the shr (false) and shdz
            // (true) pair below is split the same way.
            tyrdz = true;

            shr = false;
            shdz = true;

            sfd = false;
            mdd = false;

            hw_mc = false;
            qnt = false;

            // hw_bz and hw_amt start true, unlike hw_mc and qnt just above, which start false.
            hw_bz = true;
            hw_amt = true;

            // jfzl and tyr_note, though set side by side, start with opposite values: false and
            // true.
            jfzl = false;
            tyr_note = true;

            cyr = true;

            jf_date = false;

            fj_name = true;
            note = true;

            // From jbr down to xmht_id all seven flags start true.
            jbr = true;
            jb_date = true;
            op_user = true;
            op_date = true;
            tz_user = true;
            tz_date = true;
            xmht_id = true;
            // xmht_no is the only flag in this closing group that starts false, even though
            // xmht_id just above it starts true.
            xmht_no = false;
        }
    }
}
