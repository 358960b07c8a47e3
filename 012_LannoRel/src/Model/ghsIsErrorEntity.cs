/*
 * Holds one bool error flag per field of the 供货商 form, each exposed as a property whose setter
 * stores the value and then raises a change notification under its own name. All flags start false
 * and keep their last assigned value until set again, since no member here resets them. The class
 * has no logic beyond these field and property pairs. Adding a flag means adding a backing bool
 * and a property whose notification string matches the property name exactly.
 */
using ElraDor.Helper;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: the error flags of the 供货商 form, one per field of ghs and named like it,
    /// which AddUpdBaseVM.BaseAllFiledCheck sets by name and the form binds to.
    /// </summary>
    public class ghsIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// The backing field starts false, and that is the state shown until a check sets ghs_id to
        /// true.
        /// </summary>
        private bool _ghs_id;

        public bool ghs_id
        {
            get { return _ghs_id; }
            // Assignment comes before RaisePropertyChanged, so a listener that reads ghs_id inside
            // its handler gets the new value rather than the previous one.
            set { _ghs_id = value; RaisePropertyChanged("ghs_id"); }
        }

        private bool _shxy_no;

        public bool shxy_no
        {
            get { return _shxy_no; }
            // The literal "shxy_no" is tied to the property name by hand. If the property is
            // renamed, this string must change with it, or the notification will keep carrying the
            // old name.
            set { _shxy_no = value; RaisePropertyChanged("shxy_no"); }
        }

        private bool _nsrdj_no;

        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            // No comparison with the old value is made: assigning true to nsrdj_no when it is
            // already true still raises a notification, so two such assignments raise two.
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _nsrmc;

        public bool nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; RaisePropertyChanged("nsrmc"); }
        }

        /// <summary>
        /// nsrxydj takes either bool without any check, and false notifies exactly as true does.
        /// </summary>
        private bool _nsrxydj;

        public bool nsrxydj
        {
            get { return _nsrxydj; }
            set { _nsrxydj = value; RaisePropertyChanged("nsrxydj"); }
        }

        private bool _zcdz;

        public bool zcdz
        {
            get { return _zcdz; }
            set { _zcdz = value; RaisePropertyChanged("zcdz"); }
        }

        /// <summary>
        /// Setting scjydz does not touch zcdz or any other flag, because each property reads and
        /// writes only its own field.
        /// </summary>
        private bool _scjydz;

        public bool scjydz
        {
            get { return _scjydz; }
            set { _scjydz = value; RaisePropertyChanged("scjydz"); }
        }

        /// <summary>
        /// fddbrxm and fddbrsfzjhm are independent flags. A check that marks one must set the other
        /// separately if that one should show too.
        /// </summary>
        private bool _fddbrxm;

        public bool fddbrxm
        {
            get { return _fddbrxm; }
            set { _fddbrxm = value; RaisePropertyChanged("fddbrxm"); }
        }

        private bool _fddbrsfzjhm;

        public bool fddbrsfzjhm
        {
            get { return _fddbrsfzjhm; }
            set { _fddbrsfzjhm = value; RaisePropertyChanged("fddbrsfzjhm"); }
        }

        /// <summary>
        /// frlxfs and cwlxfs further down are two flags with their own fields, so a true on one
        /// never spills onto the other.
        /// </summary>
        private bool _frlxfs;

        public bool frlxfs
        {
            get { return _frlxfs; }
            set { _frlxfs = value; RaisePropertyChanged("frlxfs"); }
        }

        private bool _cwfzrxm;

        public bool cwfzrxm
        {
            get { return _cwfzrxm; }
            set { _cwfzrxm = value; RaisePropertyChanged("cwfzrxm"); }
        }

        /// <summary>
        /// The order of the properties in this class does not change behaviour, because nothing in
        /// the class walks them in order.
        /// </summary>
        private bool _cwfzrsfzjhm;

        public bool cwfzrsfzjhm
        {
            get { return _cwfzrsfzjhm; }
            set { _cwfzrsfzjhm = value; RaisePropertyChanged("cwfzrsfzjhm"); }
        }

        private bool _cwlxfs;

        public bool cwlxfs
        {
            get { return _cwlxfs; }
            set { _cwlxfs = value; RaisePropertyChanged("cwlxfs"); }
        }

        private bool _sqr;

        public bool sqr
        {
            get { return _sqr; }
            set { _sqr = value; RaisePropertyChanged("sqr"); }
        }

        /// <summary>
        /// sq_date is a bool like every member here: it flags the field of the same name and holds
        /// no date.
        /// </summary>
        private bool _sq_date;

        public bool sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; RaisePropertyChanged("sq_date"); }
        }

        private bool _sq_yy;

        public bool sq_yy
        {
            get { return _sq_yy; }
            set { _sq_yy = value; RaisePropertyChanged("sq_yy"); }
        }

        /// <summary>
        /// spr, sp_date, sp_flag and spyj are set one by one, so four assignments raise four
        /// notifications, one under each name.
        /// </summary>
        private bool _spr;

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

        /// <summary>
        /// The qx-prefixed flags are separate from sqr, sq_date, sq_yy, spr, sp_date, sp_flag and
        /// spyj, so setting qxsqr leaves sqr unchanged.
        /// </summary>
        private bool _qxsqr;

        public bool qxsqr
        {
            get { return _qxsqr; }
            set { _qxsqr = value; RaisePropertyChanged("qxsqr"); }
        }

        private bool _qxsq_date;

        public bool qxsq_date
        {
            get { return _qxsq_date; }
            set { _qxsq_date = value; RaisePropertyChanged("qxsq_date"); }
        }

        /// <summary>
        /// qxsq_yy matches sq_yy by name but shares nothing with it: it has its own field and its
        /// own notification string.
        /// </summary>
        private bool _qxsq_yy;

        public bool qxsq_yy
        {
            get { return _qxsq_yy; }
            set { _qxsq_yy = value; RaisePropertyChanged("qxsq_yy"); }
        }

        private bool _qxspr;

        public bool qxspr
        {
            get { return _qxspr; }
            set { _qxspr = value; RaisePropertyChanged("qxspr"); }
        }

        private bool _qxsp_date;

        public bool qxsp_date
        {
            get { return _qxsp_date; }
            set { _qxsp_date = value; RaisePropertyChanged("qxsp_date"); }
        }

        /// <summary>
        /// qxsp_flag and sp_flag are distinct properties with distinct notification strings, so a
        /// listener bound to one never sees changes to the other.
        /// </summary>
        private bool _qxsp_flag;

        public bool qxsp_flag
        {
            get { return _qxsp_flag; }
            set { _qxsp_flag = value; RaisePropertyChanged("qxsp_flag"); }
        }

        private bool _qxspyj;

        public bool qxspyj
        {
            get { return _qxspyj; }
            set { _qxspyj = value; RaisePropertyChanged("qxspyj"); }
        }

        private bool _zrbz;

        public bool zrbz
        {
            get { return _zrbz; }
            set { _zrbz = value; RaisePropertyChanged("zrbz"); }
        }

        /// <summary>
        /// cl_date and rd_date, like every date-named member here, store only true or false.
        /// </summary>
        private bool _cl_date;

        public bool cl_date
        {
            get { return _cl_date; }
            set { _cl_date = value; RaisePropertyChanged("cl_date"); }
        }

        private bool _rd_date;

        public bool rd_date
        {
            get { return _rd_date; }
            set { _rd_date = value; RaisePropertyChanged("rd_date"); }
        }

        private bool _zczb;

        public bool zczb
        {
            get { return _zczb; }
            set { _zczb = value; RaisePropertyChanged("zczb"); }
        }

        /// <summary>
        /// Because the default is false, czh shows no error until a check assigns true, and
        /// clearing it takes an explicit false.
        /// </summary>
        private bool _czh;

        public bool czh
        {
            get { return _czh; }
            set { _czh = value; RaisePropertyChanged("czh"); }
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
        /// op_user and op_date notify under their own names only; a change to one raises nothing
        /// for the other.
        /// </summary>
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

        /// <summary>
        /// tz_user and tz_date stay false until assigned, and cp_tz_user and cp_tz_date further
        /// down are a different pair again.
        /// </summary>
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

        /// <summary>
        /// note follows the same store-then-notify order as the rest, so its getter is already up
        /// to date when listeners run.
        /// </summary>
        private bool _note;

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        /// <summary>
        /// C# names are case-sensitive, so khh here and KHH further down are two different flags
        /// with two different notification strings; setting khh to true leaves KHH false.
        /// </summary>
        private bool _khh;

        public bool khh
        {
            get { return _khh; }
            set { _khh = value; RaisePropertyChanged("khh"); }
        }

        private bool _acc_no;

        public bool acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
        }

        private bool _lxr;

        public bool lxr
        {
            get { return _lxr; }
            set { _lxr = value; RaisePropertyChanged("lxr"); }
        }

        /// <summary>
        /// lxdh and LXDH further down are separate properties with separate fields, so assigning
        /// one leaves the other's value and listeners untouched.
        /// </summary>
        private bool _lxdh;

        public bool lxdh
        {
            get { return _lxdh; }
            set { _lxdh = value; RaisePropertyChanged("lxdh"); }
        }

        private bool _yjdz;

        public bool yjdz
        {
            get { return _yjdz; }
            set { _yjdz = value; RaisePropertyChanged("yjdz"); }
        }

        /// <summary>
        /// flag, cp_sp_flag and cp_flag are three distinct flags despite the shared suffix, and
        /// each notifies only under its own full name.
        /// </summary>
        private bool _flag;

        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }

        private bool _cp_sp_flag;

        public bool cp_sp_flag
        {
            get { return _cp_sp_flag; }
            set { _cp_sp_flag = value; RaisePropertyChanged("cp_sp_flag"); }
        }

        private bool _cp_flag;

        public bool cp_flag
        {
            get { return _cp_flag; }
            set { _cp_flag = value; RaisePropertyChanged("cp_flag"); }
        }

        private bool _cp_tz_user;

        public bool cp_tz_user
        {
            get { return _cp_tz_user; }
            set { _cp_tz_user = value; RaisePropertyChanged("cp_tz_user"); }
        }

        private bool _cp_tz_date;

        public bool cp_tz_date
        {
            get { return _cp_tz_date; }
            set { _cp_tz_date = value; RaisePropertyChanged("cp_tz_date"); }
        }

        /// <summary>
        /// g_type, gb and gbname each keep an independent value: setting gb to true and gbname to
        /// false raises two notifications, one for each name.
        /// </summary>
        private bool _g_type;

        public bool g_type
        {
            get { return _g_type; }
            set { _g_type = value; RaisePropertyChanged("g_type"); }
        }

        private bool _gb;

        public bool gb
        {
            get { return _gb; }
            set { _gb = value; RaisePropertyChanged("gb"); }
        }

        private bool _gbname;

        public bool gbname
        {
            get { return _gbname; }
            set { _gbname = value; RaisePropertyChanged("gbname"); }
        }

        /// <summary>
        /// yj_gh_st_date and yj_gh_end_date are separate flags, so marking one as an error says
        /// nothing about the other.
        /// </summary>
        private bool _yj_gh_st_date;

        public bool yj_gh_st_date
        {
            get { return _yj_gh_st_date; }
            set { _yj_gh_st_date = value; RaisePropertyChanged("yj_gh_st_date"); }
        }

        private bool _yj_gh_end_date;

        public bool yj_gh_end_date
        {
            get { return _yj_gh_end_date; }
            set { _yj_gh_end_date = value; RaisePropertyChanged("yj_gh_end_date"); }
        }

        private bool _yj_qksm;

        public bool yj_qksm
        {
            get { return _yj_qksm; }
            set { _yj_qksm = value; RaisePropertyChanged("yj_qksm"); }
        }

        /// <summary>
        /// yj_cx_date and yj_hc_date notify separately. A check that flags both must assign both,
        /// which raises two notifications.
        /// </summary>
        private bool _yj_cx_date;

        public bool yj_cx_date
        {
            get { return _yj_cx_date; }
            set { _yj_cx_date = value; RaisePropertyChanged("yj_cx_date"); }
        }

        private bool _yj_hc_date;

        public bool yj_hc_date
        {
            get { return _yj_hc_date; }
            set { _yj_hc_date = value; RaisePropertyChanged("yj_hc_date"); }
        }

        /// <summary>
        /// The setter has no guard, so gzjb can be set any number of times, and each set notifies
        /// even when the value is the same.
        /// </summary>
        private bool _gzjb;

        public bool gzjb
        {
            get { return _gzjb; }
            set { _gzjb = value; RaisePropertyChanged("gzjb"); }
        }

        private bool _djyy;

        public bool djyy
        {
            get { return _djyy; }
            set { _djyy = value; RaisePropertyChanged("djyy"); }
        }

        private bool _st_date;

        public bool st_date
        {
            get { return _st_date; }
            set { _st_date = value; RaisePropertyChanged("st_date"); }
        }

        /// <summary>
        /// end_date here is unrelated to yj_gh_end_date above: they are two fields with two
        /// different notification strings.
        /// </summary>
        private bool _end_date;

        public bool end_date
        {
            get { return _end_date; }
            set { _end_date = value; RaisePropertyChanged("end_date"); }
        }

        private bool _sffxqy;

        public bool sffxqy
        {
            get { return _sffxqy; }
            set { _sffxqy = value; RaisePropertyChanged("sffxqy"); }
        }

        private bool _qydm;

        public bool qydm
        {
            get { return _qydm; }
            set { _qydm = value; RaisePropertyChanged("qydm"); }
        }

        private bool _view_ID;

        public bool view_ID
        {
            get { return _view_ID; }
            set { _view_ID = value; RaisePropertyChanged("view_ID"); }
        }

        /// <summary>
        /// tmsba_flag, wtdb_flag and zfdb_flag each notify under their own names, and
        /// wtdbUpload_flag further down is yet another separate flag.
        /// </summary>
        private bool _tmsba_flag;

        public bool tmsba_flag
        {
            get { return _tmsba_flag; }
            set { _tmsba_flag = value; RaisePropertyChanged("tmsba_flag"); }
        }

        private bool _wtdb_flag;

        public bool wtdb_flag
        {
            get { return _wtdb_flag; }
            set { _wtdb_flag = value; RaisePropertyChanged("wtdb_flag"); }
        }

        private bool _zfdb_flag;

        public bool zfdb_flag
        {
            get { return _zfdb_flag; }
            set { _zfdb_flag = value; RaisePropertyChanged("zfdb_flag"); }
        }

        /// <summary>
        /// cpcode follows the usual pattern: its field defaults to false, and its setter stores the
        /// value and then raises under "cpcode".
        /// </summary>
        private bool _cpcode;

        public bool cpcode
        {
            get { return _cpcode; }
            set { _cpcode = value; RaisePropertyChanged("cpcode"); }
        }

        /// <summary>
        /// bljd and bljdStates further down are two flags, so setting bljd leaves bljdStates
        /// unchanged.
        /// </summary>
        private bool _bljd;

        public bool bljd
        {
            get { return _bljd; }
            set { _bljd = value; RaisePropertyChanged("bljd"); }
        }

        private bool _zfht_no;

        public bool zfht_no
        {
            get { return _zfht_no; }
            set { _zfht_no = value; RaisePropertyChanged("zfht_no"); }
        }

        /// <summary>
        /// areacode and areacodeName further down are separate properties with separate fields.
        /// </summary>
        private bool _areacode;

        public bool areacode
        {
            get { return _areacode; }
            set { _areacode = value; RaisePropertyChanged("areacode"); }
        }

        /// <summary>
        /// AddUserID and AddTime, like UpdateUserID and UpdateTime, are error flags only and carry
        /// no user id or time.
        /// </summary>
        private bool _AddUserID;

        public bool AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; RaisePropertyChanged("AddUserID"); }
        }

        private bool _AddTime;

        public bool AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; RaisePropertyChanged("AddTime"); }
        }

        private bool _UpdateUserID;

        public bool UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; RaisePropertyChanged("UpdateUserID"); }
        }

        /// <summary>
        /// UpdateTime also appears on the 商品 flag entity, but the two belong to different classes,
        /// so setting one never changes the other.
        /// </summary>
        private bool _UpdateTime;

        public bool UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; RaisePropertyChanged("UpdateTime"); }
        }

        /// <summary>
        /// sendStates and sendTime are independent, because each setter touches only its own
        /// backing field.
        /// </summary>
        private bool _sendStates;

        public bool sendStates
        {
            get { return _sendStates; }
            set { _sendStates = value; RaisePropertyChanged("sendStates"); }
        }

        private bool _bljdStates;

        public bool bljdStates
        {
            get { return _bljdStates; }
            set { _bljdStates = value; RaisePropertyChanged("bljdStates"); }
        }

        private bool _sendTime;

        public bool sendTime
        {
            get { return _sendTime; }
            set { _sendTime = value; RaisePropertyChanged("sendTime"); }
        }

        private bool _record_ID;

        public bool record_ID
        {
            get { return _record_ID; }
            set { _record_ID = value; RaisePropertyChanged("record_ID"); }
        }

        /// <summary>
        /// ba_flag is independent of tmsba_flag above; the shared suffix links neither their fields
        /// nor their notifications.
        /// </summary>
        private bool _ba_flag;

        public bool ba_flag
        {
            get { return _ba_flag; }
            set { _ba_flag = value; RaisePropertyChanged("ba_flag"); }
        }

        private bool _wtdbUpload_flag;

        public bool wtdbUpload_flag
        {
            get { return _wtdbUpload_flag; }
            set { _wtdbUpload_flag = value; RaisePropertyChanged("wtdbUpload_flag"); }
        }

        /// <summary>
        /// email_flag follows the same pattern, and its notification string is exactly
        /// "email_flag", matching the property.
        /// </summary>
        private bool _email_flag;

        public bool email_flag
        {
            get { return _email_flag; }
            set { _email_flag = value; RaisePropertyChanged("email_flag"); }
        }

        private bool _ywlx;

        public bool ywlx
        {
            get { return _ywlx; }
            set { _ywlx = value; RaisePropertyChanged("ywlx"); }
        }

        /// <summary>
        /// dw_ins_time is a bool flag; like the other time-named members, it holds no time value.
        /// </summary>
        private bool _dw_ins_time;

        public bool dw_ins_time
        {
            get { return _dw_ins_time; }
            set { _dw_ins_time = value; RaisePropertyChanged("dw_ins_time"); }
        }

        private bool _sf_cktmsbaqy;

        public bool sf_cktmsbaqy
        {
            get { return _sf_cktmsbaqy; }
            set { _sf_cktmsbaqy = value; RaisePropertyChanged("sf_cktmsbaqy"); }
        }

        private bool _sf_ckghqy;

        public bool sf_ckghqy
        {
            get { return _sf_ckghqy; }
            set { _sf_ckghqy = value; RaisePropertyChanged("sf_ckghqy"); }
        }

        /// <summary>
        /// cktmsbarq stands apart from sf_cktmsbaqy above, and each setter writes only its own
        /// field.
        /// </summary>
        private bool _cktmsbarq;

        public bool cktmsbarq
        {
            get { return _cktmsbarq; }
            set { _cktmsbarq = value; RaisePropertyChanged("cktmsbarq"); }
        }

        private bool _djzclxmc;

        public bool djzclxmc
        {
            get { return _djzclxmc; }
            set { _djzclxmc = value; RaisePropertyChanged("djzclxmc"); }
        }

        private bool _nsrlbmc;

        public bool nsrlbmc
        {
            get { return _nsrlbmc; }
            set { _nsrlbmc = value; RaisePropertyChanged("nsrlbmc"); }
        }

        /// <summary>
        /// qylx_dm and qylx_mc come as a pair but stay independent, so setting one to true does not
        /// mark the other.
        /// </summary>
        private bool _qylx_dm;

        public bool qylx_dm
        {
            get { return _qylx_dm; }
            set { _qylx_dm = value; RaisePropertyChanged("qylx_dm"); }
        }

        private bool _qylx_mc;

        public bool qylx_mc
        {
            get { return _qylx_mc; }
            set { _qylx_mc = value; RaisePropertyChanged("qylx_mc"); }
        }

        private bool _qyxz;

        public bool qyxz
        {
            get { return _qyxz; }
            set { _qyxz = value; RaisePropertyChanged("qyxz"); }
        }

        private bool _qyxz_mc;

        public bool qyxz_mc
        {
            get { return _qyxz_mc; }
            set { _qyxz_mc = value; RaisePropertyChanged("qyxz_mc"); }
        }

        /// <summary>
        /// flgl_dm has no _mc partner in this class and stands alone like any other flag.
        /// </summary>
        private bool _flgl_dm;

        public bool flgl_dm
        {
            get { return _flgl_dm; }
            set { _flgl_dm = value; RaisePropertyChanged("flgl_dm"); }
        }

        private bool _nsrzt_dm;

        public bool nsrzt_dm
        {
            get { return _nsrzt_dm; }
            set { _nsrzt_dm = value; RaisePropertyChanged("nsrzt_dm"); }
        }

        private bool _nsrzt_mc;

        public bool nsrzt_mc
        {
            get { return _nsrzt_mc; }
            set { _nsrzt_mc = value; RaisePropertyChanged("nsrzt_mc"); }
        }

        private bool _jyfw;

        public bool jyfw
        {
            get { return _jyfw; }
            set { _jyfw = value; RaisePropertyChanged("jyfw"); }
        }

        /// <summary>
        /// The gbhy_ flags form three dm/mc pairs: six properties with six fields and six
        /// notification strings, none linked to another.
        /// </summary>
        private bool _gbhy_dl_dm;

        public bool gbhy_dl_dm
        {
            get { return _gbhy_dl_dm; }
            set { _gbhy_dl_dm = value; RaisePropertyChanged("gbhy_dl_dm"); }
        }

        private bool _gbhy_dl_mc;

        public bool gbhy_dl_mc
        {
            get { return _gbhy_dl_mc; }
            set { _gbhy_dl_mc = value; RaisePropertyChanged("gbhy_dl_mc"); }
        }

        private bool _gbhy_zl_dm;

        public bool gbhy_zl_dm
        {
            get { return _gbhy_zl_dm; }
            set { _gbhy_zl_dm = value; RaisePropertyChanged("gbhy_zl_dm"); }
        }

        private bool _gbhy_zl_mc;

        public bool gbhy_zl_mc
        {
            get { return _gbhy_zl_mc; }
            set { _gbhy_zl_mc = value; RaisePropertyChanged("gbhy_zl_mc"); }
        }

        private bool _gbhy_dm;

        public bool gbhy_dm
        {
            get { return _gbhy_dm; }
            set { _gbhy_dm = value; RaisePropertyChanged("gbhy_dm"); }
        }

        private bool _gbhy_mc;

        public bool gbhy_mc
        {
            get { return _gbhy_mc; }
            set { _gbhy_mc = value; RaisePropertyChanged("gbhy_mc"); }
        }

        /// <summary>
        /// The sj_, ds_ and qx_ pairs follow the same pattern. qx_dm and qx_mc here are different
        /// from the qx-prefixed flags above, such as qxsqr.
        /// </summary>
        private bool _sj_dm;

        public bool sj_dm
        {
            get { return _sj_dm; }
            set { _sj_dm = value; RaisePropertyChanged("sj_dm"); }
        }

        private bool _sj_mc;

        public bool sj_mc
        {
            get { return _sj_mc; }
            set { _sj_mc = value; RaisePropertyChanged("sj_mc"); }
        }

        private bool _ds_dm;

        public bool ds_dm
        {
            get { return _ds_dm; }
            set { _ds_dm = value; RaisePropertyChanged("ds_dm"); }
        }

        private bool _ds_mc;

        public bool ds_mc
        {
            get { return _ds_mc; }
            set { _ds_mc = value; RaisePropertyChanged("ds_mc"); }
        }

        private bool _qx_dm;

        public bool qx_dm
        {
            get { return _qx_dm; }
            set { _qx_dm = value; RaisePropertyChanged("qx_dm"); }
        }

        private bool _qx_mc;

        public bool qx_mc
        {
            get { return _qx_mc; }
            set { _qx_mc = value; RaisePropertyChanged("qx_mc"); }
        }

        /// <summary>
        /// The _sl-suffixed flags from zdsswf_sl to jyycml_sl are separate bools, so five
        /// assignments raise five notifications.
        /// </summary>
        private bool _zdsswf_sl;

        public bool zdsswf_sl
        {
            get { return _zdsswf_sl; }
            set { _zdsswf_sl = value; RaisePropertyChanged("zdsswf_sl"); }
        }

        private bool _qsgg_sl;

        public bool qsgg_sl
        {
            get { return _qsgg_sl; }
            set { _qsgg_sl = value; RaisePropertyChanged("qsgg_sl"); }
        }

        private bool _xzcfgs_sl;

        public bool xzcfgs_sl
        {
            get { return _xzcfgs_sl; }
            set { _xzcfgs_sl = value; RaisePropertyChanged("xzcfgs_sl"); }
        }

        private bool _sxqymd_sl;

        public bool sxqymd_sl
        {
            get { return _sxqymd_sl; }
            set { _sxqymd_sl = value; RaisePropertyChanged("sxqymd_sl"); }
        }

        private bool _jyycml_sl;

        public bool jyycml_sl
        {
            get { return _jyycml_sl; }
            set { _jyycml_sl = value; RaisePropertyChanged("jyycml_sl"); }
        }

        /// <summary>
        /// fz_zf, fxdj and ysfxdj are independent: fxdj and ysfxdj share letters but not state.
        /// </summary>
        private bool _fz_zf;

        public bool fz_zf
        {
            get { return _fz_zf; }
            set { _fz_zf = value; RaisePropertyChanged("fz_zf"); }
        }

        private bool _fxdj;

        public bool fxdj
        {
            get { return _fxdj; }
            set { _fxdj = value; RaisePropertyChanged("fxdj"); }
        }

        private bool _ysfxdj;

        public bool ysfxdj
        {
            get { return _ysfxdj; }
            set { _ysfxdj = value; RaisePropertyChanged("ysfxdj"); }
        }

        /// <summary>
        /// je, xh and zyhwmc are bool flags like the rest, and each assignment stores its value as
        /// given, with no check.
        /// </summary>
        private bool _je;

        public bool je
        {
            get { return _je; }
            set { _je = value; RaisePropertyChanged("je"); }
        }

        private bool _xh;

        public bool xh
        {
            get { return _xh; }
            set { _xh = value; RaisePropertyChanged("xh"); }
        }

        private bool _zyhwmc;

        public bool zyhwmc
        {
            get { return _zyhwmc; }
            set { _zyhwmc = value; RaisePropertyChanged("zyhwmc"); }
        }

        /// <summary>
        /// kpdate_start, kpdate_end and kpdate_quantum are three flags, so setting kpdate_start
        /// does not also mark kpdate_end.
        /// </summary>
        private bool _kpdate_start;

        public bool kpdate_start
        {
            get { return _kpdate_start; }
            set { _kpdate_start = value; RaisePropertyChanged("kpdate_start"); }
        }

        private bool _kpdate_end;

        public bool kpdate_end
        {
            get { return _kpdate_end; }
            set { _kpdate_end = value; RaisePropertyChanged("kpdate_end"); }
        }

        private bool _kpdate_quantum;

        public bool kpdate_quantum
        {
            get { return _kpdate_quantum; }
            set { _kpdate_quantum = value; RaisePropertyChanged("kpdate_quantum"); }
        }

        private bool _areacodeName;

        public bool areacodeName
        {
            get { return _areacodeName; }
            set { _areacodeName = value; RaisePropertyChanged("areacodeName"); }
        }

        /// <summary>
        /// nsrzh_id flags the field of that name and holds no id.
        /// </summary>
        private bool _nsrzh_id;

        public bool nsrzh_id
        {
            get { return _nsrzh_id; }
            set { _nsrzh_id = value; RaisePropertyChanged("nsrzh_id"); }
        }

        /// <summary>
        /// The upper-case block from DH to YWLXMC sits beside lower-case flags such as khh, lxdh
        /// and ywlx. Because C# is case-sensitive, each upper-case name is its own property with
        /// its own notification string.
        /// </summary>
        private bool _DH;

        public bool DH
        {
            get { return _DH; }
            set { _DH = value; RaisePropertyChanged("DH"); }
        }

        private bool _DWMC;

        public bool DWMC
        {
            get { return _DWMC; }
            set { _DWMC = value; RaisePropertyChanged("DWMC"); }
        }

        private bool _DZ;

        public bool DZ
        {
            get { return _DZ; }
            set { _DZ = value; RaisePropertyChanged("DZ"); }
        }

        private bool _KHH;

        public bool KHH
        {
            get { return _KHH; }
            set { _KHH = value; RaisePropertyChanged("KHH"); }
        }

        /// <summary>
        /// KHID and khid further down are separate flags, so setting KHID to true leaves khid
        /// false.
        /// </summary>
        private bool _KHID;

        public bool KHID
        {
            get { return _KHID; }
            set { _KHID = value; RaisePropertyChanged("KHID"); }
        }

        private bool _KHMC;

        public bool KHMC
        {
            get { return _KHMC; }
            set { _KHMC = value; RaisePropertyChanged("KHMC"); }
        }

        private bool _LHH;

        public bool LHH
        {
            get { return _LHH; }
            set { _LHH = value; RaisePropertyChanged("LHH"); }
        }

        private bool _LXDH;

        public bool LXDH
        {
            get { return _LXDH; }
            set { _LXDH = value; RaisePropertyChanged("LXDH"); }
        }

        private bool _YHZH;

        public bool YHZH
        {
            get { return _YHZH; }
            set { _YHZH = value; RaisePropertyChanged("YHZH"); }
        }

        /// <summary>
        /// YWLX and ywlx above are distinct, and YWLXMC is a third, separate flag.
        /// </summary>
        private bool _YWLX;

        public bool YWLX
        {
            get { return _YWLX; }
            set { _YWLX = value; RaisePropertyChanged("YWLX"); }
        }

        private bool _YWLXMC;

        public bool YWLXMC
        {
            get { return _YWLXMC; }
            set { _YWLXMC = value; RaisePropertyChanged("YWLXMC"); }
        }

        private bool _ecip_no;

        public bool ecip_no
        {
            get { return _ecip_no; }
            set { _ecip_no = value; RaisePropertyChanged("ecip_no"); }
        }

        /// <summary>
        /// gf_Name keeps its mixed case in both the property and the literal. The two must stay
        /// identical for notifications to carry the right name.
        /// </summary>
        private bool _gf_Name;

        public bool gf_Name
        {
            get { return _gf_Name; }
            set { _gf_Name = value; RaisePropertyChanged("gf_Name"); }
        }

        private bool _gf_nsrdj_no;

        public bool gf_nsrdj_no
        {
            get { return _gf_nsrdj_no; }
            set { _gf_nsrdj_no = value; RaisePropertyChanged("gf_nsrdj_no"); }
        }

        private bool _gfid;

        public bool gfid
        {
            get { return _gfid; }
            set { _gfid = value; RaisePropertyChanged("gfid"); }
        }

        /// <summary>
        /// The ghs_-prefixed flags from ghs_addr to ghs_tel are separate from ghs_id at the top,
        /// and each notifies only under its own name.
        /// </summary>
        private bool _ghs_addr;

        public bool ghs_addr
        {
            get { return _ghs_addr; }
            set { _ghs_addr = value; RaisePropertyChanged("ghs_addr"); }
        }

        private bool _ghs_fax;

        public bool ghs_fax
        {
            get { return _ghs_fax; }
            set { _ghs_fax = value; RaisePropertyChanged("ghs_fax"); }
        }

        private bool _ghs_mc;

        public bool ghs_mc
        {
            get { return _ghs_mc; }
            set { _ghs_mc = value; RaisePropertyChanged("ghs_mc"); }
        }

        /// <summary>
        /// ghs_name and ghs_mc are two flags, so setting ghs_name to true leaves ghs_mc as it was.
        /// </summary>
        private bool _ghs_name;

        public bool ghs_name
        {
            get { return _ghs_name; }
            set { _ghs_name = value; RaisePropertyChanged("ghs_name"); }
        }

        private bool _ghs_no;

        public bool ghs_no
        {
            get { return _ghs_no; }
            set { _ghs_no = value; RaisePropertyChanged("ghs_no"); }
        }

        private bool _ghs_nsrdj_no;

        public bool ghs_nsrdj_no
        {
            get { return _ghs_nsrdj_no; }
            set { _ghs_nsrdj_no = value; RaisePropertyChanged("ghs_nsrdj_no"); }
        }

        private bool _ghs_tel;

        public bool ghs_tel
        {
            get { return _ghs_tel; }
            set { _ghs_tel = value; RaisePropertyChanged("ghs_tel"); }
        }

        private bool _ghsbh;

        public bool ghsbh
        {
            get { return _ghsbh; }
            set { _ghsbh = value; RaisePropertyChanged("ghsbh"); }
        }

        private bool _gxht_no;

        public bool gxht_no
        {
            get { return _gxht_no; }
            set { _gxht_no = value; RaisePropertyChanged("gxht_no"); }
        }

        private bool _khid;

        public bool khid
        {
            get { return _khid; }
            set { _khid = value; RaisePropertyChanged("khid"); }
        }

        /// <summary>
        /// The new_-prefixed flags are independent of every flag without the prefix, so setting
        /// new_address marks only new_address.
        /// </summary>
        private bool _new_address;

        public bool new_address
        {
            get { return _new_address; }
            set { _new_address = value; RaisePropertyChanged("new_address"); }
        }

        private bool _new_bank_account;

        public bool new_bank_account
        {
            get { return _new_bank_account; }
            set { _new_bank_account = value; RaisePropertyChanged("new_bank_account"); }
        }

        private bool _new_bank_name;

        public bool new_bank_name
        {
            get { return _new_bank_name; }
            set { _new_bank_name = value; RaisePropertyChanged("new_bank_name"); }
        }

        private bool _new_tel;

        public bool new_tel
        {
            get { return _new_tel; }
            set { _new_tel = value; RaisePropertyChanged("new_tel"); }
        }

        /// <summary>
        /// qdf_id is a flag, not an id, and is false by default like the rest.
        /// </summary>
        private bool _qdf_id;

        public bool qdf_id
        {
            get { return _qdf_id; }
            set { _qdf_id = value; RaisePropertyChanged("qdf_id"); }
        }

        private bool _qyjbxx_lxdh;

        public bool qyjbxx_lxdh
        {
            get { return _qyjbxx_lxdh; }
            set { _qyjbxx_lxdh = value; RaisePropertyChanged("qyjbxx_lxdh"); }
        }

        /// <summary>
        /// seler_khh and seler_zh are separate from khh and KHH; the prefix makes each a different
        /// property with a different notification string.
        /// </summary>
        private bool _seler_khh;

        public bool seler_khh
        {
            get { return _seler_khh; }
            set { _seler_khh = value; RaisePropertyChanged("seler_khh"); }
        }

        private bool _seler_zh;

        public bool seler_zh
        {
            get { return _seler_zh; }
            set { _seler_zh = value; RaisePropertyChanged("seler_zh"); }
        }

        /// <summary>
        /// ts is the last flag. Like all the others, it starts false and notifies under "ts" on
        /// every assignment, whether or not the value changes.
        /// </summary>
        private bool _ts;

        public bool ts
        {
            get { return _ts; }
            set { _ts = value; RaisePropertyChanged("ts"); }
        }
    }
}
