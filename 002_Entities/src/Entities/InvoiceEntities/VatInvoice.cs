/*
 * Holds one invoice record as a bindable object: many column properties, a few values computed on
 * read, and alias properties that let other column names reach the same storage. Change
 * notification comes from ParentClass through NotifyPropertyChanged, but only some setters call
 * it. The plain properties in the first region and the auto-properties near the end raise nothing,
 * so a view bound to them shows a new value only when it reads again. VatInvoiceDz lets one record
 * carry a list of records of its own type. Nothing here validates, parses or converts values; each
 * setter stores what it is given.
 */
using System;
using System.Collections.ObjectModel;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// Every notifying setter passes its property name as a string literal to
    /// NotifyPropertyChanged, so renaming a property means updating that string too, or bindings
    /// stop refreshing.
    /// </summary>
    public class VatInvoice : ParentClass
    {
        #region VatInvoice
        /// <summary>
        /// Starts null until something assigns it, so code that iterates the nested records must
        /// check for null first.
        /// </summary>
        ObservableCollection<VatInvoice> _VatInvoiceDz;
        /// <summary>
        /// Replacing the collection raises a change for VatInvoiceDz; adding or removing items
        /// inside it is reported by the ObservableCollection itself, not by this setter.
        /// </summary>
        public ObservableCollection<VatInvoice> VatInvoiceDz { get { return _VatInvoiceDz; } set { _VatInvoiceDz = value; NotifyPropertyChanged("VatInvoiceDz"); } }

        /// <summary>
        /// fpcode_ID and the properties after it, through details, store values without any
        /// notification; UnId below reads and writes fpcode_ID directly.
        /// </summary>
        string _fpcode_ID;
        public string fpcode_ID { get { return _fpcode_ID; } set { _fpcode_ID = value; } }
        string _InvoiceNumber;
        /// <summary>
        /// fp_no is stored in _InvoiceNumber and fp_dm in _InvoiceCode; fph and fpdm below forward
        /// to these two, so either name reads and writes the same value.
        /// </summary>
        public string fp_no { get { return _InvoiceNumber; } set { _InvoiceNumber = value; } }
        string _InvoiceCode;
        public string fp_dm { get { return _InvoiceCode; } set { _InvoiceCode = value; } }
        decimal _Amount;
        /// <summary>
        /// je and yzjs_amt feed NetTaxAmount, which is recomputed on each read, so setting either
        /// changes that result at once even though neither setter raises a notification.
        /// </summary>
        public decimal je { get { return _Amount; } set { _Amount = value; } }
        decimal _TaxRate;
        /// <summary>
        /// sl is the source of slText; a value of zero makes slText empty.
        /// </summary>
        public decimal sl { get { return _TaxRate; } set { _TaxRate = value; } }
        decimal _TaxAmount;
        public decimal se { get { return _TaxAmount; } set { _TaxAmount = value; } }
        string _SellerTaxId;
        public string xfswsbh { get { return _SellerTaxId; } set { _SellerTaxId = value; } }
        string _BuyerTaxId;
        public string gfswsbh { get { return _BuyerTaxId; } set { _BuyerTaxId = value; } }
        DateTime _IssueDate;
        /// <summary>
        /// DateTime properties such as kprq hold DateTime.MinValue until set, because a DateTime
        /// cannot be null.
        /// </summary>
        public DateTime kprq { get { return _IssueDate; } set { _IssueDate = value; } }
        decimal _PaidTaxAmount;
        public decimal yzjs_amt { get { return _PaidTaxAmount; } set { _PaidTaxAmount = value; } }
        string _nx_flag;
        public string nx_flag { get { return _nx_flag; } set { _nx_flag = value; } }
        DateTime _readin_da;
        public DateTime readin_da { get { return _readin_da; } set { _readin_da = value; } }
        string _note;
        public string note { get { return _note; } set { _note = value; } }
        string _pp_flag;
        public string pp_flag { get { return _pp_flag; } set { _pp_flag = value; } }
        string _flag1;
        public string flag1 { get { return _flag1; } set { _flag1 = value; } }
        bool _flag2;
        public bool flag2 { get { return _flag2; } set { _flag2 = value; } }
        string _Specification;
        public string ggxh { get { return _Specification; } set { _Specification = value; } }
        string _DataSource;
        public string sjly { get { return _DataSource; } set { _DataSource = value; } }
        /// <summary>
        /// Read-only display text derived from sjly. It raises no change of its own, so a
        /// view bound to it is not told when sjly changes.
        /// </summary>
        public string sjlyText
        {
            get
            {
                // The comparison is exact and case-sensitive; null, empty, padded or any other
                // value falls through to the empty string.
                if (sjly == "0") { return "手工"; }
                if (sjly == "1") { return "导入"; }
                return "";
            }
        }
        string _AddTime;
        public string AddTime { get { return _AddTime; } set { _AddTime = value; } }
        string _UpdateTime;
        public string UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; } }
        string _CertificationFlag;
        public string rzbz { get { return _CertificationFlag; } set { _CertificationFlag = value; } }
        string _CertificationDate;
        public string rzrq { get { return _CertificationDate; } set { _CertificationDate = value; } }
        string _PurchaseFlag;
        public string jhbz { get { return _PurchaseFlag; } set { _PurchaseFlag = value; } }
        string _SellerShortName;
        public string xxjc { get { return _SellerShortName; } set { _SellerShortName = value; } }
        string _TaxItemCode;
        public string TaxItemCode { get { return _TaxItemCode; } set { _TaxItemCode = value; } }
        string _GoodsName;
        public string hwmc { get { return _GoodsName; } set { _GoodsName = value; } }
        string _Unit;
        public string dw { get { return _Unit; } set { _Unit = value; } }
        string _Quantity;
        /// <summary>
        /// qnt and dj are kept as text while yz_qnt is a decimal, so any arithmetic mixing them
        /// needs a parse first.
        /// </summary>
        public string qnt { get { return _Quantity; } set { _Quantity = value; } }
        decimal _VerifiedQuantity;
        public decimal yz_qnt { get { return _VerifiedQuantity; } set { _VerifiedQuantity = value; } }
        string _UnitPrice;
        public string dj { get { return _UnitPrice; } set { _UnitPrice = value; } }
        DateTime _PurchaseDate;
        public DateTime jhrq { get { return _PurchaseDate; } set { _PurchaseDate = value; } }
        string _PurchaseMonth;
        public string jhyf { get { return _PurchaseMonth; } set { _PurchaseMonth = value; } }
        string _ProductCode;
        public string ProductCode { get { return _ProductCode; } set { _ProductCode = value; } }
        string _DetailListFlag;
        public string qdbz { get { return _DetailListFlag; } set { _DetailListFlag = value; } }
        string _details;
        public string details { get { return _details; } set { _details = value; } }


        string _Cpname;
        public string Cpname { get { return _Cpname; } set { _Cpname = value; } }
        string _TaxpayerRegNo;
        public string TaxpayerRegNo { get { return _TaxpayerRegNo; } set { _TaxpayerRegNo = value; } }
        string _AddressAndtel;
        public string AddressAndtel { get { return _AddressAndtel; } set { _AddressAndtel = value; } }
        string _BankAndbank_no;
        public string BankAndbank_no { get { return _BankAndbank_no; } set { _BankAndbank_no = value; } }
        /// <summary>
        /// From Gf_khname through JshjToUpper, each setter stores the value and then raises a
        /// change notification.
        /// </summary>
        string _Gf_khname; public string Gf_khname
        { get { return _Gf_khname; } set { _Gf_khname = value; this.NotifyPropertyChanged("Gf_khname"); } }
        string _TaxpayerNo; public string TaxpayerNo
        { get { return _TaxpayerNo; } set { _TaxpayerNo = value; this.NotifyPropertyChanged("Gf_nsrdj_no"); } }
        string _Gf_addressAndtel; public string Gf_addressAndtel
        { get { return _Gf_addressAndtel; } set { _Gf_addressAndtel = value; this.NotifyPropertyChanged("Gf_addressAndtel"); } }
        string _Gf_bankAndbank_no; public string Gf_bankAndbank_no
        { get { return _Gf_bankAndbank_no; } set { _Gf_bankAndbank_no = value; this.NotifyPropertyChanged("Gf_bankAndbank_no"); } }
        string _JsheToLower; public string JsheToLower
        { get { return _JsheToLower; } set { _JsheToLower = value; this.NotifyPropertyChanged("JsheToLower"); } }
        string _JshjToUpper; public string JshjToUpper
        { get { return _JshjToUpper; } set { _JshjToUpper = value; this.NotifyPropertyChanged("JshjToUpper"); } }
        /// <summary>
        /// Read-only display text for sl. Like sjlyText, it is not refreshed by a change
        /// notification when sl is set.
        /// </summary>
        public string slText
        {
            get
            {
                // decimal.ToString keeps the stored scale and uses the current culture, so 0.130m
                // shows as 0.130 and 13m as 13; a negative rate is shown too, since only zero is
                // blanked.
                if (sl != 0) return sl.ToString();
                return "";
            }
        }
        /// <summary>
        /// Computed on every read from je and yzjs_amt and never stored, so it always
        /// reflects their current values.
        /// </summary>
        public decimal NetTaxAmount
        {
            get
            {
                // je minus yzjs_amt, floored at zero. For example, 100 - 30 gives 70,
                // while 30 - 100 gives 0 rather than -70.
                decimal _NetTaxAmount = je - yzjs_amt;
                // A difference of exactly zero also takes this branch and returns 0, so only
                // negative results are clamped.
                if (_NetTaxAmount >= 0)
                    return _NetTaxAmount;
                return 0;
            }
        }
        #endregion VatInvoice
        /// <summary>
        /// From sbyt_dm through txfs, every property notifies under its own name on each set, even
        /// when the new value equals the old one, because no equality check is made.
        /// </summary>
        private string _sbyt_dm;
        public string sbyt_dm
        {
            get { return _sbyt_dm; }
            set { _sbyt_dm = value; NotifyPropertyChanged("sbyt_dm"); }
        }
        private string _spxh;
        public string spxh
        {
            get { return _spxh; }
            set { _spxh = value; NotifyPropertyChanged("spxh"); }
        }
        private string _jym;
        public string jym
        {
            get { return _jym; }
            set { _jym = value; NotifyPropertyChanged("jym"); }
        }
        /// <summary>
        /// fpzt is an int, so it reads 0 before any assignment.
        /// </summary>
        private int _fpzt;
        public int fpzt
        {
            get { return _fpzt; }
            set { _fpzt = value; NotifyPropertyChanged("fpzt"); }
        }
        private string _gfmc;
        public string gfmc
        {
            get { return _gfmc; }
            set { _gfmc = value; NotifyPropertyChanged("gfmc"); }
        }
        private string _xhfmc;
        public string xhfmc
        {
            get { return _xhfmc; }
            set { _xhfmc = value; NotifyPropertyChanged("xhfmc"); }
        }
        private string _xhfsbh;
        public string xhfsbh
        {
            get { return _xhfsbh; }
            set { _xhfsbh = value; NotifyPropertyChanged("xhfsbh"); }
        }
        private string _gfsbh;
        public string gfsbh
        {
            get { return _gfsbh; }
            set { _gfsbh = value; NotifyPropertyChanged("gfsbh"); }
        }
        private string _gmf_zh;
        public string gmf_zh
        {
            get { return _gmf_zh; }
            set { _gmf_zh = value; NotifyPropertyChanged("gmf_zh"); }
        }
        private string _xsf_zh;
        public string xsf_zh
        {
            get { return _xsf_zh; }
            set { _xsf_zh = value; NotifyPropertyChanged("xsf_zh"); }
        }
        /// <summary>
        /// hjje and hjse are independent of je, se and NetTaxAmount; nothing here keeps them in
        /// step.
        /// </summary>
        private decimal _hjje;
        public decimal hjje
        {
            get { return _hjje; }
            set { _hjje = value; NotifyPropertyChanged("hjje"); }
        }
        private decimal _hjse;
        public decimal hjse
        {
            get { return _hjse; }
            set { _hjse = value; NotifyPropertyChanged("hjse"); }
        }
        private string _bz;
        public string bz
        {
            get { return _bz; }
            set { _bz = value; NotifyPropertyChanged("bz"); }
        }
        private string _readin_source;
        public string readin_source
        {
            get { return _readin_source; }
            set { _readin_source = value; NotifyPropertyChanged("readin_source"); }
        }
        private string _gxcd;
        public string gxcd
        {
            get { return _gxcd; }
            set { _gxcd = value; NotifyPropertyChanged("gxcd"); }
        }
        private string _txfs;
        public string txfs
        {
            get { return _txfs; }
            set { _txfs = value; NotifyPropertyChanged("txfs"); }
        }
        /// <summary>
        /// ntfsid and all the auto-properties after the aliases raise no change notification.
        /// </summary>
        public string ntfsid { get; set; }
        // the invoice download's names (012 InvoiceDownloadViewModel): the same columns under its names, and what it adds
        public string UnId { get { return fpcode_ID; } set { fpcode_ID = value; } }
        public string fpdm { get { return fp_dm; } set { fp_dm = value; } }
        public string fph { get { return fp_no; } set { fp_no = value; } }
        public string xfsh { get { return xhfsbh; } set { xhfsbh = value; } }
        public string xfmc { get { return xhfmc; } set { xhfmc = value; } }
        /// <summary>
        /// xzrq, like the other DateTime auto-properties, stays DateTime.MinValue if nothing
        /// assigns it.
        /// </summary>
        public DateTime xzrq { get; set; }
        public string yxbz { get; set; }
        /// <summary>
        /// Invoice_rate is separate from sl, so slText does not reflect it.
        /// </summary>
        public decimal Invoice_rate { get; set; }
        public string fpzldm { get; set; }
        public string zfbz { get; set; }
        public string sjkssjx { get; set; }
        public string sjkts { get; set; }
        // the ledger download's (012 InvoiceDZDownloadViewModel) columns: price-tax total text, reserve text, checked flag
        public string Jshj { get; set; }
        public string Reserve { get; set; }
        public string Sfgx { get; set; }
        // the VAT import's check-detail reader (012 InvoiceImportViewModel.InvoiceReadProcessing): a checked invoice's columns
        public string id { get; set; }
        public string zyfp_no { get; set; }
        public string zyfp_dm { get; set; }
        public string invoice_time { get; set; }
        public string invoice_head { get; set; }
        /// <summary>
        /// invoice_time is text and invoice_time_chg a DateTime; neither setter fills the other, so
        /// a caller that needs both must set each one itself.
        /// </summary>
        public DateTime invoice_time_chg { get; set; }
        public decimal invoice_amt { get; set; }
        public decimal invoice_tax { get; set; }
        public DateTime check_date { get; set; }
        /// <summary>
        /// invoice_total is stored as given and is not checked against invoice_amt plus
        /// invoice_tax.
        /// </summary>
        public decimal invoice_total { get; set; }
        public string contract_lines_number { get; set; }
    }
}
