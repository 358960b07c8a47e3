/*
 * Keeps a flat set of independent boolean flags, one per named field, on an object derived from
 * ObservableObject so that bindings can observe each flag. Every property follows the same
 * pattern: a private backing field that the getter returns directly, and a setter that stores the
 * new value and then calls RaisePropertyChanged with a string literal equal to the property's own
 * name. No property reads or depends on another, so flags can be set in any order, and nothing
 * here checks or combines them. Every flag starts as false, because bool fields default to false
 * and the constructor does nothing.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    using ElraDor.Helper;

    /// <summary>
    /// The only inherited member this class calls is RaisePropertyChanged; apart from the
    /// properties, it has just an empty constructor.
    /// </summary>
    public class cksh_erpErrorEntity : ObservableObject
    {
        /// <summary>
        /// Each public flag has a matching private field whose name adds a leading underscore, and
        /// the getter returns that field unchanged, so reading a flag never triggers a
        /// notification.
        /// </summary>
        private bool _sb_id;
        public bool sb_id
        {
            get { return _sb_id; }
            // The setter assigns first and notifies second, so a handler that reacts to the
            // notification reads the new value through the getter. There is no equality check, so
            // assigning true to a flag that is already true still calls RaisePropertyChanged.
            set { _sb_id = value; RaisePropertyChanged("sb_id"); }
        }
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            // The name passed to RaisePropertyChanged is a hand-typed literal, not one taken from
            // the member. If a property is renamed without editing its literal, listeners receive
            // a name that no longer matches any property.
            set { _sb_ym = value; RaisePropertyChanged("sb_ym"); }
        }
        private bool _sb_no;
        public bool sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }
        private bool _ht_num;
        public bool ht_num
        {
            get { return _ht_num; }
            set { _ht_num = value; RaisePropertyChanged("ht_num"); }
        }
        private bool _bgd_no;
        public bool bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; RaisePropertyChanged("bgd_no"); }
        }
        private bool _inv_no;
        public bool inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; RaisePropertyChanged("inv_no"); }
        }
        private bool _jxs_date;
        public bool jxs_date
        {
            get { return _jxs_date; }
            set { _jxs_date = value; RaisePropertyChanged("jxs_date"); }
        }
        private bool _bicode;
        public bool bicode
        {
            get { return _bicode; }
            set { _bicode = value; RaisePropertyChanged("bicode"); }
        }
        private bool _yb_amt;
        public bool yb_amt
        {
            get { return _yb_amt; }
            set { _yb_amt = value; RaisePropertyChanged("yb_amt"); }
        }
        private bool _yb_hl;
        public bool yb_hl
        {
            get { return _yb_hl; }
            set { _yb_hl = value; RaisePropertyChanged("yb_hl"); }
        }
        private bool _rmb_amt;
        public bool rmb_amt
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; RaisePropertyChanged("rmb_amt"); }
        }
        private bool _srpz_no;
        public bool srpz_no
        {
            get { return _srpz_no; }
            set { _srpz_no = value; RaisePropertyChanged("srpz_no"); }
        }
        private bool _sh_date;
        public bool sh_date
        {
            get { return _sh_date; }
            set { _sh_date = value; RaisePropertyChanged("sh_date"); }
        }
        private bool _jh_type;
        public bool jh_type
        {
            get { return _jh_type; }
            set { _jh_type = value; RaisePropertyChanged("jh_type"); }
        }
        private bool _jhfsname;
        public bool jhfsname
        {
            get { return _jhfsname; }
            set { _jhfsname = value; RaisePropertyChanged("jhfsname"); }
        }
        private bool _bkcode;
        public bool bkcode
        {
            get { return _bkcode; }
            set { _bkcode = value; RaisePropertyChanged("bkcode"); }
        }
        private bool _busicode;
        public bool busicode
        {
            get { return _busicode; }
            set { _busicode = value; RaisePropertyChanged("busicode"); }
        }
        private bool _sh_bicode;
        public bool sh_bicode
        {
            get { return _sh_bicode; }
            set { _sh_bicode = value; RaisePropertyChanged("sh_bicode"); }
        }
        /// <summary>
        /// Flags with the sh_ prefix are separate from the unprefixed flags of similar name, each
        /// with its own backing field. Setting sh_yb_amt neither reads nor changes yb_amt, and the
        /// reverse also holds.
        /// </summary>
        private bool _sh_yb_amt;
        public bool sh_yb_amt
        {
            get { return _sh_yb_amt; }
            set { _sh_yb_amt = value; RaisePropertyChanged("sh_yb_amt"); }
        }
        private bool _sh_yb_hl;
        public bool sh_yb_hl
        {
            get { return _sh_yb_hl; }
            set { _sh_yb_hl = value; RaisePropertyChanged("sh_yb_hl"); }
        }
        private bool _sh_rmb_amt;
        public bool sh_rmb_amt
        {
            get { return _sh_rmb_amt; }
            set { _sh_rmb_amt = value; RaisePropertyChanged("sh_rmb_amt"); }
        }
        private bool _fh_user;
        public bool fh_user
        {
            get { return _fh_user; }
            set { _fh_user = value; RaisePropertyChanged("fh_user"); }
        }
        private bool _fh_addr;
        public bool fh_addr
        {
            get { return _fh_addr; }
            set { _fh_addr = value; RaisePropertyChanged("fh_addr"); }
        }
        private bool _fjksfh_yy;
        public bool fjksfh_yy
        {
            get { return _fjksfh_yy; }
            set { _fjksfh_yy = value; RaisePropertyChanged("fjksfh_yy"); }
        }
        private bool _fjkdfh_yy;
        public bool fjkdfh_yy
        {
            get { return _fjkdfh_yy; }
            set { _fjkdfh_yy = value; RaisePropertyChanged("fjkdfh_yy"); }
        }
        private bool _note;
        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }
        private bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; RaisePropertyChanged("sb_flag"); }
        }
        private bool _rd_flag;
        public bool rd_flag
        {
            get { return _rd_flag; }
            set { _rd_flag = value; RaisePropertyChanged("rd_flag"); }
        }
        private bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; RaisePropertyChanged("sh_flag"); }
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
        private bool _rsv_str;
        public bool rsv_str
        {
            get { return _rsv_str; }
            set { _rsv_str = value; RaisePropertyChanged("rsv_str"); }
        }
        /// <summary>
        /// Every flag is a plain bool, not a nullable one, so a binding cannot show an unset state.
        /// From construction onward, each flag is either true or false.
        /// </summary>
        private bool _flag;
        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }
        private bool _sb_rsv;
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; RaisePropertyChanged("sb_rsv"); }
        }
        private bool _ycj_no;
        public bool ycj_no
        {
            get { return _ycj_no; }
            set { _ycj_no = value; RaisePropertyChanged("ycj_no"); }
        }
        private bool _sb_pc;
        public bool sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; RaisePropertyChanged("sb_pc"); }
        }
        private bool _lcid;
        public bool lcid
        {
            get { return _lcid; }
            set { _lcid = value; RaisePropertyChanged("lcid"); }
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
        /// <summary>
        /// The explicit false initializer gives the value the field would have by default, so spr
        /// starts out false just like the flags declared without one.
        /// </summary>
        private bool _spr = false;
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
        private bool _sp_flag;
        public bool sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; RaisePropertyChanged("sp_flag"); }
        }
        private bool _spyj;
        public bool spyj
        {
            get { return _spyj; }
            set { _spyj = value; RaisePropertyChanged("spyj"); }
        }
        private bool _ht_id;
        public bool ht_id
        {
            get { return _ht_id; }
            set { _ht_id = value; RaisePropertyChanged("ht_id"); }
        }
        /// <summary>
        /// As with spr, this initializer matches the default and changes nothing at construction.
        /// </summary>
        private bool _sqr = false;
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
        /// <summary>
        /// To add a flag, copy this shape: a private field, a public property whose getter returns
        /// it, and a setter that assigns the value and then notifies with the exact property name.
        /// </summary>
        private bool _shks_date;
        public bool shks_date
        {
            get { return _shks_date; }
            set { _shks_date = value; RaisePropertyChanged("shks_date"); }
        }
        private bool _shjs_date;
        public bool shjs_date
        {
            get { return _shjs_date; }
            set { _shjs_date = value; RaisePropertyChanged("shjs_date"); }
        }

        /// <summary>
        /// The body sets nothing, so a new instance has every flag false and raises no
        /// notifications until a setter runs. The language calls the parameterless ObservableObject
        /// constructor implicitly before this empty body.
        /// </summary>
        public cksh_erpErrorEntity()
        {

        }
    }
}
