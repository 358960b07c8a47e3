/*
 * Holds one record of string and decimal values for binding. Every setter stores its value and
 * then calls NotifyPropertyChanged with the property's own name. No property is computed from
 * another, so Amount, TaxAmount, TotalAmount and the two Reduced values keep whatever was last
 * assigned.
 */
namespace Entities.RiskControlEntities
{
	public class InvoiceLineItem : ParentClass
	{
		private string _invoiceLineItemId;
		private string _invoiceId;
		private string _cmname;
		private string _specification;
		private string _unit;
		/// <summary>
		/// Decimal fields start at 0 until set, so an unset value reads the same as an assigned
		/// zero.
		/// </summary>
		private decimal _quantity;
		private decimal _unitPrice;
		private decimal _amount;
		private decimal _taxRate;
		private decimal _taxAmount;
		private decimal _totalAmount;
		private string _noticeLinkId;
		private decimal _reducedQuantity;
		private decimal _reducedAmount;

		/// <summary>
		/// The Key attribute marks InvoiceLineItemId, but nothing here checks that it is non-null
		/// or unique, so a null or repeated id is stored as given.
		/// </summary>
		[Property("Key")]
		public string InvoiceLineItemId
		{
			get
			{
				return this._invoiceLineItemId;
			}
			set
			{
				this._invoiceLineItemId = value;
				// Setters never compare old and new values, so assigning the same value again
				// still raises a notification. The name string must match the property exactly,
				// including the lowercase cmname and unit.
				this.NotifyPropertyChanged("InvoiceLineItemId");
			}
		}
		
		public string InvoiceId
		{
			get
			{
				return this._invoiceId;
			}
			set
			{
				this._invoiceId = value;
				this.NotifyPropertyChanged("InvoiceId");
			}
		}
		
		public string cmname
		{
			get
			{
				return this._cmname;
			}
			set
			{
				this._cmname = value;
				this.NotifyPropertyChanged("cmname");
			}
		}
		
		public string Specification
		{
			get
			{
				return this._specification;
			}
			set
			{
				this._specification = value;
				this.NotifyPropertyChanged("Specification");
			}
		}
		
		public string unit
		{
			get
			{
				return this._unit;
			}
			set
			{
				this._unit = value;
				this.NotifyPropertyChanged("unit");
			}
		}
		
		public decimal Quantity
		{
			get
			{
				return this._quantity;
			}
			set
			{
				this._quantity = value;
				this.NotifyPropertyChanged("Quantity");
			}
		}
		
		public decimal UnitPrice
		{
			get
			{
				return this._unitPrice;
			}
			set
			{
				this._unitPrice = value;
				this.NotifyPropertyChanged("UnitPrice");
			}
		}
		
		public decimal Amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				// Changing Quantity from 3 to 4 with UnitPrice 2.50 leaves Amount at its last
				// assigned value, not 10.00. Code that edits Quantity, UnitPrice or TaxRate must
				// set Amount, TaxAmount and TotalAmount itself.
				this._amount = value;
				this.NotifyPropertyChanged("Amount");
			}
		}
		
		public decimal TaxRate
		{
			get
			{
				return this._taxRate;
			}
			set
			{
				this._taxRate = value;
				this.NotifyPropertyChanged("TaxRate");
			}
		}
		
		public decimal TaxAmount
		{
			get
			{
				return this._taxAmount;
			}
			set
			{
				this._taxAmount = value;
				this.NotifyPropertyChanged("TaxAmount");
			}
		}
		
		public decimal TotalAmount
		{
			get
			{
				return this._totalAmount;
			}
			set
			{
				this._totalAmount = value;
				this.NotifyPropertyChanged("TotalAmount");
			}
		}
		
		public string NoticeLinkId
		{
			get
			{
				return this._noticeLinkId;
			}
			set
			{
				this._noticeLinkId = value;
				this.NotifyPropertyChanged("NoticeLinkId");
			}
		}
		
		public decimal ReducedQuantity
		{
			get
			{
				return this._reducedQuantity;
			}
			set
			{
				this._reducedQuantity = value;
				this.NotifyPropertyChanged("ReducedQuantity");
			}
		}
		
		public decimal ReducedAmount
		{
			get
			{
				return this._reducedAmount;
			}
			set
			{
				this._reducedAmount = value;
				this.NotifyPropertyChanged("ReducedAmount");
			}
		}
    }
}
