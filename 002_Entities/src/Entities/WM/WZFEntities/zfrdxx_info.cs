/*
 * Holds one record as a flat data object: each value sits in a private backing field and is read
 * and written through a public property of the same type. Every setter first stores the value,
 * then calls NotifyPropertyChanged with the backing field's name, underscore included, not the
 * property's own name. RecordId is the only member carrying the Property("Key") attribute. No
 * setter validates, trims or compares, so null, empty or repeated values are kept as given and
 * still raise a notification. The parameterless constructor assigns nothing, so no call order is
 * required and unset members keep their type defaults.
 */
using System;

namespace Entities.WM.WZFEntities
{
    /// <summary>
    /// web_zfrdxx表
    /// </summary>
    public class zfrdxx_info : ParentClass
    {
        #region
        /// <summary>
        /// Backing store for the properties below. Each field is touched only by its own property's
        /// getter and setter. Its exact name, underscore included, is the string literal that
        /// setter passes to NotifyPropertyChanged. Renaming a field without also changing that
        /// literal makes the notification name and the field disagree.
        /// </summary>
        private string _zfrdxx_id;
        private string _sb_ym;
        /// <summary>
        /// A DateTime is a value type, so until sq_date is assigned this holds DateTime.MinValue
        /// rather than null. Code reading it cannot tell an unset date from a real minimum date.
        /// </summary>
        private DateTime _sq_date;
        private string _name;
        private string _eg_name;
        private string _code;
        private string _tel;
        private string _fax;
        private string _postcode;
        private string _email;
        private string _address;
        private string _jy_address;
        private string _shxy_no;
        private string _nsrdj_no;
        private string _nsrlb;
        private string _swcode;
        private string _sjname;
        private string _nsxydj;
        private string _zclxcode;
        private string _hycode;
        private string _lsgx;
        private string _jylxcode;
        private string _badj_no;
        private string _ysfw;
        private string _ysfwcode;
        private string _ysfs;
        private string _yfsjfw;
        private string _gsdjz_no;
        /// <summary>
        /// Like _sq_date, this DateTime reads as DateTime.MinValue when it has never been assigned.
        /// </summary>
        private DateTime _gsdjz_fzrq;
        /// <summary>
        /// A decimal, so an unset value reads as 0 and cannot be told apart from an explicit 0. It
        /// is the only numeric field in the class; every other field is a string or a DateTime.
        /// </summary>
        private decimal _gsdjz_yxq;
        private string _zczj;
        private string _qyfr;
        private string _qyfr_no;
        private string _qyfr_tel;
        private string _bkname;
        private string _acc_no;
        private string _bsy;
        private string _bsy_no;
        private string _bsy_tel;
        private string _bsy2;
        private string _bsy2_no;
        private string _bsy2_tel;
        private string _yhzc;
        private string _zgwgj;
        private string _fszl;
        private string _qylx;
        private string _js_mode;
        private string _zzsbfs;
        private string _sjdwsb;
        private string _fbhs;
        private string _fbhscode;
        private string _tsswcode;
        private string _sb_flag;
        private string _sh_flag;
        /// <summary>
        /// _AddTime and _UpdateTime are strings rather than DateTime like _sq_date. Whatever text
        /// is assigned is stored without parsing, so any format, an empty string or null passes
        /// through unchanged.
        /// </summary>
        private string _AddTime;
        private string _flag;
        private string _UpdateTime;
        /// <summary>
        /// _ewm backs the QrCode property; the field and property names differ, and the
        /// notification follows the field.
        /// </summary>
        private string _ewm;
        /// <summary>
        /// The field name is lower-case _khxx_id while its property is khxx_ID, and the
        /// notification string follows the field spelling.
        /// </summary>
        private string _khxx_id;
        private string _view_ID;

        #endregion
        /// <summary>
        /// 用于前台添加的没有值
        /// </summary>
        public zfrdxx_info() { }

        /// <summary>
        /// The contact mobile and the certification details the add-company dialog (034 RCAddCompanyViewModel)
        /// fills from the web query; fields, so the property-driven table mapping stays as it was.
        /// </summary>
        public string SJH, jkrdsj, jkrdsfyqrk, zgtianbiaoflag, jkryxdppsj, zgjcjgname, zdjg, slfyqk, jyzzcj, slyqsm, jsxkzh,
            ghsdqbxjb, ydwgyljbcs, ydwgyljffsz, slzchszjfyy, jianguanzhongdian, zgjsrq, sfrwfzglzcx, scyypsfytscq, jkrdyj, slqs, jyzk, jsxkzbz, slnd;


