/*
 * Holds a set of true/false marks, one per named field, plus two decimal values, zczb and czh, on
 * a change-notifying object. Each public property wraps a private backing field. Its setter writes
 * the field and then calls RaisePropertyChanged, inherited from ObservableObject, with the
 * property's own name, so anything listening learns of every assignment. The constructor hands the
 * new instance to a static helper, which passes it to ErrorFlags.SetAll with false. Every backing
 * field is an instance field, so each object keeps its own marks, and they can be set in any
 * order.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Every setter below depends on RaisePropertyChanged from ObservableObject. Apart from zczb
    /// and czh, every property is a bool that starts false, so a freshly built object reports no
    /// mark on any field until a caller sets one.
    /// </summary>
    public class ghsIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private static void SetDefaultValue(object entity)
        {
            ErrorFlags.SetAll(entity, false);
        }

        /// <summary>
        /// Every backing field has an initializer to false. Those initializers run before the
        /// constructor body, so each flag already reads false when SetDefaultValue is called.
        /// </summary>
        private bool _ghs_id = false;

        public bool ghs_id
        {
            get { return _ghs_id; }
            // The field is written before the notification is raised, so a listener that reads
            // ghs_id while handling the event sees the new value. There is no equality check:
            // setting true on a flag that is already true still raises a notification. The name
            // string must match the property name exactly, or listeners bound to a renamed
            // property are never told of changes.
            set { _ghs_id = value; RaisePropertyChanged("ghs_id"); }
        }

        private bool _zzjg_id = false;

        public bool zzjg_id
        {
            get { return _zzjg_id; }
            set { _zzjg_id = value; RaisePropertyChanged("zzjg_id"); }
        }

        private bool _qy_id = false;

        public bool qy_id
        {
            get { return _qy_id; }
            set { _qy_id = value; RaisePropertyChanged("qy_id"); }
        }

        private bool _nsrdj_no = false;

        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            // This uses the same write-then-notify pattern as ghs_id. Nothing checks the literal
            // "nsrdj_no" at compile time, so copying a property block means editing both the field
            // and the string.
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _nsrmc = false;

        public bool nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; RaisePropertyChanged("nsrmc"); }
        }

        private bool _nsrxydj = false;

        public bool nsrxydj
        {
            get { return _nsrxydj; }
            set { _nsrxydj = value; RaisePropertyChanged("nsrxydj"); }
        }

        private bool _zcdz = false;

        public bool zcdz
        {
            get { return _zcdz; }
            set { _zcdz = value; RaisePropertyChanged("zcdz"); }
        }

        private bool _scjydz = false;

        public bool scjydz
        {
            get { return _scjydz; }
            set { _scjydz = value; RaisePropertyChanged("scjydz"); }
        }

        private bool _fddbrxm = false;

        public bool fddbrxm
        {
            get { return _fddbrxm; }
            set { _fddbrxm = value; RaisePropertyChanged("fddbrxm"); }
        }

        private bool _fddbrsfzjhm = false;

        public bool fddbrsfzjhm
        {
            get { return _fddbrsfzjhm; }
            set { _fddbrsfzjhm = value; RaisePropertyChanged("fddbrsfzjhm"); }
        }

        private bool _frlxfs = false;

        public bool frlxfs
        {
            get { return _frlxfs; }
            // Getters just return the backing field; nothing is computed or cached, so reading a
            // flag has no side effect and raises no notification.
            set { _frlxfs = value; RaisePropertyChanged("frlxfs"); }
        }

        private bool _cwfzrxm = false;

        public bool cwfzrxm
        {
            get { return _cwfzrxm; }
            set { _cwfzrxm = value; RaisePropertyChanged("cwfzrxm"); }
        }

        private bool _cwfzrsfzjhm = false;

        public bool cwfzrsfzjhm
        {
            get { return _cwfzrsfzjhm; }
            set { _cwfzrsfzjhm = value; RaisePropertyChanged("cwfzrsfzjhm"); }
        }

        private bool _cwlxfs = false;

        public bool cwlxfs
        {
            get { return _cwlxfs; }
            set { _cwlxfs = value; RaisePropertyChanged("cwlxfs"); }
        }

        private bool _sqr = false;

        public bool sqr
        {
            get { return _sqr; }
            set { _sqr = value; RaisePropertyChanged("sqr"); }
        }

        private bool _sq_date = false;

        public bool sq_date
        {
            get { return _sq_date; }
            // Each flag is independent: setting sq_date does not touch sqr, sq_yy or any other
            // property, so a caller that wants several marks must set each one.
            set { _sq_date = value; RaisePropertyChanged("sq_date"); }
        }

        private bool _sq_yy = false;

        public bool sq_yy
        {
            get { return _sq_yy; }
            set { _sq_yy = value; RaisePropertyChanged("sq_yy"); }
        }

        private bool _spr = false;

        public bool spr
        {
            get { return _spr; }
            set { _spr = value; RaisePropertyChanged("spr"); }
        }

        private bool _sp_date = false;

        public bool sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; RaisePropertyChanged("sp_date"); }
        }

        private bool _sp_flag = false;

        public bool sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; RaisePropertyChanged("sp_flag"); }
        }

        private bool _spyj = false;

        public bool spyj
        {
            get { return _spyj; }
            set { _spyj = value; RaisePropertyChanged("spyj"); }
        }

        private bool _qxsqr = false;

        public bool qxsqr
        {
            get { return _qxsqr; }
            // The qx-prefixed properties from qxsqr through qxspyj repeat the names sqr to spyj
            // with that prefix but have their own backing fields. Marking one leaves its
            // unprefixed counterpart as it was.
            set { _qxsqr = value; RaisePropertyChanged("qxsqr"); }
        }

        private bool _qxsq_date = false;

        public bool qxsq_date
        {
            get { return _qxsq_date; }
            set { _qxsq_date = value; RaisePropertyChanged("qxsq_date"); }
        }

        private bool _qxsq_yy = false;

        public bool qxsq_yy
        {
            get { return _qxsq_yy; }
            set { _qxsq_yy = value; RaisePropertyChanged("qxsq_yy"); }
        }

        private bool _qxspr = false;

        public bool qxspr
        {
            get { return _qxspr; }
            set { _qxspr = value; RaisePropertyChanged("qxspr"); }
        }

        private bool _qxsp_date = false;

        public bool qxsp_date
        {
            get { return _qxsp_date; }
            set { _qxsp_date = value; RaisePropertyChanged("qxsp_date"); }
        }

        private bool _qxsp_flag = false;

        public bool qxsp_flag
        {
            get { return _qxsp_flag; }
            set { _qxsp_flag = value; RaisePropertyChanged("qxsp_flag"); }
        }

        private bool _qxspyj = false;

        public bool qxspyj
        {
            get { return _qxspyj; }
            set { _qxspyj = value; RaisePropertyChanged("qxspyj"); }
        }

        private bool _zrbz = false;

        public bool zrbz
        {
            get { return _zrbz; }
            set { _zrbz = value; RaisePropertyChanged("zrbz"); }
        }

        private bool _shxy_no = false;

        public bool shxy_no
        {
            get { return _shxy_no; }
            set { _shxy_no = value; RaisePropertyChanged("shxy_no"); }
        }

        private bool _cl_date = false;

        public bool cl_date
        {
            get { return _cl_date; }
            set { _cl_date = value; RaisePropertyChanged("cl_date"); }
        }

        private bool _rd_date = false;

        public bool rd_date
        {
            get { return _rd_date; }
            set { _rd_date = value; RaisePropertyChanged("rd_date"); }
        }

        /// <summary>
        /// Unlike its neighbours, zczb is a decimal starting at 0 rather than a bool. Callers that
        /// read these properties as true/false marks must handle it and czh separately.
        /// </summary>
        private decimal _zczb = 0;

        public decimal zczb
        {
            get { return _zczb; }
            set { _zczb = value; RaisePropertyChanged("zczb"); }
        }

        private decimal _czh = 0;

        public decimal czh
        {
            get { return _czh; }
            // It notifies on every assignment like the bool properties, so assigning 0 to a value
            // that is already 0 still raises the event.
            set { _czh = value; RaisePropertyChanged("czh"); }
        }

        private bool _cjr = false;

        public bool cjr
        {
            get { return _cjr; }
            set { _cjr = value; RaisePropertyChanged("cjr"); }
        }

        private bool _cj_date = false;

        public bool cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; RaisePropertyChanged("cj_date"); }
        }

        private bool _op_user = false;

        public bool op_user
        {
            get { return _op_user; }
            set { _op_user = value; RaisePropertyChanged("op_user"); }
        }

        private bool _op_date = false;

        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged("op_date"); }
        }

        private bool _tz_user = false;

        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged("tz_user"); }
        }

        private bool _tz_date = false;

        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged("tz_date"); }
        }

        private bool _note = false;

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        private bool _khh = false;

        public bool khh
        {
            get { return _khh; }
            set { _khh = value; RaisePropertyChanged("khh"); }
        }

        private bool _acc_no = false;

        public bool acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
        }

        private bool _lxr = false;

        public bool lxr
        {
            get { return _lxr; }
            set { _lxr = value; RaisePropertyChanged("lxr"); }
        }

        private bool _lxdh = false;

        public bool lxdh
        {
            get { return _lxdh; }
            set { _lxdh = value; RaisePropertyChanged("lxdh"); }
        }

        private bool _yjdz = false;

        public bool yjdz
        {
            get { return _yjdz; }
            set { _yjdz = value; RaisePropertyChanged("yjdz"); }
        }

        private bool _flag = false;

        /// <summary>
        /// The plain name flag is a separate property from sp_flag, qxsp_flag, cp_flag and
        /// cp_sp_flag. Each has its own backing field and its own notification name.
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }

        private bool _cp_sp_flag = false;

        public bool cp_sp_flag
        {
            get { return _cp_sp_flag; }
            set { _cp_sp_flag = value; RaisePropertyChanged("cp_sp_flag"); }
        }

        private bool _cp_flag = false;

        public bool cp_flag
        {
            get { return _cp_flag; }
            set { _cp_flag = value; RaisePropertyChanged("cp_flag"); }
        }

        private bool _cp_tz_user = false;

        public bool cp_tz_user
        {
            get { return _cp_tz_user; }
            set { _cp_tz_user = value; RaisePropertyChanged("cp_tz_user"); }
        }

        private bool _cp_tz_date = false;

        public bool cp_tz_date
        {
            get { return _cp_tz_date; }
            set { _cp_tz_date = value; RaisePropertyChanged("cp_tz_date"); }
        }

        private bool _g_type = false;

        public bool g_type
        {
            get { return _g_type; }
            set { _g_type = value; RaisePropertyChanged("g_type"); }
        }

        private bool _gb = false;

        public bool gb
        {
            get { return _gb; }
            set { _gb = value; RaisePropertyChanged("gb"); }
        }

        private bool _yj_gh_st_date = false;

        public bool yj_gh_st_date
        {
            get { return _yj_gh_st_date; }
            set { _yj_gh_st_date = value; RaisePropertyChanged("yj_gh_st_date"); }
        }

        private bool _yj_gh_end_date = false;

        public bool yj_gh_end_date
        {
            get { return _yj_gh_end_date; }
            // yj_gh_st_date and yj_gh_end_date are two separate marks, and nothing here relates
            // them, so one may be true while the other stays false.
            set { _yj_gh_end_date = value; RaisePropertyChanged("yj_gh_end_date"); }
        }

        private bool _yj_qksm = false;

        public bool yj_qksm
        {
            get { return _yj_qksm; }
            set { _yj_qksm = value; RaisePropertyChanged("yj_qksm"); }
        }

        private bool _yj_cx_date = false;

        public bool yj_cx_date
        {
            get { return _yj_cx_date; }
            set { _yj_cx_date = value; RaisePropertyChanged("yj_cx_date"); }
        }

        private bool _yj_hc_date = false;

        public bool yj_hc_date
        {
            get { return _yj_hc_date; }
            set { _yj_hc_date = value; RaisePropertyChanged("yj_hc_date"); }
        }

        private bool _gzjb = false;

        public bool gzjb
        {
            get { return _gzjb; }
            set { _gzjb = value; RaisePropertyChanged("gzjb"); }
        }

        private bool _djyy = false;

        public bool djyy
        {
            get { return _djyy; }
            set { _djyy = value; RaisePropertyChanged("djyy"); }
        }

        private bool _st_date = false;

        public bool st_date
        {
            get { return _st_date; }
            set { _st_date = value; RaisePropertyChanged("st_date"); }
        }

        private bool _end_date = false;

        public bool end_date
        {
            get { return _end_date; }
            set { _end_date = value; RaisePropertyChanged("end_date"); }
        }

        private bool _sffxqy = false;

        public bool sffxqy
        {
            get { return _sffxqy; }
            set { _sffxqy = value; RaisePropertyChanged("sffxqy"); }
        }

        private bool _cpcode = false;

        public bool cpcode
        {
            get { return _cpcode; }
            set { _cpcode = value; RaisePropertyChanged("cpcode"); }
        }

        private bool _zfht_no = false;

        public bool zfht_no
        {
            get { return _zfht_no; }
            set { _zfht_no = value; RaisePropertyChanged("zfht_no"); }
        }

        private bool _areacode = false;

        public bool areacode
        {
            get { return _areacode; }
            set { _areacode = value; RaisePropertyChanged("areacode"); }
        }

        private bool _ywlx = false;

        public bool ywlx
        {
            get { return _ywlx; }
            // This is the last property in the class. A property added after it needs the same
            // three parts: a backing field initialised to false, a getter, and a setter that
            // raises its own name.
            set { _ywlx = value; RaisePropertyChanged("ywlx"); }
        }

        /// <summary>
        /// The field initializers have already set every bool to false and both decimals to 0. The
        /// call here comes after those defaults, so whatever SetAll writes replaces them.
        /// </summary>
        public ghsIsErrorEntity()
        {
            // It is called with this before the constructor returns, so the defaults are applied
            // before any caller receives the instance.
            SetDefaultValue(this);
        }
    }
}
