/*
 * Holds one record as properties that store a field and then call the inherited
 * NotifyPropertyChanged with the property's own name. Its goods lines sit in the spxx list of
 * GhsRecordSpxx. Almost every column is text; cktmsbarq and dw_ins_time are nullable DateTime
 * values and jshj is the only decimal. Nothing is parsed, validated or derived here, so the record
 * reflects exactly what its filler assigned. GhsRecordSpxx is a separate plain class with
 * auto-properties that raises no notifications.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 供货商风险信息行
    /// </summary>
    public class GhsRecord : ParentClass
    {
        #region model
        /// <summary>
        /// _AddTime and _DZSJ are strings while _cktmsbarq and _dw_ins_time are DateTime?, so only
        /// the latter two can be tested as dates. The strings need parsing first.
        /// </summary>
        private string _AddTime;
        private string _DZSJ;
        /// <summary>
        /// _NSRMC and _nsrmc differ only in case and are separate fields. Filling one leaves the
        /// other null, and a lookup that ignores case cannot tell them apart.
        /// </summary>
        private string _NSRMC;
        private string _areacode;
        private string _bljd;
        /// <summary>
        /// Nullable, so a missing value stays null instead of falling back to DateTime.MinValue.
        /// </summary>
        private DateTime? _cktmsbarq;
        private string _cpcode;
        private string _djzclxmc;
        private string _ds_dm;
        private string _ds_mc;
        private DateTime? _dw_ins_time;
        private string _fddbrxm;
        private string _flgl_dm;
        private string _fpDz;
        private string _fpKhyh;
        private string _fpSh;
        private string _fxdj;
        private string _fz_zf;
        private string _gbhy_dl_dm;
        private string _gbhy_dl_mc;
        private string _gbhy_dm;
        private string _gbhy_mc;
        private string _gbhy_zl_dm;
        private string _gbhy_zl_mc;
        private string _ghmc;
        private string _ghs_id;
        private string _hzfs_flag;
        /// <summary>
        /// _jshj is the only decimal column and starts at 0m. Nothing here sums the spxx lines into
        /// it.
        /// </summary>
        private decimal _jshj;
        private string _jyfw;
        private string _jyycml_sl;
        private string _nsrdj_no;
        private string _nsrlbmc;
        private string _nsrmc;
        private string _nsrsbh;
        private string _nsrxydj;
        private string _nsrzh_id;
        private string _nsrzt_dm;
        private string _nsrzt_mc;
        /// <summary>
        /// Columns ending in _sl, such as _qsgg_sl, _sxqymd_sl, _xzcfgs_sl, _zdsswf_sl and
        /// _jyycml_sl, are strings. An empty or non-numeric value is possible, and comparisons stay
        /// textual unless the caller parses them.
        /// </summary>
        private string _qsgg_sl;
        private string _qx_dm;
        private string _qx_mc;
        private string _qylx_dm;
        private string _qylx_mc;
        private string _qyxz;
        private string _scjydz;
        private string _sf_ckghqy;
        private string _sf_cktmsbaqy;
        private string _shxy_no;
        private string _sj_dm;
        private string _sj_mc;
        /// <summary>
        /// _spxx starts as null, not as an empty list, so code that iterates the lines must check
        /// for null first.
        /// </summary>
        private System.Collections.Generic.List<GhsRecordSpxx> _spxx;
        private string _sxqymd_sl;
        /// <summary>
        /// Flag columns such as _tmsba_flag, _wtdb_flag, _zfdb_flag and _hzfs_flag are strings, not
        /// bools, so their allowed values depend entirely on whoever fills them.
        /// </summary>
        private string _tmsba_flag;
        private string _wtdb_flag;
        private string _xzcfgs_sl;
        private string _ysfxdj;
        private string _zcdz;
        private string _zdsswf_sl;
        private string _zfdb_flag;
        #endregion

        public string AddTime { get { return _AddTime; } set { _AddTime = value; this.NotifyPropertyChanged("AddTime"); } }
        public string DZSJ { get { return _DZSJ; } set { _DZSJ = value; this.NotifyPropertyChanged("DZSJ"); } }
        public string NSRMC { get { return _NSRMC; } set { _NSRMC = value; this.NotifyPropertyChanged("NSRMC"); } }
        public string areacode { get { return _areacode; } set { _areacode = value; this.NotifyPropertyChanged("areacode"); } }
        public string bljd { get { return _bljd; } set { _bljd = value; this.NotifyPropertyChanged("bljd"); } }
        /// <summary>
        /// cktmsbarq is nullable, so reading .Value while it is null throws
        /// InvalidOperationException. Use HasValue or GetValueOrDefault instead.
        /// </summary>
        public DateTime? cktmsbarq { get { return _cktmsbarq; } set { _cktmsbarq = value; this.NotifyPropertyChanged("cktmsbarq"); } }
        public string cpcode { get { return _cpcode; } set { _cpcode = value; this.NotifyPropertyChanged("cpcode"); } }
        public string djzclxmc { get { return _djzclxmc; } set { _djzclxmc = value; this.NotifyPropertyChanged("djzclxmc"); } }
        public string ds_dm { get { return _ds_dm; } set { _ds_dm = value; this.NotifyPropertyChanged("ds_dm"); } }
        public string ds_mc { get { return _ds_mc; } set { _ds_mc = value; this.NotifyPropertyChanged("ds_mc"); } }
        /// <summary>
        /// dw_ins_time behaves like cktmsbarq: null until it is set, and never filled in by this
        /// class.
        /// </summary>
        public DateTime? dw_ins_time { get { return _dw_ins_time; } set { _dw_ins_time = value; this.NotifyPropertyChanged("dw_ins_time"); } }
        public string fddbrxm { get { return _fddbrxm; } set { _fddbrxm = value; this.NotifyPropertyChanged("fddbrxm"); } }
        public string flgl_dm { get { return _flgl_dm; } set { _flgl_dm = value; this.NotifyPropertyChanged("flgl_dm"); } }
        public string fpDz { get { return _fpDz; } set { _fpDz = value; this.NotifyPropertyChanged("fpDz"); } }
        public string fpKhyh { get { return _fpKhyh; } set { _fpKhyh = value; this.NotifyPropertyChanged("fpKhyh"); } }
        public string fpSh { get { return _fpSh; } set { _fpSh = value; this.NotifyPropertyChanged("fpSh"); } }
        /// <summary>
        /// fxdj and ysfxdj are two separate strings, and setting one never changes the other.
        /// </summary>
        public string fxdj { get { return _fxdj; } set { _fxdj = value; this.NotifyPropertyChanged("fxdj"); } }
        public string fz_zf { get { return _fz_zf; } set { _fz_zf = value; this.NotifyPropertyChanged("fz_zf"); } }
        public string gbhy_dl_dm { get { return _gbhy_dl_dm; } set { _gbhy_dl_dm = value; this.NotifyPropertyChanged("gbhy_dl_dm"); } }
        public string gbhy_dl_mc { get { return _gbhy_dl_mc; } set { _gbhy_dl_mc = value; this.NotifyPropertyChanged("gbhy_dl_mc"); } }
        public string gbhy_dm { get { return _gbhy_dm; } set { _gbhy_dm = value; this.NotifyPropertyChanged("gbhy_dm"); } }
        public string gbhy_mc { get { return _gbhy_mc; } set { _gbhy_mc = value; this.NotifyPropertyChanged("gbhy_mc"); } }
        public string gbhy_zl_dm { get { return _gbhy_zl_dm; } set { _gbhy_zl_dm = value; this.NotifyPropertyChanged("gbhy_zl_dm"); } }
        public string gbhy_zl_mc { get { return _gbhy_zl_mc; } set { _gbhy_zl_mc = value; this.NotifyPropertyChanged("gbhy_zl_mc"); } }
        public string ghmc { get { return _ghmc; } set { _ghmc = value; this.NotifyPropertyChanged("ghmc"); } }
        public string ghs_id { get { return _ghs_id; } set { _ghs_id = value; this.NotifyPropertyChanged("ghs_id"); } }
        public string hzfs_flag { get { return _hzfs_flag; } set { _hzfs_flag = value; this.NotifyPropertyChanged("hzfs_flag"); } }
        /// <summary>
        /// jshj is stored exactly as assigned. For example, spxx lines with je of 100 and 50 still
        /// leave jshj at 0m unless the filler sets it to 150 itself.
        /// </summary>
        public decimal jshj { get { return _jshj; } set { _jshj = value; this.NotifyPropertyChanged("jshj"); } }
        public string jyfw { get { return _jyfw; } set { _jyfw = value; this.NotifyPropertyChanged("jyfw"); } }
        public string jyycml_sl { get { return _jyycml_sl; } set { _jyycml_sl = value; this.NotifyPropertyChanged("jyycml_sl"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string nsrlbmc { get { return _nsrlbmc; } set { _nsrlbmc = value; this.NotifyPropertyChanged("nsrlbmc"); } }
        /// <summary>
        /// nsrmc is distinct from NSRMC above. Each notification literal keeps its exact casing, so
        /// listeners of one spelling are not notified for the other.
        /// </summary>
        public string nsrmc { get { return _nsrmc; } set { _nsrmc = value; this.NotifyPropertyChanged("nsrmc"); } }
        public string nsrsbh { get { return _nsrsbh; } set { _nsrsbh = value; this.NotifyPropertyChanged("nsrsbh"); } }
        public string nsrxydj { get { return _nsrxydj; } set { _nsrxydj = value; this.NotifyPropertyChanged("nsrxydj"); } }
        public string nsrzh_id { get { return _nsrzh_id; } set { _nsrzh_id = value; this.NotifyPropertyChanged("nsrzh_id"); } }
        public string nsrzt_dm { get { return _nsrzt_dm; } set { _nsrzt_dm = value; this.NotifyPropertyChanged("nsrzt_dm"); } }
        public string nsrzt_mc { get { return _nsrzt_mc; } set { _nsrzt_mc = value; this.NotifyPropertyChanged("nsrzt_mc"); } }
        public string qsgg_sl { get { return _qsgg_sl; } set { _qsgg_sl = value; this.NotifyPropertyChanged("qsgg_sl"); } }
        public string qx_dm { get { return _qx_dm; } set { _qx_dm = value; this.NotifyPropertyChanged("qx_dm"); } }
        public string qx_mc { get { return _qx_mc; } set { _qx_mc = value; this.NotifyPropertyChanged("qx_mc"); } }
        public string qylx_dm { get { return _qylx_dm; } set { _qylx_dm = value; this.NotifyPropertyChanged("qylx_dm"); } }
        public string qylx_mc { get { return _qylx_mc; } set { _qylx_mc = value; this.NotifyPropertyChanged("qylx_mc"); } }
        public string qyxz { get { return _qyxz; } set { _qyxz = value; this.NotifyPropertyChanged("qyxz"); } }
        public string scjydz { get { return _scjydz; } set { _scjydz = value; this.NotifyPropertyChanged("scjydz"); } }
        public string sf_ckghqy { get { return _sf_ckghqy; } set { _sf_ckghqy = value; this.NotifyPropertyChanged("sf_ckghqy"); } }
        public string sf_cktmsbaqy { get { return _sf_cktmsbaqy; } set { _sf_cktmsbaqy = value; this.NotifyPropertyChanged("sf_cktmsbaqy"); } }
        public string shxy_no { get { return _shxy_no; } set { _shxy_no = value; this.NotifyPropertyChanged("shxy_no"); } }
        public string sj_dm { get { return _sj_dm; } set { _sj_dm = value; this.NotifyPropertyChanged("sj_dm"); } }
        public string sj_mc { get { return _sj_mc; } set { _sj_mc = value; this.NotifyPropertyChanged("sj_mc"); } }
        /// <summary>
        /// spxx notifies only when the whole list reference is replaced. Adding or removing lines,
        /// or editing a GhsRecordSpxx inside the list, raises nothing, because neither
        /// List&lt;T&gt; nor GhsRecordSpxx notifies here.
        /// </summary>
        public System.Collections.Generic.List<GhsRecordSpxx> spxx { get { return _spxx; } set { _spxx = value; this.NotifyPropertyChanged("spxx"); } }
        public string sxqymd_sl { get { return _sxqymd_sl; } set { _sxqymd_sl = value; this.NotifyPropertyChanged("sxqymd_sl"); } }
        public string tmsba_flag { get { return _tmsba_flag; } set { _tmsba_flag = value; this.NotifyPropertyChanged("tmsba_flag"); } }
        public string wtdb_flag { get { return _wtdb_flag; } set { _wtdb_flag = value; this.NotifyPropertyChanged("wtdb_flag"); } }
        public string xzcfgs_sl { get { return _xzcfgs_sl; } set { _xzcfgs_sl = value; this.NotifyPropertyChanged("xzcfgs_sl"); } }
        public string ysfxdj { get { return _ysfxdj; } set { _ysfxdj = value; this.NotifyPropertyChanged("ysfxdj"); } }
        public string zcdz { get { return _zcdz; } set { _zcdz = value; this.NotifyPropertyChanged("zcdz"); } }
        public string zdsswf_sl { get { return _zdsswf_sl; } set { _zdsswf_sl = value; this.NotifyPropertyChanged("zdsswf_sl"); } }
        /// <summary>
        /// zfdb_flag is the last column. Like the other flags it is stored as given, with no check
        /// against the other flags.
        /// </summary>
        public string zfdb_flag { get { return _zfdb_flag; } set { _zfdb_flag = value; this.NotifyPropertyChanged("zfdb_flag"); } }
    }

    /// <summary>
    /// One goods line of a supplier record (GhsRecord.spxx): quantity, unit price, amount and invoice line kind.
    /// </summary>
    public class GhsRecordSpxx
    {
        /// <summary>
        /// shul starts at 0m and is not checked, so a zero or negative quantity is accepted as is.
        /// </summary>
        public decimal shul { get; set; }
        public decimal dj { get; set; }
        /// <summary>
        /// je is never computed from shul times dj, so the three can disagree. For example, shul 2
        /// and dj 3.5 give 7 only if the filler also sets je to 7.
        /// </summary>
        public decimal je { get; set; }
        /// <summary>
        /// fphxz is free text that starts as null. No member here limits its values.
        /// </summary>
        public string fphxz { get; set; }
    }
}
