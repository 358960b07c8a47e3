/*
 * Holds one record as a set of private fields, each exposed through a public property whose setter
 * stores the new value and then calls NotifyPropertyChanged with a name fetched from
 * ResourceLookup.StringTable by integer index. No other logic runs, so there is no validation and
 * no required order for setting properties. The setters do not compare old and new values, so
 * every assignment raises a notification, even one that repeats the current value.
 */
using System; using System.Collections.Generic; using System.Text; using System.Xml;  namespace Entities.RiskControlEntities
{
    /// <summary>
    /// NotifyPropertyChanged is called unqualified but not declared here, so it reaches this class
    /// through ParentClass or its ancestors.
    /// </summary>
    public class RiskControlRecord2 :ParentClass
    {
        /// <summary>
        /// Until a setter runs, the fields hold the C# defaults: null for the strings, the byte
        /// array and the nullable dates, zero for _amount and false for _haveFj.
        /// </summary>
        private string _recordId;
        private string _linkedRecordId;
        private string _recordNo;
        private string _recordName;
        private string _itemName;
        private string _itemNo;
        private string _unit;
        /// <summary>
        /// Decimal stores the amount in base 10, so a value such as 0.1 is held exactly rather than
        /// approximated as a double would be.
        /// </summary>
        private decimal _amount;
        /// <summary>
        /// Nullable dates let a missing date be null instead of falling back to DateTime.MinValue.
        /// </summary>
        private System.Nullable<DateTime> _kgDate;
        private string _status;
        private System.Nullable<DateTime> _jgDate;
        private string _paymentMethod;
        private string _handler;
        private System.Nullable<DateTime> _cjDate;
        private string _approver;
        private System.Nullable<DateTime> _spDate;
        private string _spFlag;
        private string _approveOpinion;
        private string _opUser;
        private System.Nullable<DateTime> _opDate;
        private string _tzUser;
        private System.Nullable<DateTime> _tzDate;
        private string _remark;
        private string _flag;
        private string _processType;
        private byte[] _attachment;
        private string _fjName;
        private bool _haveFj;
        private string _bgFlag;

        /// <summary>
        /// Among the properties here, only RecordId carries the Property attribute with "Key".
        /// </summary>
        [Property("Key")]
        public string RecordId { get { return _recordId; } set { _recordId = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14370)); } }
        public string LinkedRecordId { get { return _linkedRecordId; } set { _linkedRecordId = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(4230)); } }
        public string RecordNo { get { return _recordNo; } set { _recordNo = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14388)); } }
        public string RecordName { get { return _recordName; } set { _recordName = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(314)); } }
        public string ItemName { get { return _itemName; } set { _itemName = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14406)); } }
        public string ItemNo { get { return _itemNo; } set { _itemNo = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14424)); } }
        public string Unit { get { return _unit; } set { _unit = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14442)); } }
        /// <summary>
        /// Assigning 0 still raises a notification, since the setter never checks the previous
        /// value.
        /// </summary>
        public decimal Amount { get { return _amount; } set { _amount = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(328)); } }
        /// <summary>
        /// Assigning null clears the date and still notifies, so listeners see the change to no
        /// date.
        /// </summary>
        public System.Nullable<DateTime> kg_date { get { return _kgDate; } set { _kgDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(12104)); } }
        public string Status { get { return _status; } set { _status = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(12122)); } }
        public System.Nullable<DateTime> jg_date { get { return _jgDate; } set { _jgDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14454)); } }
        public string PaymentMethod { get { return _paymentMethod; } set { _paymentMethod = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14472)); } }
        public string Handler { get { return _handler; } set { _handler = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(578)); } }
        public System.Nullable<DateTime> cj_date { get { return _cjDate; } set { _cjDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(588)); } }
        public string Approver { get { return _approver; } set { _approver = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(408)); } }
        public System.Nullable<DateTime> sp_date { get { return _spDate; } set { _spDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(418)); } }
        public string sp_flag { get { return _spFlag; } set { _spFlag = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(436)); } }
        public string ApproveOpinion { get { return _approveOpinion; } set { _approveOpinion = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(454)); } }
        public string op_user { get { return _opUser; } set { _opUser = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(142)); } }
        public System.Nullable<DateTime> op_date { get { return _opDate; } set { _opDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(160)); } }
        public string tz_user { get { return _tzUser; } set { _tzUser = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(178)); } }
        public System.Nullable<DateTime> tz_date { get { return _tzDate; } set { _tzDate = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(196)); } }
        public string Remark { get { return _remark; } set { _remark = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(214)); } }
        public string Flag { get { return _flag; } set { _flag = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(548)); } }
        public string ProcessType { get { return _processType; } set { _processType = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(14484)); } }
        /// <summary>
        /// The setter keeps the array reference it is given, so later edits to that array's
        /// contents show through Attachment without any notification.
        /// </summary>
        public byte[] Attachment { get { return _attachment; } set { _attachment = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(1206)); } }
        public string fj_name { get { return _fjName; } set { _fjName = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(1214)); } }
        /// <summary>
        /// have_fj is set on its own; nothing here keeps it in step with whether Attachment or
        /// fj_name holds a value.
        /// </summary>
        public bool have_fj { get { return _haveFj; } set { _haveFj = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(1232)); } }
        /// <summary>
        /// Like every setter here, this one assigns before notifying, so a handler that reads
        /// bg_flag during the notification already sees the new value.
        /// </summary>
        public string bg_flag { get { return _bgFlag; } set { _bgFlag = value; NotifyPropertyChanged(ResourceLookup.StringTable.GetString(12130)); } }
    }
}
