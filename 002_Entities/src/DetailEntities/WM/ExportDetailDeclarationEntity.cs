/*
 * Carries one detail row as a flat set of columns that callers fill and read; the class computes
 * nothing. Every private field backs one public property whose setter assigns the value and then
 * calls the inherited NotifyPropertyChanged with the property's name written as a string. Many
 * columns appear twice under names that differ only in case or punctuation, such as ID and id or
 * CMCODE and cmcode. C# keeps each pair as two separate fields, so writing one never changes the
 * other. ID is the property marked with the Property attribute given "Key".
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// 出口明细申报（调用方所用的列）
    /// </summary>
    public class ExportDetailDeclarationEntity : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// Field defaults: strings and nullable values start null, decimals start at 0, and the
        /// non-nullable DateTime fields start at DateTime.MinValue.
        /// </summary>
        private string _BAODZ_NO;
        private string _BGDHM;
        private string _BGD_NO;
        private string _Business_Type;
        private string _CMCODE;
        private string _CMNAME;
        private string _CMUNIT;
        private string _CUD;
        private string _Cm_code;
        private string _Cm_name;
        private string _CmdyRecordNumber;
        private string _Code;
        private string _ContractNo;
        /// <summary>
        /// _DJ is a decimal while _price is a string. The two are unrelated fields, and nothing
        /// converts between them.
        /// </summary>
        private decimal _DJ;
        private string _DJ_NO;
        private string _DPCODE;
        private string _DeclarationCode;
        private string _EntryId;
        private string _EntryNumber;
        private string _ExWtSb_cmcode;
        private string _ExWtSb_cmname;
        private string _Gnum;
        private string _HGCMCODE;
        private string _HGCMNAME;
        private string _Hscode;
        /// <summary>
        /// _ID and _id are distinct fields despite the matching name. The Key marking is on ID
        /// only, so a row whose id alone is set still has a null ID.
        /// </summary>
        private string _ID;
        private string _INV_NO;
        /// <summary>
        /// _KeyValue is an ordinary column with no attribute. It is not linked to ID and is never
        /// derived from it.
        /// </summary>
        private string _KeyValue;
        private string _LDLP_NO;
        /// <summary>
        /// Three date-like fields keep separate forms: _LJ_DATE is text, _lj_date is a nullable
        /// DateTime and _ljdate is a plain DateTime. They are independent, so a caller that parses
        /// LJ_DATE must also set lj_date or ljdate itself if those are read later.
        /// </summary>
        private string _LJ_DATE;
        private string _LinkNumbers;
        private string _NOTE;
        private string _Num;
        private string _Place_code;
        private string _ProductItem;
        /// <summary>
        /// _QNT is a decimal but _qnt is a string, so the pair differ in type as well as case. Code
        /// copying between them has to convert, and qnt text that is not a number is still kept as
        /// text here.
        /// </summary>
        private decimal _QNT;
        private string _Remark;
        private string _SBCMCODE;
        private string _SBCMNAME;
        private string _SB_PC;
        private string _SB_YM;
        private string _SCRQ;
        private string _SerialNumber;
        private string _Serial_number;
        /// <summary>
        /// _USD_AMT and _usd_amt are both decimals, while _USD_HL is a string and _usd_hl is a
        /// decimal; each value is stored on its own.
        /// </summary>
        private decimal _USD_AMT;
        private string _USD_HL;
        private string _WL_CODE;
        private string _YWLX;
        private string _YWLXCODE;
        private decimal _amt;
        private string _bgd_date;
        private string _bgd_no;
        private string _c_seqid;
        private string _cbusinesstype;
        private string _chinesename;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _create_time;
        private string _ddrq;
        private string _dlzm_no;
        private string _dpcode;
        private string _e_cmcode;
        /// <summary>
        /// _e_qty_percent is a decimal with no range check; the class does not limit it to any
        /// interval.
        /// </summary>
        private decimal _e_qty_percent;
        private string _e_sb_cmcode;
        private string _edoc_id;
        private string _flag;
        private string _gnr_invt_no;
        private string _hgcmname;
        private string _hgdjc_no;
        private string _id;
        private string _inv_no;
        private string _item_no;
        private string _jgbh;
        private string _ldlp_no;
        private string _ldlp_no_color;
        private DateTime? _lj_date;
        /// <summary>
        /// _ljdate cannot be null, so an unset value reads DateTime.MinValue. Code that treats it
        /// as a real date has to check for that value.
        /// </summary>
        private DateTime _ljdate;
        private string _maxsinglenum;
        private string _note;
        private string _price;
        private string _qksm;
        private string _qnt;
        private string _rmb_amt;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private string _sbcmcode;
        private string _sbcmname;
        /// <summary>
        /// _sl and the later _SL are both decimals with the same letters in different case, and
        /// they hold separate values.
        /// </summary>
        private decimal _sl;
        private string _spxh;
        private string _tssb_ID;
        private decimal _usd_amt;
        private decimal _usd_hl;
        private string _xsddm;
        private decimal _yb_amt;
        private string _yw_no;
        private string _ywlx;
        private string _ywlxcode;
        private string _zsxlh;
        #endregion

        /// <summary>
        /// Setters never compare the incoming value with the stored one, so assigning an unchanged
        /// value still calls NotifyPropertyChanged. For example, setting BAODZ_NO to the string it
        /// already holds sends one notice.
        /// </summary>
        public string BAODZ_NO { get { return _BAODZ_NO; } set { _BAODZ_NO = value; this.NotifyPropertyChanged("BAODZ_NO"); } }
        public string BGDHM { get { return _BGDHM; } set { _BGDHM = value; this.NotifyPropertyChanged("BGDHM"); } }
        public string BGD_NO { get { return _BGD_NO; } set { _BGD_NO = value; this.NotifyPropertyChanged("BGD_NO"); } }
        public string Business_Type { get { return _Business_Type; } set { _Business_Type = value; this.NotifyPropertyChanged("Business_Type"); } }
        /// <summary>
        /// CMCODE, Cm_code and cmcode are three separate properties, and none forwards to another.
        /// </summary>
        public string CMCODE { get { return _CMCODE; } set { _CMCODE = value; this.NotifyPropertyChanged("CMCODE"); } }
        public string CMNAME { get { return _CMNAME; } set { _CMNAME = value; this.NotifyPropertyChanged("CMNAME"); } }
        public string CMUNIT { get { return _CMUNIT; } set { _CMUNIT = value; this.NotifyPropertyChanged("CMUNIT"); } }
        public string CUD { get { return _CUD; } set { _CUD = value; this.NotifyPropertyChanged("CUD"); } }
        public string Cm_code { get { return _Cm_code; } set { _Cm_code = value; this.NotifyPropertyChanged("Cm_code"); } }
        public string Cm_name { get { return _Cm_name; } set { _Cm_name = value; this.NotifyPropertyChanged("Cm_name"); } }
        public string CmdyRecordNumber { get { return _CmdyRecordNumber; } set { _CmdyRecordNumber = value; this.NotifyPropertyChanged("CmdyRecordNumber"); } }
        public string Code { get { return _Code; } set { _Code = value; this.NotifyPropertyChanged("Code"); } }
        public string ContractNo { get { return _ContractNo; } set { _ContractNo = value; this.NotifyPropertyChanged("ContractNo"); } }
        /// <summary>
        /// DJ is a non-nullable decimal, so an unset DJ reads 0.
        /// </summary>
        public decimal DJ { get { return _DJ; } set { _DJ = value; this.NotifyPropertyChanged("DJ"); } }
        public string DJ_NO { get { return _DJ_NO; } set { _DJ_NO = value; this.NotifyPropertyChanged("DJ_NO"); } }
        public string DPCODE { get { return _DPCODE; } set { _DPCODE = value; this.NotifyPropertyChanged("DPCODE"); } }
        public string DeclarationCode { get { return _DeclarationCode; } set { _DeclarationCode = value; this.NotifyPropertyChanged("DeclarationCode"); } }
        public string EntryId { get { return _EntryId; } set { _EntryId = value; this.NotifyPropertyChanged("EntryId"); } }
        public string EntryNumber { get { return _EntryNumber; } set { _EntryNumber = value; this.NotifyPropertyChanged("EntryNumber"); } }
        public string ExWtSb_cmcode { get { return _ExWtSb_cmcode; } set { _ExWtSb_cmcode = value; this.NotifyPropertyChanged("ExWtSb_cmcode"); } }
        public string ExWtSb_cmname { get { return _ExWtSb_cmname; } set { _ExWtSb_cmname = value; this.NotifyPropertyChanged("ExWtSb_cmname"); } }
        public string Gnum { get { return _Gnum; } set { _Gnum = value; this.NotifyPropertyChanged("Gnum"); } }
        public string HGCMCODE { get { return _HGCMCODE; } set { _HGCMCODE = value; this.NotifyPropertyChanged("HGCMCODE"); } }
        public string HGCMNAME { get { return _HGCMNAME; } set { _HGCMNAME = value; this.NotifyPropertyChanged("HGCMNAME"); } }
        public string Hscode { get { return _Hscode; } set { _Hscode = value; this.NotifyPropertyChanged("Hscode"); } }
        /// <summary>
        /// Only ID carries the Property attribute with "Key"; id, KeyValue and the other ID-like
        /// columns do not. Reflection that looks up ID while ignoring case, for example
        /// Type.GetProperty with BindingFlags.IgnoreCase, finds both ID and id and reports an
        /// ambiguous match.
        /// </summary>
        [Property("Key")]
        public string ID { get { return _ID; } set { _ID = value; this.NotifyPropertyChanged("ID"); } }
        public string INV_NO { get { return _INV_NO; } set { _INV_NO = value; this.NotifyPropertyChanged("INV_NO"); } }
        /// <summary>
        /// KeyValue is filled only by callers. Assigning ID does not set it, and it carries no Key
        /// marking.
        /// </summary>
        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string LDLP_NO { get { return _LDLP_NO; } set { _LDLP_NO = value; this.NotifyPropertyChanged("LDLP_NO"); } }
        /// <summary>
        /// LJ_DATE takes any string; no parsing or format check happens here.
        /// </summary>
        public string LJ_DATE { get { return _LJ_DATE; } set { _LJ_DATE = value; this.NotifyPropertyChanged("LJ_DATE"); } }
        public string LinkNumbers { get { return _LinkNumbers; } set { _LinkNumbers = value; this.NotifyPropertyChanged("LinkNumbers"); } }
        public string NOTE { get { return _NOTE; } set { _NOTE = value; this.NotifyPropertyChanged("NOTE"); } }
        /// <summary>
        /// These three fields sit between the properties instead of in the model region. _Pari and
        /// _Qua are nullable, so null marks a missing figure and stays distinct from 0.
        /// </summary>
        private string _WarrantNo;
        private decimal? _Pari;
        private decimal? _Qua;
        /// <summary>备案号, 净重, 数量 (the doubtful-point screen's duplicate 备案号 check reads them)</summary>
        public string WarrantNo { get { return _WarrantNo; } set { _WarrantNo = value; this.NotifyPropertyChanged("WarrantNo"); } }
        /// <summary>
        /// Pari and Qua keep null as given, so a check comparing them must handle null before doing
        /// arithmetic. In C#, null plus a number gives null.
        /// </summary>
        public decimal? Pari { get { return _Pari; } set { _Pari = value; this.NotifyPropertyChanged("Pari"); } }
        public decimal? Qua { get { return _Qua; } set { _Qua = value; this.NotifyPropertyChanged("Qua"); } }
        public string Num { get { return _Num; } set { _Num = value; this.NotifyPropertyChanged("Num"); } }
        public string Place_code { get { return _Place_code; } set { _Place_code = value; this.NotifyPropertyChanged("Place_code"); } }
        public string ProductItem { get { return _ProductItem; } set { _ProductItem = value; this.NotifyPropertyChanged("ProductItem"); } }
        /// <summary>
        /// QNT holds a decimal while qnt further down holds text; setting one leaves the other
        /// unchanged.
        /// </summary>
        public decimal QNT { get { return _QNT; } set { _QNT = value; this.NotifyPropertyChanged("QNT"); } }
        public string Remark { get { return _Remark; } set { _Remark = value; this.NotifyPropertyChanged("Remark"); } }
        public string SBCMCODE { get { return _SBCMCODE; } set { _SBCMCODE = value; this.NotifyPropertyChanged("SBCMCODE"); } }
        public string SBCMNAME { get { return _SBCMNAME; } set { _SBCMNAME = value; this.NotifyPropertyChanged("SBCMNAME"); } }
        public string SB_PC { get { return _SB_PC; } set { _SB_PC = value; this.NotifyPropertyChanged("SB_PC"); } }
        public string SB_YM { get { return _SB_YM; } set { _SB_YM = value; this.NotifyPropertyChanged("SB_YM"); } }
        public string SCRQ { get { return _SCRQ; } set { _SCRQ = value; this.NotifyPropertyChanged("SCRQ"); } }
        /// <summary>
        /// SerialNumber and Serial_number differ only by an underscore and are two independent
        /// strings.
        /// </summary>
        public string SerialNumber { get { return _SerialNumber; } set { _SerialNumber = value; this.NotifyPropertyChanged("SerialNumber"); } }
        public string Serial_number { get { return _Serial_number; } set { _Serial_number = value; this.NotifyPropertyChanged("Serial_number"); } }
        public decimal USD_AMT { get { return _USD_AMT; } set { _USD_AMT = value; this.NotifyPropertyChanged("USD_AMT"); } }
        /// <summary>
        /// USD_HL is text while usd_hl below is a decimal, and the two are never kept in step.
        /// </summary>
        public string USD_HL { get { return _USD_HL; } set { _USD_HL = value; this.NotifyPropertyChanged("USD_HL"); } }
        public string WL_CODE { get { return _WL_CODE; } set { _WL_CODE = value; this.NotifyPropertyChanged("WL_CODE"); } }
        public string YWLX { get { return _YWLX; } set { _YWLX = value; this.NotifyPropertyChanged("YWLX"); } }
        public string YWLXCODE { get { return _YWLXCODE; } set { _YWLXCODE = value; this.NotifyPropertyChanged("YWLXCODE"); } }
        /// <summary>
        /// amt is a decimal of its own, separate from USD_AMT, usd_amt, yb_amt and JE; no total is
        /// computed from them.
        /// </summary>
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string bgd_date { get { return _bgd_date; } set { _bgd_date = value; this.NotifyPropertyChanged("bgd_date"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string c_seqid { get { return _c_seqid; } set { _c_seqid = value; this.NotifyPropertyChanged("c_seqid"); } }
        public string cbusinesstype { get { return _cbusinesstype; } set { _cbusinesstype = value; this.NotifyPropertyChanged("cbusinesstype"); } }
        public string chinesename { get { return _chinesename; } set { _chinesename = value; this.NotifyPropertyChanged("chinesename"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string create_time { get { return _create_time; } set { _create_time = value; this.NotifyPropertyChanged("create_time"); } }
        public string ddrq { get { return _ddrq; } set { _ddrq = value; this.NotifyPropertyChanged("ddrq"); } }
        public string dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; this.NotifyPropertyChanged("dlzm_no"); } }
        public string dpcode { get { return _dpcode; } set { _dpcode = value; this.NotifyPropertyChanged("dpcode"); } }
        public string e_cmcode { get { return _e_cmcode; } set { _e_cmcode = value; this.NotifyPropertyChanged("e_cmcode"); } }
        public decimal e_qty_percent { get { return _e_qty_percent; } set { _e_qty_percent = value; this.NotifyPropertyChanged("e_qty_percent"); } }
        public string e_sb_cmcode { get { return _e_sb_cmcode; } set { _e_sb_cmcode = value; this.NotifyPropertyChanged("e_sb_cmcode"); } }
        public string edoc_id { get { return _edoc_id; } set { _edoc_id = value; this.NotifyPropertyChanged("edoc_id"); } }
        /// <summary>
        /// flag is free text; the class checks no allowed values.
        /// </summary>
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string gnr_invt_no { get { return _gnr_invt_no; } set { _gnr_invt_no = value; this.NotifyPropertyChanged("gnr_invt_no"); } }
        public string hgcmname { get { return _hgcmname; } set { _hgcmname = value; this.NotifyPropertyChanged("hgcmname"); } }
        public string hgdjc_no { get { return _hgdjc_no; } set { _hgdjc_no = value; this.NotifyPropertyChanged("hgdjc_no"); } }
        /// <summary>
        /// id is a separate string from ID and carries no Key marking, so assigning it leaves ID as
        /// it was.
        /// </summary>
        public string id { get { return _id; } set { _id = value; this.NotifyPropertyChanged("id"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public string item_no { get { return _item_no; } set { _item_no = value; this.NotifyPropertyChanged("item_no"); } }
        public string jgbh { get { return _jgbh; } set { _jgbh = value; this.NotifyPropertyChanged("jgbh"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        /// <summary>
        /// ldlp_no_color is a plain string stored as given; the class attaches no behaviour to it
        /// or to ldlp_no.
        /// </summary>
        public string ldlp_no_color { get { return _ldlp_no_color; } set { _ldlp_no_color = value; this.NotifyPropertyChanged("ldlp_no_color"); } }
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        /// <summary>
        /// ljdate defaults to DateTime.MinValue because it is not nullable, while lj_date above
        /// defaults to null; the two are never kept in step.
        /// </summary>
        public DateTime ljdate { get { return _ljdate; } set { _ljdate = value; this.NotifyPropertyChanged("ljdate"); } }
        public string maxsinglenum { get { return _maxsinglenum; } set { _maxsinglenum = value; this.NotifyPropertyChanged("maxsinglenum"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string price { get { return _price; } set { _price = value; this.NotifyPropertyChanged("price"); } }
        public string qksm { get { return _qksm; } set { _qksm = value; this.NotifyPropertyChanged("qksm"); } }
        /// <summary>
        /// qnt and rmb_amt hold numbers as text, so any text, whether numeric or not, is stored as
        /// given without validation.
        /// </summary>
        public string qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        /// <summary>
        /// sb_pc and sb_ym repeat SB_PC and SB_YM in lower case and keep their own values; sb_no
        /// has no upper-case twin here.
        /// </summary>
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sbcmcode { get { return _sbcmcode; } set { _sbcmcode = value; this.NotifyPropertyChanged("sbcmcode"); } }
        public string sbcmname { get { return _sbcmname; } set { _sbcmname = value; this.NotifyPropertyChanged("sbcmname"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string spxh { get { return _spxh; } set { _spxh = value; this.NotifyPropertyChanged("spxh"); } }
        /// <summary>
        /// tssb_ID is a separate string from ID and is not marked with the Property attribute.
        /// </summary>
        public string tssb_ID { get { return _tssb_ID; } set { _tssb_ID = value; this.NotifyPropertyChanged("tssb_ID"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        /// <summary>
        /// usd_hl is a decimal and reads 0 when unset, unlike USD_HL, which reads null.
        /// </summary>
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public string xsddm { get { return _xsddm; } set { _xsddm = value; this.NotifyPropertyChanged("xsddm"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public string yw_no { get { return _yw_no; } set { _yw_no = value; this.NotifyPropertyChanged("yw_no"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
        public string zsxlh { get { return _zsxlh; } set { _zsxlh = value; this.NotifyPropertyChanged("zsxlh"); } }
    
        #region 调用方使用的列
        /// <summary>
        /// This block and the next sit under the same heading but are separate regions; their
        /// fields follow the same assign-then-notify pattern.
        /// </summary>
        private string _RLTNO;
        private string _TRADENO;
        public string RLTNO { get { return _RLTNO; } set { _RLTNO = value; this.NotifyPropertyChanged("RLTNO"); } }
        public string TRADENO { get { return _TRADENO; } set { _TRADENO = value; this.NotifyPropertyChanged("TRADENO"); } }
        #endregion
    
        #region 调用方使用的列
        /// <summary>
        /// In this region each private field is declared right before its property instead of in
        /// the model region; the behaviour is the same.
        /// </summary>
        private string _BAOGUANH;
        public string BAOGUANH { get { return _BAOGUANH; } set { _BAOGUANH = value; this.NotifyPropertyChanged("BAOGUANH"); } }
        private string _BH_Head;
        public string BH_Head { get { return _BH_Head; } set { _BH_Head = value; this.NotifyPropertyChanged("BH_Head"); } }
        private string _CLASS;
        public string CLASS { get { return _CLASS; } set { _CLASS = value; this.NotifyPropertyChanged("CLASS"); } }
        private string _CT_CODE;
        public string CT_CODE { get { return _CT_CODE; } set { _CT_CODE = value; this.NotifyPropertyChanged("CT_CODE"); } }
        private string _CT_CODE_SEQ;
        /// <summary>
        /// CT_CODE and CT_CODE_SEQ, like CT_TYPE and CT_TYPE_CODE, are independent strings; none is
        /// derived from its partner.
        /// </summary>
        public string CT_CODE_SEQ { get { return _CT_CODE_SEQ; } set { _CT_CODE_SEQ = value; this.NotifyPropertyChanged("CT_CODE_SEQ"); } }
        private string _CT_TYPE;
        public string CT_TYPE { get { return _CT_TYPE; } set { _CT_TYPE = value; this.NotifyPropertyChanged("CT_TYPE"); } }
        private string _CT_TYPE_CODE;
        public string CT_TYPE_CODE { get { return _CT_TYPE_CODE; } set { _CT_TYPE_CODE = value; this.NotifyPropertyChanged("CT_TYPE_CODE"); } }
        private string _C_BG;
        public string C_BG { get { return _C_BG; } set { _C_BG = value; this.NotifyPropertyChanged("C_BG"); } }
        private string _ClueEntity;
        /// <summary>
        /// ClueEntity is a string, not an object reference, so it holds whatever text callers
        /// store.
        /// </summary>
        public string ClueEntity { get { return _ClueEntity; } set { _ClueEntity = value; this.NotifyPropertyChanged("ClueEntity"); } }
        private string _Company;
        public string Company { get { return _Company; } set { _Company = value; this.NotifyPropertyChanged("Company"); } }
        private string _DDDJXH;
        public string DDDJXH { get { return _DDDJXH; } set { _DDDJXH = value; this.NotifyPropertyChanged("DDDJXH"); } }
        private string _ERP_INVOICE_SEQ;
        public string ERP_INVOICE_SEQ { get { return _ERP_INVOICE_SEQ; } set { _ERP_INVOICE_SEQ = value; this.NotifyPropertyChanged("ERP_INVOICE_SEQ"); } }
        private string _IMPORTGUBUN;
        public string IMPORTGUBUN { get { return _IMPORTGUBUN; } set { _IMPORTGUBUN = value; this.NotifyPropertyChanged("IMPORTGUBUN"); } }
        private string _SBNY;
        public string SBNY { get { return _SBNY; } set { _SBNY = value; this.NotifyPropertyChanged("SBNY"); } }
        private string _SERNAME_2015;
        public string SERNAME_2015 { get { return _SERNAME_2015; } set { _SERNAME_2015 = value; this.NotifyPropertyChanged("SERNAME_2015"); } }
        private string _SI_DATE;
        public string SI_DATE { get { return _SI_DATE; } set { _SI_DATE = value; this.NotifyPropertyChanged("SI_DATE"); } }
        private string _SPDM;
        public string SPDM { get { return _SPDM; } set { _SPDM = value; this.NotifyPropertyChanged("SPDM"); } }
        private string _ddshipments;
        public string ddshipments { get { return _ddshipments; } set { _ddshipments = value; this.NotifyPropertyChanged("ddshipments"); } }
        private string _ddshipmentscode;
        public string ddshipmentscode { get { return _ddshipmentscode; } set { _ddshipmentscode = value; this.NotifyPropertyChanged("ddshipmentscode"); } }
        private string _ddshipmentscode2;
        /// <summary>
        /// ddshipments, ddshipmentscode and ddshipmentscode2 are three unrelated stores; setting
        /// one leaves the others as they were.
        /// </summary>
        public string ddshipmentscode2 { get { return _ddshipmentscode2; } set { _ddshipmentscode2 = value; this.NotifyPropertyChanged("ddshipmentscode2"); } }
        /// <summary>
        /// _BG_DATE is a non-nullable DateTime, so it cannot record a missing date and unset rows
        /// read DateTime.MinValue. bgd_date above is text and independent of it.
        /// </summary>
        private DateTime _BG_DATE;
        public DateTime BG_DATE { get { return _BG_DATE; } set { _BG_DATE = value; this.NotifyPropertyChanged("BG_DATE"); } }
        private decimal _JE;
        public decimal JE { get { return _JE; } set { _JE = value; this.NotifyPropertyChanged("JE"); } }
        private decimal _SL;
        /// <summary>
        /// SL here and sl above are separate decimals, and reflection that ignores case finds both.
        /// </summary>
        public decimal SL { get { return _SL; } set { _SL = value; this.NotifyPropertyChanged("SL"); } }
        private decimal _TSE;
        /// <summary>
        /// TSE and TSL are decimals with no range check. As with every setter in the class,
        /// assigning them only stores the value and sends the notice; nothing is recalculated.
        /// </summary>
        public decimal TSE { get { return _TSE; } set { _TSE = value; this.NotifyPropertyChanged("TSE"); } }
        private decimal _TSL;
        public decimal TSL { get { return _TSL; } set { _TSL = value; this.NotifyPropertyChanged("TSL"); } }
        #endregion
    }
}
