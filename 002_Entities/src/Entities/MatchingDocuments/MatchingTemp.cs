/*
 * Holds one temporary matching row as a large set of independent settable properties, each storing
 * its field and then calling the inherited NotifyPropertyChanged with its own name. Many columns
 * appear twice under names that differ only in case, such as BGD_NO and bgd_no or AMT and amt, and
 * sometimes in different types. Each spelling has its own field and nothing links them, so a row
 * filled through one spelling reads null, zero or DateTime.MinValue through the other. There are
 * no methods, so no order of calls is required and no value is checked or derived.
 */
using System;

namespace Entities.MatchingDocuments
{
    /// <summary>
    /// 配单临时行
    /// </summary>
    public class MatchingTemp : ParentClass
    {
        #region model
        /// <summary>
        /// Upper-case fields such as _BGD_NO and lower-case ones such as _bgd_no are separate
        /// storage. Nothing copies one into the other.
        /// </summary>
        private string _BGD_NO;
        private string _CMCODE;
        private string _CMNAME;
        private string _CMUNIT;
        private string _DPCODE;
        private string _DjcNo;
        /// <summary>
        /// _ExportState is an int, so it starts at 0 on a new row, and no member of this class ever
        /// changes it.
        /// </summary>
        private int _ExportState;
        private string _FP_DM;
        private string _FP_NO;
        private string _GHFNS_NO;
        private string _GUID;
        private string _HGCMCODE;
        private string _INV_NO;
        /// <summary>
        /// _KPDATE is text while _kpdate is a DateTime, so this same-named pair cannot share one
        /// value directly. Converting between them is the caller's job.
        /// </summary>
        private string _KPDATE;
        private string _LdlpNo;
        /// <summary>
        /// These DateTime fields are not nullable. An unset date reads as DateTime.MinValue rather
        /// than null, so a check for "no date" must compare against that value.
        /// </summary>
        private DateTime _LjDate;
        private string _NewKey;
        private decimal _QNT;
        private string _SBCMCODE;
        private string _SB_PC;
        private string _SB_YM;
        /// <summary>
        /// _USD_AMT is a string whereas _usd_amt is a decimal. Text placed on the string side,
        /// including empty or non-numeric text, never reaches the decimal side.
        /// </summary>
        private string _USD_AMT;
        private decimal _USD_HL;
        private string _YB_BZ;
        private string _YWLX;
        private string _YWLXCODE;
        private string _YbylId;
        private decimal _amt;
        private string _bgd_no;
        private string _cj_type;
        private decimal _ck_qnt;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _dpcode;
        private string _fl;
        private string _fp_dm;
        private string _fp_no;
        private string _fpcode_ID;
        private string _gds_mtno;
        private string _ghfns_no;
        private string _hgcmcode;
        private string _hgcmname;
        private string _hgdjc_no;
        private string _inv_no;
        private DateTime _kpdate;
        private string _ldd_no;
        private string _ldlp_no;
        private string _lhd_no;
        private DateTime _lj_date;
        private string _ly_code;
        private string _note;
        /// <summary>
        /// _price and _qty are text even though _qnt and _ck_qnt are decimals. A total built from
        /// price times quantity therefore needs both to be parsed first.
        /// </summary>
        private string _price;
        private decimal _qnt;
        private string _qty;
        private string _sb_pc;
        private string _sb_ym;
        private string _sbcmcode;
        private string _sbcmname;
        private decimal _se;
        /// <summary>
        /// _sl is text while _se is a decimal, so the two cannot be combined without conversion.
        /// </summary>
        private string _sl;
        private string _sz;
        private decimal _ts_amt;
        private string _tz_cmcode;
        private decimal _usd_amt;
        private decimal _usd_hl;
        private decimal _yb_amt;
        private string _yb_bz;
        private string _yw_no;
        private string _ywlx;
        private string _ywlxcode;
        private string _zyfp_no;
        #endregion

