
/*
 * Holds one record as a set of string values plus one DateTime. Each value sits behind a property
 * that keeps it in a private field and then passes a name string to NotifyPropertyChanged,
 * inherited from ParentClass. Every setter assigns first and notifies second, so anything reading
 * the property when notified sees the new value. No setter trims, validates or checks for null.
 */
namespace Entities.WM.WZFEntities
{
    public class khxx_info : ParentClass
    {
        /// <summary>客户序号 and 品种 of another program version (the customer page's filter chips and row marks read them); fields, so the property-driven table and entity copies stay as they were.</summary>
        public string KHXH;
        /// <summary>
        /// PZ, like KHXH above, is a bare field, so writing it calls no notifier and nothing
        /// watching notifications sees its changes.
        /// </summary>
        public string PZ;

        private string _khxxId;
        /// <summary>
        /// The only member marked with the Property attribute and the "Key" argument; no other
        /// property here carries any attribute.
        /// </summary>
        [Property("Key")]
        public string khxx_ID
        {
            get { return _khxxId; }
            set
            {
                // The old value is never compared, so every assignment goes on to notify, even one
                // that repeats the same string or sets null.
                _khxxId = value;
                NotifyPropertyChanged("khxx_ID");
            }
        }

        private string _tmsba_flag;
        /// <summary>
        /// The flag properties are plain strings, and no setter here limits them to a fixed set of
        /// values.
        /// </summary>
        public string tmsba_flag
        {
            get { return _tmsba_flag; }
            set
            {
                _tmsba_flag = value;
                NotifyPropertyChanged("tmsba_flag");
            }
        }

        private string _wtdb_flag;
        public string wtdb_flag
        {
            get { return _wtdb_flag; }
            set
            {
                _wtdb_flag = value;
                NotifyPropertyChanged("wtdb_flag");
            }
        }

        private string _zfdb_flag;
        public string zfdb_flag
        {
            get { return _zfdb_flag; }
            set
            {
                _zfdb_flag = value;
                NotifyPropertyChanged("zfdb_flag");
            }
        }

        private string _taxRegistrationNo;
        public string nsrdj_no
        {
            get { return _taxRegistrationNo; }
            set
            {
                _taxRegistrationNo = value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }

        private string _customerName;
        public string name
        {
            get { return _customerName; }
            set
            {
                _customerName = value;
                NotifyPropertyChanged("name");
            }
        }

        private string _cpcode;
        public string cpcode
        {
            get { return _cpcode; }
            set
            {
                _cpcode = value;
                NotifyPropertyChanged("cpcode");
            }
        }

        private string _processingStatus;
        public string ProcessingStatus
        {
            get { return _processingStatus; }
            set
            {
                _processingStatus = value;
                // The name passed is "bljd", not "ProcessingStatus", and the bljd property below
                // passes the same name. A listener keyed on "bljd" reacts when either property is
                // set, and one keyed on "ProcessingStatus" hears nothing from this setter.
                NotifyPropertyChanged("bljd");
            }
        }

        private string _contactPerson;
        public string ContactPerson
        {
            get { return _contactPerson; }
            set
            {
                _contactPerson = value;
                // Passes "lxr" rather than the property name, so a listener must match "lxr" to
                // see ContactPerson change.
                NotifyPropertyChanged("lxr");
            }
        }

        private string _contactPhone;
        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                _contactPhone = value;
                // Likewise passes "lxdh" rather than "ContactPhone".
                NotifyPropertyChanged("lxdh");
            }
        }

        private string _emailAdd;
        public string emailAdd
        {
            get { return _emailAdd; }
            set
            {
                _emailAdd = value;
                NotifyPropertyChanged("emailAdd");
            }
        }

        private string _paymentContractNo;
        public string zfht_no
        {
            get { return _paymentContractNo; }
            set
            {
                _paymentContractNo = value;
                // Raised as "zfht_no", not zfht_no.
                NotifyPropertyChanged("zfht_no");
            }
        }

        private string _depositBank;
        public string khh
        {
            get { return _depositBank; }
            set
            {
                _depositBank = value;
                // Raised as "khh"; acc_no below uses "acc_no". Listeners must use these names.
                NotifyPropertyChanged("khh");
            }
        }

