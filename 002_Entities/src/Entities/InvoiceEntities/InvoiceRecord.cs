using System;


namespace Entities.InvoiceEntities
{
    /// <summary>
    /// One invoice line as a flat settable record. InvoiceId carries the Key property attribute.
    /// Most fields are plain auto-properties with no checks, so strings start null, decimals start
    /// at zero and bools start false. Only the three date properties add logic. Each of them clamps
    /// its value on read and raises a change notification on write through NotifyPropertyChanged,
    /// which comes from ParentClass.
    /// </summary>
    public class InvoiceRecord : ParentClass
    {

        /// <summary>
        /// InvoiceId 
        /// </summary>
        [Property("Key")]
        public string InvoiceId
        { get; set; }

        /// <summary>
        /// sx_flag 
        /// </summary>
        public bool sx_flag
        { get; set; }

        /// <summary>
        /// InvoiceSerialNumber 
        /// </summary>
        public string InvoiceSerialNumber
        { get; set; }

        /// <summary>
        /// InvoiceCode 
        /// </summary>
        public string InvoiceCode
        { get; set; }

        /// <summary>
        /// InvoiceNumber 
        /// </summary>
        public string InvoiceNumber
        { get; set; }

        /// <summary>
        /// VerificationCode 
        /// </summary>
        public string VerificationCode
        { get; set; }

        /// <summary>
        /// IssueDate 
        /// </summary>
        public DateTime IssueDate
        { get { return kprq_value > new DateTime(7548) ? kprq_value : new DateTime(7548); } set { this.kprq_value = value; this.NotifyPropertyChanged("kprq"); } }
        /// <summary>
        /// Backing field for IssueDate. The setter stores the value exactly as given and does not
        /// clamp it. The getter compares this field against new DateTime(7548). That constructor
        /// takes a tick count, not a year. Any stored value at or below that tick count, including
        /// the default DateTime.MinValue of an unset field, reads back as DateTime(7548). The
        /// setter raises the notification under the name "kprq", not "IssueDate". Listeners only
        /// see the change if they match that exact string. It fires on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        private DateTime kprq_value;

        /// <summary>
        /// InvoiceCipher 
        /// </summary>
        public string InvoiceCipher
        { get; set; }

        /// <summary>
        /// ReferenceNo 
        /// </summary>
        public string ReferenceNo
        { get; set; }

        /// <summary>
        /// CheckNo 
        /// </summary>
        public string CheckNo
        { get; set; }

        /// <summary>
        /// ReportNo 
        /// </summary>
        public string ReportNo
        { get; set; }

        /// <summary>
        /// ProductModel 
        /// </summary>
        public string ProductModel
        { get; set; }

        /// <summary>
        /// lj_date 
        /// </summary>
        public DateTime lj_date
        { get { return lj_date_value > new DateTime(7548) ? lj_date_value : new DateTime(7548); } set { this.lj_date_value = value; this.NotifyPropertyChanged("lj_date"); } }
        /// <summary>
        /// Backing field for lj_date. It uses the same floor of DateTime(7548) ticks on read and
        /// keeps the raw value on write. This is the only date whose notification name matches the
        /// property name. Bindings on "lj_date" therefore see updates directly. Because the getter
        /// clamps, assigning DateTime.MinValue and then reading back does not return MinValue. Code
        /// comparing a read value with what was written must allow for that.
        /// </summary>
        private DateTime lj_date_value;

        /// <summary>
        /// cmcode 
        /// </summary>
        public string cmcode
        { get; set; }

        /// <summary>
        /// cmname 
        /// </summary>
        public string cmname
        { get; set; }

        /// <summary>
        /// Specification 
        /// </summary>
        public string Specification
        { get; set; }

        /// <summary>
        /// cmunit 
        /// </summary>
        public string cmunit
        { get; set; }

        /// <summary>
        /// Quantity 
        /// </summary>
        public string Quantity
        { get; set; }

        /// <summary>
        /// yb_price 
        /// </summary>
        public string yb_price
        { get; set; }

        /// <summary>
        /// Currency 
        /// </summary>
        public string Currency
        { get; set; }

        /// <summary>
        /// Amount 
        /// </summary>
        public decimal Amount
        { get; set; }

        /// <summary>
        /// AmountFob 
        /// </summary>
        public decimal AmountFob
        { get; set; }

        /// <summary>
        /// ExchangeRate 
        /// </summary>
        public decimal ExchangeRate
        { get; set; }

        /// <summary>
        /// AmountRmb 
        /// </summary>
        public decimal AmountRmb
        { get; set; }

        /// <summary>
        /// AmountRmbExcludingTax 
        /// </summary>
        public decimal AmountRmbExcludingTax
        { get; set; }

        /// <summary>
        /// TaxRate 
        /// </summary>
        public string TaxRate
        { get; set; }

        /// <summary>
        /// cj_type 
        /// </summary>
        public string cj_type
        { get; set; }