        #region field
        /// <summary>
        /// The attribute sits on RecordId, which reads and writes _zfrdxx_id. The key value is
        /// therefore reached through one name and announced under another.
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            get
            {
                // Returns null until a value is set, because the constructor assigns nothing.
                return this._zfrdxx_id;
            }
            set
            {
                this._zfrdxx_id = value;
                // This runs after the assignment, so anything reading RecordId while handling the
                // notification sees the new value. The argument is "_zfrdxx_id", so a handler
                // comparing the name to "RecordId" finds no match.
                this.NotifyPropertyChanged("_zfrdxx_id");
            }
        }
        public string ReportMonth
        {
            get
            {
                return this._sb_ym;
            }
            set
            {
                this._sb_ym = value;
                // Another name mismatch: setting ReportMonth to any value, for example "2024-05",
                // sends "_sb_ym" to NotifyPropertyChanged, not "ReportMonth".
                this.NotifyPropertyChanged("_sb_ym");
            }
        }
        public DateTime sq_date
        {
            get
            {
                return this._sq_date;
            }
            set
            {
                // No equality check comes before the assignment. Setting sq_date to the value it
                // already holds stores it again and raises the notification a second time.
                this._sq_date = value;
                this.NotifyPropertyChanged("_sq_date");
            }
        }
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                this.NotifyPropertyChanged("_name");
            }
        }
        public string eg_name
        {
            get
            {
                return this._eg_name;
            }
            set
            {
                this._eg_name = value;
                this.NotifyPropertyChanged("_eg_name");
            }
        }
        public string code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
                this.NotifyPropertyChanged("_code");
            }
        }
        public string tel
        {
            get
            {
                return this._tel;
            }
            set
            {
                this._tel = value;
                this.NotifyPropertyChanged("_tel");
            }
        }
        public string fax
        {
            get
            {
                return this._fax;
            }
            set
            {
                this._fax = value;
                this.NotifyPropertyChanged("_fax");
            }
        }
        public string postcode
        {
            get
            {
                return this._postcode;
            }
            set
            {
                this._postcode = value;
                this.NotifyPropertyChanged("_postcode");
            }
        }
        public string email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
                this.NotifyPropertyChanged("_email");
            }
        }
        public string address
        {
            get
            {
                return this._address;
            }
            set
            {
                this._address = value;
                this.NotifyPropertyChanged("_address");
            }
        }
        public string jy_address
        {
            get
            {
                return this._jy_address;
            }
            set
            {
                this._jy_address = value;
                this.NotifyPropertyChanged("_jy_address");
            }
        }
        /// <summary>
        /// Identifiers such as shxy_no and nsrdj_no are plain strings with no length or format
        /// rule. Leading zeros survive, as in "0012" staying "0012", and any other text is accepted
        /// too.
        /// </summary>
        public string shxy_no
        {
            get
            {
                return this._shxy_no;
            }
            set
            {
                this._shxy_no = value;
                this.NotifyPropertyChanged("_shxy_no");
            }
        }
        public string nsrdj_no
        {
            get
            {
                return this._nsrdj_no;
            }
            set
            {
                this._nsrdj_no = value;
                this.NotifyPropertyChanged("_nsrdj_no");
            }
        }
        public string nsrlb
        {
            get
            {
                return this._nsrlb;
            }
            set
            {
                this._nsrlb = value;
                this.NotifyPropertyChanged("_nsrlb");
            }
        }
        public string swcode
        {
            get
            {
                return this._swcode;
            }
            set
            {
                this._swcode = value;
                this.NotifyPropertyChanged("_swcode");
            }
        }
        public string sjname
        {
            get
            {
                return this._sjname;
            }
            set
            {
                this._sjname = value;
                this.NotifyPropertyChanged("_sjname");
            }
        }
        public string nsxydj
        {
            get
            {
                return this._nsxydj;
            }
            set
            {
                this._nsxydj = value;
                this.NotifyPropertyChanged("_nsxydj");
            }
        }
        /// <summary>
        /// Code-valued strings such as zclxcode, hycode and jylxcode are stored exactly as given.
        /// Nothing in this class checks them against a list of allowed codes.
        /// </summary>
        public string zclxcode
        {
            get
            {
                return this._zclxcode;
            }
            set
            {
                this._zclxcode = value;
                this.NotifyPropertyChanged("_zclxcode");
            }
        }
        public string hycode
        {
            get
            {
                return this._hycode;
            }
            set
            {
                this._hycode = value;
                this.NotifyPropertyChanged("_hycode");
            }
        }
        public string lsgx
        {
            get
            {
                return this._lsgx;
            }
            set
            {
                this._lsgx = value;
                this.NotifyPropertyChanged("_lsgx");
            }
        }
        public string jylxcode
        {
            get
            {
                return this._jylxcode;
            }
            set
            {
                this._jylxcode = value;
                this.NotifyPropertyChanged("_jylxcode");
            }
        }
        public string badj_no
        {
            get
            {
                return this._badj_no;
            }
            set
            {
                this._badj_no = value;
                this.NotifyPropertyChanged("_badj_no");
            }
        }
        public string ysfw
        {
            get
            {
                return this._ysfw;
            }
            set
            {
                this._ysfw = value;
                this.NotifyPropertyChanged("_ysfw");
            }
        }
        /// <summary>
        /// ysfwcode and ysfw have separate setters that never touch each other. Assigning one
        /// leaves the other unchanged, so callers must keep the pair consistent themselves.
        /// </summary>
        public string ysfwcode
        {
            get
            {
                return this._ysfwcode;
            }
            set
            {
                this._ysfwcode = value;
                this.NotifyPropertyChanged("_ysfwcode");
            }
        }
        public string ysfs
        {
            get
            {
                return this._ysfs;
            }
            set
            {
                this._ysfs = value;
                this.NotifyPropertyChanged("_ysfs");
            }
        }
        public string yfsjfw
        {
            get
            {
                return this._yfsjfw;
            }
            set
            {
                this._yfsjfw = value;
                this.NotifyPropertyChanged("_yfsjfw");
            }
        }
        public string gsdjz_no
        {
            get
            {
                return this._gsdjz_no;
            }
            set
            {
                this._gsdjz_no = value;
                this.NotifyPropertyChanged("_gsdjz_no");
            }
        }
        public DateTime gsdjz_fzrq
        {
            get
            {
                return this._gsdjz_fzrq;
            }
            set
            {
                // default(DateTime) is accepted like any other date, and the value is stored
                // without conversion.
                this._gsdjz_fzrq = value;
                this.NotifyPropertyChanged("_gsdjz_fzrq");
            }
        }
        public decimal gsdjz_yxq
        {
            get
            {
                return this._gsdjz_yxq;
            }
            set
            {
                // Negative or fractional amounts, for example -1.5, are stored unchanged because
                // no range is enforced here.
                this._gsdjz_yxq = value;
                this.NotifyPropertyChanged("_gsdjz_yxq");
            }
        }
        /// <summary>
        /// zczj is a string, not a decimal like gsdjz_yxq. Its text is kept exactly as written, and
        /// it must be parsed before any arithmetic.
        /// </summary>
        public string zczj
        {
            get
            {
                return this._zczj;
            }
            set
            {
                this._zczj = value;
                this.NotifyPropertyChanged("_zczj");
            }
        }
        public string qyfr
        {
            get
            {
                return this._qyfr;
            }
            set
            {
                this._qyfr = value;
                this.NotifyPropertyChanged("_qyfr");
            }
        }
        public string qyfr_no
        {
            get
            {
                return this._qyfr_no;
            }
            set
            {
                this._qyfr_no = value;
                this.NotifyPropertyChanged("_qyfr_no");
            }
        }
        public string qyfr_tel
        {
            get
            {
                return this._qyfr_tel;
            }
            set
            {
                this._qyfr_tel = value;
                this.NotifyPropertyChanged("_qyfr_tel");
            }
        }
        public string bkname
        {
            get
            {
                return this._bkname;
            }
            set
            {
                this._bkname = value;
                this.NotifyPropertyChanged("_bkname");
            }
        }
        public string acc_no
        {
            get
            {
                return this._acc_no;
            }
            set
            {
                this._acc_no = value;
                this.NotifyPropertyChanged("_acc_no");
            }
        }
        /// <summary>
        /// bsy and bsy2 each have their own _no and _tel fields. The two sets are separate, so
        /// setting one never clears, copies or checks the other.
        /// </summary>
        public string bsy
        {
            get
            {
                return this._bsy;
            }
            set
            {
                this._bsy = value;
                this.NotifyPropertyChanged("_bsy");
            }
        }
        public string bsy_no
        {
            get
            {
                return this._bsy_no;
            }
            set
            {
                this._bsy_no = value;
                this.NotifyPropertyChanged("_bsy_no");
            }
        }
        public string bsy_tel
        {
            get
            {
                return this._bsy_tel;
            }
            set
            {
                this._bsy_tel = value;
                this.NotifyPropertyChanged("_bsy_tel");
            }
        }
        public string bsy2
        {
            get
            {
                return this._bsy2;
            }
            set
            {
                this._bsy2 = value;
                this.NotifyPropertyChanged("_bsy2");
            }
        }
        public string bsy2_no
        {
            get
            {
                return this._bsy2_no;
            }
            set
            {
                this._bsy2_no = value;
                this.NotifyPropertyChanged("_bsy2_no");
            }
        }
        public string bsy2_tel
        {
            get
            {
                return this._bsy2_tel;
            }
            set
            {
                this._bsy2_tel = value;
                this.NotifyPropertyChanged("_bsy2_tel");
            }
        }
        public string yhzc
        {
            get
            {
                return this._yhzc;
            }
            set
            {
                this._yhzc = value;
                this.NotifyPropertyChanged("_yhzc");
            }
        }
        public string zgwgj
        {
            get
            {
                return this._zgwgj;
            }
            set
            {
                this._zgwgj = value;
                this.NotifyPropertyChanged("_zgwgj");
            }
        }
        public string fszl
        {
            get
            {
                return this._fszl;
            }
            set
            {
                this._fszl = value;
                this.NotifyPropertyChanged("_fszl");
            }
        }
        public string qylx
        {
            get
            {
                return this._qylx;
            }
            set
            {
                this._qylx = value;
                this.NotifyPropertyChanged("_qylx");
            }
        }
        public string js_mode
        {
            get
            {
                return this._js_mode;
            }
            set
            {
                this._js_mode = value;
                this.NotifyPropertyChanged("_js_mode");
            }
        }
        public string zzsbfs
        {
            get
            {
                return this._zzsbfs;
            }
            set
            {
                this._zzsbfs = value;
                this.NotifyPropertyChanged("_zzsbfs");
            }
        }
        public string sjdwsb
        {
            get
            {
                return this._sjdwsb;
            }
            set
            {
                this._sjdwsb = value;
                this.NotifyPropertyChanged("_sjdwsb");
            }
        }
        public string fbhs
        {
            get
            {
                return this._fbhs;
            }
            set
            {
                this._fbhs = value;
                this.NotifyPropertyChanged("_fbhs");
            }
        }
        public string fbhscode
        {
            get
            {
                return this._fbhscode;
            }
            set
            {
                this._fbhscode = value;
                this.NotifyPropertyChanged("_fbhscode");
            }
        }
        public string tsswcode
        {
            get
            {
                return this._tsswcode;
            }
            set
            {
                this._tsswcode = value;
                this.NotifyPropertyChanged("_tsswcode");
            }
        }
        /// <summary>
        /// sb_flag and sh_flag hold flag values as strings. Nothing limits them to particular
        /// values, and null or empty is allowed.
        /// </summary>
        public string sb_flag
        {
            get
            {
                return this._sb_flag;
            }
            set
            {
                this._sb_flag = value;
                this.NotifyPropertyChanged("_sb_flag");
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
                this.NotifyPropertyChanged("_sh_flag");
            }
        }
        /// <summary>
        /// 增加日期
        /// </summary>
        public string AddTime
        {
            get
            {
                return this._AddTime;
            }
            set
            {
                // The string is stored as assigned. No current time is filled in automatically, so
                // a caller that needs an add time must set it explicitly.
                this._AddTime = value;
                this.NotifyPropertyChanged("_AddTime");
            }
        }
        /// <summary>
        /// flag is independent of sb_flag and sh_flag; none of the three setters reads or changes
        /// the others.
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
                this.NotifyPropertyChanged("_flag");
            }
        }
        /// <summary>
        /// 更新日期
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return this._UpdateTime;
            }
            set
            {
                // Nothing here updates UpdateTime when other properties change. It changes only
                // when assigned directly, so a caller that wants it current must set it alongside
                // the edit.
                this._UpdateTime = value;
                this.NotifyPropertyChanged("_UpdateTime");
            }
        }
        public string QrCode
        {
            get
            {
                return this._ewm;
            }
            set
            {
                // The notification uses "_ewm", the field name, so a listener watching for
                // "QrCode" or "_QrCode" gets no match.
                this._ewm = value;
                this.NotifyPropertyChanged("_ewm");
            }
        }
        /// <summary>
        /// khxx_ID links this record to another record by id only; no check is made here that
        /// the id exists.
        /// </summary>
        public string khxx_ID
        {
            get
            {
                return this._khxx_id;
            }
            set
            {
                this._khxx_id = value;
                // The notification keeps the field's lower-case "_khxx_id" rather than the
                // property's khxx_ID casing. A case-sensitive comparison against "_khxx_ID"
                // therefore fails.
                this.NotifyPropertyChanged("_khxx_id");
            }
        }
        public string view_ID
        {
            get
            {
                return this._view_ID;
            }
            set
            {
                this._view_ID = value;
                // For most properties the notification name is the property name with a leading
                // underscore, as it is here with "_view_ID". The exceptions are RecordId,
                // ReportMonth and QrCode, plus khxx_ID, which differs only in letter case.
                this.NotifyPropertyChanged("_view_ID");
            }
        }
        #endregion
    }
}
