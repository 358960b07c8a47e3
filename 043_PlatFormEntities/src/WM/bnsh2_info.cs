/*
 * Holds one record as a plain data holder. Each private field backs one public property with the
 * same name minus the leading underscore. Accessors only copy values in and out, with no
 * validation, conversion or calculation. No property depends on another, so they can be set in any
 * order. The class derives from Entities.ParentClass and marks bnsh_ID with an Entities.Property
 * attribute given the string "Key".
 */
using System;

namespace Entities.PlatFormEntities.WM
{
    public class bnsh2_info : Entities.ParentClass
    {
        private string _bnsh_ID;
        private string _sb_ym;
        private string _sb_pc;
        private string _sb_no;
        private string _inv_no;
        private string _bgd_no;
        /// <summary>
        /// As a non-nullable DateTime, this stays DateTime.MinValue until assigned, so an unset
        /// date cannot be told apart from that value.
        /// </summary>
        private DateTime _jxs_date;
        private string _bicode_ID;
        private string _bicode;
        private string _biname;
        /// <summary>
        /// Decimal fields start at 0 on a new instance, so an unset amount reads as zero rather
        /// than as missing.
        /// </summary>
        private decimal _yb_amt;
        private decimal _yb_hl;
        private decimal _rmb_amt;
        private string _sh_bicode_ID;
        private string _sh_bicode;
        private string _sh_biname;
        private decimal _ysh_yb_amt;
        private decimal _wsh_yb_amt;
        private decimal _wsh_bl;
        private string _bnsh_yycd;
        private string _bnsh_yy;
        private string _zm_type;
        /// <summary>
        /// Unlike _jxs_date, this is nullable and reads as null until a value is assigned.
        /// </summary>
        private DateTime? _htsh_date;
        private string _ht_no;
        private string _note;
        private string _sb_flag;
        private string _sh_flag;
        private string _bsy;
        private string _rsv_str;
        private string _flag;
        /// <summary>
        /// The update time is kept as a string, so no date parsing or formatting happens here.
        /// </summary>
        private string _UpdateTime;

        /// <summary>
        /// The attribute is given the literal "Key" for this property only; no other property
        /// carries an attribute.
        /// </summary>
        [Entities.Property("Key")]
        public string bnsh_ID
        {
            get { return _bnsh_ID; }
            set { _bnsh_ID = value; }
        }
        /// <summary>
        /// Some properties here are read-only.
        /// </summary>
        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; }
        }
        public string sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; }
        }
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; }
        }
        public string inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; }
        }
        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; }
        }
        public DateTime jxs_date
        {
            get { return _jxs_date; }
            set { _jxs_date = value; }
        }
        public string bicode_ID
        {
            get { return _bicode_ID; }
            set { _bicode_ID = value; }
        }
        public string bicode
        {
            get { return _bicode; }
            set { _bicode = value; }
        }
        public string biname
        {
            get { return _biname; }
            set { _biname = value; }
        }
        public decimal yb_amt
        {
            get { return _yb_amt; }
            set { _yb_amt = value; }
        }
        public string sh_bicode_ID
        {
            get { return _sh_bicode_ID; }
            set { _sh_bicode_ID = value; }
        }
        /// <summary>
        /// sh_bicode, ysh_yb_amt, ht_no, note, sb_flag and flag have only a getter. Outside this
        /// class they can be read but not assigned, so only code inside the class can change their
        /// backing fields.
        /// </summary>
        public string sh_bicode
        {
            get { return _sh_bicode; }
        }
        public string sh_biname
        {
            get { return _sh_biname; }
            set { _sh_biname = value; }
        }
        /// <summary>
        /// Like yb_amt and wsh_yb_amt, this holds whatever value its field has, and nothing keeps
        /// the three amounts consistent with one another.
        /// </summary>
        public decimal ysh_yb_amt
        {
            get { return _ysh_yb_amt; }
        }
        public decimal wsh_yb_amt
        {
            get { return _wsh_yb_amt; }
            set { _wsh_yb_amt = value; }
        }
        public string bnsh_yycd
        {
            get { return _bnsh_yycd; }
            set { _bnsh_yycd = value; }
        }
        public string bnsh_yy
        {
            get { return _bnsh_yy; }
            set { _bnsh_yy = value; }
        }
        /// <summary>
        /// Callers should check HasValue or compare with null before using the date.
        /// </summary>
        public DateTime? htsh_date
        {
            get { return _htsh_date; }
            set { _htsh_date = value; }
        }
        public string ht_no
        {
            get { return _ht_no; }
        }
        public string note
        {
            get { return _note; }
        }
        public string sb_flag
        {
            get { return _sb_flag; }
        }
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; }
        }
        public string bsy
        {
            get { return _bsy; }
            set { _bsy = value; }
        }
        public string rsv_str
        {
            get { return _rsv_str; }
            set { _rsv_str = value; }
        }
        public string flag
        {
            get { return _flag; }
        }
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }


        /// <summary>
        /// This amount is stored on its own and is never derived from yb_amt or yb_hl, so changing
        /// either of those leaves it unchanged.
        /// </summary>
        public decimal rmb_amt
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; }
        }

        public decimal wsh_bl
        {
            get { return _wsh_bl; }
            set { _wsh_bl = value; }
        }

        /// <summary>
        /// This decimal is held as given, and no range or sign is enforced on it.
        /// </summary>
        public decimal yb_hl
        {
            get { return _yb_hl; }
            set { _yb_hl = value; }
        }

        public string zm_type
        {
            get { return _zm_type; }
            set { _zm_type = value; }
        }
    }
}
