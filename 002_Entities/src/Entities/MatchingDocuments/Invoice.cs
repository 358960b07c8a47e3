/*
 * Models one Invoice row. The model region holds identifiers, amounts, dates and selection flags,
 * and three appended caller-side regions add matching state, tax balances and further amounts.
 * Every property is a plain stored value: its setter assigns the private field and then calls the
 * inherited NotifyPropertyChanged with the property name as a literal. This happens on every
 * assignment, including ones that do not change the value. Nothing in the class computes totals or
 * keeps related values such as je, se and Amt consistent.
 */
using System;

namespace Entities.MatchingDocuments
{
    /// <summary>
    /// Invoice 表的行
    /// </summary>
    public class Invoice : ParentClass
    {
        #region model
        private string _AgreementID;
        private decimal _Amt;
        /// <summary>
        /// _Currency and the later _currency are distinct fields differing only in case. Setting
        /// Currency leaves currency null, and a case-insensitive name lookup cannot separate them.
        /// </summary>
        private string _Currency;
        private string _Headguid;
        /// <summary>
        /// _ID is a plain string set from outside. Nothing here generates it or rejects a null,
        /// empty or duplicate value.
        /// </summary>
        private string _ID;
        private string _InputCode;
        /// <summary>
        /// The invoice number can sit in several independent fields: _InvoiceNo, _invoice_no,
        /// _fp_no and the later _InvoiceNumbe. None is copied into another, so callers must read
        /// the one their source wrote.
        /// </summary>
        private string _InvoiceNo;
        /// <summary>
        /// _IsSelected and _IsSelectedFp are separate flags, as are _iszdpp and _iszdpp2. All start
        /// false, and toggling one never changes its pair.
        /// </summary>
        private bool _IsSelected;
        private bool _IsSelectedFp;
        /// <summary>
        /// The decimal fields default to 0, so a missing quantity, price or tax cannot be told
        /// apart from a real zero.
        /// </summary>
        private decimal _dj;
        private string _dw;
        private string _fp_dm;
        private string _fp_no;
        private string _fpcode_ID;
        private string _gfswsbh;
        private string _ggxh;
        private string _hg_inv_t_id;
        private string _hwmc;
        private string _invoice_code;
        private string _invoice_no;
        private bool _iszdpp;
        private bool _iszdpp2;
        private decimal _je;
        /// <summary>
        /// _kprq and _readin_da are non-nullable DateTime, so a row whose date was never set
        /// reports DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _kprq;
        private string _note;
        private string _nx_flag;
        private string _pp_flag;
        private decimal _qnt;
        private DateTime _readin_da;
        private decimal _se;
        private decimal _sl;
        private string _spxh;
        private string _xfswsbh;
        private decimal _yz_qnt;
        private decimal _yzjs_amt;
        #endregion