        private string _accountNo;
        public string acc_no
        {
            get { return _accountNo; }
            set
            {
                _accountNo = value;
                NotifyPropertyChanged("acc_no");
            }
        }

        private string _areacode;
        public string areacode
        {
            get { return _areacode; }
            set
            {
                _areacode = value;
                NotifyPropertyChanged("areacode");
            }
        }

        private string _AddUserID;
        public string AddUserID
        {
            get { return _AddUserID; }
            set
            {
                _AddUserID = value;
                NotifyPropertyChanged("AddUserID");
            }
        }

        /// <summary>
        /// AddTime and UpdateTime are strings, so their format is whatever the assigning code
        /// writes, and nothing here parses or checks it.
        /// </summary>
        private string _AddTime;
        public string AddTime
        {
            get { return _AddTime; }
            set
            {
                _AddTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }

        private string _UpdateUserID;
        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set
            {
                _UpdateUserID = value;
                NotifyPropertyChanged("UpdateUserID");
            }
        }

        private string _UpdateTime;
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        private string _sendStates;
        /// <summary>
        /// sendStates, bljdStates and sendTime have separate backing fields, and setting one
        /// neither changes nor notifies the others.
        /// </summary>
        public string sendStates
        {
            get { return _sendStates; }
            set
            {
                _sendStates = value;
                NotifyPropertyChanged("sendStates");
            }
        }

        private string _bljdStates;
        public string bljdStates
        {
            get { return _bljdStates; }
            set
            {
                _bljdStates = value;
                NotifyPropertyChanged("bljdStates");
            }
        }

        private System.DateTime _sendTime;
        /// <summary>
        /// This is the only property that is not a string. As a DateTime struct it is never null
        /// and reads DateTime.MinValue until first assigned, while an unassigned string property
        /// reads null.
        /// </summary>
        public System.DateTime sendTime
        {
            get { return _sendTime; }
            set
            {
                _sendTime = value;
                NotifyPropertyChanged("sendTime");
            }
        }

        private string _view_ID;
        /// <summary>
        /// view_ID and record_ID are independent of khxx_ID, which is the only property marked as
        /// key.
        /// </summary>
        public string view_ID
        {
            get { return _view_ID; }
            set
            {
                _view_ID = value;
                NotifyPropertyChanged("view_ID");
            }
        }

        private string _record_ID;
        public string record_ID
        {
            get { return _record_ID; }
            set
            {
                _record_ID = value;
                NotifyPropertyChanged("record_ID");
            }
        }

        private string _ba_flag;
        public string ba_flag
        {
            get { return _ba_flag; }
            set
            {
                _ba_flag = value;
                NotifyPropertyChanged("ba_flag");
            }
        }

        private string _wtdbUpload_flag;
        public string wtdbUpload_flag
        {
            get { return _wtdbUpload_flag; }
            set
            {
                _wtdbUpload_flag = value;
                NotifyPropertyChanged("wtdbUpload_flag");
            }
        }

        private string _email_flag;
        public string email_flag
        {
            get { return _email_flag; }
            set
            {
                _email_flag = value;
                NotifyPropertyChanged("email_flag");
            }
        }

        private string _businessType;
        public string ywlx
        {
            get { return _businessType; }
            set
            {
                _businessType = value;
                // Raised as "ywlx", not ywlx. Any new property added here needs its
                // notification name chosen to match what listeners expect.
                NotifyPropertyChanged("ywlx");
            }
        }

        private string _bljd;
        public string bljd
        {
            get { return _bljd; }
            // ProcessingStatus notifies under this same name, so setting either property raises
            // "bljd". Each has its own backing field, so their values can differ.
            set { _bljd = value; NotifyPropertyChanged("bljd"); }
        }
        private string _hzfs_flag;
        public string hzfs_flag
        {
            get { return _hzfs_flag; }
            // Uses the same assign-then-notify pattern, and here the notification name matches the
            // property name.
            set { _hzfs_flag = value; NotifyPropertyChanged("hzfs_flag"); }
        }
    }
}
