/*
 * Represents one cksh_info row as an object that reports its own changes: each column is a private
 * field behind a property whose setter stores the value and then calls NotifyPropertyChanged with
 * the property name. Several columns appear twice, once plain and once with an sh_ prefix (bicode
 * and sh_bicode, yb_amt and sh_yb_amt, yb_hl and sh_yb_hl, rmb_amt and sh_rmb_amt). These are
 * independent fields, and the class never copies one into the other. A second block of properties
 * serves the add/modify dialog, and Clone hands that dialog a separate object to work on.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// cksh_info 表的行
    /// </summary>
    public class cksh_info : ParentClass, Selected
    {
        #region model
        private string _KeyValue;
        private string _bgd_no;
        private string _bicode;
        private string _biname;
        private string _cksh_ID;
        private string _flag;
        private string _inv_no;
        private string _jhfscode;
        private string _jhfsname;
        /// <summary>
        /// jxs_date is a non-nullable DateTime, so a freshly created row holds DateTime.MinValue
        /// until it is set. sh_date further down is nullable and starts as null instead.
        /// </summary>
        private DateTime _jxs_date;
        private string _ksh_code;
        /// <summary>
        /// Decimal columns start at 0 on a new object, so an amount that was never assigned reads
        /// the same as a real zero.
        /// </summary>
        private decimal _rmb_amt;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private string _sh_bicode;
        private string _sh_biname;
        private DateTime? _sh_date;
        private decimal _sh_rmb_amt;
        private decimal _sh_yb_amt;
        private decimal _sh_yb_hl;
        private decimal _yb_amt;
        private decimal _yb_hl;
        #endregion

        /// <summary>
        /// The string passed to NotifyPropertyChanged must match the property name exactly. If a
        /// property is renamed without updating its string, listeners are notified under a name
        /// that no longer exists.
        /// </summary>
        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        /// <summary>
        /// cksh_ID is the only member of this class carrying Property("Key").
        /// </summary>
        [Property("Key")]
        public string cksh_ID { get { return _cksh_ID; } set { _cksh_ID = value; this.NotifyPropertyChanged("cksh_ID"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public string jhfscode { get { return _jhfscode; } set { _jhfscode = value; this.NotifyPropertyChanged("jhfscode"); } }
        public string jhfsname { get { return _jhfsname; } set { _jhfsname = value; this.NotifyPropertyChanged("jhfsname"); } }
        public DateTime jxs_date { get { return _jxs_date; } set { _jxs_date = value; this.NotifyPropertyChanged("jxs_date"); } }
        public string ksh_code { get { return _ksh_code; } set { _ksh_code = value; this.NotifyPropertyChanged("ksh_code"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sh_bicode { get { return _sh_bicode; } set { _sh_bicode = value; this.NotifyPropertyChanged("sh_bicode"); } }
        public string sh_biname { get { return _sh_biname; } set { _sh_biname = value; this.NotifyPropertyChanged("sh_biname"); } }
        /// <summary>
        /// sh_date is nullable while jxs_date is not, so code reading both has to handle null only
        /// for this one.
        /// </summary>
        public DateTime? sh_date { get { return _sh_date; } set { _sh_date = value; this.NotifyPropertyChanged("sh_date"); } }
        public decimal sh_rmb_amt { get { return _sh_rmb_amt; } set { _sh_rmb_amt = value; this.NotifyPropertyChanged("sh_rmb_amt"); } }
        public decimal sh_yb_amt { get { return _sh_yb_amt; } set { _sh_yb_amt = value; this.NotifyPropertyChanged("sh_yb_amt"); } }
        public decimal sh_yb_hl { get { return _sh_yb_hl; } set { _sh_yb_hl = value; this.NotifyPropertyChanged("sh_yb_hl"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// The dialog-side fields below are all strings and use the same store-then-notify setters
        /// as the model columns. They are simply grouped apart from those columns.
        /// </summary>
        private string _srpz_no;
        private string _bkcode;
        private string _busicode;
        private string _fh_user;
        private string _fh_addr;
        private string _fjksfh_yy;
        private string _fjkdfh_yy;
        private string _note;
        private string _sh_flag;
        public string srpz_no { get { return _srpz_no; } set { _srpz_no = value; this.NotifyPropertyChanged("srpz_no"); } }
        public string bkcode { get { return _bkcode; } set { _bkcode = value; this.NotifyPropertyChanged("bkcode"); } }
        public string busicode { get { return _busicode; } set { _busicode = value; this.NotifyPropertyChanged("busicode"); } }
        public string fh_user { get { return _fh_user; } set { _fh_user = value; this.NotifyPropertyChanged("fh_user"); } }
        public string fh_addr { get { return _fh_addr; } set { _fh_addr = value; this.NotifyPropertyChanged("fh_addr"); } }
        public string fjksfh_yy { get { return _fjksfh_yy; } set { _fjksfh_yy = value; this.NotifyPropertyChanged("fjksfh_yy"); } }
        public string fjkdfh_yy { get { return _fjkdfh_yy; } set { _fjkdfh_yy = value; this.NotifyPropertyChanged("fjkdfh_yy"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public cksh_info Clone()
        {
            // MemberwiseClone builds a new cksh_info without running a constructor and copies
            // every field, including those declared in ParentClass. Every field declared in this
            // class is a string, decimal or DateTime, so assigning a property on the copy never
            // changes the original row. Any reference held in a ParentClass field is shared
            // between the two objects rather than duplicated.
            return (cksh_info)MemberwiseClone();
        }
    
    }
}