        public string AgreementID { get { return _AgreementID; } set { _AgreementID = value; this.NotifyPropertyChanged("AgreementID"); } }
        public decimal Amt { get { return _Amt; } set { _Amt = value; this.NotifyPropertyChanged("Amt"); } }
        public string Currency { get { return _Currency; } set { _Currency = value; this.NotifyPropertyChanged("Currency"); } }
        public string Headguid { get { return _Headguid; } set { _Headguid = value; this.NotifyPropertyChanged("Headguid"); } }
        /// <summary>
        /// ID is the sole member tagged Property("Key"). If it is renamed, the notification literal
        /// "ID" in its setter must be renamed with it.
        /// </summary>
        [Property("Key")]
        public string ID { get { return _ID; } set { _ID = value; this.NotifyPropertyChanged("ID"); } }
        public string InputCode { get { return _InputCode; } set { _InputCode = value; this.NotifyPropertyChanged("InputCode"); } }
        public string InvoiceNo { get { return _InvoiceNo; } set { _InvoiceNo = value; this.NotifyPropertyChanged("InvoiceNo"); } }
        /// <summary>
        /// IsSelected and IsSelectedFp notify like data columns, so flipping a selection raises a
        /// change notification just as editing an amount does.
        /// </summary>
        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.NotifyPropertyChanged("IsSelected"); } }
        public bool IsSelectedFp { get { return _IsSelectedFp; } set { _IsSelectedFp = value; this.NotifyPropertyChanged("IsSelectedFp"); } }
        public decimal dj { get { return _dj; } set { _dj = value; this.NotifyPropertyChanged("dj"); } }
        public string dw { get { return _dw; } set { _dw = value; this.NotifyPropertyChanged("dw"); } }
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        public string fp_no { get { return _fp_no; } set { _fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        public string fpcode_ID { get { return _fpcode_ID; } set { _fpcode_ID = value; this.NotifyPropertyChanged("fpcode_ID"); } }
        public string gfswsbh { get { return _gfswsbh; } set { _gfswsbh = value; this.NotifyPropertyChanged("gfswsbh"); } }
        public string ggxh { get { return _ggxh; } set { _ggxh = value; this.NotifyPropertyChanged("ggxh"); } }
        public string hg_inv_t_id { get { return _hg_inv_t_id; } set { _hg_inv_t_id = value; this.NotifyPropertyChanged("hg_inv_t_id"); } }
        public string hwmc { get { return _hwmc; } set { _hwmc = value; this.NotifyPropertyChanged("hwmc"); } }
        public string invoice_code { get { return _invoice_code; } set { _invoice_code = value; this.NotifyPropertyChanged("invoice_code"); } }
        public string invoice_no { get { return _invoice_no; } set { _invoice_no = value; this.NotifyPropertyChanged("invoice_no"); } }
        public bool iszdpp { get { return _iszdpp; } set { _iszdpp = value; this.NotifyPropertyChanged("iszdpp"); } }
        public bool iszdpp2 { get { return _iszdpp2; } set { _iszdpp2 = value; this.NotifyPropertyChanged("iszdpp2"); } }
        public decimal je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public DateTime kprq { get { return _kprq; } set { _kprq = value; this.NotifyPropertyChanged("kprq"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string nx_flag { get { return _nx_flag; } set { _nx_flag = value; this.NotifyPropertyChanged("nx_flag"); } }
        public string pp_flag { get { return _pp_flag; } set { _pp_flag = value; this.NotifyPropertyChanged("pp_flag"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public DateTime readin_da { get { return _readin_da; } set { _readin_da = value; this.NotifyPropertyChanged("readin_da"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string spxh { get { return _spxh; } set { _spxh = value; this.NotifyPropertyChanged("spxh"); } }
        public string xfswsbh { get { return _xfswsbh; } set { _xfswsbh = value; this.NotifyPropertyChanged("xfswsbh"); } }
        public decimal yz_qnt { get { return _yz_qnt; } set { _yz_qnt = value; this.NotifyPropertyChanged("yz_qnt"); } }
        public decimal yzjs_amt { get { return _yzjs_amt; } set { _yzjs_amt = value; this.NotifyPropertyChanged("yzjs_amt"); } }
    
        #region 调用方使用的列
        /// <summary>
        /// _GasMatchState and _TmpData are free-form strings. Nothing in this class sets them, so
        /// they stay null until caller code assigns them.
        /// </summary>
        private string _GasMatchState;
        private decimal _PurchaseExcludeTaxInvoiceJh;
        private decimal _PurchaseTaxInvoice;
        /// <summary>
        /// _TaxBalanceValueTen and _TaxBalanceValueTwenty are independent decimals. Neither is
        /// derived from the other or from se, and both start at 0.
        /// </summary>
        private decimal _TaxBalanceValueTen;
        private decimal _TaxBalanceValueTwenty;
        private string _TmpData;
        private decimal _UpperSum;
        private decimal _yhx_amt;
        public string GasMatchState { get { return _GasMatchState; } set { _GasMatchState = value; this.NotifyPropertyChanged("GasMatchState"); } }
        public decimal PurchaseExcludeTaxInvoiceJh { get { return _PurchaseExcludeTaxInvoiceJh; } set { _PurchaseExcludeTaxInvoiceJh = value; this.NotifyPropertyChanged("PurchaseExcludeTaxInvoiceJh"); } }
        public decimal PurchaseTaxInvoice { get { return _PurchaseTaxInvoice; } set { _PurchaseTaxInvoice = value; this.NotifyPropertyChanged("PurchaseTaxInvoice"); } }
        public decimal TaxBalanceValueTen { get { return _TaxBalanceValueTen; } set { _TaxBalanceValueTen = value; this.NotifyPropertyChanged("TaxBalanceValueTen"); } }
        public decimal TaxBalanceValueTwenty { get { return _TaxBalanceValueTwenty; } set { _TaxBalanceValueTwenty = value; this.NotifyPropertyChanged("TaxBalanceValueTwenty"); } }
        public string TmpData { get { return _TmpData; } set { _TmpData = value; this.NotifyPropertyChanged("TmpData"); } }
        public decimal UpperSum { get { return _UpperSum; } set { _UpperSum = value; this.NotifyPropertyChanged("UpperSum"); } }
        public decimal yhx_amt { get { return _yhx_amt; } set { _yhx_amt = value; this.NotifyPropertyChanged("yhx_amt"); } }
        #endregion
    
        #region 调用方使用的列
        private string _currency;
        private string _item_num;
        private string _ptname;
        public string currency { get { return _currency; } set { _currency = value; this.NotifyPropertyChanged("currency"); } }
        public string item_num { get { return _item_num; } set { _item_num = value; this.NotifyPropertyChanged("item_num"); } }
        public string ptname { get { return _ptname; } set { _ptname = value; this.NotifyPropertyChanged("ptname"); } }
        /// <summary>
        /// _InvoiceNumbe is a separate field from _InvoiceNo and keeps its own spelling. Its
        /// notification literal "InvoiceNumbe" must match the property name exactly.
        /// </summary>
        private string _InvoiceNumbe;
        public string InvoiceNumbe { get { return _InvoiceNumbe; } set { _InvoiceNumbe = value; this.NotifyPropertyChanged("InvoiceNumbe"); } }
        #endregion
    
        #region 调用方使用的列 (amounts 011 IntelligentReportDataCheckLogic.ExportDetailDeclaration adds onto yzjs_amt)
        /// <summary>
        /// _ckjh_amt is decimal here, while ExportDetails.ckjh_amt is a string. Moving the value
        /// between the two classes needs a parse in one direction and a format in the other.
        /// </summary>
        private decimal _jh_amt;
        private decimal _jhsb_amt;
        private decimal _ckjh_amt;
        public decimal jh_amt { get { return _jh_amt; } set { _jh_amt = value; this.NotifyPropertyChanged("jh_amt"); } }
        public decimal jhsb_amt { get { return _jhsb_amt; } set { _jhsb_amt = value; this.NotifyPropertyChanged("jhsb_amt"); } }
        /// <summary>
        /// Setting jh_amt, jhsb_amt or ckjh_amt does not change yzjs_amt. Any addition onto it has
        /// to be done by the code that sets these values.
        /// </summary>
        public decimal ckjh_amt { get { return _ckjh_amt; } set { _ckjh_amt = value; this.NotifyPropertyChanged("ckjh_amt"); } }
        #endregion
    }
}
