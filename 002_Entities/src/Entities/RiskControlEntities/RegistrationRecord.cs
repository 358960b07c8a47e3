/*
 * Holds one registration row as settable fields and reports each assignment to listeners through
 * the base class NotifyPropertyChanged. Every setter stores the value first and then raises the
 * notification, with no equality check, so assigning the same value again still fires. Each setter
 * passes a column-style name, which for the members before sq_date differs from the property's own
 * name, so handlers must match on those strings.
 */
using System;


using Entities;



namespace Entities.RiskControlEntities
{
    public class RegistrationRecord : ParentClass
    {
        private string _registrationId;
        /// <summary>
        /// The Property attribute with argument "Key" marks this member only; what it does is up to
        /// that attribute type.
        /// </summary>
        [Property("Key")]
        public string RegistrationId
        {
            get { return _registrationId; }
            // The notification carries "hdxy_id", not "RegistrationId", so a handler filtering on
            // the C# property name will not see this change.
            set { _registrationId = value; base.NotifyPropertyChanged("hdxy_id"); }
        }
        private string _holderName;
        public string HolderName
        {
            get { return _holderName; }
            set { _holderName = value; base.NotifyPropertyChanged("hd_mc"); }
        }
        private string _taxpayerNo;
        public string TaxpayerNo
        {
            get { return _taxpayerNo; }
            set { _taxpayerNo = value; base.NotifyPropertyChanged("nsrdj_no"); }
        }
        private string _productionAddress;
        public string ProductionAddress
        {
            get { return _productionAddress; }
            set { _productionAddress = value; base.NotifyPropertyChanged("scjydz"); }
        }
        private string _contactPerson;
        public string ContactPerson
        {
            get { return _contactPerson; }
            set { _contactPerson = value; base.NotifyPropertyChanged("lxr"); }
        }
        private string _contactPhone;
        public string ContactPhone
        {
            get { return _contactPhone; }
            set { _contactPhone = value; base.NotifyPropertyChanged("lxdh"); }
        }
        private string _bankName;
        public string BankName
        {
            get { return _bankName; }
            set { _bankName = value; base.NotifyPropertyChanged("khh"); }
        }
        private string _accountNo;
        public string AccountNo
        {
            get { return _accountNo; }
            set { _accountNo = value; base.NotifyPropertyChanged("acc_no"); }
        }
        private string _applicant;
        public string Applicant
        {
            get { return _applicant; }
            set { _applicant = value; base.NotifyPropertyChanged("sqr"); }
        }
        /// <summary>
        /// Nullable, so null stands for no date, and nothing here checks the date's range.
        /// </summary>
        private DateTime? _sq_date;
        /// <summary>
        /// From sq_date onward the notified name is the same as the property name, unlike the
        /// members above.
        /// </summary>
        public DateTime? sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; base.NotifyPropertyChanged("sq_date"); }
        }
        private string _op_user;
        public string op_user
        {
            get { return _op_user; }
            set { _op_user = value; base.NotifyPropertyChanged("op_user"); }
        }
        private DateTime? _op_date;
        public DateTime? op_date
        {
            get { return _op_date; }
            set { _op_date = value; base.NotifyPropertyChanged("op_date"); }
        }

        /// <summary>
        /// tz_user and tz_date have separate setters, each raising its own notification, and
        /// nothing here ties the two together.
        /// </summary>
        private string _tz_user;
        public string tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; base.NotifyPropertyChanged("tz_user"); }
        }
        private DateTime? _tz_date;
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; base.NotifyPropertyChanged("tz_date"); }
        }

        private string _note;
        public string note
        {
            get { return _note; }
            set { _note = value; base.NotifyPropertyChanged("note"); }
        }
    }
}