        /// <summary>
        /// Each setter stores the value and then raises NotifyPropertyChanged with a literal equal
        /// to the property's own name. Because pairs like BGD_NO and bgd_no differ only in case,
        /// that literal must keep the exact casing, or listeners of the other spelling are notified
        /// instead.
        /// </summary>
        public string BGD_NO { get { return _BGD_NO; } set { _BGD_NO = value; this.NotifyPropertyChanged("BGD_NO"); } }
        public string CMCODE { get { return _CMCODE; } set { _CMCODE = value; this.NotifyPropertyChanged("CMCODE"); } }
        public string CMNAME { get { return _CMNAME; } set { _CMNAME = value; this.NotifyPropertyChanged("CMNAME"); } }
        public string CMUNIT { get { return _CMUNIT; } set { _CMUNIT = value; this.NotifyPropertyChanged("CMUNIT"); } }
        public string DPCODE { get { return _DPCODE; } set { _DPCODE = value; this.NotifyPropertyChanged("DPCODE"); } }
        public string DjcNo { get { return _DjcNo; } set { _DjcNo = value; this.NotifyPropertyChanged("DjcNo"); } }
        public int ExportState { get { return _ExportState; } set { _ExportState = value; this.NotifyPropertyChanged("ExportState"); } }
        public string FP_DM { get { return _FP_DM; } set { _FP_DM = value; this.NotifyPropertyChanged("FP_DM"); } }
        public string FP_NO { get { return _FP_NO; } set { _FP_NO = value; this.NotifyPropertyChanged("FP_NO"); } }
        public string GHFNS_NO { get { return _GHFNS_NO; } set { _GHFNS_NO = value; this.NotifyPropertyChanged("GHFNS_NO"); } }
        /// <summary>
        /// GUID is a plain string. The class neither generates nor checks its format, so an unset
        /// row carries null here.
        /// </summary>
        public string GUID { get { return _GUID; } set { _GUID = value; this.NotifyPropertyChanged("GUID"); } }
        public string HGCMCODE { get { return _HGCMCODE; } set { _HGCMCODE = value; this.NotifyPropertyChanged("HGCMCODE"); } }
        public string INV_NO { get { return _INV_NO; } set { _INV_NO = value; this.NotifyPropertyChanged("INV_NO"); } }
        public string KPDATE { get { return _KPDATE; } set { _KPDATE = value; this.NotifyPropertyChanged("KPDATE"); } }
        public string LdlpNo { get { return _LdlpNo; } set { _LdlpNo = value; this.NotifyPropertyChanged("LdlpNo"); } }
        public DateTime LjDate { get { return _LjDate; } set { _LjDate = value; this.NotifyPropertyChanged("LjDate"); } }
        /// <summary>
        /// NewKey, like every other member, is filled only from outside. No member here derives it
        /// from other columns.
        /// </summary>
        public string NewKey { get { return _NewKey; } set { _NewKey = value; this.NotifyPropertyChanged("NewKey"); } }
        public decimal QNT { get { return _QNT; } set { _QNT = value; this.NotifyPropertyChanged("QNT"); } }
        public string SBCMCODE { get { return _SBCMCODE; } set { _SBCMCODE = value; this.NotifyPropertyChanged("SBCMCODE"); } }
        public string SB_PC { get { return _SB_PC; } set { _SB_PC = value; this.NotifyPropertyChanged("SB_PC"); } }
        public string SB_YM { get { return _SB_YM; } set { _SB_YM = value; this.NotifyPropertyChanged("SB_YM"); } }
        public string USD_AMT { get { return _USD_AMT; } set { _USD_AMT = value; this.NotifyPropertyChanged("USD_AMT"); } }
        public decimal USD_HL { get { return _USD_HL; } set { _USD_HL = value; this.NotifyPropertyChanged("USD_HL"); } }
        public string YB_BZ { get { return _YB_BZ; } set { _YB_BZ = value; this.NotifyPropertyChanged("YB_BZ"); } }
        public string YWLX { get { return _YWLX; } set { _YWLX = value; this.NotifyPropertyChanged("YWLX"); } }
        public string YWLXCODE { get { return _YWLXCODE; } set { _YWLXCODE = value; this.NotifyPropertyChanged("YWLXCODE"); } }
        public string YbylId { get { return _YbylId; } set { _YbylId = value; this.NotifyPropertyChanged("YbylId"); } }
        /// <summary>
        /// amt, AMT, yb_amt, usd_amt and ts_amt are independent decimals. Setting one recomputes
        /// none of the others.
        /// </summary>
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string cj_type { get { return _cj_type; } set { _cj_type = value; this.NotifyPropertyChanged("cj_type"); } }
        public decimal ck_qnt { get { return _ck_qnt; } set { _ck_qnt = value; this.NotifyPropertyChanged("ck_qnt"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string dpcode { get { return _dpcode; } set { _dpcode = value; this.NotifyPropertyChanged("dpcode"); } }
        public string fl { get { return _fl; } set { _fl = value; this.NotifyPropertyChanged("fl"); } }
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        public string fp_no { get { return _fp_no; } set { _fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        public string fpcode_ID { get { return _fpcode_ID; } set { _fpcode_ID = value; this.NotifyPropertyChanged("fpcode_ID"); } }
        public string gds_mtno { get { return _gds_mtno; } set { _gds_mtno = value; this.NotifyPropertyChanged("gds_mtno"); } }
        public string ghfns_no { get { return _ghfns_no; } set { _ghfns_no = value; this.NotifyPropertyChanged("ghfns_no"); } }
        public string hgcmcode { get { return _hgcmcode; } set { _hgcmcode = value; this.NotifyPropertyChanged("hgcmcode"); } }
        public string hgcmname { get { return _hgcmname; } set { _hgcmname = value; this.NotifyPropertyChanged("hgcmname"); } }
        public string hgdjc_no { get { return _hgdjc_no; } set { _hgdjc_no = value; this.NotifyPropertyChanged("hgdjc_no"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        /// <summary>
        /// kpdate reads DateTime.MinValue until it is set, whereas KPDATE reads null.
        /// </summary>
        public DateTime kpdate { get { return _kpdate; } set { _kpdate = value; this.NotifyPropertyChanged("kpdate"); } }
        public string ldd_no { get { return _ldd_no; } set { _ldd_no = value; this.NotifyPropertyChanged("ldd_no"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        public string lhd_no { get { return _lhd_no; } set { _lhd_no = value; this.NotifyPropertyChanged("lhd_no"); } }
        /// <summary>
        /// lj_date and LjDate are two DateTime properties with separate fields, so they can hold
        /// different dates at the same time.
        /// </summary>
        public DateTime lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string ly_code { get { return _ly_code; } set { _ly_code = value; this.NotifyPropertyChanged("ly_code"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string price { get { return _price; } set { _price = value; this.NotifyPropertyChanged("price"); } }
        /// <summary>
        /// qnt and QNT are separate decimals, and ck_qnt is a third quantity kept apart from both.
        /// </summary>
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string qty { get { return _qty; } set { _qty = value; this.NotifyPropertyChanged("qty"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sbcmcode { get { return _sbcmcode; } set { _sbcmcode = value; this.NotifyPropertyChanged("sbcmcode"); } }
        public string sbcmname { get { return _sbcmname; } set { _sbcmname = value; this.NotifyPropertyChanged("sbcmname"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public string sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string sz { get { return _sz; } set { _sz = value; this.NotifyPropertyChanged("sz"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string tz_cmcode { get { return _tz_cmcode; } set { _tz_cmcode = value; this.NotifyPropertyChanged("tz_cmcode"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public string yb_bz { get { return _yb_bz; } set { _yb_bz = value; this.NotifyPropertyChanged("yb_bz"); } }
        public string yw_no { get { return _yw_no; } set { _yw_no = value; this.NotifyPropertyChanged("yw_no"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
    
        #region 调用方使用的列
        /// <summary>
        /// The fields in this region follow the same pattern as those above. Most are upper-case
        /// twins (AMT, SE, SL, SZ, TS_AMT, ZYFP_NO and others) of properties already declared, each
        /// with its own field that starts empty.
        /// </summary>
        private decimal _AMT;
        private string _FPCODE_ID;
        private string _HGCMNAME;
        private string _NOTE;
        private string _SBCMNAME;
        private decimal _SE;
        private string _SL;
        private string _SZ;
        /// <summary>
        /// _TSL and _tsl are both strings, unlike the amount pairs, so either can hold any text
        /// without conversion.
        /// </summary>
        private string _TSL;
        private decimal _TS_AMT;
        private string _ZYFP_NO;
        /// <summary>
        /// _item_no and _tjd_no have no twin in another case, so each of them is reachable under
        /// one name only.
        /// </summary>
        private string _item_no;
        private string _tjd_no;
        private string _tsl;
        /// <summary>
        /// AMT is a decimal just like amt. Assigning one still leaves the other at its own value,
        /// 0m if it was never set.
        /// </summary>
        public decimal AMT { get { return _AMT; } set { _AMT = value; this.NotifyPropertyChanged("AMT"); } }
        public string FPCODE_ID { get { return _FPCODE_ID; } set { _FPCODE_ID = value; this.NotifyPropertyChanged("FPCODE_ID"); } }
        public string HGCMNAME { get { return _HGCMNAME; } set { _HGCMNAME = value; this.NotifyPropertyChanged("HGCMNAME"); } }
        public string NOTE { get { return _NOTE; } set { _NOTE = value; this.NotifyPropertyChanged("NOTE"); } }
        public string SBCMNAME { get { return _SBCMNAME; } set { _SBCMNAME = value; this.NotifyPropertyChanged("SBCMNAME"); } }
        /// <summary>
        /// SE is a decimal like se, and SL is text like sl. Types match within these pairs but the
        /// storage does not.
        /// </summary>
        public decimal SE { get { return _SE; } set { _SE = value; this.NotifyPropertyChanged("SE"); } }
        public string SL { get { return _SL; } set { _SL = value; this.NotifyPropertyChanged("SL"); } }
        public string SZ { get { return _SZ; } set { _SZ = value; this.NotifyPropertyChanged("SZ"); } }
        public string TSL { get { return _TSL; } set { _TSL = value; this.NotifyPropertyChanged("TSL"); } }
        public decimal TS_AMT { get { return _TS_AMT; } set { _TS_AMT = value; this.NotifyPropertyChanged("TS_AMT"); } }
        public string ZYFP_NO { get { return _ZYFP_NO; } set { _ZYFP_NO = value; this.NotifyPropertyChanged("ZYFP_NO"); } }
        public string item_no { get { return _item_no; } set { _item_no = value; this.NotifyPropertyChanged("item_no"); } }
        public string tjd_no { get { return _tjd_no; } set { _tjd_no = value; this.NotifyPropertyChanged("tjd_no"); } }
        /// <summary>
        /// tsl is the last member. A lookup that ignores case finds both TSL and tsl, so the result
        /// depends on how that lookup breaks ties.
        /// </summary>
        public string tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        #endregion
    }
}
