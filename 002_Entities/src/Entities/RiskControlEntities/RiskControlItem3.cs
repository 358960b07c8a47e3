/*
 * Holds a flat record of four strings and five decimals behind properties. Each setter stores the
 * value first and then calls the inherited NotifyPropertyChanged with the property's own name. A
 * handler reading the property therefore sees the new value.
 */
namespace Entities.RiskControlEntities
{
    public class RiskControlItem3 : ParentClass
    {
        private string _itemId;
        private string _invoiceNo;
        private string _expenseName;
        private string _unit;
        private decimal _quantity;
        private decimal _price;
        private decimal _amount;
        private decimal _taxRate;
        private decimal _taxAmount;

        /// <summary>
        /// Tagged with the Property attribute and the argument "Key"; apart from that it behaves
        /// like every other property here.
        /// </summary>
        [Property("Key")]
        public string ItemId
        {
            get { return _itemId; }
            set { _itemId = value; NotifyPropertyChanged("ItemId"); }
        }

        public string InvoiceNo
        {
            get { return _invoiceNo; }
            set { _invoiceNo = value; NotifyPropertyChanged("InvoiceNo"); }
        }

        public string ExpenseName
        {
            get { return _expenseName; }
            set { _expenseName = value; NotifyPropertyChanged("ExpenseName"); }
        }

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; NotifyPropertyChanged("Unit"); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            // The notification runs on every assignment, even when the new value equals the old
            // one.
            set { _quantity = value; NotifyPropertyChanged("Quantity"); }
        }

        public decimal Price
        {
            get { return _price; }
            set { _price = value; NotifyPropertyChanged("Price"); }
        }

        /// <summary>
        /// Stored exactly as given: nothing here derives Amount from Quantity and Price, or
        /// TaxAmount from TaxRate, so callers must keep them consistent.
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; NotifyPropertyChanged("Amount"); }
        }

        public decimal TaxRate
        {
            get { return _taxRate; }
            set { _taxRate = value; NotifyPropertyChanged("TaxRate"); }
        }

        public decimal TaxAmount
        {
            get { return _taxAmount; }
            set { _taxAmount = value; NotifyPropertyChanged("TaxAmount"); }
        }
    }
}
