/*
 * Models one ExportDetails row as independent properties with no behavior beyond storage. Each
 * setter writes its private field and then calls the inherited NotifyPropertyChanged with a
 * literal copy of the property name. No property reads or updates another, so derived figures are
 * never computed here and must be set by whoever fills the row. The types are mixed: qnt, rmb_amt,
 * usd_amt, usd_hl and hhcb are decimal, lj_date is a nullable DateTime, and every other value,
 * including several amounts, is a string.
 */
using System;

namespace Entities.MatchingDocuments
{
    /// <summary>
    /// ExportDetails 表的行
    /// </summary>
    public class ExportDetails : ParentClass
    {
        #region model
        /// <summary>
        /// _BgdNo and _bgd_no, _LdlpNo and _ldlp_no, _SbPc and _sb_pc, and _SbYm and _sb_ym are
        /// distinct fields. Assigning BgdNo does not change bgd_no, so code that fills one spelling
        /// and reads the other gets null.
        /// </summary>
        private string _BgdNo;
        private string _LdlpNo;
        private string _SbPc;
        private string _SbYm;
        /// <summary>
        /// amt, ckjh_amt, ts_amt, ts_pri, ts_qnt, tsl, xfs_ts_amt and zzs_ts_amt are stored as
        /// strings. Summing or comparing them requires parsing, and an unset one is null rather
        /// than zero.
        /// </summary>
        private string _amt;
        private string _bgd_no;
        private string _ckjh_amt;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _color;
        private string _dlzm_no;
        private string _dpcode;
        private string _dpcode_ID;
        private string _dpname;
        private string _dzbq_flag;
        private string _hgcmname;
        private string _hgdjc_no;
        private decimal _hhcb;
        private string _hxd_no;
        private string _inv_no;
        private string _ldlp_no;
        /// <summary>
        /// _lj_date is nullable, so an unset row reads null instead of DateTime.MinValue.
        /// </summary>
        private DateTime? _lj_date;
        private string _note;
        /// <summary>
        /// The decimal fields default to 0, so an unfilled qnt or rmb_amt cannot be told apart from
        /// a real zero.
        /// </summary>
        private decimal _qnt;
        private decimal _rmb_amt;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private string _sbcmcode;
        private string _sbcmname;
        private string _sjly;
        private string _ts_amt;
        private string _ts_pri;
        private string _ts_qnt;
        private string _tsl;
        /// <summary>
        /// _tssb_ID and _tssb_id differ only in case but are separate storage. A consumer matching
        /// names case-insensitively would see two properties with one name.
        /// </summary>
        private string _tssb_ID;
        private string _tssb_id;
        /// <summary>
        /// usd_amt, usd_hl and rmb_amt are independent decimals, and nothing here keeps them
        /// consistent. A caller that changes one must also update any of the others it derived from
        /// it.
        /// </summary>
        private decimal _usd_amt;
        private decimal _usd_hl;
        private string _xfs_ts_amt;
        private string _xxbq_flag;
        private string _yqshzm_no;
        private string _ywlx;
        private string _ywlxcode;
        private string _zyfp_no;
        private string _zzs_ts_amt;
        #endregion

        /// <summary>
        /// Each setter notifies unconditionally, even when the value is unchanged, so filling a row
        /// raises one notification per property set.
        /// </summary>
        public string BgdNo { get { return _BgdNo; } set { _BgdNo = value; this.NotifyPropertyChanged("BgdNo"); } }
        public string LdlpNo { get { return _LdlpNo; } set { _LdlpNo = value; this.NotifyPropertyChanged("LdlpNo"); } }
        public string SbPc { get { return _SbPc; } set { _SbPc = value; this.NotifyPropertyChanged("SbPc"); } }
        public string SbYm { get { return _SbYm; } set { _SbYm = value; this.NotifyPropertyChanged("SbYm"); } }
        public string amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        /// <summary>
        /// bgd_no has its own backing field, independent of BgdNo.
        /// </summary>
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string ckjh_amt { get { return _ckjh_amt; } set { _ckjh_amt = value; this.NotifyPropertyChanged("ckjh_amt"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string color { get { return _color; } set { _color = value; this.NotifyPropertyChanged("color"); } }
        public string dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; this.NotifyPropertyChanged("dlzm_no"); } }
        public string dpcode { get { return _dpcode; } set { _dpcode = value; this.NotifyPropertyChanged("dpcode"); } }
        public string dpcode_ID { get { return _dpcode_ID; } set { _dpcode_ID = value; this.NotifyPropertyChanged("dpcode_ID"); } }
        public string dpname { get { return _dpname; } set { _dpname = value; this.NotifyPropertyChanged("dpname"); } }
        public string dzbq_flag { get { return _dzbq_flag; } set { _dzbq_flag = value; this.NotifyPropertyChanged("dzbq_flag"); } }
        public string hgcmname { get { return _hgcmname; } set { _hgcmname = value; this.NotifyPropertyChanged("hgcmname"); } }
        public string hgdjc_no { get { return _hgdjc_no; } set { _hgdjc_no = value; this.NotifyPropertyChanged("hgdjc_no"); } }
        public decimal hhcb { get { return _hhcb; } set { _hhcb = value; this.NotifyPropertyChanged("hhcb"); } }
        public string hxd_no { get { return _hxd_no; } set { _hxd_no = value; this.NotifyPropertyChanged("hxd_no"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sbcmcode { get { return _sbcmcode; } set { _sbcmcode = value; this.NotifyPropertyChanged("sbcmcode"); } }
        public string sbcmname { get { return _sbcmname; } set { _sbcmname = value; this.NotifyPropertyChanged("sbcmname"); } }
        public string sjly { get { return _sjly; } set { _sjly = value; this.NotifyPropertyChanged("sjly"); } }
        public string ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string ts_pri { get { return _ts_pri; } set { _ts_pri = value; this.NotifyPropertyChanged("ts_pri"); } }
        public string ts_qnt { get { return _ts_qnt; } set { _ts_qnt = value; this.NotifyPropertyChanged("ts_qnt"); } }
        public string tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        /// <summary>
        /// tssb_ID and tssb_id notify with different literal names, so a listener keyed on one name
        /// is not told when the other changes.
        /// </summary>
        public string tssb_ID { get { return _tssb_ID; } set { _tssb_ID = value; this.NotifyPropertyChanged("tssb_ID"); } }
        public string tssb_id { get { return _tssb_id; } set { _tssb_id = value; this.NotifyPropertyChanged("tssb_id"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public string xfs_ts_amt { get { return _xfs_ts_amt; } set { _xfs_ts_amt = value; this.NotifyPropertyChanged("xfs_ts_amt"); } }
        public string xxbq_flag { get { return _xxbq_flag; } set { _xxbq_flag = value; this.NotifyPropertyChanged("xxbq_flag"); } }
        public string yqshzm_no { get { return _yqshzm_no; } set { _yqshzm_no = value; this.NotifyPropertyChanged("yqshzm_no"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
        /// <summary>
        /// As in every setter here, the literal passed to NotifyPropertyChanged must be renamed
        /// together with the property, or notifications will carry the old name.
        /// </summary>
        public string zzs_ts_amt { get { return _zzs_ts_amt; } set { _zzs_ts_amt = value; this.NotifyPropertyChanged("zzs_ts_amt"); } }
    }
}