        /// <summary>
        /// TaxAmount 
        /// </summary>
        public decimal TaxAmount
        { get; set; }

        /// <summary>
        /// khname 
        /// </summary>
        public string khname
        { get; set; }

        /// <summary>
        /// OriginalInvoiceCode 
        /// </summary>
        public string OriginalInvoiceCode
        { get; set; }

        /// <summary>
        /// OriginalInvoiceNumber 
        /// </summary>
        public string OriginalInvoiceNumber
        { get; set; }

        /// <summary>
        /// IssueType 
        /// </summary>
        public string IssueType
        { get; set; }

        /// <summary>
        /// Note 
        /// </summary>
        public string Note
        { get; set; }

        /// <summary>
        /// Issuer 
        /// </summary>
        public string Issuer
        { get; set; }

        /// <summary>
        /// Payee 
        /// </summary>
        public string Payee
        { get; set; }

        /// <summary>
        /// Reviewer 
        /// </summary>
        public string Reviewer
        { get; set; }

        /// <summary>
        /// SourceNo 
        /// </summary>
        public string SourceNo
        { get; set; }

        /// <summary>
        /// ReturnType 
        /// </summary>
        public decimal ReturnType
        { get; set; }

        /// <summary>
        /// ContractNo 
        /// </summary>
        public string ContractNo
        { get; set; }

        /// <summary>
        /// VoidDate 
        /// </summary>
        public DateTime VoidDate
        { get { return zfrq_value > new DateTime(7548) ? zfrq_value : new DateTime(7548); } set { this.zfrq_value = value; this.NotifyPropertyChanged("zfrq"); } }
        /// <summary>
        /// Backing field for VoidDate. It has the same clamp to DateTime(7548) ticks as the other
        /// dates. A record that was never voided therefore reads as that floor value rather than
        /// DateTime.MinValue, and any test for "not voided" must compare against the floor. Changes
        /// are announced as "zfrq", not "VoidDate". Renaming either side breaks views that listen
        /// for the other name.
        /// </summary>
        private DateTime zfrq_value;

        /// <summary>
        /// VoidPersonName 
        /// </summary>
        public string VoidPersonName
        { get; set; }

        /// <summary>
        /// ReturnNoticeCount 
        /// </summary>
        public string ReturnNoticeCount
        { get; set; }

        /// <summary>
        /// ExportNoticeCount 
        /// </summary>
        public string ExportNoticeCount
        { get; set; }

        /// <summary>
        /// FactoryModel 
        /// </summary>
        public string FactoryModel
        { get; set; }

        /// <summary>
        /// AccountingCode 
        /// </summary>
        public string AccountingCode
        { get; set; }

        /// <summary>
        /// invoiceno 
        /// </summary>
        public string invoiceno
        { get; set; }

        /// <summary>
        /// sybid 
        /// </summary>
        public string sybid
        { get; set; }

        /// <summary>
        /// choose 
        /// </summary>
        public decimal choose
        { get; set; }

        /// <summary>
        /// guid 
        /// </summary>
        public string guid
        { get; set; }

        /// <summary>
        /// dy_flag 
        /// </summary>
        public string dy_flag
        { get; set; }

        /// <summary>
        /// flag 
        /// </summary>
        public string flag
        { get; set; }

        /// <summary>
        /// flag1 
        /// </summary>
        public string flag1
        { get; set; }

        /// <summary>
        /// flag2 
        /// </summary>
        public bool flag2
        { get; set; }

        /// <summary>
        /// note1 
        /// </summary>
        public string note1
        { get; set; }

        /// <summary>
        /// ReviewRemark 
        /// </summary>
        public string ReviewRemark
        { get; set; }

        /// <summary>
        /// GoodsCode 
        /// </summary>
        public string GoodsCode
        { get; set; }

        /// <summary>
        /// TaxGoodsCode 
        /// </summary>
        public string TaxGoodsCode
        { get; set; }

        /// <summary>
        /// PreferentialPolicyFlag 
        /// </summary>
        public string PreferentialPolicyFlag
        { get; set; }

        /// <summary>
        /// VatFlag 
        /// </summary>
        public string VatFlag
        { get; set; }

        /// <summary>
        /// PreferentialPolicyDescription 
        /// </summary>
        public string PreferentialPolicyDescription
        { get; set; }

        /// <summary>
        /// DeductibleAmount 
        /// </summary>
        public decimal DeductibleAmount
        { get; set; }

        /// <summary>
        /// UpdateTime 
        /// </summary>
        public string UpdateTime
        { get; set; }

        /// <summary>
        /// TaxpayerRegistrationNo 
        /// </summary>
        public string TaxpayerRegistrationNo
        { get; set; }

        /// <summary>
        /// Sets no fields. A new instance has null strings, zero amounts, false flags, and dates
        /// that read as the DateTime(7548) floor until they are assigned.
        /// </summary>
        public InvoiceRecord()
        {
        }

    }

}
