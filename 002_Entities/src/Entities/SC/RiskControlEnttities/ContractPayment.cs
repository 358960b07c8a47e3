/*
 * Holds one payment line of a contract, linked by ContractId and ContractLineId, as a
 * change-notifying entity with one private field per property. Every setter stores its value and
 * then raises a notification, using a name fetched by index from ResourceLookup.StringTable. The
 * three notification helpers and the startup call in the constructor follow the same pattern as
 * InvoiceRecord.
 */
using System;
using System.Runtime.CompilerServices;
namespace Entities.SC.RiskControlEnttities
{
    /// <summary>
    /// Every setter here notifies, so unlike InvoiceRecord no property changes silently. The helper
    /// casts the instance to SelectedBase and therefore relies on ParentClass deriving from it.
    /// </summary>
    public class ContractPayment : ParentClass
    {
        /// <summary>
        /// The fields keep language defaults until set: null strings and dates, and 0 for the
        /// decimals.
        /// </summary>
        private string contractPaymentId;
        private string contractId;
        private string contractLineId;
        private string commodityName;
        private string specification;
        private string unitCode;
        private decimal quantity;
        private decimal unitPrice;
        /// <summary>
        /// Amount is not computed from Quantity and UnitPrice; it holds only what a caller assigns.
        /// </summary>
        private decimal amount;
        private string opUser;
        private DateTime? opDate;
        private string tzUser;
        private DateTime? tzDate;
        private string remarks;
        /// <summary>
        /// ContractPaymentId is the only property here marked with the Property attribute using
        /// "Key".
        /// </summary>
        [Property("Key")]
        public string ContractPaymentId { [MethodImpl(MethodImplOptions.NoInlining)] get { return contractPaymentId; } [MethodImpl(MethodImplOptions.NoInlining)] set { contractPaymentId = value; RaisePropertyChanged(this, LookupResource(5828)); } }
        /// <summary>
        /// The value is assigned before notifying, and no equality check is made, so repeating a
        /// value still raises the event.
        /// </summary>
        public string ContractId { [MethodImpl(MethodImplOptions.NoInlining)] get { return contractId; } [MethodImpl(MethodImplOptions.NoInlining)] set { contractId = value; RaisePropertyChanged(this, LookupResource(278)); } }
        public string ContractLineId { [MethodImpl(MethodImplOptions.NoInlining)] get { return contractLineId; } [MethodImpl(MethodImplOptions.NoInlining)] set { contractLineId = value; RaisePropertyChanged(this, LookupResource(226)); } }
        public string cmname { [MethodImpl(MethodImplOptions.NoInlining)] get { return commodityName; } [MethodImpl(MethodImplOptions.NoInlining)] set { commodityName = value; RaisePropertyChanged(this, LookupResource(1392)); } }
        public string Specification { [MethodImpl(MethodImplOptions.NoInlining)] get { return specification; } [MethodImpl(MethodImplOptions.NoInlining)] set { specification = value; RaisePropertyChanged(this, LookupResource(1408)); } }
        public string unitcode { [MethodImpl(MethodImplOptions.NoInlining)] get { return unitCode; } [MethodImpl(MethodImplOptions.NoInlining)] set { unitCode = value; RaisePropertyChanged(this, LookupResource(5794)); } }
        public decimal Quantity { [MethodImpl(MethodImplOptions.NoInlining)] get { return quantity; } [MethodImpl(MethodImplOptions.NoInlining)] set { quantity = value; RaisePropertyChanged(this, LookupResource(1420)); } }
        public decimal UnitPrice { [MethodImpl(MethodImplOptions.NoInlining)] get { return unitPrice; } [MethodImpl(MethodImplOptions.NoInlining)] set { unitPrice = value; RaisePropertyChanged(this, LookupResource(1442)); } }
        /// <summary>
        /// Amount notifies with a different table index from InvoiceRecord.Amount, while cmname
        /// through UnitPrice share their indices with that class.
        /// </summary>
        public decimal Amount { [MethodImpl(MethodImplOptions.NoInlining)] get { return amount; } [MethodImpl(MethodImplOptions.NoInlining)] set { amount = value; RaisePropertyChanged(this, LookupResource(328)); } }
        public string op_user { [MethodImpl(MethodImplOptions.NoInlining)] get { return opUser; } [MethodImpl(MethodImplOptions.NoInlining)] set { opUser = value; RaisePropertyChanged(this, LookupResource(142)); } }
        /// <summary>
        /// The nullable-date setters call the inherited NotifyPropertyChanged directly, skipping
        /// the static helper.
        /// </summary>
        public DateTime? op_date { [MethodImpl(MethodImplOptions.NoInlining)] get { return opDate; } [MethodImpl(MethodImplOptions.NoInlining)] set { opDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(160)); } }
        public string tz_user { [MethodImpl(MethodImplOptions.NoInlining)] get { return tzUser; } [MethodImpl(MethodImplOptions.NoInlining)] set { tzUser = value; RaisePropertyChanged(this, LookupResource(178)); } }
        public DateTime? tz_date { [MethodImpl(MethodImplOptions.NoInlining)] get { return tzDate; } [MethodImpl(MethodImplOptions.NoInlining)] set { tzDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(196)); } }
        public string Remarks { [MethodImpl(MethodImplOptions.NoInlining)] get { return remarks; } [MethodImpl(MethodImplOptions.NoInlining)] set { remarks = value; RaisePropertyChanged(this, LookupResource(214)); } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContractPayment()
        {
            // Bootstrapper.Startup.Initialize runs on every construction, before any initializer
            // assignments reach the setters.
            InitializeDefaults();
        }
        /// <summary>
        /// It returns object, so a non-string table entry fails only at the cast in
        /// RaisePropertyChanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupResource(int o)
        {
            return ResourceLookup.StringTable.Get(o);
        }
        /// <summary>
        /// The method casts its object argument to SelectedBase, so any other type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaisePropertyChanged(object o, object s)
        {
            ((SelectedBase)o).NotifyPropertyChanged((string)s);
        }
        /// <summary>
        /// Being static, it runs without an instance, so the constructor can call it before any
        /// property is touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeDefaults()
        {
            Bootstrapper.Startup.Initialize();
        }
    }
}
