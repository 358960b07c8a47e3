/*
 * Holds one hwcksb_info row as a bindable object with three groups of members: the table columns,
 * the columns callers read, and the values the add/modify dialog edits. Most properties store
 * their field and then call NotifyPropertyChanged with their own name on every assignment. The six
 * upper-case line columns FCDNO through ID are auto-properties and make no such call. hwcksb_ID is
 * the only property tagged Property("Key"). Dates come as DateTime?, non-nullable DateTime or
 * plain strings, so an unset date reads null, DateTime.MinValue or null depending on the member.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// hwcksb_info 表的行
    /// </summary>
    public class hwcksb_info : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// CMCODE here and cmcode below are two distinct fields because C# names are
        /// case-sensitive. Assigning one leaves the other unchanged, and each notifies under its
        /// own spelling.
        /// </summary>
        private string _CMCODE;
        private string _DeclarationEnterpriseName;
        private string _IeFlag;
        /// <summary>
        /// InfoChangeTime is stored as a string, unlike updtime, which is a DateTime.
        /// </summary>
        private string _InfoChangeTime;
        /// <summary>
        /// KeyValue is a plain column; the key tag sits on hwcksb_ID.
        /// </summary>
        private string _KeyValue;
        private string _bb_trademode;
        private string _bgd_no;
        private string _bgdh;
        /// <summary>
        /// bicode is a table column while biname sits in the dialog block below; they are separate
        /// fields with no link between them in this class.
        /// </summary>
        private string _bicode;
        private decimal _bottomcollection;
        private string _bottomcollectionextype;
        private string _businesstype;
        private string _cmaddress;
        private string _cmcode;
        private string _cmname;
        /// <summary>
        /// cusfee and the other decimal columns read 0 until set, so a zero can mean either never
        /// filled or set to zero.
        /// </summary>
        private decimal _cusfee;
        private string _declare_no;
        private string _declarecustomsno;
        private string _dlzm_no;
        /// <summary>
        /// fh_sbh is a non-nullable DateTime, so an unset value reads DateTime.MinValue rather than
        /// null.
        /// </summary>
        private DateTime _fh_sbh;
        private string _gdh;
        private string _goodsgname;
        private string _goodsno;
        /// <summary>
        /// guaranteeamount and guaranteeratio are stored separately; no code here combines one with
        /// the other.
        /// </summary>
        private decimal _guaranteeamount;
        private decimal _guaranteeratio;
        private string _hwck_sb_cmcode;
        private string _hwcksb_ID;
        private string _inv_no;
        /// <summary>
        /// jxs_date and lj_date are nullable and read null until they are set.
        /// </summary>
        private DateTime? _jxs_date;
        private DateTime? _lj_date;
        private string _lot_no;
        private decimal _nonrefundtax;
        private string _note;
        /// <summary>
        /// nsl1 is the only double, and the other numeric columns are decimal. C# has no implicit
        /// conversion between double and decimal, so combining nsl1 with them needs an explicit
        /// cast.
        /// </summary>
        private double _nsl1;
        private string _opid;
        private string _outputitemno;
        private string _outputorderno;
        private string _precode;
        private string _premiss;
        private string _qyg_gdm;
        private string _qyg_sj;
        /// <summary>
        /// refundratio, refundtax, nonrefundtax, taxratio and taxableprice are each stored as set;
        /// the class computes none of them from the others.
        /// </summary>
        private decimal _refundratio;
        private decimal _refundtax;
        private decimal _rmbprice;
        private string _sb_cmcode;
        private string _sb_no;
        private string _sb_ym;
        private string _sbqy_code;
        private string _sbqy_name;
        private string _spencode;
        private string _tax_code;
        private decimal _taxableprice;
        private decimal _taxratio;
        /// <summary>
        /// total_value is an int, so it holds whole numbers only and reads 0 until set.
        /// </summary>
        private int _total_value;
        private decimal _totalbottomcollection;
        private decimal _ud_zyl;
        /// <summary>
        /// updtime is also non-nullable and reads DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _updtime;
        private decimal _usdccfzb;
        private decimal _usdtczb;
        private decimal _usdzgzccfzb;
        /// <summary>
        /// ywlx, ywlx_code, ywlx_name and ywlx_type are four independent strings, so setting one
        /// does not fill the others.
        /// </summary>
        private string _vc_code;
        private string _ywlx;
        private string _ywlx_code;
        private string _ywlx_name;
        private string _ywlx_type;
        private decimal _zddzb;
        /// <summary>
        /// The field and property use non-ASCII names. The string passed to NotifyPropertyChanged
        /// repeats the same characters, so the notified name matches the property.
        /// </summary>
        private string _报送信息;
        #endregion

        /// <summary>
        /// Every setter in this block stores first and notifies second with no equality check, so
        /// assigning an unchanged value still calls NotifyPropertyChanged.
        /// </summary>
        public string CMCODE { get { return _CMCODE; } set { _CMCODE = value; this.NotifyPropertyChanged("CMCODE"); } }
        public string DeclarationEnterpriseName { get { return _DeclarationEnterpriseName; } set { _DeclarationEnterpriseName = value; this.NotifyPropertyChanged("DeclarationEnterpriseName"); } }
        public string IeFlag { get { return _IeFlag; } set { _IeFlag = value; this.NotifyPropertyChanged("IeFlag"); } }
        public string InfoChangeTime { get { return _InfoChangeTime; } set { _InfoChangeTime = value; this.NotifyPropertyChanged("InfoChangeTime"); } }
        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string bb_trademode { get { return _bb_trademode; } set { _bb_trademode = value; this.NotifyPropertyChanged("bb_trademode"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string bgdh { get { return _bgdh; } set { _bgdh = value; this.NotifyPropertyChanged("bgdh"); } }
        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public decimal bottomcollection { get { return _bottomcollection; } set { _bottomcollection = value; this.NotifyPropertyChanged("bottomcollection"); } }
        /// <summary>
        /// bottomcollectionextype is a string beside the decimals bottomcollection and
        /// totalbottomcollection; the class keeps no running total of bottomcollection values.
        /// </summary>
        public string bottomcollectionextype { get { return _bottomcollectionextype; } set { _bottomcollectionextype = value; this.NotifyPropertyChanged("bottomcollectionextype"); } }
        public string businesstype { get { return _businesstype; } set { _businesstype = value; this.NotifyPropertyChanged("businesstype"); } }
        public string cmaddress { get { return _cmaddress; } set { _cmaddress = value; this.NotifyPropertyChanged("cmaddress"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public decimal cusfee { get { return _cusfee; } set { _cusfee = value; this.NotifyPropertyChanged("cusfee"); } }
        public string declare_no { get { return _declare_no; } set { _declare_no = value; this.NotifyPropertyChanged("declare_no"); } }
        public string declarecustomsno { get { return _declarecustomsno; } set { _declarecustomsno = value; this.NotifyPropertyChanged("declarecustomsno"); } }
        public string dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; this.NotifyPropertyChanged("dlzm_no"); } }
        public DateTime fh_sbh { get { return _fh_sbh; } set { _fh_sbh = value; this.NotifyPropertyChanged("fh_sbh"); } }
        public string gdh { get { return _gdh; } set { _gdh = value; this.NotifyPropertyChanged("gdh"); } }
        public string goodsgname { get { return _goodsgname; } set { _goodsgname = value; this.NotifyPropertyChanged("goodsgname"); } }
        public string goodsno { get { return _goodsno; } set { _goodsno = value; this.NotifyPropertyChanged("goodsno"); } }
        public decimal guaranteeamount { get { return _guaranteeamount; } set { _guaranteeamount = value; this.NotifyPropertyChanged("guaranteeamount"); } }
        public decimal guaranteeratio { get { return _guaranteeratio; } set { _guaranteeratio = value; this.NotifyPropertyChanged("guaranteeratio"); } }
        public string hwck_sb_cmcode { get { return _hwck_sb_cmcode; } set { _hwck_sb_cmcode = value; this.NotifyPropertyChanged("hwck_sb_cmcode"); } }
        /// <summary>
        /// hwcksb_ID is the one Property("Key")-tagged member across all three groups.
        /// </summary>
        [Property("Key")]
        public string hwcksb_ID { get { return _hwcksb_ID; } set { _hwcksb_ID = value; this.NotifyPropertyChanged("hwcksb_ID"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public DateTime? jxs_date { get { return _jxs_date; } set { _jxs_date = value; this.NotifyPropertyChanged("jxs_date"); } }
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string lot_no { get { return _lot_no; } set { _lot_no = value; this.NotifyPropertyChanged("lot_no"); } }
        public decimal nonrefundtax { get { return _nonrefundtax; } set { _nonrefundtax = value; this.NotifyPropertyChanged("nonrefundtax"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public double nsl1 { get { return _nsl1; } set { _nsl1 = value; this.NotifyPropertyChanged("nsl1"); } }
        public string opid { get { return _opid; } set { _opid = value; this.NotifyPropertyChanged("opid"); } }
        public string outputitemno { get { return _outputitemno; } set { _outputitemno = value; this.NotifyPropertyChanged("outputitemno"); } }
        public string outputorderno { get { return _outputorderno; } set { _outputorderno = value; this.NotifyPropertyChanged("outputorderno"); } }
        public string precode { get { return _precode; } set { _precode = value; this.NotifyPropertyChanged("precode"); } }
        public string premiss { get { return _premiss; } set { _premiss = value; this.NotifyPropertyChanged("premiss"); } }
        public string qyg_gdm { get { return _qyg_gdm; } set { _qyg_gdm = value; this.NotifyPropertyChanged("qyg_gdm"); } }
        public string qyg_sj { get { return _qyg_sj; } set { _qyg_sj = value; this.NotifyPropertyChanged("qyg_sj"); } }
        public decimal refundratio { get { return _refundratio; } set { _refundratio = value; this.NotifyPropertyChanged("refundratio"); } }
        public decimal refundtax { get { return _refundtax; } set { _refundtax = value; this.NotifyPropertyChanged("refundtax"); } }
        public decimal rmbprice { get { return _rmbprice; } set { _rmbprice = value; this.NotifyPropertyChanged("rmbprice"); } }
        public string sb_cmcode { get { return _sb_cmcode; } set { _sb_cmcode = value; this.NotifyPropertyChanged("sb_cmcode"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sbqy_code { get { return _sbqy_code; } set { _sbqy_code = value; this.NotifyPropertyChanged("sbqy_code"); } }
        public string sbqy_name { get { return _sbqy_name; } set { _sbqy_name = value; this.NotifyPropertyChanged("sbqy_name"); } }
        public string spencode { get { return _spencode; } set { _spencode = value; this.NotifyPropertyChanged("spencode"); } }
        public string tax_code { get { return _tax_code; } set { _tax_code = value; this.NotifyPropertyChanged("tax_code"); } }
        public decimal taxableprice { get { return _taxableprice; } set { _taxableprice = value; this.NotifyPropertyChanged("taxableprice"); } }
        public decimal taxratio { get { return _taxratio; } set { _taxratio = value; this.NotifyPropertyChanged("taxratio"); } }
        public int total_value { get { return _total_value; } set { _total_value = value; this.NotifyPropertyChanged("total_value"); } }
        public decimal totalbottomcollection { get { return _totalbottomcollection; } set { _totalbottomcollection = value; this.NotifyPropertyChanged("totalbottomcollection"); } }
        public decimal ud_zyl { get { return _ud_zyl; } set { _ud_zyl = value; this.NotifyPropertyChanged("ud_zyl"); } }
        public DateTime updtime { get { return _updtime; } set { _updtime = value; this.NotifyPropertyChanged("updtime"); } }
        public decimal usdccfzb { get { return _usdccfzb; } set { _usdccfzb = value; this.NotifyPropertyChanged("usdccfzb"); } }
        public decimal usdtczb { get { return _usdtczb; } set { _usdtczb = value; this.NotifyPropertyChanged("usdtczb"); } }
        public decimal usdzgzccfzb { get { return _usdzgzccfzb; } set { _usdzgzccfzb = value; this.NotifyPropertyChanged("usdzgzccfzb"); } }
        public string vc_code { get { return _vc_code; } set { _vc_code = value; this.NotifyPropertyChanged("vc_code"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlx_code { get { return _ywlx_code; } set { _ywlx_code = value; this.NotifyPropertyChanged("ywlx_code"); } }
        public string ywlx_name { get { return _ywlx_name; } set { _ywlx_name = value; this.NotifyPropertyChanged("ywlx_name"); } }
        public string ywlx_type { get { return _ywlx_type; } set { _ywlx_type = value; this.NotifyPropertyChanged("ywlx_type"); } }
        public decimal zddzb { get { return _zddzb; } set { _zddzb = value; this.NotifyPropertyChanged("zddzb"); } }
        /// <summary>
        /// The property name, the field name and the notification string all use the same
        /// characters; renaming one without the others breaks the match between the property and
        /// the name it notifies.
        /// </summary>
        public string 报送信息 { get { return _报送信息; } set { _报送信息 = value; this.NotifyPropertyChanged("报送信息"); } }
    
        /// <summary>
        /// ywdh is written in expanded form but behaves like the one-line properties: it stores the
        /// value and then calls NotifyPropertyChanged with the name ywdh.
        /// </summary>
        private string _ywdh;
        public string ywdh
        {
            get { return _ywdh; }
            set { _ywdh = value; NotifyPropertyChanged("ywdh"); }
        }
        #region 调用方使用的列
        /// <summary>
        /// Each caller column below pairs a backing field with a notifying property, declared side
        /// by side rather than in a separate field list.
        /// </summary>
        private string _Fsocialcentercreditcode;
        public string Fsocialcentercreditcode { get { return _Fsocialcentercreditcode; } set { _Fsocialcentercreditcode = value; this.NotifyPropertyChanged("Fsocialcentercreditcode"); } }
        private string _bussid;
        public string bussid { get { return _bussid; } set { _bussid = value; this.NotifyPropertyChanged("bussid"); } }
        private string _dclcpcode;
        public string dclcpcode { get { return _dclcpcode; } set { _dclcpcode = value; this.NotifyPropertyChanged("dclcpcode"); } }
        /// <summary>
        /// exportdate is held as a string, while sb_date below is a DateTime.
        /// </summary>
        private string _exportdate;
        public string exportdate { get { return _exportdate; } set { _exportdate = value; this.NotifyPropertyChanged("exportdate"); } }
        private string _fac99chr1;
        public string fac99chr1 { get { return _fac99chr1; } set { _fac99chr1 = value; this.NotifyPropertyChanged("fac99chr1"); } }
        private string _fn;
        public string fn { get { return _fn; } set { _fn = value; this.NotifyPropertyChanged("fn"); } }
        private string _hw_id;
        public string hw_id { get { return _hw_id; } set { _hw_id = value; this.NotifyPropertyChanged("hw_id"); } }
        private string _name_code;
        public string name_code { get { return _name_code; } set { _name_code = value; this.NotifyPropertyChanged("name_code"); } }
        private string _productno;
        public string productno { get { return _productno; } set { _productno = value; this.NotifyPropertyChanged("productno"); } }
        private string _task_num;
        public string task_num { get { return _task_num; } set { _task_num = value; this.NotifyPropertyChanged("task_num"); } }
        /// <summary>
        /// hl, jz_close_price, jz_amt, jz_hs and je_rmb are separate stored decimals, and none is
        /// derived from another in this class.
        /// </summary>
        private decimal _hl;
        public decimal hl { get { return _hl; } set { _hl = value; this.NotifyPropertyChanged("hl"); } }
        private decimal _jz_close_price;
        public decimal jz_close_price { get { return _jz_close_price; } set { _jz_close_price = value; this.NotifyPropertyChanged("jz_close_price"); } }
        private decimal _jz_amt;
        public decimal jz_amt { get { return _jz_amt; } set { _jz_amt = value; this.NotifyPropertyChanged("jz_amt"); } }
        private decimal _jz_hs;
        public decimal jz_hs { get { return _jz_hs; } set { _jz_hs = value; this.NotifyPropertyChanged("jz_hs"); } }
        private decimal _je_rmb;
        public decimal je_rmb { get { return _je_rmb; } set { _je_rmb = value; this.NotifyPropertyChanged("je_rmb"); } }
        /// <summary>
        /// sb_date is a non-nullable DateTime, so a row where it was never assigned reads
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _sb_date;
        public DateTime sb_date { get { return _sb_date; } set { _sb_date = value; this.NotifyPropertyChanged("sb_date"); } }
        // The HWCKSB line columns the 034 produce page's export-invoice check reads (ProduceAutotrophyViewModel.ExportInvoiceCheck):
        // 分单号, 账册号, 报关单编号, 报关单号, 海关代码, 行号.
        public string FCDNO { get; set; }
        /// <summary>
        /// These auto-properties have no explicit backing field and call no NotifyPropertyChanged,
        /// so a listener on this object is not told when they change; only code that reads them
        /// again sees new values.
        /// </summary>
        public string CM_NO { get; set; }
        public string BGDBH { get; set; }
        public string BGDNO { get; set; }
        public string CUSCOD { get; set; }
        /// <summary>
        /// ID is an ordinary string column, separate from hwcksb_ID, which carries the key tag.
        /// </summary>
        public string ID { get; set; }
        #endregion
        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// The dialog fields repeat the store-then-notify pattern. Several of them, such as yb_hl
        /// and usd_hl, share names with columns in other classes of this namespace, but here each
        /// is its own field on this row.
        /// </summary>
        private string _ss_year;
        private string _hgdjc_no;
        private string _hgcmname;
        private string _sbcmname;
        private string _cmunit;
        /// <summary>
        /// qnt is a decimal, so fractional quantities are kept exactly as set.
        /// </summary>
        private decimal _qnt;
        private string _biname;
        /// <summary>
        /// yb_hl, yb_amt, rmb_amt, usd_hl and usd_amt are stored independently, so setting a rate
        /// does not recompute any amount.
        /// </summary>
        private decimal _yb_hl;
        private decimal _yb_amt;
        private decimal _rmb_amt;
        private decimal _usd_hl;
        private decimal _usd_amt;
        /// <summary>
        /// zssl, tsl, ztsce and ts_amt are likewise plain stored values with no calculation in the
        /// class.
        /// </summary>
        private decimal _zssl;
        private decimal _tsl;
        private decimal _ztsce;
        private decimal _ts_amt;
        /// <summary>
        /// mdts_ym is a string, like sb_ym, not a date.
        /// </summary>
        private string _mdts_ym;
        private string _hxd_no;
        /// <summary>
        /// The four flag fields are strings, so an unset flag reads null rather than any default
        /// code.
        /// </summary>
        private string _sb_flag;
        private string _sh_flag;
        private string _zh_flag;
        private string _by_flag;
        public string ss_year { get { return _ss_year; } set { _ss_year = value; this.NotifyPropertyChanged("ss_year"); } }
        public string hgdjc_no { get { return _hgdjc_no; } set { _hgdjc_no = value; this.NotifyPropertyChanged("hgdjc_no"); } }
        /// <summary>
        /// hgcmname and sbcmname sit beside cmname above as three separate strings, and none is
        /// copied to another on set.
        /// </summary>
        public string hgcmname { get { return _hgcmname; } set { _hgcmname = value; this.NotifyPropertyChanged("hgcmname"); } }
        public string sbcmname { get { return _sbcmname; } set { _sbcmname = value; this.NotifyPropertyChanged("sbcmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public decimal zssl { get { return _zssl; } set { _zssl = value; this.NotifyPropertyChanged("zssl"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public decimal ztsce { get { return _ztsce; } set { _ztsce = value; this.NotifyPropertyChanged("ztsce"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string mdts_ym { get { return _mdts_ym; } set { _mdts_ym = value; this.NotifyPropertyChanged("mdts_ym"); } }
        public string hxd_no { get { return _hxd_no; } set { _hxd_no = value; this.NotifyPropertyChanged("hxd_no"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        public string zh_flag { get { return _zh_flag; } set { _zh_flag = value; this.NotifyPropertyChanged("zh_flag"); } }
        /// <summary>
        /// by_flag, like zh_flag, sh_flag and sb_flag, calls NotifyPropertyChanged under its own
        /// name on every set.
        /// </summary>
        public string by_flag { get { return _by_flag; } set { _by_flag = value; this.NotifyPropertyChanged("by_flag"); } }
        #endregion
    }
}
