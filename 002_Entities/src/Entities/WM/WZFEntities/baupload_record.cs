/*
 * Holds one record's flags and linked identifiers as string properties on a ParentClass-derived
 * entity. Setting the record, taxpayer, flag or bank properties reports the change through
 * NotifyPropertyChanged. The four add and update audit properties only store their values.
 */
using Entities;

namespace Entities.WM.WZFEntities
{
    public class baupload_record : ParentClass
    {
        private string _record_ID;
        private string _TaxpayerNo;
        private string _ba_flag;
        private string _wtdb_flag;
        private string _email_flag;
        private string _AddUserID;
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        private string _BankInfoId;

        /// <summary>
        /// Only this property carries the Property attribute with the value Key, and its setter
        /// notifies under its own name.
        /// </summary>
        [Property("Key")]
        public string record_ID
        {
            get { return this._record_ID; }
            set { this._record_ID = value; NotifyPropertyChanged("record_ID");}
        }
        public string TaxpayerNo
        {
            get { return this._TaxpayerNo; }
            // Raises the change under the name nsrdj_no rather than TaxpayerNo, so anything that
            // matches notifications by name must use that string.
            set { this._TaxpayerNo = value; NotifyPropertyChanged("nsrdj_no");}
        }
        public string ba_flag
        {
            get { return this._ba_flag; }
            set { this._ba_flag = value; NotifyPropertyChanged("ba_flag");}
        }
        public string wtdb_flag
        {
            get { return this._wtdb_flag; }
            set { this._wtdb_flag = value; NotifyPropertyChanged("wtdb_flag");}
        }
        public string email_flag
        {
            get { return this._email_flag; }
            set { this._email_flag = value; NotifyPropertyChanged("email_flag");}
        }
        public string AddUserID
        {
            get { return this._AddUserID; }
            // This setter and the other three audit setters below it store the value without
            // calling NotifyPropertyChanged, so setting them raises no change notice.
            set { this._AddUserID = value;}
        }
        public string AddTime
        {
            get { return this._AddTime; }
            set { this._AddTime = value;}
        }
        public string UpdateUserID
        {
            get { return this._UpdateUserID; }
            set { this._UpdateUserID = value;}
        }
        public string UpdateTime
        {
            get { return this._UpdateTime; }
            set { this._UpdateTime = value;}
        }
        public string BankInfoId
        {
            get { return this._BankInfoId; }
            // Notifies under the name khxx_ID rather than BankInfoId.
            set { this._BankInfoId = value; NotifyPropertyChanged("khxx_ID");}
        }
     }
}
