/*
 * Holds one row of purchase detail declaration data as a flat set of fields, each exposed through
 * a property whose setter stores the value and then calls NotifyPropertyChanged with that
 * property's name. No member computes or checks anything, so every value is whatever the last
 * caller assigned, and no property reads or writes another. Several names come in pairs that
 * differ only by letter case, sometimes with different types, and each member of such a pair has
 * its own storage. Callers may set properties in any order, since no setter depends on another
 * having run first.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// 进货明细申报（调用方所用的列）
    /// </summary>
    public class PurchaseDetailDeclarationEntity : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// _AMT is a string while _amt further down is a decimal, and the two are separate fields.
        /// Text assigned through AMT never reaches amt, and a number assigned through amt never
        /// shows up in AMT.
        /// </summary>
        private string _AMT;
        /// <summary>
        /// Decimal fields start at 0 when the object is created. A row that was never filled in
        /// therefore reports Amount as 0, the same as one where 0 was assigned on purpose.
        /// </summary>
        private decimal _Amount;
        private decimal _AmtPd;
        private string _Batch;
        /// <summary>
        /// _CMCODE, _CMNAME and _CMUNIT have lower-case twins (_cmcode, _cmname, _cmunit) of the
        /// same string type. C# treats them as distinct fields, so keeping both spellings in step
        /// is left to whoever assigns them.
        /// </summary>
        private string _CMCODE;
        private string _CMNAME;
        private string _CMUNIT;
        private string _CUD;
        private string _CUSTOMERENT;
        private string _CodeTs;
        private string _CopGNo;
        private decimal _CstmPrice;
        /// <summary>
        /// Fields whose names mention a date, such as _DECLARY_DATE, _DateOfIssue, _KPDATE and
        /// _createdate, are declared as strings. No format is enforced, and empty or malformed text
        /// is stored as given; only _kpdate, _kprq and _CreateDate use date types.
        /// </summary>
        private string _DECLARY_DATE;
        private string _DJ_NO;
        private string _DPCODE;
        private string _DateOfIssue;
        private decimal _DeclGQty;
        private decimal _DeclPrice;
        private decimal _DeclTotal;
        private string _DeclType;
        /// <summary>
        /// String fields such as _Emporder, _EmsNo, _Mftno and _GdsMtno are stored exactly as
        /// assigned. The setters do not trim or change case, so " AB" and "AB" remain different
        /// values.
        /// </summary>
        private string _Emporder;
        private string _EmsNo;
        private string _FPCODE;
        private string _FPCODE_ID;
        private string _FP_DM;
        private decimal _FirstQty;
        private string _GHFNS_NO;
        private string _GUNO;
        private string _GdsMtno;
        private string _HSCODE;
        private decimal _ITEM_FEEAMOUNT_RMB;
        private string _KPDATE;
        /// <summary>
        /// _KeyValue is an ordinary string with no attribute. The Property("Key") marking in this
        /// class is on id, not on KeyValue.
        /// </summary>
        private string _KeyValue;
        private string _LDLP_NO;
        private string _Mftno;
        private string _NOTE;
        private string _NUM_MANY;
        private string _ORDERCODE;
        private string _PAY_CODE;
        private decimal _PAY_ITEM4;
        private string _ProductType;
        private string _QNT;
        private string _REPORT_ORDER_STATUS;
        /// <summary>
        /// _RETURN_RATE is the only int among the numeric fields; every other number in this class
        /// is a decimal.
        /// </summary>
        private int _RETURN_RATE;
        /// <summary>
        /// _SB_PC and _SB_YM and their lower-case twins _sb_pc and _sb_ym are four independent
        /// string fields. A value read from one pair says nothing about the other.
        /// </summary>
        private string _SB_PC;
        private string _SB_YM;
        private string _SCRQ;
        /// <summary>
        /// _SE, _SL, _TSL and _TS_AMT are strings, while their lower-case counterparts _se, _sl,
        /// _tsl and _ts_amt are decimals. Non-numeric text fits only the string form, and
        /// arithmetic is possible only on the decimal form.
        /// </summary>
        private string _SE;
        private string _SKU;
        private string _SL;
        private string _SZ;
        private string _TAXNUM;
        private string _TAX_PERIOD;
        private decimal _TAX_RATE;
        private decimal _TB_UNIT;
        private string _TSL;
        private string _TS_AMT;
        private string _TZCODE;
        private decimal _VAT_MONEY;
        private string _YWLX;
        private string _YWLXCODE;
        private string _ZYFP_NO;
        private string _ajbh;
        private decimal _amt;
        private string _batch;
        private string _cmcode;
        private string _cmitemno;
        private string _cmname;
        private string _cmno;
        private string _cmunit;
        private string _comm_code;
        private string _create_time;
        private string _createdate;
        private string _date_of_issue;
        private string _deal_detail;
        private string _dpcode;
        /// <summary>
        /// _flag is a string rather than a bool, so its possible values are whatever text callers
        /// use; nothing in this class restricts them.
        /// </summary>
        private string _flag;
        private string _fp_dm;
        private string _fpcode_ID;
        private string _fx_Reason;
        private string _ghfns_no;
        private string _id;
        private string _item_no;
        /// <summary>
        /// _jycf is a bool and _jycfText a separate string. Setting one never updates the other, so
        /// a caller that shows the text must assign it alongside the flag.
        /// </summary>
        private bool _jycf;
        private string _jycfText;
        private string _jyjgtype;
        /// <summary>
        /// _kpdate is a nullable DateTime, where null means no value. _KPDATE holds its own string,
        /// and this field is neither parsed from it nor formatted into it.
        /// </summary>
        private DateTime? _kpdate;
        private string _ldlp_no;
        private string _mbcode;
        private string _note;
        private string _py_pode;
        private string _pzname;
        private string _pzspec;
        private decimal _qnt;
        private string _riskRefunedTax;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private decimal _se;
        private decimal _sl;
        private string _spbm;
        private string _ssbg_no;
        private string _sz;
        private string _ts;
        private decimal _ts_amt;
        private string _ts_no;
        private string _tsjh_ID;
        private decimal _tsl;
        private string _xsddm;
        private string _yw_no;
        private string _ywlx;
        private string _ywlxcode;
        private string _zsxlh;
        private string _zyfp_no;
        private string _zysp_no;
        #endregion

        /// <summary>
        /// Every setter below follows one pattern: assign the backing field, then call
        /// NotifyPropertyChanged with the property name as a string literal. The call runs on every
        /// assignment, even when the new value equals the old one. It comes after the store, so
        /// anything it triggers already sees the new value. If a property is renamed, its literal
        /// must change too, or the name passed no longer matches the member.
        /// </summary>
        public string AMT { get { return _AMT; } set { _AMT = value; this.NotifyPropertyChanged("AMT"); } }
        public decimal Amount { get { return _Amount; } set { _Amount = value; this.NotifyPropertyChanged("Amount"); } }
        public decimal AmtPd { get { return _AmtPd; } set { _AmtPd = value; this.NotifyPropertyChanged("AmtPd"); } }
        public string Batch { get { return _Batch; } set { _Batch = value; this.NotifyPropertyChanged("Batch"); } }
        public string CMCODE { get { return _CMCODE; } set { _CMCODE = value; this.NotifyPropertyChanged("CMCODE"); } }
        public string CMNAME { get { return _CMNAME; } set { _CMNAME = value; this.NotifyPropertyChanged("CMNAME"); } }
        public string CMUNIT { get { return _CMUNIT; } set { _CMUNIT = value; this.NotifyPropertyChanged("CMUNIT"); } }
        public string CUD { get { return _CUD; } set { _CUD = value; this.NotifyPropertyChanged("CUD"); } }
        public string CUSTOMERENT { get { return _CUSTOMERENT; } set { _CUSTOMERENT = value; this.NotifyPropertyChanged("CUSTOMERENT"); } }
        public string CodeTs { get { return _CodeTs; } set { _CodeTs = value; this.NotifyPropertyChanged("CodeTs"); } }
        public string CopGNo { get { return _CopGNo; } set { _CopGNo = value; this.NotifyPropertyChanged("CopGNo"); } }
        public decimal CstmPrice { get { return _CstmPrice; } set { _CstmPrice = value; this.NotifyPropertyChanged("CstmPrice"); } }
        public string DECLARY_DATE { get { return _DECLARY_DATE; } set { _DECLARY_DATE = value; this.NotifyPropertyChanged("DECLARY_DATE"); } }
        public string DJ_NO { get { return _DJ_NO; } set { _DJ_NO = value; this.NotifyPropertyChanged("DJ_NO"); } }
        public string DPCODE { get { return _DPCODE; } set { _DPCODE = value; this.NotifyPropertyChanged("DPCODE"); } }
        public string DateOfIssue { get { return _DateOfIssue; } set { _DateOfIssue = value; this.NotifyPropertyChanged("DateOfIssue"); } }
        public decimal DeclGQty { get { return _DeclGQty; } set { _DeclGQty = value; this.NotifyPropertyChanged("DeclGQty"); } }
        public decimal DeclPrice { get { return _DeclPrice; } set { _DeclPrice = value; this.NotifyPropertyChanged("DeclPrice"); } }
        public decimal DeclTotal { get { return _DeclTotal; } set { _DeclTotal = value; this.NotifyPropertyChanged("DeclTotal"); } }
        public string DeclType { get { return _DeclType; } set { _DeclType = value; this.NotifyPropertyChanged("DeclType"); } }
        public string Emporder { get { return _Emporder; } set { _Emporder = value; this.NotifyPropertyChanged("Emporder"); } }
        public string EmsNo { get { return _EmsNo; } set { _EmsNo = value; this.NotifyPropertyChanged("EmsNo"); } }
        public string FPCODE { get { return _FPCODE; } set { _FPCODE = value; this.NotifyPropertyChanged("FPCODE"); } }
        public string FPCODE_ID { get { return _FPCODE_ID; } set { _FPCODE_ID = value; this.NotifyPropertyChanged("FPCODE_ID"); } }
        public string FP_DM { get { return _FP_DM; } set { _FP_DM = value; this.NotifyPropertyChanged("FP_DM"); } }
        public decimal FirstQty { get { return _FirstQty; } set { _FirstQty = value; this.NotifyPropertyChanged("FirstQty"); } }
        public string GHFNS_NO { get { return _GHFNS_NO; } set { _GHFNS_NO = value; this.NotifyPropertyChanged("GHFNS_NO"); } }
        public string GUNO { get { return _GUNO; } set { _GUNO = value; this.NotifyPropertyChanged("GUNO"); } }
        public string GdsMtno { get { return _GdsMtno; } set { _GdsMtno = value; this.NotifyPropertyChanged("GdsMtno"); } }
        public string HSCODE { get { return _HSCODE; } set { _HSCODE = value; this.NotifyPropertyChanged("HSCODE"); } }
        public decimal ITEM_FEEAMOUNT_RMB { get { return _ITEM_FEEAMOUNT_RMB; } set { _ITEM_FEEAMOUNT_RMB = value; this.NotifyPropertyChanged("ITEM_FEEAMOUNT_RMB"); } }
        public string KPDATE { get { return _KPDATE; } set { _KPDATE = value; this.NotifyPropertyChanged("KPDATE"); } }
        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string LDLP_NO { get { return _LDLP_NO; } set { _LDLP_NO = value; this.NotifyPropertyChanged("LDLP_NO"); } }
        public string Mftno { get { return _Mftno; } set { _Mftno = value; this.NotifyPropertyChanged("Mftno"); } }
        public string NOTE { get { return _NOTE; } set { _NOTE = value; this.NotifyPropertyChanged("NOTE"); } }
        public string NUM_MANY { get { return _NUM_MANY; } set { _NUM_MANY = value; this.NotifyPropertyChanged("NUM_MANY"); } }
        public string ORDERCODE { get { return _ORDERCODE; } set { _ORDERCODE = value; this.NotifyPropertyChanged("ORDERCODE"); } }
        public string PAY_CODE { get { return _PAY_CODE; } set { _PAY_CODE = value; this.NotifyPropertyChanged("PAY_CODE"); } }
        public decimal PAY_ITEM4 { get { return _PAY_ITEM4; } set { _PAY_ITEM4 = value; this.NotifyPropertyChanged("PAY_ITEM4"); } }
        public string ProductType { get { return _ProductType; } set { _ProductType = value; this.NotifyPropertyChanged("ProductType"); } }
        /// <summary>
        /// QNT is the string form and qnt further down is the decimal form. A caller that fills
        /// only one leaves the other at null or 0 respectively.
        /// </summary>
        public string QNT { get { return _QNT; } set { _QNT = value; this.NotifyPropertyChanged("QNT"); } }
        public string REPORT_ORDER_STATUS { get { return _REPORT_ORDER_STATUS; } set { _REPORT_ORDER_STATUS = value; this.NotifyPropertyChanged("REPORT_ORDER_STATUS"); } }
        /// <summary>
        /// Assigning a decimal rate to RETURN_RATE needs an explicit cast, which drops the
        /// fraction. For example, (int)0.13m is 0 and (int)13.5m is 13, so a rate kept as a
        /// fraction would read back as zero.
        /// </summary>
        public int RETURN_RATE { get { return _RETURN_RATE; } set { _RETURN_RATE = value; this.NotifyPropertyChanged("RETURN_RATE"); } }
        public string SB_PC { get { return _SB_PC; } set { _SB_PC = value; this.NotifyPropertyChanged("SB_PC"); } }
        public string SB_YM { get { return _SB_YM; } set { _SB_YM = value; this.NotifyPropertyChanged("SB_YM"); } }
        public string SCRQ { get { return _SCRQ; } set { _SCRQ = value; this.NotifyPropertyChanged("SCRQ"); } }
        public string SE { get { return _SE; } set { _SE = value; this.NotifyPropertyChanged("SE"); } }
        public string SKU { get { return _SKU; } set { _SKU = value; this.NotifyPropertyChanged("SKU"); } }
        public string SL { get { return _SL; } set { _SL = value; this.NotifyPropertyChanged("SL"); } }
        public string SZ { get { return _SZ; } set { _SZ = value; this.NotifyPropertyChanged("SZ"); } }
        public string TAXNUM { get { return _TAXNUM; } set { _TAXNUM = value; this.NotifyPropertyChanged("TAXNUM"); } }
        public string TAX_PERIOD { get { return _TAX_PERIOD; } set { _TAX_PERIOD = value; this.NotifyPropertyChanged("TAX_PERIOD"); } }
        public decimal TAX_RATE { get { return _TAX_RATE; } set { _TAX_RATE = value; this.NotifyPropertyChanged("TAX_RATE"); } }
        public decimal TB_UNIT { get { return _TB_UNIT; } set { _TB_UNIT = value; this.NotifyPropertyChanged("TB_UNIT"); } }
        public string TSL { get { return _TSL; } set { _TSL = value; this.NotifyPropertyChanged("TSL"); } }
        public string TS_AMT { get { return _TS_AMT; } set { _TS_AMT = value; this.NotifyPropertyChanged("TS_AMT"); } }
        public string TZCODE { get { return _TZCODE; } set { _TZCODE = value; this.NotifyPropertyChanged("TZCODE"); } }
        public decimal VAT_MONEY { get { return _VAT_MONEY; } set { _VAT_MONEY = value; this.NotifyPropertyChanged("VAT_MONEY"); } }
        public string YWLX { get { return _YWLX; } set { _YWLX = value; this.NotifyPropertyChanged("YWLX"); } }
        public string YWLXCODE { get { return _YWLXCODE; } set { _YWLXCODE = value; this.NotifyPropertyChanged("YWLXCODE"); } }
        public string ZYFP_NO { get { return _ZYFP_NO; } set { _ZYFP_NO = value; this.NotifyPropertyChanged("ZYFP_NO"); } }
        /// <summary>
        /// Lower-case properties from here on are separate members from any upper-case property
        /// with the same letters. For example, setting batch to "B1" leaves Batch null if Batch was
        /// never assigned.
        /// </summary>
        public string ajbh { get { return _ajbh; } set { _ajbh = value; this.NotifyPropertyChanged("ajbh"); } }
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string batch { get { return _batch; } set { _batch = value; this.NotifyPropertyChanged("batch"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmitemno { get { return _cmitemno; } set { _cmitemno = value; this.NotifyPropertyChanged("cmitemno"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmno { get { return _cmno; } set { _cmno = value; this.NotifyPropertyChanged("cmno"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string comm_code { get { return _comm_code; } set { _comm_code = value; this.NotifyPropertyChanged("comm_code"); } }
        /// <summary>
        /// create_time, createdate and CreateDate are three separate members, two strings and one
        /// DateTime, and none is derived from another.
        /// </summary>
        public string create_time { get { return _create_time; } set { _create_time = value; this.NotifyPropertyChanged("create_time"); } }
        public string createdate { get { return _createdate; } set { _createdate = value; this.NotifyPropertyChanged("createdate"); } }
        public string date_of_issue { get { return _date_of_issue; } set { _date_of_issue = value; this.NotifyPropertyChanged("date_of_issue"); } }
        public string deal_detail { get { return _deal_detail; } set { _deal_detail = value; this.NotifyPropertyChanged("deal_detail"); } }
        public string dpcode { get { return _dpcode; } set { _dpcode = value; this.NotifyPropertyChanged("dpcode"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        public string fpcode_ID { get { return _fpcode_ID; } set { _fpcode_ID = value; this.NotifyPropertyChanged("fpcode_ID"); } }
        public string fx_Reason { get { return _fx_Reason; } set { _fx_Reason = value; this.NotifyPropertyChanged("fx_Reason"); } }
        public string ghfns_no { get { return _ghfns_no; } set { _ghfns_no = value; this.NotifyPropertyChanged("ghfns_no"); } }
        /// <summary>
        /// The Property("Key") attribute sits on id alone. Id, declared later, carries no attribute
        /// even though its name differs only by case.
        /// </summary>
        [Property("Key")]
        public string id { get { return _id; } set { _id = value; this.NotifyPropertyChanged("id"); } }
        public string item_no { get { return _item_no; } set { _item_no = value; this.NotifyPropertyChanged("item_no"); } }
        /// <summary>
        /// jycf is a plain bool, so a row that was never filled reads false rather than an unknown
        /// state.
        /// </summary>
        public bool jycf { get { return _jycf; } set { _jycf = value; this.NotifyPropertyChanged("jycf"); } }
        public string jycfText { get { return _jycfText; } set { _jycfText = value; this.NotifyPropertyChanged("jycfText"); } }
        public string jyjgtype { get { return _jyjgtype; } set { _jyjgtype = value; this.NotifyPropertyChanged("jyjgtype"); } }
        /// <summary>
        /// kpdate and kprq are both nullable DateTime and are independent of each other. Null in
        /// either means nothing was assigned or null was assigned explicitly.
        /// </summary>
        public DateTime? kpdate { get { return _kpdate; } set { _kpdate = value; this.NotifyPropertyChanged("kpdate"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        public string mbcode { get { return _mbcode; } set { _mbcode = value; this.NotifyPropertyChanged("mbcode"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string py_pode { get { return _py_pode; } set { _py_pode = value; this.NotifyPropertyChanged("py_pode"); } }
        public string pzname { get { return _pzname; } set { _pzname = value; this.NotifyPropertyChanged("pzname"); } }
        public string pzspec { get { return _pzspec; } set { _pzspec = value; this.NotifyPropertyChanged("pzspec"); } }
        /// <summary>
        /// qnt, se, sl, tsl and ts_amt are decimals that start at 0. They are stored, not computed,
        /// so none is derived from the amounts, rates or quantities elsewhere in this class.
        /// </summary>
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string riskRefunedTax { get { return _riskRefunedTax; } set { _riskRefunedTax = value; this.NotifyPropertyChanged("riskRefunedTax"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string spbm { get { return _spbm; } set { _spbm = value; this.NotifyPropertyChanged("spbm"); } }
        public string ssbg_no { get { return _ssbg_no; } set { _ssbg_no = value; this.NotifyPropertyChanged("ssbg_no"); } }
        public string sz { get { return _sz; } set { _sz = value; this.NotifyPropertyChanged("sz"); } }
        public string ts { get { return _ts; } set { _ts = value; this.NotifyPropertyChanged("ts"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string ts_no { get { return _ts_no; } set { _ts_no = value; this.NotifyPropertyChanged("ts_no"); } }
        public string tsjh_ID { get { return _tsjh_ID; } set { _tsjh_ID = value; this.NotifyPropertyChanged("tsjh_ID"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public string xsddm { get { return _xsddm; } set { _xsddm = value; this.NotifyPropertyChanged("xsddm"); } }
        public string yw_no { get { return _yw_no; } set { _yw_no = value; this.NotifyPropertyChanged("yw_no"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
        public string zsxlh { get { return _zsxlh; } set { _zsxlh = value; this.NotifyPropertyChanged("zsxlh"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
        /// <summary>
        /// zysp_no is the last member of the model region. Members in the regions below keep the
        /// same store-then-notify setter, so they behave like every other property here.
        /// </summary>
        public string zysp_no { get { return _zysp_no; } set { _zysp_no = value; this.NotifyPropertyChanged("zysp_no"); } }
    
        #region 调用方使用的列
        /// <summary>
        /// Platform_Flag and curr start as null and ysqnt starts at 0. Like the rest, they are set
        /// independently, and nothing links them to the amount or quantity fields above.
        /// </summary>
        private string _Platform_Flag;
        private string _curr;
        private decimal _ysqnt;
        public string Platform_Flag { get { return _Platform_Flag; } set { _Platform_Flag = value; this.NotifyPropertyChanged("Platform_Flag"); } }
        public string curr { get { return _curr; } set { _curr = value; this.NotifyPropertyChanged("curr"); } }
        public decimal ysqnt { get { return _ysqnt; } set { _ysqnt = value; this.NotifyPropertyChanged("ysqnt"); } }
        #endregion
    
        #region 调用方使用的列
        /// <summary>
        /// This second region with the same heading declares each field directly before its
        /// property. Region names have no effect on compilation, so this grouping only helps
        /// reading.
        /// </summary>
        private string _BizType;
        public string BizType { get { return _BizType; } set { _BizType = value; this.NotifyPropertyChanged("BizType"); } }
        private string _BusinessType;
        public string BusinessType { get { return _BusinessType; } set { _BusinessType = value; this.NotifyPropertyChanged("BusinessType"); } }
        private string _CalcType;
        public string CalcType { get { return _CalcType; } set { _CalcType = value; this.NotifyPropertyChanged("CalcType"); } }
        private string _DeclareDate;
        public string DeclareDate { get { return _DeclareDate; } set { _DeclareDate = value; this.NotifyPropertyChanged("DeclareDate"); } }
        private string _Editor;
        public string Editor { get { return _Editor; } set { _Editor = value; this.NotifyPropertyChanged("Editor"); } }
        private string _GoodsCode;
        public string GoodsCode { get { return _GoodsCode; } set { _GoodsCode = value; this.NotifyPropertyChanged("GoodsCode"); } }
        private string _MaterialCode;
        public string MaterialCode { get { return _MaterialCode; } set { _MaterialCode = value; this.NotifyPropertyChanged("MaterialCode"); } }
        private string _RegNumber;
        public string RegNumber { get { return _RegNumber; } set { _RegNumber = value; this.NotifyPropertyChanged("RegNumber"); } }
        private string _SupplierName;
        public string SupplierName { get { return _SupplierName; } set { _SupplierName = value; this.NotifyPropertyChanged("SupplierName"); } }
        private string _SupplierTaxNo;
        public string SupplierTaxNo { get { return _SupplierTaxNo; } set { _SupplierTaxNo = value; this.NotifyPropertyChanged("SupplierTaxNo"); } }
        private string _jgcj;
        public string jgcj { get { return _jgcj; } set { _jgcj = value; this.NotifyPropertyChanged("jgcj"); } }
        private string _lrsj;
        public string lrsj { get { return _lrsj; } set { _lrsj = value; this.NotifyPropertyChanged("lrsj"); } }
        private string _tzsj;
        public string tzsj { get { return _tzsj; } set { _tzsj = value; this.NotifyPropertyChanged("tzsj"); } }
        private string _zt;
        public string zt { get { return _zt; } set { _zt = value; this.NotifyPropertyChanged("zt"); } }
        /// <summary>
        /// _Id is a second identifier field beside _id, and the two are never copied to each other.
        /// Code that reads Id after setting only id gets null.
        /// </summary>
        private string _Id;
        public string Id { get { return _Id; } set { _Id = value; this.NotifyPropertyChanged("Id"); } }
        private string _cyqyd;
        public string cyqyd { get { return _cyqyd; } set { _cyqyd = value; this.NotifyPropertyChanged("cyqyd"); } }
        private string _fzsy_cyqyd;
        public string fzsy_cyqyd { get { return _fzsy_cyqyd; } set { _fzsy_cyqyd = value; this.NotifyPropertyChanged("fzsy_cyqyd"); } }
        private decimal _DeductAmount;
        public decimal DeductAmount { get { return _DeductAmount; } set { _DeductAmount = value; this.NotifyPropertyChanged("DeductAmount"); } }
        private decimal _DeductRate;
        public decimal DeductRate { get { return _DeductRate; } set { _DeductRate = value; this.NotifyPropertyChanged("DeductRate"); } }
        /// <summary>
        /// _Qty and _Quantity are two more decimals beside qnt, QNT, FirstQty and DeclGQty. Nothing
        /// here relates any of them, so each must be assigned on its own.
        /// </summary>
        private decimal _Qty;
        public decimal Qty { get { return _Qty; } set { _Qty = value; this.NotifyPropertyChanged("Qty"); } }
        private decimal _Quantity;
        public decimal Quantity { get { return _Quantity; } set { _Quantity = value; this.NotifyPropertyChanged("Quantity"); } }
        private decimal _RefundRate;
        public decimal RefundRate { get { return _RefundRate; } set { _RefundRate = value; this.NotifyPropertyChanged("RefundRate"); } }
        private decimal _TPPercentage;
        public decimal TPPercentage { get { return _TPPercentage; } set { _TPPercentage = value; this.NotifyPropertyChanged("TPPercentage"); } }
        private decimal _TaxAmount;
        public decimal TaxAmount { get { return _TaxAmount; } set { _TaxAmount = value; this.NotifyPropertyChanged("TaxAmount"); } }
        /// <summary>
        /// _TaxRate, _TAX_RATE and _tsl are separate decimals, as are _RefundRate, _DeductRate and
        /// _TPPercentage. No scale such as fraction or percent is enforced, and no range is
        /// checked, so negative or very large values are stored as given.
        /// </summary>
        private decimal _TaxRate;
        public decimal TaxRate { get { return _TaxRate; } set { _TaxRate = value; this.NotifyPropertyChanged("TaxRate"); } }
        /// <summary>
        /// _UnitCost and _UnitPrice are never multiplied into any amount here. TaxAmount,
        /// DeductAmount and Amount hold only what was assigned, so a total computed elsewhere must
        /// be set explicitly to appear on the row.
        /// </summary>
        private decimal _UnitCost;
        public decimal UnitCost { get { return _UnitCost; } set { _UnitCost = value; this.NotifyPropertyChanged("UnitCost"); } }
        private decimal _UnitPrice;
        public decimal UnitPrice { get { return _UnitPrice; } set { _UnitPrice = value; this.NotifyPropertyChanged("UnitPrice"); } }
        private decimal _cysl_djhcysl;
        public decimal cysl_djhcysl { get { return _cysl_djhcysl; } set { _cysl_djhcysl = value; this.NotifyPropertyChanged("cysl_djhcysl"); } }
        /// <summary>
        /// _CreateDate is a non-nullable DateTime, so a row where it was never set reports
        /// DateTime.MinValue rather than null. Callers that need to detect this must compare
        /// against that value.
        /// </summary>
        private DateTime _CreateDate;
        public DateTime CreateDate { get { return _CreateDate; } set { _CreateDate = value; this.NotifyPropertyChanged("CreateDate"); } }
        /// <summary>
        /// _kprq is nullable like _kpdate but is a different field, and assigning one leaves the
        /// other unchanged.
        /// </summary>
        private DateTime? _kprq;
        public DateTime? kprq { get { return _kprq; } set { _kprq = value; this.NotifyPropertyChanged("kprq"); } }
        #endregion
    }
}
