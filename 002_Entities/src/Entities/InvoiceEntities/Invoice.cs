/*
 * Models an invoice as plain properties. Identifiers and tax IDs are strings, issue and billing
 * dates are DateTime, and quantity, unit price, amount, tax rate and tax amount are decimals.
 * Invoices nest through SubInvoices, a collection of the same type, so a tree of invoices can be
 * built. Only the SubInvoices setter raises a change notification through the inherited
 * NotifyPropertyChanged; every other setter just stores its value. No property computes or checks
 * another.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace Entities.InvoiceEntities
{
    public class Invoice:ParentClass
    {
        /// <summary>
        /// This field is null until a collection is assigned, because nothing here creates one, so
        /// callers must check for null before adding children.
        /// </summary>
        private ObservableCollection<Invoice> subInvoices;

        public ObservableCollection<Invoice> SubInvoices
        {
            get
            {
                return subInvoices;
            }
            set
            {
                subInvoices = value;
                // This fires only when a whole new collection is assigned, and it passes the
                // constant xfsfpDz. Adding or removing items is reported only by the collection's
                // own events.
                NotifyPropertyChanged(Consts.MemberNames.xfsfpDz);
            }
        }

        private string invoiceId;

        public string InvoiceId
        {
            get
            {
                return invoiceId;
            }
            set
            {
                invoiceId = value;
            }
        }

        private string taxCode;

        public string TaxCode
        {
            get
            {
                return taxCode;
            }
            set
            {
                taxCode = value;
            }
        }

        /// <summary>
        /// If issueDate or billingDate is never set, it keeps the default DateTime.MinValue.
        /// </summary>
        private DateTime issueDate;

        public DateTime IssueDate
        {
            get
            {
                return issueDate;
            }
            set
            {
                issueDate = value;
            }
        }

        private DateTime billingDate;

        public DateTime BillingDate
        {
            get
            {
                return billingDate;
            }
            set
            {
                billingDate = value;
            }
        }

        private string sellerTaxId;

        public string SellerTaxId
        {
            get
            {
                return sellerTaxId;
            }
            set
            {
                sellerTaxId = value;
            }
        }

        private string buyerTaxId;

        public string BuyerTaxId
        {
            get
            {
                return buyerTaxId;
            }
            set
            {
                buyerTaxId = value;
            }
        }

        private string gfsCpcodeValue;

        public string gfsCpcode
        {
            get
            {
                return gfsCpcodeValue;
            }
            set
            {
                gfsCpcodeValue = value;
            }
        }

        private string invNo;

        public string inv_no
        {
            get
            {
                return invNo;
            }
            set
            {
                invNo = value;
            }
        }


        /// <summary>
        /// Each decimal field here defaults to zero when unset and keeps amounts exact in base ten.
        /// </summary>
        private decimal quantity;

        public decimal Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                quantity = value;
            }
        }

        private string unit;

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }

        private decimal unitPrice;

        public decimal UnitPrice
        {
            get
            {
                return unitPrice;
            }
            set
            {
                unitPrice = value;
            }
        }

        /// <summary>
        /// Amount is stored as given and is not derived from Quantity and UnitPrice. For example,
        /// Quantity 2 with UnitPrice 5 does not make Amount 10 unless a caller assigns 10.
        /// </summary>
        private decimal amount;

        public decimal Amount
        {
            get
            {
                return amount;
            }
            set
            {
                amount = value;
            }
        }

        /// <summary>
        /// TaxRate is stored as given, and nothing here decides whether a rate is held as 13 or
        /// 0.13. TaxAmount is never computed from it.
        /// </summary>
        private decimal taxRate;

        public decimal TaxRate
        {
            get
            {
                return taxRate;
            }
            set
            {
                taxRate = value;
            }
        }

        private decimal taxAmount;

        public decimal TaxAmount
        {
            get
            {
                return taxAmount;
            }
            set
            {
                taxAmount = value;
            }
        }

        private string note;

        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// IsAutoMatch defaults to false until it is set.
        /// </summary>
        private bool isAutoMatch;

        public bool IsAutoMatch
        {
            get { return isAutoMatch; }
            set { isAutoMatch = value; }
        }

        private string ppFlag;

        public string pp_flag
        {
            get { return ppFlag; }
            set { ppFlag = value; }
        }

        /// <summary>
        /// Unlike the DateTime dates above, AddTime and UpdateTime are strings, so assigning them
        /// does no parsing or format check.
        /// </summary>
        private string addTime;
       
        public string AddTime
        {
            get
            {
                return addTime;
            }
            set
            {
                addTime = value;
            }
        }

        private string updateTime;
        public string UpdateTime
        {
            get
            {
                return updateTime;
            }
            set
            {
                updateTime = value;
            }
        }

    }
}
