/*
 * Holds one row of record data as plain fields behind public properties. There is no validation,
 * conversion or computed value: each setter stores its value unchanged and each getter returns the
 * stored field. The class derives from ParentClass and adds only this storage. The bnsh_ID
 * property carries the Property attribute with the argument "Key", and it is the only member
 * marked that way. Four properties (sh_bicode, ht_no, sb_flag and UpdateTime) have no setter, and
 * no call order is needed for the rest.
 */
using System;
using System.Runtime.CompilerServices;
using Entities;

namespace Entities.PlatFormEntities
{
    namespace SC
    {

        /// <summary>
        /// 表bnsh2_info的基类
        /// </summary>
        public class bnsh2_info : ParentClass
        {
            #region 字段

            /// <summary>
            /// Backing fields, one per property below; each is read and written only by its
            /// matching accessor, since the constructor assigns none of them.
            /// </summary>
            private string _bnsh_ID;
            private string _sb_ym;
            private string _sb_no;
            private string _bgd_no;
            private string _inv_no;
            /// <summary>
            /// Non-nullable, so a value that was never set reads as DateTime.MinValue rather than
            /// null, unlike _htsh_date below.
            /// </summary>
            private DateTime _jxs_date;
            private string _bicode_ID;
            private string _bicode;
            private string _biname;
            /// <summary>
            /// Decimal fields start at 0 when not assigned, so a zero amount cannot be told apart
            /// from one that was never set.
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
            /// Nullable, so null means no date was given, and callers must check HasValue before
            /// reading Value.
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
            /// Kept as a string, not a DateTime, so no date format is enforced by this class.
            /// </summary>
            private string _UpdateTime;

            #endregion


            #region	属性

            /// <summary>
            /// Carries the Property attribute with the argument "Key"; no other property here has
            /// it, so any code that reads that attribute finds this member alone. The setter
            /// accepts null or an empty string without any check.
            /// </summary>
            [Property("Key")]
            public string bnsh_ID
            {
                get { return _bnsh_ID; }
                set
                {
                    this._bnsh_ID = value;
                }
            }

            public string bnsh_yycd
            {
                get { return _bnsh_yycd; }
                set
                {
                    this._bnsh_yycd = value;
                }
            }

            public string sb_ym
            {
                get { return _sb_ym; }
                set
                {
                    this._sb_ym = value;
                }
            }

            public string sb_no
            {
                get
                {
                    return this._sb_no;
                }
                set
                {
                    this._sb_no = value;
                }
            }

            public string bgd_no
            {
                get { return _bgd_no; }
                set
                {
                    this._bgd_no = value;
                }
            }

            public string inv_no
            {
                get
                {
                    return this._inv_no;
                }
                set { _inv_no = value; }
            }

            public DateTime jxs_date
            {
                get { return _jxs_date; }
                set
                {
                    this._jxs_date = value;
                }
            }

            public string bicode_ID
            {
                get { return _bicode_ID; }
                set
                {
                    this._bicode_ID = value;
                }
            }

            public string bicode
            {
                get
                {
                    return this._bicode;
                }
                set { _bicode = value; }
            }

            public string biname
            {
                get
                {
                    return this._biname;
                }
                set { _biname = value; }
            }

            /// <summary>
            /// Stored exactly as given; the class never derives rmb_amt from yb_amt and yb_hl, so
            /// keeping these three values consistent is left to the code that sets them.
            /// </summary>
            public decimal yb_amt
            {
                get
                {
                    return this._yb_amt;
                }
                set
                {
                    this._yb_amt = value;
                }
            }

            public decimal yb_hl
            {
                get { return _yb_hl; }
                set
                {
                    this._yb_hl = value;
                }
            }

            public decimal rmb_amt
            {
                get
                {
                    return this._rmb_amt;
                }
                set
                {
                    this._rmb_amt = value;
                }
            }

            public string sh_bicode_ID
            {
                get
                {
                    return this._sh_bicode_ID;
                }
                set
                {
                    this._sh_bicode_ID = value;
                }
            }

            /// <summary>
            /// Has no setter, unlike the neighbouring sh_bicode_ID and sh_biname, so it cannot be
            /// assigned through this property.
            /// </summary>
            public string sh_bicode
            {
                get
                {
                    return this._sh_bicode;
                }
            }

            public string sh_biname
            {
                get { return _sh_biname; }
                set
                {
                    this._sh_biname = value;
                }
            }

            /// <summary>
            /// ysh_yb_amt, wsh_yb_amt and wsh_bl are independent fields; setting one of them never
            /// updates the others.
            /// </summary>
            public decimal ysh_yb_amt
            {
                get
                {
                    return this._ysh_yb_amt;
                }
                set
                {
                    this._ysh_yb_amt = value;
                }
            }

            public decimal wsh_yb_amt
            {
                get
                {
                    return this._wsh_yb_amt;
                }
                set
                {
                    this._wsh_yb_amt = value;
                }
            }

            public decimal wsh_bl
            {
                get
                {
                    return this._wsh_bl;
                }
                set
                {
                    this._wsh_bl = value;
                }
            }

            public string bnsh_yy
            {
                get
                {
                    return this._bnsh_yy;
                }
                set
                {
                    this._bnsh_yy = value;
                }
            }

            public string zm_type
            {
                get
                {
                    return this._zm_type;
                }
                set { _zm_type = value; }
            }

            /// <summary>
            /// Unlike jxs_date, this property can hold null, and it returns null when it has never
            /// been set.
            /// </summary>
            public DateTime? htsh_date
            {
                get
                {
                    return this._htsh_date;
                }
                set
                {
                    this._htsh_date = value;
                }
            }

            /// <summary>
            /// Getter only, in the same way as sb_flag and UpdateTime below.
            /// </summary>
            public string ht_no
            {
                get
                {
                    return this._ht_no;
                }
            }

            public string sb_flag
            {
                get
                {
                    return this._sb_flag;
                }
            }

            public string sh_flag
            {
                get
                {
                    return this._sh_flag;
                }
                set
                {
                    this._sh_flag = value;
                }
            }

            public string bsy
            {
                get { return _bsy; }
                set
                {
                    this._bsy = value;
                }
            }

            public string rsv_str
            {
                get { return _rsv_str; }
                set
                {
                    this._rsv_str = value;
                }
            }

            /// <summary>
            /// flag, sb_flag and sh_flag are three separate values, and of these only sb_flag lacks
            /// a setter.
            /// </summary>
            public string flag
            {
                get
                {
                    return this._flag;
                }
                set
                {
                    this._flag = value;
                }
            }

            /// <summary>
            /// Returns the stored string as it is; this class never formats or parses it as a time.
            /// </summary>
            public string UpdateTime
            {
                get
                {
                    return this._UpdateTime;
                }
            }

            #endregion//属性

            /// <summary>
            /// Empty constructor, so every field keeps its default until set: strings are null,
            /// decimals are 0, jxs_date is DateTime.MinValue and htsh_date is null.
            /// </summary>
            public bnsh2_info()
            {
            }
        }
    }
}
