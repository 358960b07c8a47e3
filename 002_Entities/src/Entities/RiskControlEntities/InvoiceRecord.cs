/*
 * Holds one invoice row as a change-notifying entity, where each property is a plain wrapper over
 * a private backing field. The first group of setters assigns the field and then raises a change
 * notification, and the name it sends is a string fetched by integer index from
 * ResourceLookup.StringTable. The group from cmcode to ServiceFee only stores its value. Each
 * constructor call first runs Bootstrapper.Startup.Initialize through InitializeDefaults. The
 * class computes nothing, so amounts, rates and RMB values stay as whatever the caller assigns.
 */
using System;
using System.Runtime.CompilerServices;
namespace Entities.RiskControlEntities
{
    /// <summary>
    /// RaisePropertyChanged casts the instance to SelectedBase, so every notifying setter depends
    /// on ParentClass being or deriving from SelectedBase; otherwise those setters throw
    /// InvalidCastException.
    /// </summary>
    public class InvoiceRecord : ParentClass
    {
        /// <summary>
        /// The backing fields are touched only by their own property accessors, so the setters are
        /// the one place where a change can be observed.
        /// </summary>
        private string recordId;
        private string invoiceNo;
        private string invoiceCode;
        private string contractNo;
        private string attachmentName;
        /// <summary>
        /// This defaults to false until have_fj is set, whatever fj_name holds, because nothing
        /// here links the two.
        /// </summary>
        private bool hasAttachment;
        /// <summary>
        /// The nullable dates start as null, so a new record has no received, op or tz date until
        /// one is assigned.
        /// </summary>
        private DateTime? receivedDate;
        private string customerName;
        private string commodityName;
        private string specification;
        private string unitCode;
        /// <summary>
        /// Quantity, unitPrice and amount are stored independently, and Amount is never derived
        /// from Quantity times UnitPrice. For example, quantity 3 and price 2 leave amount at 0
        /// until it is set.
        /// </summary>
        private decimal quantity;
        private decimal unitPrice;
        private string biCode;
        private decimal amount;
        private string opUser;
        private DateTime? opDate;
        private string tzUser;
        private DateTime? tzDate;
        private string remarks;
        private string projectContractId;
        private string sellerName;
        private string buyerName;
        private string contractName;
        private string biName;
        private string commodityCode;
        private string commodityUnit;
        /// <summary>
        /// FeeQuantity and yb_price are held as strings, not decimals, so no numeric parsing or
        /// validation happens on assignment.
        /// </summary>
        private string feeQuantity;
        private string referencePrice;
        private string referenceCurrency;
        /// <summary>
        /// None of the reference or RMB values is converted here. For example, setting
        /// ReferenceAmount 100 and ReferenceRate 7 leaves RmbAmount at 0 unless a caller sets it.
        /// </summary>
        private decimal referenceAmount;
        private decimal referenceRate;
        private decimal rmbAmount;
        private decimal rmbAmountExcludingTax;
        private string tally;
        private decimal serviceFee;
        /// <summary>
        /// RecordId is the only property in this class carrying the Property attribute with the
        /// argument "Key".
        /// </summary>
        [Property("Key")]
        public string RecordId { [MethodImpl(MethodImplOptions.NoInlining)] get { return recordId; } [MethodImpl(MethodImplOptions.NoInlining)] set { recordId = value; RaisePropertyChanged(this, LookupResource(5758)); } }
        /// <summary>
        /// The field is assigned before the notification is raised, so handlers that read InvoiceNo
        /// see the new value. No equality check is made, so assigning the same value twice raises
        /// two notifications.
        /// </summary>
        public string InvoiceNo { [MethodImpl(MethodImplOptions.NoInlining)] get { return invoiceNo; } [MethodImpl(MethodImplOptions.NoInlining)] set { invoiceNo = value; RaisePropertyChanged(this, LookupResource(2824)); } }
        public string InvoiceCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return invoiceCode; } [MethodImpl(MethodImplOptions.NoInlining)] set { invoiceCode = value; RaisePropertyChanged(this, LookupResource(2838)); } }
        public string ContractNo { [MethodImpl(MethodImplOptions.NoInlining)] get { return contractNo; } [MethodImpl(MethodImplOptions.NoInlining)] set { contractNo = value; RaisePropertyChanged(this, LookupResource(3252)); } }
        public string fj_name { [MethodImpl(MethodImplOptions.NoInlining)] get { return attachmentName; } [MethodImpl(MethodImplOptions.NoInlining)] set { attachmentName = value; RaisePropertyChanged(this, LookupResource(1214)); } }
        public bool have_fj { [MethodImpl(MethodImplOptions.NoInlining)] get { return hasAttachment; } [MethodImpl(MethodImplOptions.NoInlining)] set { hasAttachment = value; RaisePropertyChanged(this, LookupResource(1232)); } }
        /// <summary>
        /// The three nullable-date setters call the inherited NotifyPropertyChanged directly with
        /// the table entry, without the static helper's cast to SelectedBase.
        /// </summary>
        public DateTime? ReceivedDate { [MethodImpl(MethodImplOptions.NoInlining)] get { return receivedDate; } [MethodImpl(MethodImplOptions.NoInlining)] set { receivedDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(3710)); } }
        public string khname { [MethodImpl(MethodImplOptions.NoInlining)] get { return customerName; } [MethodImpl(MethodImplOptions.NoInlining)] set { customerName = value; RaisePropertyChanged(this, LookupResource(5778)); } }
        public string cmname { [MethodImpl(MethodImplOptions.NoInlining)] get { return commodityName; } [MethodImpl(MethodImplOptions.NoInlining)] set { commodityName = value; RaisePropertyChanged(this, LookupResource(1392)); } }
        public string Specification { [MethodImpl(MethodImplOptions.NoInlining)] get { return specification; } [MethodImpl(MethodImplOptions.NoInlining)] set { specification = value; RaisePropertyChanged(this, LookupResource(1408)); } }
        public string unitcode { [MethodImpl(MethodImplOptions.NoInlining)] get { return unitCode; } [MethodImpl(MethodImplOptions.NoInlining)] set { unitCode = value; RaisePropertyChanged(this, LookupResource(5794)); } }
        public decimal Quantity { [MethodImpl(MethodImplOptions.NoInlining)] get { return quantity; } [MethodImpl(MethodImplOptions.NoInlining)] set { quantity = value; RaisePropertyChanged(this, LookupResource(1420)); } }
        public decimal UnitPrice { [MethodImpl(MethodImplOptions.NoInlining)] get { return unitPrice; } [MethodImpl(MethodImplOptions.NoInlining)] set { unitPrice = value; RaisePropertyChanged(this, LookupResource(1442)); } }
        public string bicode { [MethodImpl(MethodImplOptions.NoInlining)] get { return biCode; } [MethodImpl(MethodImplOptions.NoInlining)] set { biCode = value; RaisePropertyChanged(this, LookupResource(2352)); } }
        public decimal Amount { [MethodImpl(MethodImplOptions.NoInlining)] get { return amount; } [MethodImpl(MethodImplOptions.NoInlining)] set { amount = value; RaisePropertyChanged(this, LookupResource(3722)); } }
        /// <summary>
        /// The table indices used by op_user, op_date, tz_user, tz_date and Remarks are also used
        /// in ContractPayment, so editing those table entries changes the notifications of both
        /// classes.
        /// </summary>
        public string op_user { [MethodImpl(MethodImplOptions.NoInlining)] get { return opUser; } [MethodImpl(MethodImplOptions.NoInlining)] set { opUser = value; RaisePropertyChanged(this, LookupResource(142)); } }
        public DateTime? op_date { [MethodImpl(MethodImplOptions.NoInlining)] get { return opDate; } [MethodImpl(MethodImplOptions.NoInlining)] set { opDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(160)); } }
        public string tz_user { [MethodImpl(MethodImplOptions.NoInlining)] get { return tzUser; } [MethodImpl(MethodImplOptions.NoInlining)] set { tzUser = value; RaisePropertyChanged(this, LookupResource(178)); } }
        public DateTime? tz_date { [MethodImpl(MethodImplOptions.NoInlining)] get { return tzDate; } [MethodImpl(MethodImplOptions.NoInlining)] set { tzDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(196)); } }
        public string Remarks { [MethodImpl(MethodImplOptions.NoInlining)] get { return remarks; } [MethodImpl(MethodImplOptions.NoInlining)] set { remarks = value; RaisePropertyChanged(this, LookupResource(214)); } }
        public string ProjectContractId { [MethodImpl(MethodImplOptions.NoInlining)] get { return projectContractId; } [MethodImpl(MethodImplOptions.NoInlining)] set { projectContractId = value; RaisePropertyChanged(this, LookupResource(4230)); } }
        public string SellerName { [MethodImpl(MethodImplOptions.NoInlining)] get { return sellerName; } [MethodImpl(MethodImplOptions.NoInlining)] set { sellerName = value; RaisePropertyChanged(this, LookupResource(5814)); } }
        public string BuyerName { [MethodImpl(MethodImplOptions.NoInlining)] get { return buyerName; } [MethodImpl(MethodImplOptions.NoInlining)] set { buyerName = value; RaisePropertyChanged(this, LookupResource(1340)); } }
        public string ContractName { [MethodImpl(MethodImplOptions.NoInlining)] get { return contractName; } [MethodImpl(MethodImplOptions.NoInlining)] set { contractName = value; RaisePropertyChanged(this, LookupResource(314)); } }
        public string biname { [MethodImpl(MethodImplOptions.NoInlining)] get { return biName; } [MethodImpl(MethodImplOptions.NoInlining)] set { biName = value; RaisePropertyChanged(this, LookupResource(2368)); } }
        /// <summary>
        /// From here through ServiceFee the setters raise no notification, so a listener bound to
        /// these properties is not told when they change.
        /// </summary>
        public string cmcode { [MethodImpl(MethodImplOptions.NoInlining)] get { return commodityCode; } [MethodImpl(MethodImplOptions.NoInlining)] set { commodityCode = value; } }
        public string cmunit { [MethodImpl(MethodImplOptions.NoInlining)] get { return commodityUnit; } [MethodImpl(MethodImplOptions.NoInlining)] set { commodityUnit = value; } }
        public string FeeQuantity { [MethodImpl(MethodImplOptions.NoInlining)] get { return feeQuantity; } [MethodImpl(MethodImplOptions.NoInlining)] set { feeQuantity = value; } }
        public string yb_price { [MethodImpl(MethodImplOptions.NoInlining)] get { return referencePrice; } [MethodImpl(MethodImplOptions.NoInlining)] set { referencePrice = value; } }
        public string ReferenceCurrency { [MethodImpl(MethodImplOptions.NoInlining)] get { return referenceCurrency; } [MethodImpl(MethodImplOptions.NoInlining)] set { referenceCurrency = value; } }
        public decimal ReferenceAmount { [MethodImpl(MethodImplOptions.NoInlining)] get { return referenceAmount; } [MethodImpl(MethodImplOptions.NoInlining)] set { referenceAmount = value; } }
        public decimal ReferenceRate { [MethodImpl(MethodImplOptions.NoInlining)] get { return referenceRate; } [MethodImpl(MethodImplOptions.NoInlining)] set { referenceRate = value; } }
        public decimal RmbAmount { [MethodImpl(MethodImplOptions.NoInlining)] get { return rmbAmount; } [MethodImpl(MethodImplOptions.NoInlining)] set { rmbAmount = value; } }
        public decimal RmbAmountExcludingTax { [MethodImpl(MethodImplOptions.NoInlining)] get { return rmbAmountExcludingTax; } [MethodImpl(MethodImplOptions.NoInlining)] set { rmbAmountExcludingTax = value; } }
        public string Tally { [MethodImpl(MethodImplOptions.NoInlining)] get { return tally; } [MethodImpl(MethodImplOptions.NoInlining)] set { tally = value; } }
        public decimal ServiceFee { [MethodImpl(MethodImplOptions.NoInlining)] get { return serviceFee; } [MethodImpl(MethodImplOptions.NoInlining)] set { serviceFee = value; } }
        /// <summary>
        /// Construction itself does no field setup; every field keeps its language default (null,
        /// false or 0) apart from whatever the startup call does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvoiceRecord()
        {
            // This runs on every construction, before any object-initializer assignments reach the
            // setters.
            InitializeDefaults();
        }
        /// <summary>
        /// The method returns object rather than string, so the string type is enforced only later,
        /// by the cast in RaisePropertyChanged. A non-string entry throws InvalidCastException
        /// there, while a null entry passes through as a null name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupResource(int o)
        {
            return ResourceLookup.StringTable.Get(o);
        }
        /// <summary>
        /// The method is static and takes the instance as object, so any caller can pass any
        /// object, but only a SelectedBase avoids the cast exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaisePropertyChanged(object o, object s)
        {
            ((SelectedBase)o).NotifyPropertyChanged((string)s);
        }
        /// <summary>
        /// Being static, it can run without an instance, which the constructor relies on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeDefaults()
        {
            Bootstrapper.Startup.Initialize();
        }
    }
}
