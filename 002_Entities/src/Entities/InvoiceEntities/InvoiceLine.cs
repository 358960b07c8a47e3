/*
 * Holds one invoice line as a mutable record: identifiers, parties, route, lot, quantities,
 * prices, print count and audit fields, each kept in a private backing field behind a public
 * property. Every setter stores the value and then calls the inherited NotifyPropertyChanged with
 * the property's own name, so a listener hears of each assignment in the order the setters run. No
 * setter validates input, compares it with the old value or derives another field, so related
 * values such as Amount have to be set by the caller.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// NotifyPropertyChanged is not declared here, so it comes from ParentClass. With no
    /// constructor declared, a new line starts with null strings and InvoiceDate, zero decimals and
    /// a PrintCount of 0.
    /// </summary>
    public class InvoiceLine:ParentClass
    {
        /// <summary>
        /// The attribute sits on the private field, not on LineId, and no other member of this
        /// class carries it. Any code that looks for it must therefore reflect over non-public
        /// fields, and moving it to the property changes what that code finds.
        /// </summary>
        [Property("Key")]
        private string _LineId;
        public string LineId
        {
            get { return _LineId; }
            set { 
                // The value is assigned even when it equals the current one, so the notification
                // fires on every set, repeated ones included; the same holds for each setter
                // below.
                _LineId = value;
                // The name is a string literal that must match the property exactly. Renaming
                // LineId without also changing this string leaves listeners watching a name that
                // no longer exists, and every setter here has the same coupling.
                NotifyPropertyChanged("LineId");
            }
        }

        private string _InvoiceNo;
        public string InvoiceNo
        {
            get { return _InvoiceNo; }
            set { 
                _InvoiceNo = value;
                NotifyPropertyChanged("InvoiceNo");
            
            }
        }

        private string _DeliveryNo;
        public string DeliveryNo
        {
            get { return _DeliveryNo; }
            set { 
                _DeliveryNo = value;
                NotifyPropertyChanged("DeliveryNo");
            }
        }

        private string _ProductModel;
        public string ProductModel
        {
            get { return _ProductModel; }
            set { 
                _ProductModel = value;
                NotifyPropertyChanged("ProductModel");
            }
        }

        private string _cmname;
        public string cmname
        {
            get { return _cmname; }
            set { 
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }

        /// <summary>
        /// This date is nullable and starts as null, so a line may carry no date. AddTime and
        /// UpdateTime further down are plain strings instead.
        /// </summary>
        private DateTime? _InvoiceDate;
        public DateTime? InvoiceDate
        {
            get { return _InvoiceDate; }
            set { 
                _InvoiceDate = value;
                NotifyPropertyChanged("InvoiceDate");
            }
        }

        private string _traf_name;
        public string traf_name
        {
            get { return _traf_name; }
            set {
                _traf_name = value;
                NotifyPropertyChanged("traf_name");
            }
        }

        private string _ContractNo;
        public string ContractNo
        {
            get { return _ContractNo; }
            set { 
                _ContractNo = value;
                NotifyPropertyChanged("ContractNo");
            }
        }

        private string _PayerName;
        public string PayerName
        {
            get { return _PayerName; }
            set {
                _PayerName = value;
                NotifyPropertyChanged("PayerName");
            
            }
        }

        private string _Destination;
        public string Destination
        {
            get { return _Destination; }
            set { 
                _Destination = value;
                NotifyPropertyChanged("Destination");
            }
        }

        private string _Origin;
        public string Origin
        {
            get { return _Origin; }
            set { 
                _Origin = value;
                NotifyPropertyChanged("Origin");
            }
        }

        private string _description;
        public string description
        {
            get { return _description; }
            set { 
                _description = value;
                NotifyPropertyChanged("description");
            }
        }

        private string _LotNo;
        public string LotNo
        {
            get { return _LotNo; }
            set { 
                _LotNo = value;
                NotifyPropertyChanged("LotNo");
            }
        }

        /// <summary>
        /// Dispatch and pickup quantities are separate decimals with nothing tying them to each
        /// other. Zero or negative values are accepted as far as this class is concerned.
        /// </summary>
        private decimal _DispatchQuantity;
        public decimal DispatchQuantity
        {
            get { return _DispatchQuantity; }
            set { 
                _DispatchQuantity = value;
                NotifyPropertyChanged("DispatchQuantity");
            }
        }

        private decimal _PickupQuantity;
        public decimal PickupQuantity
        {
            get { return _PickupQuantity; }
            set { 
                _PickupQuantity = value;
                NotifyPropertyChanged("PickupQuantity");
            }
        }

        private decimal _UnitPrice;
        public decimal UnitPrice
        {
            get { return _UnitPrice; }
            set { 
                _UnitPrice = value;
                NotifyPropertyChanged("UnitPrice");
            }
        }

        /// <summary>
        /// Amount is stored, not computed. Setting UnitPrice to 2.50 and DispatchQuantity to 4
        /// raises only their own notifications and leaves Amount at its last value (0 on a new
        /// line) until a caller sets it to 10.
        /// </summary>
        private decimal _Amount;
        public decimal Amount
        {
            get { return _Amount; }
            set { 
                _Amount = value;
                NotifyPropertyChanged("Amount");
            }
        }

        private string _khname;
        public string khname
        {
            get { return _khname; }
            set { 
                _khname = value;
                NotifyPropertyChanged("khname");
            }
        }

        private string _address;
        public string address
        {
            get { return _address; }
            set { 
                _address = value;
                NotifyPropertyChanged("address");
            }
        }

        private string _Telephone;
        public string Telephone
        {
            get { return _Telephone; }
            set { 
                _Telephone = value;
                NotifyPropertyChanged("Telephone");
            }
        }

        private string _Remarks;
        public string Remarks
        {
            get { return _Remarks; }
            set { 
                _Remarks = value;
                NotifyPropertyChanged("Remarks");
            }
        }

        private string _cj_type;
        public string cj_type
        {
            get { return _cj_type; }
            set { 
                _cj_type = value;
                NotifyPropertyChanged("cj_type");
            }
        }

        private string _fd_unit;
        public string fd_unit
        {
            get { return _fd_unit; }
            set { 
                _fd_unit = value;
                NotifyPropertyChanged("fd_unit");
            }
        }

        private string _cj_unit;
        public string cj_unit
        {
            get { return _cj_unit; }
            set { 
                _cj_unit = value;
                NotifyPropertyChanged("cj_unit");
            }
        }

        /// <summary>
        /// No method here increments this counter. It changes only through the setter, which
        /// accepts any int, negatives included, and raises one notification per assignment.
        /// </summary>
        private int _PrintCount;
        public int PrintCount
        {
            get { return _PrintCount; }
            set { 
                _PrintCount = value;
                NotifyPropertyChanged("PrintCount");
            }
        }

        private string _AddUserID;
        public string AddUserID
        {
            get { return _AddUserID; }
            set { 
                _AddUserID = value;
                NotifyPropertyChanged("AddUserID");
            }
        }

        /// <summary>
        /// The audit times are strings, so nothing here parses them or applies a time zone.
        /// Comparing or sorting them depends on whatever format the writer used.
        /// </summary>
        private string _AddTime;
        public string AddTime
        {
            get { return _AddTime; }
            set { 
                _AddTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }

        private string _UpdateUserID;
        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { 
                _UpdateUserID = value;
                NotifyPropertyChanged("UpdateUserID");
            }
        }

        private string _UpdateTime;
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { 
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
    }
}
