/*
 * Holds one invoice party's details as change-notifying properties. Each setter except InvoiceId
 * writes its backing field and then calls ParentClass's NotifyPropertyChanged with the property's
 * name.
 */
namespace Entities.InvoiceEntities
{
    public class InvoiceDetail : ParentClass
    {
        private string _cpname;
        private string _cpname1;
        private string _TaxpayerNo;
        private string _Telephone;
        private string _address;
        private string _bank_no;
        private string _BankName;
        private string _RegistrationNo;
        private string _RegionCode;
        private string _UpdateTime;
        private string _type;

        /// <summary>
        /// InvoiceId carries a Property attribute given "Key" and is an auto-property, so setting
        /// it raises no change notification, unlike the other properties.
        /// </summary>
        [Property("Key")]
        public string InvoiceId { get; set; }
        /// <summary>
        /// The notification follows the field write, so listeners read the new value, and it fires
        /// even when the value is unchanged; nameof keeps the reported name correct after a rename.
        /// </summary>
        public string cpname { get { return _cpname; } set { _cpname = value; NotifyPropertyChanged(nameof(cpname)); } }
        public string cpname1 { get { return _cpname1; } set { _cpname1 = value; NotifyPropertyChanged(nameof(cpname1)); } }
        public string TaxpayerNo { get { return _TaxpayerNo; } set { _TaxpayerNo = value; NotifyPropertyChanged(nameof(TaxpayerNo)); } }
        public string Telephone { get { return _Telephone; } set { _Telephone = value; NotifyPropertyChanged(nameof(Telephone)); } }
        public string address { get { return _address; } set { _address = value; NotifyPropertyChanged(nameof(address)); } }
        public string bank_no { get { return _bank_no; } set { _bank_no = value; NotifyPropertyChanged(nameof(bank_no)); } }
        public string BankName { get { return _BankName; } set { _BankName = value; NotifyPropertyChanged(nameof(BankName)); } }
        public string RegistrationNo { get { return _RegistrationNo; } set { _RegistrationNo = value; NotifyPropertyChanged(nameof(RegistrationNo)); } }
        public string RegionCode { get { return _RegionCode; } set { _RegionCode = value; NotifyPropertyChanged(nameof(RegionCode)); } }
        /// <summary>
        /// UpdateTime is a plain string, so no date format is checked on assignment.
        /// </summary>
        public string UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged(nameof(UpdateTime)); } }
        public string type { get { return _type; } set { _type = value; NotifyPropertyChanged(nameof(type)); } }
    }
}
