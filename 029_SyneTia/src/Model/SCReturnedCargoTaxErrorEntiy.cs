/*
 * Holds one true-or-false error flag for each column of the returned-goods tax record. Each flag
 * raises a change notice through ObservableObject when it is set, so a bound view can mark or
 * clear the matching input. The flags share no state and need no call order: callers set a flag to
 * true when a check fails on that column and to false to clear it.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    /// <summary>
    /// 生产企业退运补税 错误信息实体: one error flag per field of the SC returned-goods tax record
    /// (CertificationEntities.SC.tgbs_info), as WMReturnedCargoTaxErrorEntiy holds for the WM record.
    /// Written from its callers (AddUpdSCReturnedCargoTaxVM, AddUpdReturnedCargoTaxVM); a true flag marks the field in error.
    /// </summary>
    public class SCReturnedCargoTaxErrorEntiy : ObservableObject
    {
        /// <summary>
        /// Each setter raises PropertyChanged with a literal name on every assignment, even when
        /// the value has not changed, so setting a flag to false after a passing check still
        /// refreshes a bound view. The literal must match the property name exactly; if a property
        /// is renamed but its string is not, bindings will not refresh.
        /// </summary>
        private bool _tgbs_ID;
        /// <summary>
        /// Every flag starts false, so a new instance reports no field in error until a caller sets
        /// one. Nothing here resets the whole set, so each flag is cleared by assigning false to
        /// it.
        /// </summary>
        public bool tgbs_ID { get { return _tgbs_ID; } set { _tgbs_ID = value; RaisePropertyChanged("tgbs_ID"); } }
        private bool _ss_ym;
        public bool ss_ym { get { return _ss_ym; } set { _ss_ym = value; RaisePropertyChanged("ss_ym"); } }
        private bool _sb_no;
        public bool sb_no { get { return _sb_no; } set { _sb_no = value; RaisePropertyChanged("sb_no"); } }
        /// <summary>
        /// The flag names mirror the record's column names one to one, plain ones like no and note
        /// included, so a caller can address a flag by the same name it uses for the column.
        /// </summary>
        private bool _no;
        public bool no { get { return _no; } set { _no = value; RaisePropertyChanged("no"); } }
        /// <summary>
        /// hgcode_ID, hgDm, hgcode and hgname are separate flags: marking one leaves the others as
        /// they are, and a caller that wants several of these fields marked must set each one.
        /// </summary>
        private bool _hgcode_ID;
        public bool hgcode_ID { get { return _hgcode_ID; } set { _hgcode_ID = value; RaisePropertyChanged("hgcode_ID"); } }
        private bool _hgDm;
        public bool hgDm { get { return _hgDm; } set { _hgDm = value; RaisePropertyChanged("hgDm"); } }
        private bool _hgcode;
        public bool hgcode { get { return _hgcode; } set { _hgcode = value; RaisePropertyChanged("hgcode"); } }
        private bool _hgname;
        public bool hgname { get { return _hgname; } set { _hgname = value; RaisePropertyChanged("hgname"); } }
        private bool _lj_date;
        public bool lj_date { get { return _lj_date; } set { _lj_date = value; RaisePropertyChanged("lj_date"); } }
        private bool _bgd_no;
        public bool bgd_no { get { return _bgd_no; } set { _bgd_no = value; RaisePropertyChanged("bgd_no"); } }
        private bool _dlzm_no;
        public bool dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; RaisePropertyChanged("dlzm_no"); } }
        private bool _hxd_no;
        public bool hxd_no { get { return _hxd_no; } set { _hxd_no = value; RaisePropertyChanged("hxd_no"); } }
        private bool _inv_no;
        public bool inv_no { get { return _inv_no; } set { _inv_no = value; RaisePropertyChanged("inv_no"); } }
        private bool _zyfp_no;
        public bool zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; RaisePropertyChanged("zyfp_no"); } }
        private bool _cmcode;
        public bool cmcode { get { return _cmcode; } set { _cmcode = value; RaisePropertyChanged("cmcode"); } }
        private bool _cmname;
        public bool cmname { get { return _cmname; } set { _cmname = value; RaisePropertyChanged("cmname"); } }
        private bool _hgcmname;
        public bool hgcmname { get { return _hgcmname; } set { _hgcmname = value; RaisePropertyChanged("hgcmname"); } }
        private bool _dwcode;
        public bool dwcode { get { return _dwcode; } set { _dwcode = value; RaisePropertyChanged("dwcode"); } }
        private bool _cmunit;
        public bool cmunit { get { return _cmunit; } set { _cmunit = value; RaisePropertyChanged("cmunit"); } }
        private bool _bg_qnt;
        public bool bg_qnt { get { return _bg_qnt; } set { _bg_qnt = value; RaisePropertyChanged("bg_qnt"); } }
        private bool _yckjh_amt;
        public bool yckjh_amt { get { return _yckjh_amt; } set { _yckjh_amt = value; RaisePropertyChanged("yckjh_amt"); } }
        private bool _ytse;
        public bool ytse { get { return _ytse; } set { _ytse = value; RaisePropertyChanged("ytse"); } }
        private bool _ytxfsse;
        public bool ytxfsse { get { return _ytxfsse; } set { _ytxfsse = value; RaisePropertyChanged("ytxfsse"); } }
        private bool _ts_amt;
        public bool ts_amt { get { return _ts_amt; } set { _ts_amt = value; RaisePropertyChanged("ts_amt"); } }
        private bool _ts_ym;
        public bool ts_ym { get { return _ts_ym; } set { _ts_ym = value; RaisePropertyChanged("ts_ym"); } }
        private bool _th_qnt;
        public bool th_qnt { get { return _th_qnt; } set { _th_qnt = value; RaisePropertyChanged("th_qnt"); } }
        private bool _usd_amt;
        public bool usd_amt { get { return _usd_amt; } set { _usd_amt = value; RaisePropertyChanged("usd_amt"); } }
        private bool _ckjh_amt;
        public bool ckjh_amt { get { return _ckjh_amt; } set { _ckjh_amt = value; RaisePropertyChanged("ckjh_amt"); } }
        private bool _tsl;
        public bool tsl { get { return _tsl; } set { _tsl = value; RaisePropertyChanged("tsl"); } }
        private bool _mdtse;
        public bool mdtse { get { return _mdtse; } set { _mdtse = value; RaisePropertyChanged("mdtse"); } }
        private bool _ycjmdtse;
        public bool ycjmdtse { get { return _ycjmdtse; } set { _ycjmdtse = value; RaisePropertyChanged("ycjmdtse"); } }
        private bool _cj_ym;
        public bool cj_ym { get { return _cj_ym; } set { _cj_ym = value; RaisePropertyChanged("cj_ym"); } }
        private bool _ybse;
        public bool ybse { get { return _ybse; } set { _ybse = value; RaisePropertyChanged("ybse"); } }
        private bool _ybxfsse;
        public bool ybxfsse { get { return _ybxfsse; } set { _ybxfsse = value; RaisePropertyChanged("ybxfsse"); } }
        private bool _jks_no;
        public bool jks_no { get { return _jks_no; } set { _jks_no = value; RaisePropertyChanged("jks_no"); } }
        private bool _rk_date;
        public bool rk_date { get { return _rk_date; } set { _rk_date = value; RaisePropertyChanged("rk_date"); } }
        private bool _hgqyDm;
        public bool hgqyDm { get { return _hgqyDm; } set { _hgqyDm = value; RaisePropertyChanged("hgqyDm"); } }
        private bool _nsrmc;
        public bool nsrmc { get { return _nsrmc; } set { _nsrmc = value; RaisePropertyChanged("nsrmc"); } }
        private bool _wttyzm_no;
        public bool wttyzm_no { get { return _wttyzm_no; } set { _wttyzm_no = value; RaisePropertyChanged("wttyzm_no"); } }
        private bool _ywlx;
        public bool ywlx { get { return _ywlx; } set { _ywlx = value; RaisePropertyChanged("ywlx"); } }
        private bool _note;
        public bool note { get { return _note; } set { _note = value; RaisePropertyChanged("note"); } }
        private bool _ycj_no;
        public bool ycj_no { get { return _ycj_no; } set { _ycj_no = value; RaisePropertyChanged("ycj_no"); } }
        /// <summary>
        /// sb_flag and sh_flag are error flags for the columns of those names, not values of those
        /// columns. sh_flag has the same name as the key CheckSh uses for its message in the checks
        /// of this document.
        /// </summary>
        private bool _sb_flag;
        public bool sb_flag { get { return _sb_flag; } set { _sb_flag = value; RaisePropertyChanged("sb_flag"); } }
        private bool _sh_flag;
        public bool sh_flag { get { return _sh_flag; } set { _sh_flag = value; RaisePropertyChanged("sh_flag"); } }
        /// <summary>
        /// flag is the error flag of the column named flag, not an overall error state of the
        /// record. The same holds for state, zt and ztmc below.
        /// </summary>
        private bool _flag;
        public bool flag { get { return _flag; } set { _flag = value; RaisePropertyChanged("flag"); } }
        private bool _zt;
        public bool zt { get { return _zt; } set { _zt = value; RaisePropertyChanged("zt"); } }
        private bool _ztmc;
        public bool ztmc { get { return _ztmc; } set { _ztmc = value; RaisePropertyChanged("ztmc"); } }
        private bool _state;
        public bool state { get { return _state; } set { _state = value; RaisePropertyChanged("state"); } }
        private bool _dzsbh;
        public bool dzsbh { get { return _dzsbh; } set { _dzsbh = value; RaisePropertyChanged("dzsbh"); } }
        private bool _sb_rsv;
        public bool sb_rsv { get { return _sb_rsv; } set { _sb_rsv = value; RaisePropertyChanged("sb_rsv"); } }
        private bool _bsy;
        public bool bsy { get { return _bsy; } set { _bsy = value; RaisePropertyChanged("bsy"); } }
        /// <summary>
        /// AddTime and UpdateTime get flags like every other column, so the set stays one to one
        /// with the record's columns down to its two time columns.
        /// </summary>
        private bool _AddTime;
        public bool AddTime { get { return _AddTime; } set { _AddTime = value; RaisePropertyChanged("AddTime"); } }
        private bool _UpdateTime;
        public bool UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; RaisePropertyChanged("UpdateTime"); } }
    }
}
