/*
 * Holds a set of independent true/false flags, one per named property, that can be bound to and
 * observed. Each public property wraps a private bool field. Its setter stores the new value and
 * then calls the inherited RaisePropertyChanged with the property's own name. No flag reads or
 * changes another, so properties can be set in any order. There is no constructor, so a new
 * instance starts with every flag false.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Derives from ObservableObject, which supplies RaisePropertyChanged. The class has 32 backing
    /// fields and 32 matching properties, and no other members.
    /// </summary>
    public class hkydErrorEntity : ObservableObject
    {
        /// <summary>
        /// Backing fields take the C# default of false. Each field is written only by the setter of
        /// the property with the same name minus the underscore.
        /// </summary>
        private bool _hkyd_id;
        private bool _ckht_id;
        private bool _tdh;
        private bool _ht_mc;
        private bool _tyr;
        private bool _shr;
        private bool _shdz;
        private bool _fhr;
        private bool _fhdz;
        private bool _hbh;
        private bool _hb_date;
        private bool _cyr;
        private bool _sfd;
        private bool _mdd;
        private bool _bgs;
        private bool _hw_mc;
        private bool _hw_mz;
        private bool _jfzl;
        private bool _fkfs;
        private bool _fkfs_mc;
        private bool _yf_amt;
        private bool _df_amt;
        private bool _fj_name;
        private bool _note;
        private bool _jbr;
        private bool _jb_date;
        private bool _op_user;
        private bool _op_date;
        private bool _tz_user;
        private bool _tz_date;
        private bool _xmht_id;
        private bool _xmht_no;

        /// <summary>
        /// Every setter follows the same two steps: assign the field, then raise the notification.
        /// Because there is no equality check, assigning the value a flag already has still raises
        /// a notification.
        /// </summary>
        public bool hkyd_id { 
            get { return _hkyd_id; } 
            // The name is passed as a string literal, not nameof. If the property is renamed and
            // this literal is not, the notification will carry the old name, which no longer
            // matches any property.
            set { _hkyd_id=value; RaisePropertyChanged("hkyd_id")
 ; } }
        public bool ckht_id { 
            get { return _ckht_id; } 
            set { _ckht_id=value; RaisePropertyChanged("ckht_id")
 ; } }
        public bool tdh { 
            get { return _tdh; } 
            set { _tdh=value; RaisePropertyChanged("tdh")
 ; } }
        public bool ht_mc { 
            get { return _ht_mc; } 
            set { _ht_mc=value; RaisePropertyChanged("ht_mc")
 ; } }
        public bool tyr { 
            get { return _tyr; } 
            set { _tyr=value; RaisePropertyChanged("tyr")
 ; } }
        public bool shr { 
            get { return _shr; } 
            set { _shr=value; RaisePropertyChanged("shr")
 ; } }
        public bool shdz { 
            get { return _shdz; } 
            set { _shdz=value; RaisePropertyChanged("shdz")
 ; } }
        public bool fhr { 
            get { return _fhr; } 
            set { _fhr=value; RaisePropertyChanged("fhr")
 ; } }
        public bool fhdz { 
            get { return _fhdz; } 
            set { _fhdz=value; RaisePropertyChanged("fhdz")
 ; } }
        public bool hbh { 
            get { return _hbh; } 
            set { _hbh=value; RaisePropertyChanged("hbh")
 ; } }
        /// <summary>
        /// Despite the date-like name, this holds only a bool, the same as every other property in
        /// the class.
        /// </summary>
        public bool hb_date { 
            get { return _hb_date; } 
            set { _hb_date=value; RaisePropertyChanged("hb_date")
 ; } }
        public bool cyr { 
            get { return _cyr; } 
            set { _cyr=value; RaisePropertyChanged("cyr")
 ; } }
        public bool sfd { 
            get { return _sfd; } 
            set { _sfd=value; RaisePropertyChanged("sfd")
 ; } }
        public bool mdd { 
            get { return _mdd; } 
            set { _mdd=value; RaisePropertyChanged("mdd")
 ; } }
        public bool bgs { 
            get { return _bgs; } 
            set { _bgs=value; RaisePropertyChanged("bgs")
 ; } }
        public bool hw_mc { 
            get { return _hw_mc; } 
            set { _hw_mc=value; RaisePropertyChanged("hw_mc")
 ; } }
        public bool hw_mz { 
            get { return _hw_mz; } 
            set { _hw_mz=value; RaisePropertyChanged("hw_mz")
 ; } }
        public bool jfzl { 
            get { return _jfzl; } 
            set { _jfzl=value; RaisePropertyChanged("jfzl")
 ; } }
        public bool fkfs { 
            get { return _fkfs; } 
            set { _fkfs=value; RaisePropertyChanged("fkfs")
 ; } }
        public bool fkfs_mc { 
            get { return _fkfs_mc; } 
            set { _fkfs_mc=value; RaisePropertyChanged("fkfs_mc")
 ; } }
        /// <summary>
        /// yf_amt and df_amt store a bool flag here, not an amount. Code that expects a number from
        /// them will not get one from this class.
        /// </summary>
        public bool yf_amt { 
            get { return _yf_amt; } 
            set { _yf_amt=value; RaisePropertyChanged("yf_amt")
 ; } }
        public bool df_amt { 
            get { return _df_amt; } 
            set { _df_amt=value; RaisePropertyChanged("df_amt")
 ; } }
        public bool fj_name { 
            get { return _fj_name; } 
            set { _fj_name=value; RaisePropertyChanged("fj_name")
 ; } }
        public bool note { 
            get { return _note; } 
            set { _note=value; RaisePropertyChanged("note")
 ; } }
        public bool jbr { 
            get { return _jbr; } 
            set { _jbr=value; RaisePropertyChanged("jbr")
 ; } }
        /// <summary>
        /// The assignment happens before the notification, so a handler that reads jb_date during
        /// the event sees the new value.
        /// </summary>
        public bool jb_date { 
            get { return _jb_date; } 
            set { _jb_date=value; RaisePropertyChanged("jb_date")
 ; } }
        public bool op_user { 
            get { return _op_user; } 
            set { _op_user=value; RaisePropertyChanged("op_user")
 ; } }
        public bool op_date { 
            get { return _op_date; } 
            set { _op_date=value; RaisePropertyChanged("op_date")
 ; } }
        public bool tz_user { 
            get { return _tz_user; } 
            set { _tz_user=value; RaisePropertyChanged("tz_user")
 ; } }
        public bool tz_date { 
            get { return _tz_date; } 
            set { _tz_date=value; RaisePropertyChanged("tz_date")
 ; } }
        public bool xmht_id { 
            get { return _xmht_id; } 
            set { _xmht_id=value; RaisePropertyChanged("xmht_id")
 ; } }
        /// <summary>
        /// Last property in the class. A new flag needs three matching parts: a private field, a
        /// property that wraps it, and a RaisePropertyChanged literal equal to the property name.
        /// </summary>
        public bool xmht_no { 
            get { return _xmht_no; } 
            set { _xmht_no=value; RaisePropertyChanged("xmht_no")
; } }
    }
}
