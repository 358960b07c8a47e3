/*
 * Holds one dpcode record. Its ID, code, name and flag setters each raise a change notification
 * named after the property, so a bound view sees edits to them. The audit fields, which record who
 * added or updated the record and when, are plain get/set pairs that notify nothing.
 */
using Entities;

namespace Entities
{
    public class dpcode_info : ParentClass
    {
        /// <summary>
        /// The Property attribute with "Key" marks dpcode_ID as the key field, as on
        /// BusinessTypeCode.
        /// </summary>
        [Property("Key")]
        public string dpcode_ID
        {
            get { return _dpcode_ID; }
            set { _dpcode_ID = value; this.NotifyPropertyChanged("dpcode_ID"); }
        }
        public string dpcode
        {
            get { return _dpcode; }
            set { _dpcode = value; this.NotifyPropertyChanged("dpcode"); }
        }
        public string dpname
        {
            get { return _dpname; }
            set { _dpname = value; this.NotifyPropertyChanged("dpname"); }
        }
        public string flag
        {
            get { return _flag; }
            set { _flag = value; this.NotifyPropertyChanged("flag"); }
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
        /// <summary>
        /// AddTime and UpdateTime are strings rather than dates, so this class applies no format or
        /// range rule to them.
        /// </summary>
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }
        #region 属性
        private string _dpcode_ID;
        private string _dpcode;
        private string _dpname;
        private string _flag;
        private string _AddUserID;
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        #endregion
    }
}
