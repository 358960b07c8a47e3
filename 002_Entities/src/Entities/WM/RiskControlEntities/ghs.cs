/*
 * Holds one row of the ghs table, plus extra columns that callers fill, as a long list of
 * properties over private fields. Every setter writes its field and then calls
 * NotifyPropertyChanged, inherited from ParentClass, with the property's name, and no setter
 * compares the old and new values. Only qyxz_mc computes anything: its getter maps qyxz through
 * LookupResourceText, which reads the shared ResourceLookup.StringTable. Clone gives a shallow
 * copy for editing, so list properties stay shared with the original. Text, nullable dates,
 * decimals and lists are mixed, and many columns differ from others only by letter case or prefix.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// The class declares no constructor. Every string and list starts null, every nullable date
    /// null, the decimals 0 and sendTime DateTime.MinValue.
    /// </summary>
    public class ghs:ParentClass
    {
        /// <summary>
        /// Nothing here generates this value. It stays null until a caller or loader assigns it.
        /// </summary>
        private string _ghs_id;
        /// <summary>
        /// Marked as the key property. Code that reads this attribute treats the value as the
        /// record's identity, so two records sharing it are taken to be the same row.
        /// </summary>
        [Property("Key")]
        public string ghs_id
        {
            get { return _ghs_id; }
            // Notifies as "ghs_id", not "RiskRecordId". The same split between property name and
            // notice name holds for every property below.
            set { _ghs_id = value; NotifyPropertyChanged("ghs_id"); }
        }
        /// <summary>
        /// Identifier strings such as shxy_no and nsrdj_no are stored exactly as given, with no
        /// trimming, no case folding and no format check.
        /// </summary>
        private string _shxy_no;

        public string shxy_no
        {
            get { return _shxy_no; }
            set { _shxy_no = value; NotifyPropertyChanged("shxy_no"); }

        }
        private string _nsrdj_no;

        public string nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; NotifyPropertyChanged("nsrdj_no"); }
        }
        /// <summary>
        /// nsrmc also exists on Kp_Tzd_Ghs, and qymc and ghs_mc further down are separate fields
        /// again. Nothing here keeps these names in step.
        /// </summary>
        private string _nsrmc;

        public string nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; NotifyPropertyChanged("nsrmc"); }
        }
        private string _nsrxydj;

        public string nsrxydj
        {
            get { return _nsrxydj; }
            set { _nsrxydj = value; NotifyPropertyChanged("nsrxydj"); }
        }
        /// <summary>
        /// zcdz and scjydz are separate strings. Neither falls back to the other when empty.
        /// </summary>
        private string _zcdz;

        public string zcdz
        {
            get { return _zcdz; }
            set { _zcdz = value; NotifyPropertyChanged("zcdz"); }
        }
        private string _scjydz;

        public string scjydz
        {
            get { return _scjydz; }
            set { _scjydz = value; NotifyPropertyChanged("scjydz"); }
        }
        /// <summary>
        /// fddbrxm here and fddbr in the lower region are independent properties. Nothing copies
        /// between them.
        /// </summary>
        private string _fddbrxm;

        public string fddbrxm
        {
            get { return _fddbrxm; }
            set { _fddbrxm = value; NotifyPropertyChanged("fddbrxm"); }
        }
        private string _fddbrsfzjhm;

        public string fddbrsfzjhm
        {
            get { return _fddbrsfzjhm; }
            set { _fddbrsfzjhm = value; NotifyPropertyChanged("fddbrsfzjhm"); }
        }
        private string _frlxfs;

        public string frlxfs
        {
            get { return _frlxfs; }
            set { _frlxfs = value; NotifyPropertyChanged("frlxfs"); }
        }
        private string _cwfzrxm;

        public string cwfzrxm
        {
            get { return _cwfzrxm; }
            set { _cwfzrxm = value; NotifyPropertyChanged("cwfzrxm"); }
        }
        private string _cwfzrsfzjhm;

        public string cwfzrsfzjhm
        {
            get { return _cwfzrsfzjhm; }
            set { _cwfzrsfzjhm = value; NotifyPropertyChanged("cwfzrsfzjhm"); }
        }
        private string _cwlxfs;

        public string cwlxfs
        {
            get { return _cwlxfs; }
            set { _cwlxfs = value; NotifyPropertyChanged("cwlxfs"); }
        }
        private string _sqr;

        public string sqr
        {
            get { return _sqr; }
            set { _sqr = value; NotifyPropertyChanged("sqr"); }
        }
        /// <summary>
        /// Nullable because no application may have been made yet. Null means the date is absent,
        /// not DateTime.MinValue.
        /// </summary>
        private DateTime? _sq_date;

        public DateTime? sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; NotifyPropertyChanged("sq_date"); }
        }
        private string _sq_yy;

        public string sq_yy
        {
            get { return _sq_yy; }
            set { _sq_yy = value; NotifyPropertyChanged("sq_yy"); }
        }
        /// <summary>
        /// The sq, sp, qxsq and qxsp groups are plain fields with no state rules. Any of them may
        /// be set in any order, and no date is checked against another.
        /// </summary>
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
        /// <summary>
        /// sp_flag and the other flags are strings, so the set of allowed values is not enforced
        /// here. Any text, null included, is stored and notified.
        /// </summary>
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
        private string _qxsqr;

        public string qxsqr
        {
            get { return _qxsqr; }
            set { _qxsqr = value; NotifyPropertyChanged("qxsqr"); }
        }
        private DateTime? _qxsq_date;

        public DateTime? qxsq_date
        {
            get { return _qxsq_date; }
            set { _qxsq_date = value; NotifyPropertyChanged("qxsq_date"); }
        }
        private string _qxsq_yy;

        public string qxsq_yy
        {
            get { return _qxsq_yy; }
            set { _qxsq_yy = value; NotifyPropertyChanged("qxsq_yy"); }
        }
        private string _qxspr;

        public string qxspr
        {
            get { return _qxspr; }
            set { _qxspr = value; NotifyPropertyChanged("qxspr"); }
        }
        private DateTime? _qxsp_date;

        public DateTime? qxsp_date
        {
            get { return _qxsp_date; }
            set { _qxsp_date = value; NotifyPropertyChanged("qxsp_date"); }
        }
        private string _qxsp_flag;

        public string qxsp_flag
        {
            get { return _qxsp_flag; }
            set { _qxsp_flag = value; NotifyPropertyChanged("qxsp_flag"); }
        }
        private string _qxspyj;

        public string qxspyj
        {
            get { return _qxspyj; }
            set { _qxspyj = value; NotifyPropertyChanged("qxspyj"); }
        }
        private string _zrbz;

        public string zrbz
        {
            get { return _zrbz; }
            set { _zrbz = value; NotifyPropertyChanged("zrbz"); }
        }
        /// <summary>
        /// cl_date and rd_date are nullable like most dates here, so null marks an absent value. No
        /// check orders them.
        /// </summary>
        private DateTime? _cl_date;

        public DateTime? cl_date
        {
            get { return _cl_date; }
            set { _cl_date = value; NotifyPropertyChanged("cl_date"); }
        }
        private DateTime? _rd_date;

        public DateTime? rd_date
        {
            get { return _rd_date; }
            set { _rd_date = value; NotifyPropertyChanged("rd_date"); }
        }
        /// <summary>
        /// The decimal fields zczb, czh and je are not nullable. A
        /// record that was never filled reads 0 for them, so 0 cannot be told apart from "not set".
        /// </summary>
        private decimal _zczb;

        public decimal zczb
        {
            get { return _zczb; }
            set { _zczb = value; NotifyPropertyChanged("zczb"); }
        }
        private decimal _czh;

        public decimal czh
        {
            get { return _czh; }
            set { _czh = value; NotifyPropertyChanged("czh"); }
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
        /// <summary>
        /// op_user and op_date are set independently, as are tz_user with tz_date and cp_tz_user
        /// with cp_tz_date. Assigning a user never stamps the matching date, so the caller must set
        /// both.
        /// </summary>
        private string _op_user;

        public string op_user
        {
            get { return _op_user; }
            set { _op_user = value; NotifyPropertyChanged("op_user"); }
        }
        private DateTime? _op_date;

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
        private string _note;

        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        /// <summary>
        /// khh and KHH in the lower region are separate fields, as are ywlx and YWLX and lxdh and
        /// LXDH. C# treats the names as distinct, so each keeps its own value and raises its own
        /// notice.
        /// </summary>
        private string _khh;

        public string khh
        {
            get { return _khh; }
            set { _khh = value; NotifyPropertyChanged("khh"); }
        }
        private string _acc_no;

        public string acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; NotifyPropertyChanged("acc_no"); }
        }
        private string _lxr;

        public string lxr
        {
            get { return _lxr; }
            set { _lxr = value; NotifyPropertyChanged("lxr"); }
        }
        private string _lxdh;

        public string lxdh
        {
            get { return _lxdh; }
            set { _lxdh = value; NotifyPropertyChanged("lxdh"); }
        }
        private string _yjdz;

        public string yjdz
        {
            get { return _yjdz; }
            set { _yjdz = value; NotifyPropertyChanged("yjdz"); }
        }
        private string _flag;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        /// <summary>
        /// cp_sp_flag and cp_flag are two separate strings. Setting one leaves the other as it was.
        /// </summary>
        private string _cp_sp_flag;

        public string cp_sp_flag
        {
            get { return _cp_sp_flag; }
            set { _cp_sp_flag = value; NotifyPropertyChanged("cp_sp_flag"); }
        }

        private string _cp_flag;

        public string cp_flag
        {
            get { return _cp_flag; }
            set { _cp_flag = value; NotifyPropertyChanged("cp_flag"); }
        }
        private string _cp_tz_user;

        public string cp_tz_user
        {
            get { return _cp_tz_user; }
            set { _cp_tz_user = value; NotifyPropertyChanged("cp_tz_user"); }
        }
        private DateTime? _cp_tz_date;

        public DateTime? cp_tz_date
        {
            get { return _cp_tz_date; }
            set { _cp_tz_date = value; NotifyPropertyChanged("cp_tz_date"); }
        }
        private string _g_type;

        public string g_type
        {
            get { return _g_type; }
            set { _g_type = value; NotifyPropertyChanged("g_type"); }
        }
        private string _gb;

        public string gb
        {
            get { return _gb; }
            set { _gb = value; NotifyPropertyChanged("gb"); }
        }
        private string _gbname;

        public string gbname
        {
            get { return _gbname; }
            set { _gbname = value; NotifyPropertyChanged("gbname"); }
        }
        /// <summary>
        /// yj_gh_st_date and yj_gh_end_date are both nullable. Either may be null alone, and no
        /// check orders them.
        /// </summary>
        private DateTime? _yj_gh_st_date;

        public DateTime? yj_gh_st_date
        {
            get { return _yj_gh_st_date; }
            set { _yj_gh_st_date = value; NotifyPropertyChanged("yj_gh_st_date"); }
        }
        private DateTime? _yj_gh_end_date;

        public DateTime? yj_gh_end_date
        {
            get { return _yj_gh_end_date; }
            set { _yj_gh_end_date = value; NotifyPropertyChanged("yj_gh_end_date"); }
        }
        private string _yj_qksm;

        public string yj_qksm
        {
            get { return _yj_qksm; }
            set { _yj_qksm = value; NotifyPropertyChanged("yj_qksm"); }
        }
        private DateTime? _yj_cx_date;

        public DateTime? yj_cx_date
        {
            get { return _yj_cx_date; }
            set { _yj_cx_date = value; NotifyPropertyChanged("yj_cx_date"); }
        }
        private DateTime? _yj_hc_date;

        public DateTime? yj_hc_date
        {
            get { return _yj_hc_date; }
            set { _yj_hc_date = value; NotifyPropertyChanged("yj_hc_date"); }
        }
        private string _gzjb;

        public string gzjb
        {
            get { return _gzjb; }
            set { _gzjb = value; NotifyPropertyChanged("gzjb"); }
        }
        private string _djyy;

        public string djyy
        {
            get { return _djyy; }
            set { _djyy = value; NotifyPropertyChanged("djyy"); }
        }
        /// <summary>
        /// st_date and end_date are likewise unchecked. End may be earlier than start, and either
        /// may be null alone.
        /// </summary>
        private DateTime? _st_date;

        public DateTime? st_date
        {
            get { return _st_date; }
            set { _st_date = value; NotifyPropertyChanged("st_date"); }
        }
        private DateTime? _end_date;

        public DateTime? end_date
        {
            get { return _end_date; }
            set { _end_date = value; NotifyPropertyChanged("end_date"); }
        }
        private string _sffxqy;

        public string sffxqy
        {
            get { return _sffxqy; }
            set { _sffxqy = value; NotifyPropertyChanged("sffxqy"); }
        }
        private string _qydm;

        public string qydm
        {
            get { return _qydm; }
            set { _qydm = value; NotifyPropertyChanged("qydm"); }
        }
        private string _view_ID;

        public string view_ID
        {
            get { return _view_ID; }
            set { _view_ID = value; NotifyPropertyChanged("view_ID"); }
        }
        private string _tmsba_flag;

        public string tmsba_flag
        {
            get { return _tmsba_flag; }
            set { _tmsba_flag = value; NotifyPropertyChanged("tmsba_flag"); }
        }
        /// <summary>
        /// wtdb_flag, wtdbUpload_flag and the wtdbInfo list below are unrelated in code. Filling
        /// the list does not change either flag.
        /// </summary>
        private string _wtdb_flag;

        public string wtdb_flag
        {
            get { return _wtdb_flag; }
            set { _wtdb_flag = value; NotifyPropertyChanged("wtdb_flag"); }
        }
        private string _zfdb_flag;

        public string zfdb_flag
        {
            get { return _zfdb_flag; }
            set { _zfdb_flag = value; NotifyPropertyChanged("zfdb_flag"); }
        }
        private string _cpcode;

        public string cpcode
        {
            get { return _cpcode; }
            set { _cpcode = value; NotifyPropertyChanged("cpcode"); }
        }
        private string _bljd;

        public string bljd
        {
            get { return _bljd; }
            set { _bljd = value; NotifyPropertyChanged("bljd"); }
        }
        private string _zfht_no;

        public string zfht_no
        {
            get { return _zfht_no; }
            set { _zfht_no = value; NotifyPropertyChanged("zfht_no"); }
        }
        /// <summary>
        /// areacode and areacodeName are independent. Unlike qyxz_mc, no getter derives the name
        /// from the code, so the caller must fill both.
        /// </summary>
        private string _areacode;

        public string areacode
        {
            get { return _areacode; }
            set { _areacode = value; NotifyPropertyChanged("areacode"); }
        }
        /// <summary>
        /// AddUserID and UpdateUserID are text and are not checked against anything here.
        /// </summary>
        private string _AddUserID;

        public string AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; NotifyPropertyChanged("AddUserID"); }
        }
        /// <summary>
        /// The add and update times are kept as strings, not DateTime. No format is checked here,
        /// and sorting them compares text, not time.
        /// </summary>
        private string _AddTime;

        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; NotifyPropertyChanged("AddTime"); }
        }
        /// <summary>
        /// Nothing here stamps UpdateUserID or UpdateTime when other properties change. The caller
        /// must set them.
        /// </summary>
        private string _UpdateUserID;

        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; NotifyPropertyChanged("UpdateUserID"); }
        }
        private string _UpdateTime;

        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }
        /// <summary>
        /// sendStates and bljdStates are separate from sendTime and bljd. Setting one never derives
        /// or clears the other.
        /// </summary>
        private string _sendStates;

        public string sendStates
        {
            get { return _sendStates; }
            set { _sendStates = value; NotifyPropertyChanged("sendStates"); }
        }
        private string _bljdStates;

        public string bljdStates
        {
            get { return _bljdStates; }
            set { _bljdStates = value; NotifyPropertyChanged("bljdStates"); }
        }
        /// <summary>
        /// Unlike the other dates, this one is not nullable. An unset value reads
        /// DateTime.MinValue, so code that tests for "never sent" has to compare against that value
        /// rather than null.
        /// </summary>
        private DateTime _sendTime;

        public DateTime sendTime
        {
            get { return _sendTime; }
            set { _sendTime = value; NotifyPropertyChanged("sendTime"); }
        }
        private string _record_ID;

        public string record_ID
        {
            get { return _record_ID; }
            set { _record_ID = value; NotifyPropertyChanged("record_ID"); }
        }
        /// <summary>
        /// ba_flag, wtdbUpload_flag and email_flag are free text like the other flags, with no
        /// allowed set enforced.
        /// </summary>
        private string _ba_flag;

        public string ba_flag
        {
            get { return _ba_flag; }
            set { _ba_flag = value; NotifyPropertyChanged("ba_flag"); }
        }
        private string _wtdbUpload_flag;

        public string wtdbUpload_flag
        {
            get { return _wtdbUpload_flag; }
            set { _wtdbUpload_flag = value; NotifyPropertyChanged("wtdbUpload_flag"); }
        }
        private string _email_flag;

        public string email_flag
        {
            get { return _email_flag; }
            set { _email_flag = value; NotifyPropertyChanged("email_flag"); }
        }
        private string _ywlx;

        public string ywlx
        {
            get { return _ywlx; }
            set { _ywlx = value; NotifyPropertyChanged("ywlx"); }
        }
        /// <summary>
        /// dw_ins_time is nullable, unlike sendTime, so null here means absent.
        /// </summary>
        private DateTime? _dw_ins_time;

        public DateTime? dw_ins_time
        {
            get { return _dw_ins_time; }
            set { _dw_ins_time = value; NotifyPropertyChanged("dw_ins_time"); }
        }
        /// <summary>
        /// sf_cktmsbaqy and sf_ckghqy are strings, not bools, so any text is accepted, and a test
        /// against one spelling misses others.
        /// </summary>
        private string _sf_cktmsbaqy;

        public string sf_cktmsbaqy
        {
            get { return _sf_cktmsbaqy; }
            set { _sf_cktmsbaqy = value; NotifyPropertyChanged("sf_cktmsbaqy"); }
        }
        private string _sf_ckghqy;

        public string sf_ckghqy
        {
            get { return _sf_ckghqy; }
            set { _sf_ckghqy = value; NotifyPropertyChanged("sf_ckghqy"); }
        }
        private DateTime? _cktmsbarq;

        public DateTime? cktmsbarq
        {
            get { return _cktmsbarq; }
            set { _cktmsbarq = value; NotifyPropertyChanged("cktmsbarq"); }
        }
        private string _djzclxmc;

        public string djzclxmc
        {
            get { return _djzclxmc; }
            set { _djzclxmc = value; NotifyPropertyChanged("djzclxmc"); }
        }
        private string _nsrlbmc;

        public string nsrlbmc
        {
            get { return _nsrlbmc; }
            set { _nsrlbmc = value; NotifyPropertyChanged("nsrlbmc"); }
        }
        /// <summary>
        /// qylx_dm and qylx_mc, like the other _dm and _mc pairs below, are stored side by side
        /// with no lookup between them. Only qyxz gets a derived display name.
        /// </summary>
        private string _qylx_dm;

        public string qylx_dm
        {
            get { return _qylx_dm; }
            set { _qylx_dm = value; NotifyPropertyChanged("qylx_dm"); }
        }
        private string _qylx_mc;

        public string qylx_mc
        {
            get { return _qylx_mc; }
            set { _qylx_mc = value; NotifyPropertyChanged("qylx_mc"); }
        }
        /// <summary>
        /// qyxz is what the qyxz_mc getter reads. If qyxz equals the text at index 9356, qyxz_mc
        /// returns the text at index 9362. If it equals the text at 9370, it returns the text at
        /// 9376. Any other string, or null, comes back as is.
        /// </summary>
        private string _qyxz;

        public string qyxz
        {
            get { return _qyxz; }
            set { _qyxz = value; NotifyPropertyChanged("qyxz"); }
        }
        /// <summary>
        /// Backing store for qyxz_mc. The getter overwrites it on every read, so it
        /// holds only the last value computed or set.
        /// </summary>
        private string _qyxz_mc;

        public string qyxz_mc
        {
            // Derives the display text from qyxz on each read. Two known codes map to
            // their own resource texts, and any other value, including null, passes through
            // unchanged. A null qyxz therefore yields null, because == on strings does
            // not throw on null.
            get
            {
                // Both sides of each comparison come from the resource table at run time, so the
                // match depends on that table's content. Comparison is ordinal and case-sensitive.
                if (this.qyxz == LookupResourceText(9356)) { _qyxz_mc = LookupResourceText(9362); }
                else if (this.qyxz == LookupResourceText(9370)) { _qyxz_mc = LookupResourceText(9376); }
                else { _qyxz_mc = this.qyxz; }
                // The getter raises no change notice. Setting qyxz does not notify
                // "qyxz_mc" either, so a screen bound only to this property refreshes when
                // something else triggers a re-read.
                return _qyxz_mc;
            }
            // A value stored here lasts only until the next read, because the getter recomputes
            // the text from qyxz and overwrites the field. Setting this property still
            // raises "qyxz_mc".
            set { _qyxz_mc = value; NotifyPropertyChanged("qyxz_mc"); }
        }
        /// <summary>
        /// flgl_dm is a plain stored code with no derived name.
        /// </summary>
        private string _flgl_dm;

        public string flgl_dm
        {
            get { return _flgl_dm; }
            set { _flgl_dm = value; NotifyPropertyChanged("flgl_dm"); }
        }
        /// <summary>
        /// nsrzt_dm and nsrzt_mc can disagree, because nothing here maps the code to the name.
        /// </summary>
        private string _nsrzt_dm;

        public string nsrzt_dm
        {
            get { return _nsrzt_dm; }
            set { _nsrzt_dm = value; NotifyPropertyChanged("nsrzt_dm"); }
        }
        private string _nsrzt_mc;

        public string nsrzt_mc
        {
            get { return _nsrzt_mc; }
            set { _nsrzt_mc = value; NotifyPropertyChanged("nsrzt_mc"); }
        }
        private string _jyfw;

        public string jyfw
        {
            get { return _jyfw; }
            set { _jyfw = value; NotifyPropertyChanged("jyfw"); }
        }
        /// <summary>
        /// The gbhy_dl, gbhy_zl and gbhy code and name pairs are six independent strings. No check
        /// here makes the pairs agree with each other.
        /// </summary>
        private string _gbhy_dl_dm;

        public string gbhy_dl_dm
        {
            get { return _gbhy_dl_dm; }
            set { _gbhy_dl_dm = value; NotifyPropertyChanged("gbhy_dl_dm"); }
        }
        private string _gbhy_dl_mc;

        public string gbhy_dl_mc
        {
            get { return _gbhy_dl_mc; }
            set { _gbhy_dl_mc = value; NotifyPropertyChanged("gbhy_dl_mc"); }
        }
        private string _gbhy_zl_dm;

        public string gbhy_zl_dm
        {
            get { return _gbhy_zl_dm; }
            set { _gbhy_zl_dm = value; NotifyPropertyChanged("gbhy_zl_dm"); }
        }
        private string _gbhy_zl_mc;

        public string gbhy_zl_mc
        {
            get { return _gbhy_zl_mc; }
            set { _gbhy_zl_mc = value; NotifyPropertyChanged("gbhy_zl_mc"); }
        }
        private string _gbhy_dm;

        public string gbhy_dm
        {
            get { return _gbhy_dm; }
            set { _gbhy_dm = value; NotifyPropertyChanged("gbhy_dm"); }
        }
        private string _gbhy_mc;

        public string gbhy_mc
        {
            get { return _gbhy_mc; }
            set { _gbhy_mc = value; NotifyPropertyChanged("gbhy_mc"); }
        }
        /// <summary>
        /// sj, ds and qx codes and names are likewise stored as given, with no lookup or
        /// consistency check between them.
        /// </summary>
        private string _sj_dm;

        public string sj_dm
        {
            get { return _sj_dm; }
            set { _sj_dm = value; NotifyPropertyChanged("sj_dm"); }
        }
        private string _sj_mc;

        public string sj_mc
        {
            get { return _sj_mc; }
            set { _sj_mc = value; NotifyPropertyChanged("sj_mc"); }
        }
        private string _ds_dm;

        public string ds_dm
        {
            get { return _ds_dm; }
            set { _ds_dm = value; NotifyPropertyChanged("ds_dm"); }
        }
        private string _ds_mc;

        public string ds_mc
        {
            get { return _ds_mc; }
            set { _ds_mc = value; NotifyPropertyChanged("ds_mc"); }
        }
        private string _qx_dm;

        public string qx_dm
        {
            get { return _qx_dm; }
            set { _qx_dm = value; NotifyPropertyChanged("qx_dm"); }
        }
        private string _qx_mc;

        public string qx_mc
        {
            get { return _qx_mc; }
            set { _qx_mc = value; NotifyPropertyChanged("qx_mc"); }
        }
        /// <summary>
        /// The count fields from here down to jyycml_sl hold numbers as strings.
        /// Nothing here parses or validates them, so callers must handle empty, null or non-numeric
        /// text before doing arithmetic.
        /// </summary>
        private string _zdsswf_sl;

        public string zdsswf_sl
        {
            get { return _zdsswf_sl; }
            set { _zdsswf_sl = value; NotifyPropertyChanged("zdsswf_sl"); }
        }
        private string _qsgg_sl;

        public string qsgg_sl
        {
            get { return _qsgg_sl; }
            set { _qsgg_sl = value; NotifyPropertyChanged("qsgg_sl"); }
        }
        private string _xzcfgs_sl;

        public string xzcfgs_sl
        {
            get { return _xzcfgs_sl; }
            set { _xzcfgs_sl = value; NotifyPropertyChanged("xzcfgs_sl"); }
        }
        private string _sxqymd_sl;

        public string sxqymd_sl
        {
            get { return _sxqymd_sl; }
            set { _sxqymd_sl = value; NotifyPropertyChanged("sxqymd_sl"); }
        }
        private string _jyycml_sl;

        public string jyycml_sl
        {
            get { return _jyycml_sl; }
            set { _jyycml_sl = value; NotifyPropertyChanged("jyycml_sl"); }
        }
        /// <summary>
        /// Held as a string rather than a decimal, unlike the other money fields. The same parsing
        /// caveat applies.
        /// </summary>
        private string _fz_zf;

        public string fz_zf
        {
            get { return _fz_zf; }
            set { _fz_zf = value; NotifyPropertyChanged("fz_zf"); }
        }
        /// <summary>
        /// fxdj and ysfxdj are independent strings. Updating one leaves the other unchanged.
        /// </summary>
        private string _fxdj;

        public string fxdj
        {
            get { return _fxdj; }
            set { _fxdj = value; NotifyPropertyChanged("fxdj"); }
        }
        private string _ysfxdj;

        public string ysfxdj
        {
            get { return _ysfxdj; }
            set { _ysfxdj = value; NotifyPropertyChanged("ysfxdj"); }
        }
        private decimal _je;

        public decimal je
        {
            get { return _je; }
            set { _je = value; NotifyPropertyChanged("je"); }
        }
        private string _xh;

        public string xh
        {
            get { return _xh; }
            set { _xh = value; NotifyPropertyChanged("xh"); }
        }
        private string _zyhwmc;

        public string zyhwmc
        {
            get { return _zyhwmc; }
            set { _zyhwmc = value; NotifyPropertyChanged("zyhwmc"); }
        }
        /// <summary>
        /// The invoice date range bounds are strings, with no check here that start comes before
        /// end.
        /// </summary>
        private string _kpdate_start;

        public string kpdate_start
        {
            get { return _kpdate_start; }
            set { _kpdate_start = value; NotifyPropertyChanged("kpdate_start"); }
        }
        private string _kpdate_end;

        public string kpdate_end
        {
            get { return _kpdate_end; }
            set { _kpdate_end = value; NotifyPropertyChanged("kpdate_end"); }
        }
        /// <summary>
        /// kpdate_quantum is stored apart from kpdate_start and kpdate_end. Nothing computes it
        /// from them or checks that it agrees.
        /// </summary>
        private string _kpdate_quantum;

        public string kpdate_quantum
        {
            get { return _kpdate_quantum; }
            set { _kpdate_quantum = value; NotifyPropertyChanged("kpdate_quantum"); }
        }
        private string _areacodeName;

        public string areacodeName
        {
            get { return _areacodeName; }
            set { _areacodeName = value; NotifyPropertyChanged("areacodeName"); }
        }
        /// <summary>
        /// nsrzh_id is a plain string with no key attribute. Only ghs_id carries one.
        /// </summary>
        private string _nsrzh_id;

        public string nsrzh_id
        {
            get { return _nsrzh_id; }
            set { _nsrzh_id = value; NotifyPropertyChanged("nsrzh_id"); }
        }

        /// <summary>
        /// Fetches a string from the shared resource table by index. The result is cast to string,
        /// so a non-string entry at that index throws InvalidCastException, while a null entry
        /// passes through as null. Each call does a fresh lookup, and qyxz_mc may make
        /// up to four lookups per read.
        /// </summary>
        private static string LookupResourceText(int index)
        {
            return (string)ResourceLookup.StringTable.Get(index);
        }
    
        #region 调用方使用的列
        /// <summary>
        /// The fields in this region are separate from the first block. Names such as KHH, LXDH,
        /// YWLX and the ghs_ prefixed fields hold their own values even where a similar field
        /// exists above.
        /// </summary>
        private string _DH;
        private string _DWMC;
        private string _DZ;
        private string _KHH;
        private string _KHID;
        private string _KHMC;
        private string _LHH;
        private string _LXDH;
        private string _YHZH;
        private string _YWLX;
        private string _YWLXMC;
        private string _ecip_no;
        private string _gf_Name;
        private string _gf_nsrdj_no;
        private string _gfid;
        private string _ghs_addr;
        private string _ghs_fax;
        private string _ghs_mc;
        private string _ghs_name;
        private string _ghs_no;
        private string _ghs_nsrdj_no;
        private string _ghs_tel;
        private string _ghsbh;
        private string _gxht_no;
        private string _khid;
        private string _new_address;
        private string _new_bank_account;
        private string _new_bank_name;
        private string _new_tel;
        /// <summary>
        /// price is a list of zfrdxx_info, not a number. The setter keeps the reference it is
        /// given, so later changes made through the caller's reference show up here without any
        /// notice being raised.
        /// </summary>
        private System.Collections.Generic.IList<Entities.WM.WZFEntities.zfrdxx_info> _price;
        private string _qdf_id;
        private string _qyjbxx_lxdh;
        /// <summary>
        /// scdbInfo and wtdbInfo behave like price. The setter stores the caller's list, which may
        /// be null, and adding items to it raises no notice.
        /// </summary>
        private System.Collections.Generic.IList<Entities.WM.WZFEntities.scdb_info> _scdbInfo;
        private string _seler_khh;
        private string _seler_zh;
        private string _ts;
        private System.Collections.Generic.IList<Entities.WM.WZFEntities.wtdb_info> _wtdbInfo;
        /// <summary>
        /// These one-line properties follow the same pattern: store, then notify with the exact
        /// property name. There is no equality check, so reassigning the same value still notifies.
        /// </summary>
        public string DH { get { return _DH; } set { _DH = value; this.NotifyPropertyChanged("DH"); } }
        public string DWMC { get { return _DWMC; } set { _DWMC = value; this.NotifyPropertyChanged("DWMC"); } }
        public string DZ { get { return _DZ; } set { _DZ = value; this.NotifyPropertyChanged("DZ"); } }
        public string KHH { get { return _KHH; } set { _KHH = value; this.NotifyPropertyChanged("KHH"); } }
        public string KHID { get { return _KHID; } set { _KHID = value; this.NotifyPropertyChanged("KHID"); } }
        public string KHMC { get { return _KHMC; } set { _KHMC = value; this.NotifyPropertyChanged("KHMC"); } }
        public string LHH { get { return _LHH; } set { _LHH = value; this.NotifyPropertyChanged("LHH"); } }
        public string LXDH { get { return _LXDH; } set { _LXDH = value; this.NotifyPropertyChanged("LXDH"); } }
        public string YHZH { get { return _YHZH; } set { _YHZH = value; this.NotifyPropertyChanged("YHZH"); } }
        public string YWLX { get { return _YWLX; } set { _YWLX = value; this.NotifyPropertyChanged("YWLX"); } }
        public string YWLXMC { get { return _YWLXMC; } set { _YWLXMC = value; this.NotifyPropertyChanged("YWLXMC"); } }
        public string ecip_no { get { return _ecip_no; } set { _ecip_no = value; this.NotifyPropertyChanged("ecip_no"); } }
        public string gf_Name { get { return _gf_Name; } set { _gf_Name = value; this.NotifyPropertyChanged("gf_Name"); } }
        public string gf_nsrdj_no { get { return _gf_nsrdj_no; } set { _gf_nsrdj_no = value; this.NotifyPropertyChanged("gf_nsrdj_no"); } }
        public string gfid { get { return _gfid; } set { _gfid = value; this.NotifyPropertyChanged("gfid"); } }
        public string ghs_addr { get { return _ghs_addr; } set { _ghs_addr = value; this.NotifyPropertyChanged("ghs_addr"); } }
        public string ghs_fax { get { return _ghs_fax; } set { _ghs_fax = value; this.NotifyPropertyChanged("ghs_fax"); } }
        public string ghs_mc { get { return _ghs_mc; } set { _ghs_mc = value; this.NotifyPropertyChanged("ghs_mc"); } }
        public string ghs_name { get { return _ghs_name; } set { _ghs_name = value; this.NotifyPropertyChanged("ghs_name"); } }
        public string ghs_no { get { return _ghs_no; } set { _ghs_no = value; this.NotifyPropertyChanged("ghs_no"); } }
        public string ghs_nsrdj_no { get { return _ghs_nsrdj_no; } set { _ghs_nsrdj_no = value; this.NotifyPropertyChanged("ghs_nsrdj_no"); } }
        public string ghs_tel { get { return _ghs_tel; } set { _ghs_tel = value; this.NotifyPropertyChanged("ghs_tel"); } }
        public string ghsbh { get { return _ghsbh; } set { _ghsbh = value; this.NotifyPropertyChanged("ghsbh"); } }
        public string gxht_no { get { return _gxht_no; } set { _gxht_no = value; this.NotifyPropertyChanged("gxht_no"); } }
        public string khid { get { return _khid; } set { _khid = value; this.NotifyPropertyChanged("khid"); } }
        /// <summary>
        /// new_address, new_bank_account, new_bank_name and new_tel sit apart from yjdz, acc_no,
        /// khh and lxdh. Nothing here copies between the two sets.
        /// </summary>
        public string new_address { get { return _new_address; } set { _new_address = value; this.NotifyPropertyChanged("new_address"); } }
        public string new_bank_account { get { return _new_bank_account; } set { _new_bank_account = value; this.NotifyPropertyChanged("new_bank_account"); } }
        public string new_bank_name { get { return _new_bank_name; } set { _new_bank_name = value; this.NotifyPropertyChanged("new_bank_name"); } }
        public string new_tel { get { return _new_tel; } set { _new_tel = value; this.NotifyPropertyChanged("new_tel"); } }
        public System.Collections.Generic.IList<Entities.WM.WZFEntities.zfrdxx_info> price { get { return _price; } set { _price = value; this.NotifyPropertyChanged("price"); } }
        public string qdf_id { get { return _qdf_id; } set { _qdf_id = value; this.NotifyPropertyChanged("qdf_id"); } }
        public string qyjbxx_lxdh { get { return _qyjbxx_lxdh; } set { _qyjbxx_lxdh = value; this.NotifyPropertyChanged("qyjbxx_lxdh"); } }
        public System.Collections.Generic.IList<Entities.WM.WZFEntities.scdb_info> scdbInfo { get { return _scdbInfo; } set { _scdbInfo = value; this.NotifyPropertyChanged("scdbInfo"); } }
        public string seler_khh { get { return _seler_khh; } set { _seler_khh = value; this.NotifyPropertyChanged("seler_khh"); } }
        public string seler_zh { get { return _seler_zh; } set { _seler_zh = value; this.NotifyPropertyChanged("seler_zh"); } }
        public string ts { get { return _ts; } set { _ts = value; this.NotifyPropertyChanged("ts"); } }
        public System.Collections.Generic.IList<Entities.WM.WZFEntities.wtdb_info> wtdbInfo { get { return _wtdbInfo; } set { _wtdbInfo = value; this.NotifyPropertyChanged("wtdbInfo"); } }
        #endregion
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public ghs Clone()
        {
            // MemberwiseClone copies every field, those of ParentClass included, without calling
            // any setter, so no notices are raised. Strings, dates and decimals then change
            // independently on the copy. price, scdbInfo and wtdbInfo still point at the same list
            // objects, so adding an item to a list on the copy also changes the original.
            return (ghs)MemberwiseClone();
        }
        #region 调用方使用的列
        /// <summary>
        /// A second region with the same title adds seven more columns. fddbr is separate from
        /// fddbrxm, and qymc is separate from nsrmc and ghs_mc.
        /// </summary>
        private string _fddbr;
        public string fddbr { get { return _fddbr; } set { _fddbr = value; this.NotifyPropertyChanged("fddbr"); } }
        private string _fxlb;
        public string fxlb { get { return _fxlb; } set { _fxlb = value; this.NotifyPropertyChanged("fxlb"); } }
        private string _qymc;
        public string qymc { get { return _qymc; } set { _qymc = value; this.NotifyPropertyChanged("qymc"); } }
        private string _sfsxqy;
        /// <summary>
        /// sfsxqy, sfzdjg and sfzfrd are strings, not bools, so any text is accepted and stored.
        /// </summary>
        public string sfsxqy { get { return _sfsxqy; } set { _sfsxqy = value; this.NotifyPropertyChanged("sfsxqy"); } }
        private string _sfzdjg;
        public string sfzdjg { get { return _sfzdjg; } set { _sfzdjg = value; this.NotifyPropertyChanged("sfzdjg"); } }
        private string _sfzfrd;
        public string sfzfrd { get { return _sfzfrd; } set { _sfzfrd = value; this.NotifyPropertyChanged("sfzfrd"); } }
        /// <summary>
        /// xyjb and nsrxydj are stored separately, and nothing keeps them in step.
        /// </summary>
        private string _xyjb;
        public string xyjb { get { return _xyjb; } set { _xyjb = value; this.NotifyPropertyChanged("xyjb"); } }
        #endregion
    }
}
