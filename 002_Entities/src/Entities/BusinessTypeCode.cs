/*
 * Holds one business-type code record. Its fields are plain get/set pairs over private backing
 * fields, with a key marker, read-only aliases and a tick flag for binding in a selection list.
 * Only the tick flag raises a change notification. A bound view therefore refreshes when a code is
 * ticked, but not when its code, name or audit fields change.
 */
namespace Entities
{
    public class BusinessTypeCode : ParentClass
    {
        /// <summary>
        /// The Property attribute with "Key" marks ywlxcode_ID as the record's key field.
        /// </summary>
        [Property("Key")]
        public string ywlxcode_ID
        {
            get { return _ywlxcode_ID; }
            set { _ywlxcode_ID = value; }
        }
        public string ywlxcode
        {
            get { return _ywlxcode; }
            set { _ywlxcode = value; }
        }
        public string ywlxname
        {
            get { return _ywlxname; }
            set { _ywlxname = value; }
        }
        public string note
        {
            get { return _note; }
            set { _note = value; }
        }
        public string tsflag
        {
            get { return _tsflag; }
            set { _tsflag = value; }
        }
        /// <summary>
        /// flag is a decimal here, while dpcode_info keeps its flag as a string.
        /// </summary>
        public decimal flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
        public string codeNo
        {
            get { return _codeNo; }
            set { _codeNo = value; }
        }
        public string AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; }
        }
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; }
        }
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }
        #region 属性
        private string _ywlxcode_ID;
        private string _ywlxcode;
        private string _ywlxname;
        private string _note;
        private string _tsflag;
        private decimal _flag;
        private string _codeNo;
        private string _AddUserID;
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        #endregion
        /// <summary>
        /// Typecode is an auto-property with no backing field in the region below, and it raises no
        /// notification.
        /// </summary>
        public string Typecode { get; set; }

        // the names the SC export dialog (010 ModifyOrAddSCExportViewModel) uses for a code's tick,
        // name and code
        public bool IsCheck { get { return _isCheck; } set { _isCheck = value; NotifyPropertyChanged("IsCheck"); } }
        private bool _isCheck;
        /// <summary>
        /// IsChecked reads and writes through IsCheck, so setting either one raises a notification
        /// that names only IsCheck.
        /// </summary>
        public bool IsChecked { get { return IsCheck; } set { IsCheck = value; } }
        /// <summary>
        /// BusinessTypeCodeValue and Name both mirror ywlxname and have no setter, so neither
        /// raises a notification when ywlxname changes.
        /// </summary>
        public string BusinessTypeCodeValue { get { return ywlxname; } }
        public string Name { get { return ywlxname; } }
        public string Code { get { return ywlxcode; } }
    }
}
