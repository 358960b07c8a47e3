/*
 * Holds 27 independent boolean flags, each behind a property whose setter stores the value and
 * then calls RaisePropertyChanged with that property's name as a string literal. No property reads
 * or changes another, so a flag changes only when a caller sets it. An instance starts with every
 * flag false. Nine of these property names also appear on hdgs_hmdErrorEntity with the same
 * pattern, but nothing here links or copies values between the two types.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class hdgsErrorEntity : ObservableObject
    {
        private bool _hdgs_id;
        public bool hdgs_id
        {
            get { return _hdgs_id; }
            // The name is a hand-written literal rather than derived from the property, so
            // renaming a property without editing its string leaves notifications carrying the old
            // name.
            set { _hdgs_id = value; RaisePropertyChanged("hdgs_id"); }
        }

        private bool _zzjg_id;
        public bool zzjg_id
        {
            get { return _zzjg_id; }
            set { _zzjg_id = value; RaisePropertyChanged("zzjg_id"); }
        }

        private bool _qy_id;
        public bool qy_id
        {
            get { return _qy_id; }
            set { _qy_id = value; RaisePropertyChanged("qy_id"); }
        }

        private bool _hd_mc;
        public bool hd_mc
        {
            get { return _hd_mc; }
            // hd_mc is the first of the nine names shared with hdgs_hmdErrorEntity; setting it
            // here changes only this object's field.
            set { _hd_mc = value; RaisePropertyChanged("hd_mc"); }
        }

        private bool _nsrdj_no;
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _scjydz;
        public bool scjydz
        {
            get { return _scjydz; }
            set { _scjydz = value; RaisePropertyChanged("scjydz"); }
        }

        private bool _lxr;
        public bool lxr
        {
            get { return _lxr; }
            set { _lxr = value; RaisePropertyChanged("lxr"); }
        }

        private bool _lxdh;

        public bool lxdh
        {
            get { return _lxdh; }
            set { _lxdh = value; RaisePropertyChanged("lxdh"); }
        }

        private bool _lxdh2;
        public bool lxdh2
        {
            get { return _lxdh2; }
            // lxdh2 is a separate field from lxdh: setting one leaves the other untouched and
            // raises only its own name.
            set { _lxdh2 = value; RaisePropertyChanged("lxdh2"); }
        }

        private bool _khh;

        public bool khh
        {
            get { return _khh; }
            set { _khh = value; RaisePropertyChanged("khh"); }
        }

        private bool _acc_no;

        public bool acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
        }

        private bool _yjdz;
        public bool yjdz
        {
            get { return _yjdz; }
            set { _yjdz = value; RaisePropertyChanged("yjdz"); }
        }

        private bool _czh;

        public bool czh
        {
            get { return _czh; }
            // No setter checks the incoming value against the stored one, so setting a flag that
            // is already true still calls RaisePropertyChanged. A caller that sets every flag in
            // turn therefore makes one call per property, 27 in all.
            set { _czh = value; RaisePropertyChanged("czh"); }
        }

        private bool _sqr;
        public bool sqr
        {
            get { return _sqr; }
            set { _sqr = value; RaisePropertyChanged("sqr"); }
        }

        private bool _sq_date;
        public bool sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; RaisePropertyChanged("sq_date"); }
        }

        private bool _cjr;
        public bool cjr
        {
            get { return _cjr; }
            set { _cjr = value; RaisePropertyChanged("cjr"); }
        }

        private bool _cj_date;
        public bool cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; RaisePropertyChanged("cj_date"); }
        }

        private bool _spr;
        public bool spr
        {
            get { return _spr; }
            set { _spr = value; RaisePropertyChanged("spr"); }
        }

        private bool _sp_date;
        public bool sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; RaisePropertyChanged("sp_date"); }
        }

        private bool _spyj;
        public bool spyj
        {
            get { return _spyj; }
            set { _spyj = value; RaisePropertyChanged("spyj"); }
        }

        private bool _sp_flag;
        public bool sp_flag
        {
            get { return _sp_flag; }
            // sp_flag and the later flag property are plain stored booleans like the rest, and
            // neither is derived from the other properties.
            set { _sp_flag = value; RaisePropertyChanged("sp_flag"); }
        }

        private bool _op_user;
        public bool op_user
        {
            get { return _op_user; }
            set { _op_user = value; RaisePropertyChanged("op_user"); }
        }

        private bool _op_date;

        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged("op_date"); }
        }

        private bool _tz_user;
        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged("tz_user"); }
        }

        private bool _tz_date;

        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged("tz_date"); }
        }

        private bool _note;
        public bool note
        {
            get { return _note; }
            // Each property in this class has its own backing field, so setting note affects no
            // other property.
            set { _note = value; RaisePropertyChanged("note"); }
        }

        private bool _flag;
        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }

        /// <summary>
        /// The empty constructor leaves every backing field at the bool default of false, so a new
        /// instance reports no flag set until a caller assigns one.
        /// </summary>
        public hdgsErrorEntity()
        {
        }
    }
}
