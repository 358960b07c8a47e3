using System;

namespace Entities.WM.RiskControlEntities
{
    public class bnsh_erp : ParentClass
    {
        #region 属性
        private string _sb_id;
        [Property("Key")]
        public string sb_id
        {
            get { return _sb_id; }
            // Setters never compare old and new values, so assigning the same value still raises a
            // notice.
            set { _sb_id = value; NotifyPropertyChanged("sb_id"); }
        }

        private string _sb_ym;
        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; NotifyPropertyChanged("sb_ym"); }
        }

        private string _ht_num;
        /// <summary>
        /// Several members keep the raw column name while others were renamed. Both kinds raise
        /// notices under the column name, so renaming a property does not change what listeners
        /// receive.
        /// </summary>
        public string ht_num
        {
            get { return _ht_num; }
            set { _ht_num = value; NotifyPropertyChanged("ht_num"); }
        }

        private string _ht_mc;
        public string ht_mc
        {
            get { return _ht_mc; }
            set { _ht_mc = value; NotifyPropertyChanged("ht_mc"); }
        }

        private string _sb_pc;
        public string sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; NotifyPropertyChanged("sb_pc"); }
        }

        private string _sb_no;
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }

        private string _bgd_no;
        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }

        private string _inv_no;
        public string inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; NotifyPropertyChanged("inv_no"); }
        }

        private DateTime? _jxs_date;
        public DateTime? jxs_date
        {
            get { return _jxs_date; }
            set { _jxs_date = value; NotifyPropertyChanged("jxs_date"); }
        }

        private string _bicode;
        public string bicode
        {
            get { return _bicode; }
            set { _bicode = value; NotifyPropertyChanged("bicode"); }
        }

        /// <summary>
        /// Amounts are decimal, not nullable, so an unset amount reads as zero rather than null. A
        /// zero here cannot tell "not entered" from "entered as zero".
        /// </summary>
        private decimal _yb_amt;
        public decimal yb_amt
        {
            get { return _yb_amt; }
            set { _yb_amt = value; NotifyPropertyChanged("yb_amt"); }
        }

        private decimal _yb_hl;
        /// <summary>
        /// No relation between amounts is enforced. Setting the amount or the rate never updates
        /// rmb_amt, so whoever sets them keeps the three consistent.
        /// </summary>
        public decimal yb_hl
        {
            get { return _yb_hl; }
            set { _yb_hl = value; NotifyPropertyChanged("yb_hl"); }
        }

        private decimal _rmb_amt;
        public decimal rmb_amt
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; NotifyPropertyChanged("rmb_amt"); }
        }

        private string _sh_bicode;
        public string sh_bicode
        {
            get { return _sh_bicode; }
            set { _sh_bicode = value; NotifyPropertyChanged("sh_bicode"); }
        }

        private string _sh_biname;
        public string sh_biname
        {
            get { return _sh_biname; }
            set { _sh_biname = value; NotifyPropertyChanged("sh_biname"); }
        }

        private decimal _ysh_yb_amt;
        public decimal ysh_yb_amt
        {
            get { return _ysh_yb_amt; }
            set { _ysh_yb_amt = value; NotifyPropertyChanged("ysh_yb_amt"); }
        }

        private decimal _wsh_yb_amt;
        /// <summary>
        /// The unreceived amount is stored, not derived from the receivable amount. Each setter
        /// changes only its own field.
        /// </summary>
        public decimal wsh_yb_amt
        {
            get { return _wsh_yb_amt; }
            set { _wsh_yb_amt = value; NotifyPropertyChanged("wsh_yb_amt"); }
        }

        private decimal _wsh_bl;
        /// <summary>
        /// The ratio is stored as given with no range check. Nothing here forces it to match the
        /// unreceived amount divided by the receivable amount.
        /// </summary>
        public decimal wsh_bl
        {
            get { return _wsh_bl; }
            set { _wsh_bl = value; NotifyPropertyChanged("wsh_bl"); }
        }

        private string _bnsh_yycd;
        public string bnsh_yycd
        {
            get { return _bnsh_yycd; }
            set { _bnsh_yycd = value; NotifyPropertyChanged("bnsh_yycd"); }
        }

        private string _bnsh_yy;
        public string bnsh_yy
        {
            get { return _bnsh_yy; }
            set { _bnsh_yy = value; NotifyPropertyChanged("bnsh_yy"); }
        }

        private string _zm_type;
        public string zm_type
        {
            get { return _zm_type; }
            set { _zm_type = value; NotifyPropertyChanged("zm_type"); }
        }

        private DateTime? _htsh_date;
        public DateTime? htsh_date
        {
            get { return _htsh_date; }
            set { _htsh_date = value; NotifyPropertyChanged("htsh_date"); }
        }

        private string _ht_no;
        public string ht_no
        {
            get { return _ht_no; }
            set { _ht_no = value; NotifyPropertyChanged("ht_no"); }
        }

        private string _note;
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }

        private string _sb_flag;
        /// <summary>
        /// Status and flag fields are plain strings with no allowed-value check. Any value,
        /// including null or empty, is accepted and announced.
        /// </summary>
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }

        private string _rd_flag;
        public string rd_flag
        {
            get { return _rd_flag; }
            set { _rd_flag = value; NotifyPropertyChanged("rd_flag"); }
        }

        private string _sh_flag;
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }

        private string _op_user;
        public string op_user
        {
            get { return _op_user; }
            set { _op_user = value; NotifyPropertyChanged("op_user"); }
        }

        private DateTime? _op_date;
        /// <summary>
        /// Date fields are nullable. Null means not set and is announced like any other value.
        /// </summary>
        public DateTime? op_date
        {
            get { return _op_date; }
            set { _op_date = value; NotifyPropertyChanged("op_date"); }
        }

        private string _tz_user;
        public string tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; NotifyPropertyChanged("tz_user"); }
        }

        private DateTime? _tz_date;
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; NotifyPropertyChanged("tz_date"); }
        }

        private string _rsv_str;
        public string rsv_str
        {
            get { return _rsv_str; }
            set { _rsv_str = value; NotifyPropertyChanged("rsv_str"); }
        }

        private string _flag;
        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }

        private string _sb_rsv;
        /// <summary>
        /// Both reserve fields are free text that this class neither reads nor checks.
        /// </summary>
        public string sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }

        private string _ycj_no;
        public string ycj_no
        {
            get { return _ycj_no; }
            set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); }
        }

        private string _lcid;
        public string lcid
        {
            get { return _lcid; }
            set { _lcid = value; NotifyPropertyChanged("lcid"); }
        }

        private string _cjr;
        public string cjr
        {
            get { return _cjr; }
            set { _cjr = value; NotifyPropertyChanged("cjr"); }
        }

        private DateTime? _cj_date;
        public DateTime? cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; NotifyPropertyChanged("cj_date"); }
        }

        private string _spr;
        public string spr
        {
            get { return _spr; }
            set { _spr = value; NotifyPropertyChanged("spr"); }
        }

        private DateTime? _sp_date;
        public DateTime? sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; NotifyPropertyChanged("sp_date"); }
        }

        private string _sp_flag;
        public string sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; NotifyPropertyChanged("sp_flag"); }
        }

        private string _spyj;
        public string spyj
        {
            get { return _spyj; }
            set { _spyj = value; NotifyPropertyChanged("spyj"); }
        }

        private string _ht_id;
        public string ht_id
        {
            get { return _ht_id; }
            set { _ht_id = value; NotifyPropertyChanged("ht_id"); }
        }

        private string _sqr;
        public string sqr
        {
            get { return _sqr; }
            set { _sqr = value; NotifyPropertyChanged("sqr"); }
        }

        private DateTime? _sq_date;
        public DateTime? sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; NotifyPropertyChanged("sq_date"); }
        }

        #endregion
        #region  构造函数
        /// <summary>
        /// The constructor leaves every field at its default: strings and dates null, decimals
        /// zero. Because it sets fields directly, no notices are raised during construction.
        /// </summary>
        public bnsh_erp()
        { }
        #endregion
    }
}
