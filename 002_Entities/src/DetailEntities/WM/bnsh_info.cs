/*
 * Holds one bnsh_info row as fields behind properties that store the value and then call
 * NotifyPropertyChanged with the property name, plus a Clone method that copies the whole object.
 * bnsh_ID is the member marked Property("Key"). The amount and rate fields are plain stored
 * decimals, and none is computed from another, so rmb_amt, yb_amt, yb_hl, wsh_yb_amt, ysh_yb_amt
 * and wsh_bl agree only if callers assign them that way. Changing a property on a Clone stores
 * into the copy's own fields, so the original keeps its values.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// bnsh_info 表的行
    /// </summary>
    public class bnsh_info : ParentClass, Selected
    {
        #region model
        private string _KeyValue;
        private string _bgd_no;
        private string _bicode;
        private string _biname;
        private string _bnsh_ID;
        private string _bnsh_yy;
        private string _bnsh_yycd;
        private string _flag;
        /// <summary>
        /// _htsh_date is nullable while _jxs_date is not. An unset jxs_date reads
        /// DateTime.MinValue, whereas an unset htsh_date reads null.
        /// </summary>
        private DateTime? _htsh_date;
        private string _inv_no;
        private DateTime _jxs_date;
        private string _ksh_code;
        private decimal _rmb_amt;
        /// <summary>
        /// _sb_flag and _sh_flag in the dialog region are separate strings, and neither is
        /// restricted to particular values here.
        /// </summary>
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private string _sh_bicode;
        private string _sh_biname;
        /// <summary>
        /// Decimal fields default to 0, so a fresh row shows zero amounts and a zero _yb_hl. The
        /// setters do not reject negative values.
        /// </summary>
        private decimal _wsh_bl;
        private decimal _wsh_yb_amt;
        private decimal _yb_amt;
        private decimal _yb_hl;
        private decimal _ysh_yb_amt;
        private string _zm_type;
        #endregion

        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        /// <summary>
        /// Property("Key") marks bnsh_ID, not KeyValue. KeyValue above is an ordinary string
        /// property.
        /// </summary>
        [Property("Key")]
        public string bnsh_ID { get { return _bnsh_ID; } set { _bnsh_ID = value; this.NotifyPropertyChanged("bnsh_ID"); } }
        public string bnsh_yy { get { return _bnsh_yy; } set { _bnsh_yy = value; this.NotifyPropertyChanged("bnsh_yy"); } }
        public string bnsh_yycd { get { return _bnsh_yycd; } set { _bnsh_yycd = value; this.NotifyPropertyChanged("bnsh_yycd"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public DateTime? htsh_date { get { return _htsh_date; } set { _htsh_date = value; this.NotifyPropertyChanged("htsh_date"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public DateTime jxs_date { get { return _jxs_date; } set { _jxs_date = value; this.NotifyPropertyChanged("jxs_date"); } }
        public string ksh_code { get { return _ksh_code; } set { _ksh_code = value; this.NotifyPropertyChanged("ksh_code"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sh_bicode { get { return _sh_bicode; } set { _sh_bicode = value; this.NotifyPropertyChanged("sh_bicode"); } }
        public string sh_biname { get { return _sh_biname; } set { _sh_biname = value; this.NotifyPropertyChanged("sh_biname"); } }
        public decimal wsh_bl { get { return _wsh_bl; } set { _wsh_bl = value; this.NotifyPropertyChanged("wsh_bl"); } }
        public decimal wsh_yb_amt { get { return _wsh_yb_amt; } set { _wsh_yb_amt = value; this.NotifyPropertyChanged("wsh_yb_amt"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        public decimal ysh_yb_amt { get { return _ysh_yb_amt; } set { _ysh_yb_amt = value; this.NotifyPropertyChanged("ysh_yb_amt"); } }
        public string zm_type { get { return _zm_type; } set { _zm_type = value; this.NotifyPropertyChanged("zm_type"); } }

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        private string _ht_no;
        private string _note;
        private string _sh_flag;
        public string ht_no { get { return _ht_no; } set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public bnsh_info Clone()
        {
            // MemberwiseClone copies every field into a new instance, including fields declared in
            // ParentClass, and reference-type fields are copied as references. The strings and
            // value types declared here become independent, because a string cannot be mutated and
            // replacing one on the copy leaves the original alone. Creating the copy runs no
            // setter, so no NotifyPropertyChanged call is made. The cast always succeeds because
            // MemberwiseClone returns an object of the same runtime type.
            return (bnsh_info)MemberwiseClone();
        }
    
    }
}
