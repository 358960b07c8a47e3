using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Data record for one export receipt risk-review row. Every setter raises a change
    /// notification even when the new value equals the old one, so listeners may see repeated
    /// notifications for the same value.
    /// </summary>
    public class cksh_erp : ParentClass
    {
        #region Model
        private string _sb_id;
        private string _sb_ym;
        private string _sb_no; 
        private string _bgd_no;
        private string _inv_no;
        /// <summary>
        /// Date fields are nullable so an unset date stays null instead of taking
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _jxs_date;
        private string _bicode;
        /// <summary>
        /// Original amount starts at zero rather than being left unset, so a record that is never
        /// filled reads as 0 and not as a missing value.
        /// </summary>
        private decimal _yb_amt = 0;
        /// <summary>
        /// The rate fields have no initializer, but as decimals they still default to 0. Dividing
        /// by this rate on a fresh record will throw.
        /// </summary>
        private decimal _yb_hl;
        private decimal _rmb_amt = 0;
        private string _srpz_no;
        private DateTime? _sh_date;
        private string _jh_type;
        private string _jhfsname;
        private string _bkcode;
        private string _busicode;
        private string _sh_bicode;
        private decimal _sh_yb_amt = 0;
        private decimal _sh_yb_hl;
        private decimal _sh_rmb_amt = 0;
        private string _fh_user;
        private string _fh_addr;
        private string _fjksfh_yy;
        private string _fjkdfh_yy;
        private string _note;
        private string _sb_flag;
        private string _rd_flag;
        private string _sh_flag;
        private string _op_user;
        private DateTime? _op_date;
        private string _tz_user;
        private DateTime? _tz_date;
        private string _rsv_str;
        private string _flag;
        private string _sb_rsv;
        private string _ycj_no;
        private string _sb_pc;
        private string _lcid;
        private string _cjr; 
        private DateTime? _cj_date;
        private string _spr;
        private DateTime? _sp_date;
        private string _sp_flag;
        private string _spyj;
        private string _ht_id;
        private string _sqr;
        private DateTime? _sq_date;
        private DateTime? _shks_date;
        private DateTime? _shjs_date;
        private string _ht_num;
        private string _ht_mc;
        private string _sh_biname;
        [Property("Key")]
        public string sb_id
        {
            get { return _sb_id; }
            // Listeners receive the underlying field name rather than "SocialInsuranceId". Code
            // that matches on property names must use these strings, and renaming a property does
            // not change what is raised.
            set { _sb_id = value; NotifyPropertyChanged("sb_id"); }
        }
        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; NotifyPropertyChanged("sb_ym"); }
        }
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }
        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }
        public string inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; NotifyPropertyChanged("inv_no"); }
        }
        public DateTime? jxs_date
        {
            get { return _jxs_date; }
            set { _jxs_date = value; NotifyPropertyChanged("jxs_date"); }
        }
        public string bicode
        {
            get { return _bicode; }
            set { _bicode = value; NotifyPropertyChanged("bicode"); }
        }
        /// <summary>
        /// Original-currency amount, raised as "yb_amt". It is stored independently of rmb_amt;
        /// nothing here recomputes one from the other, so callers keep amount, rate and RMB value
        /// consistent themselves.
        /// </summary>
        public decimal yb_amt
        {
            get { return _yb_amt; }
            set { _yb_amt = value; NotifyPropertyChanged("yb_amt"); }
        }
        /// <summary>
        /// Exchange rate paired with yb_amt, raised as "yb_hl". For example, an
        /// amount of 1000 at a rate of 6.5 would correspond to an rmb_amt of 6500, but the setter
        /// does not enforce this.
        /// </summary>
        public decimal yb_hl
        {
            get { return _yb_hl; }
            set { _yb_hl = value; NotifyPropertyChanged("yb_hl"); }
        }
        /// <summary>
        /// RMB value, raised as "rmb_amt". Setting it does not update the amount or the rate.
        /// </summary>
        public decimal rmb_amt
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; NotifyPropertyChanged("rmb_amt"); }
        }
        public string srpz_no
        {
            get { return _srpz_no; }
            set { _srpz_no = value; NotifyPropertyChanged("srpz_no"); }
        }
        public DateTime? sh_date
        {
            get { return _sh_date; }
            set { _sh_date = value; NotifyPropertyChanged("sh_date"); }
        }
        public string jh_type
        {
            get { return _jh_type; }
            set { _jh_type = value; NotifyPropertyChanged("jh_type"); }
        }
        public string jhfsname
        {
            get { return _jhfsname; }
            set { _jhfsname = value; NotifyPropertyChanged("jhfsname"); }
        }
        public string bkcode
        {
            get { return _bkcode; }
            set { _bkcode = value; NotifyPropertyChanged("bkcode"); }
        }
        public string busicode
        {
            get { return _busicode; }
            set { _busicode = value; NotifyPropertyChanged("busicode"); }
        }
        public string sh_bicode
        {
            get { return _sh_bicode; }
            set { _sh_bicode = value; NotifyPropertyChanged("sh_bicode"); }
        }
        /// <summary>
        /// Reviewed counterparts of the original amount, rate and RMB value. They are separate
        /// fields, so changing an original value leaves the reviewed values unchanged, and the
        /// reverse is also true.
        /// </summary>
        public decimal sh_yb_amt
        {
            get { return _sh_yb_amt; }
            set { _sh_yb_amt = value; NotifyPropertyChanged("sh_yb_amt"); }
        }
        public decimal sh_yb_hl
        {
            get { return _sh_yb_hl; }
            set { _sh_yb_hl = value; NotifyPropertyChanged("sh_yb_hl"); }
        }
        public decimal sh_rmb_amt
        {
            get { return _sh_rmb_amt; }
            set { _sh_rmb_amt = value; NotifyPropertyChanged("sh_rmb_amt"); }
        }
        public string fh_user
        {
            get { return _fh_user; }
            set { _fh_user = value; NotifyPropertyChanged("fh_user"); }
        }
        public string fh_addr
        {
            get { return _fh_addr; }
            set { _fh_addr = value; NotifyPropertyChanged("fh_addr"); }
        }
        /// <summary>
        /// The two reason texts are raised under distinct names ("fjksfh_yy" and "fjkdfh_yy").
        /// Swapping the strings in these setters would misroute notifications between them.
        /// </summary>
        public string fjksfh_yy
        {
            get { return _fjksfh_yy; }
            set { _fjksfh_yy = value; NotifyPropertyChanged("fjksfh_yy"); }
        }
        public string fjkdfh_yy
        {
            get { return _fjkdfh_yy; }
            set { _fjkdfh_yy = value; NotifyPropertyChanged("fjkdfh_yy"); }
        }
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        /// <summary>
        /// The flag fields are free strings; no allowed values are checked here, so any validation
        /// has to happen in the code that sets them.
        /// </summary>
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }
        public string rd_flag
        {
            get { return _rd_flag; }
            set { _rd_flag = value; NotifyPropertyChanged("rd_flag"); }
        }
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }
        public string op_user
        {
            get { return _op_user; }
            set { _op_user = value; NotifyPropertyChanged("op_user"); }
        }
        public DateTime? op_date
        {
            get { return _op_date; }
            set { _op_date = value; NotifyPropertyChanged("op_date"); }
        }
        public string tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; NotifyPropertyChanged("tz_user"); }
        }
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; NotifyPropertyChanged("tz_date"); }
        }
        public string rsv_str
        {
            get { return _rsv_str; }
            set { _rsv_str = value; NotifyPropertyChanged("rsv_str"); }
        }
        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        public string sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }
        public string ycj_no
        {
            get { return _ycj_no; }
            set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); }
        }
        public string sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; NotifyPropertyChanged("sb_pc"); }
        }
        public string lcid
        {
            get { return _lcid; }
            set { _lcid = value; NotifyPropertyChanged("lcid"); }
        }
        public string cjr
        {
            get { return _cjr; }
            set { _cjr = value; NotifyPropertyChanged("cjr"); }
        }
        public DateTime? cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; NotifyPropertyChanged("cj_date"); }
        }
        public string spr
        {
            get { return _spr; }
            set { _spr = value; NotifyPropertyChanged("spr"); }
        }
        public DateTime? sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; NotifyPropertyChanged("sp_date"); }
        }
        public string sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; NotifyPropertyChanged("sp_flag"); }
        }
        public string spyj
        {
            get { return _spyj; }
            set { _spyj = value; NotifyPropertyChanged("spyj"); }
        }
        public string ht_id
        {
            get { return _ht_id; }
            set { _ht_id = value; NotifyPropertyChanged("ht_id"); }
        }
        public string sqr
        {
            get { return _sqr; }
            set { _sqr = value; NotifyPropertyChanged("sqr"); }
        }
        public DateTime? sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; NotifyPropertyChanged("sq_date"); }
        }
        /// <summary>
        /// Start and end dates of the review are independent. Nothing here requires the start to
        /// come before the end, or either one to be set.
        /// </summary>
        public DateTime? shks_date
        {
            get { return _shks_date; }
            set { _shks_date = value; NotifyPropertyChanged("shks_date"); }
        }
        public DateTime? shjs_date
        {
            get { return _shjs_date; }
            set { _shjs_date = value; NotifyPropertyChanged("shjs_date"); }
        }
        public string ht_num
        {
            get { return _ht_num; }
            set { _ht_num = value; NotifyPropertyChanged("ht_num"); }
        }
        public string ht_mc
        {
            get { return _ht_mc; }
            set { _ht_mc = value; NotifyPropertyChanged("ht_mc"); }
        }
        public string sh_biname
        {
            get { return _sh_biname; }
            set { _sh_biname = value; NotifyPropertyChanged("sh_biname"); }
        }
        #endregion
    }
}
