/*
 * Holds a fixed set of 26 boolean flags as bindable properties. Each flag is stored in a private
 * backing field and exposed through a setter that calls the inherited RaisePropertyChanged with
 * the property's own name, so a view bound to any flag is told when it changes. Callers set and
 * read the flags one at a time, and a new instance starts with every flag false.
 */
using ElraDor.Helper;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Deriving from ObservableObject supplies RaisePropertyChanged, which every setter below calls
    /// through this; without that base member the class would not compile.
    /// </summary>
    public class hdxyErrorEntity : ObservableObject
    {
        /// <summary>
        /// In this class each backing field is written only by its own property setter, so every
        /// change made here goes through a notification.
        /// </summary>
        private bool _hdxy_id;

        /// <summary>
        /// The setter takes any value without checks, and the class links no flags to each other,
        /// so setting one flag never changes another.
        /// </summary>
        public bool hdxy_id
        {
            get { return _hdxy_id; }
            // The setter raises a change on every assignment, even when the new value equals the
            // old one, so writing false to a flag that is already false still notifies. The string
            // must match the property name exactly: if a property is renamed and its string is
            // not, listeners keyed on the new name are not told of changes.
            set { _hdxy_id = value; this.RaisePropertyChanged("hdxy_id"); }
        }
        private bool _xy_no;

        public bool xy_no
        {
            get { return _xy_no; }
            set { _xy_no = value; this.RaisePropertyChanged("xy_no"); }
        }
        private bool _xy_mc;

        public bool xy_mc
        {
            get { return _xy_mc; }
            set { _xy_mc = value; this.RaisePropertyChanged("xy_mc"); }
        }
        private bool _hd_mc;

        public bool hd_mc
        {
            get { return _hd_mc; }
            set { _hd_mc = value; this.RaisePropertyChanged("hd_mc"); }
        }
        private bool _wtf;

        public bool wtf
        {
            get { return _wtf; }
            set { _wtf = value; this.RaisePropertyChanged("wtf"); }
        }
        private bool _stf;

        public bool stf
        {
            get { return _stf; }
            set { _stf = value; this.RaisePropertyChanged("stf"); }
        }

        private bool _qd_date;

        public bool qd_date
        {
            get { return _qd_date; }
            set { _qd_date = value; this.RaisePropertyChanged("qd_date"); }
        }
        private bool _st_date;

        public bool st_date
        {
            get { return _st_date; }
            set { _st_date = value; this.RaisePropertyChanged("st_date"); }
        }
        private bool _end_date;

        public bool end_date
        {
            get { return _end_date; }
            set { _end_date = value; this.RaisePropertyChanged("end_date"); }
        }
        private bool _nsrdj_no;

        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; this.RaisePropertyChanged("nsrdj_no"); }
        }
        private bool _amt;

        public bool amt
        {
            get { return _amt; }
            set { _amt = value; this.RaisePropertyChanged("amt"); }
        }
        private bool _sqr;

        public bool sqr
        {
            get { return _sqr; }
            set { _sqr = value; this.RaisePropertyChanged("sqr"); }
        }

        private bool _sq_date;

        public bool sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; this.RaisePropertyChanged("sq_date"); }
        }
        private bool _cjr;

        public bool cjr
        {
            get { return _cjr; }
            set { _cjr = value; this.RaisePropertyChanged("cjr"); }
        }

        private bool _cj_date;

        public bool cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; this.RaisePropertyChanged("cj_date"); }
        }
        private bool _spr;

        public bool spr
        {
            get { return _spr; }
            set { _spr = value; this.RaisePropertyChanged("spr"); }
        }

        private bool _sp_date;

        public bool sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; this.RaisePropertyChanged("sp_date"); }
        }
        private bool _spyj;

        public bool spyj
        {
            get { return _spyj; }
            set { _spyj = value; this.RaisePropertyChanged("spyj"); }
        }

        private bool _sp_flag;

        public bool sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; this.RaisePropertyChanged("sp_flag"); }
        }

        private bool _op_user;

        public bool op_user
        {
            get { return _op_user; }
            set { _op_user = value; this.RaisePropertyChanged("op_user"); }
        }
        private bool _op_date;

        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; this.RaisePropertyChanged("op_date"); }
        }
        private bool _tz_user;

        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; this.RaisePropertyChanged("tz_user"); }
        }
        private bool _tz_date;

        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; this.RaisePropertyChanged("tz_date"); }
        }
        private bool _note;

        public bool note
        {
            get { return _note; }
            set { _note = value; this.RaisePropertyChanged("note"); }
        }
        private bool _flag;

        public bool flag
        {
            get { return _flag; }
            set { _flag = value; this.RaisePropertyChanged("flag"); }
        }
        private bool _hdgs_id;

        public bool hdgs_id
        {
            get { return _hdgs_id; }
            set { _hdgs_id = value; this.RaisePropertyChanged("hdgs_id"); }

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public hdxyErrorEntity()
        {
            // Every bool field already defaults to false, so these assignments leave the values as
            // they were. What they add is one RaisePropertyChanged call per flag, in the order
            // listed, while the object is being built.
            this.hdxy_id = false;
            this.xy_no = false;
            this.xy_mc = false;
            this.hd_mc = false;
            this.wtf = false;
            this.stf = false;

            this.qd_date = false;
            this.st_date = false;
            this.end_date = false;
            this.nsrdj_no = false;
            this.amt = false;
            this.sqr = false;

            this.sq_date = false;
            this.cjr = false;
            this.cj_date = false;
            this.spr = false;
            this.sp_date = false;
            this.spyj = false;

            this.sp_flag = false;
            this.op_user = false;
            this.op_date = false;
            this.tz_user = false;
            this.tz_date = false;
            this.note = false;

            this.flag = false;
            // This list covers all 26 flags, from hdxy_id through hdgs_id. A flag added to the
            // class but left out of the list still starts false by default, but it raises no
            // notification during construction.
            this.hdgs_id = false;

        }
    }

}
