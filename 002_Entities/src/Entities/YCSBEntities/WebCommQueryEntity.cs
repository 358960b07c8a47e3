/*
 * Holds the request and reply data for polling list exchanges. WebCommQueryEntity is a flat bag of
 * string identifiers and filters filled in by the caller. WebCommSignEntity inherits all of them
 * and adds a signature object and a file name. WebCommQueryRetEntity describes one returned
 * message and derives from ParentClass, so its status, signStatus, pc, sldbz and zzywlx setters
 * raise NotifyPropertyChanged while its other properties change silently. None of the classes
 * validate or default their values.
 */
using System.Text;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// 定时获取列表类
    /// </summary>
    public class WebCommQueryEntity
    {
        string _xxly;

        public string xxly
        {
            get { return _xxly; }
            set { _xxly = value; }
        }

        string _msgId;

        public string msgId
        {
            get { return _msgId; }
            set { _msgId = value; }
        }

        string _qyId;

        public string qyId
        {
            get { return _qyId; }
            set { _qyId = value; }
        }

        string _yhId;

        public string yhId
        {
            get { return _yhId; }
            set { _yhId = value; }
        }

        string _flag;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        string _ywId;

        public string ywId
        {
            get { return _ywId; }
            set { _ywId = value; }
        }

        string _sbYm;

        public string sbYm
        {
            get { return _sbYm; }
            set { _sbYm = value; }
        }

        string _sbPc;

        public string sbPc
        {
            get { return _sbPc; }
            set { _sbPc = value; }
        }

        string _ywType;

        public string ywType
        {
            get { return _ywType; }
            set { _ywType = value; }
        }

        string _sbId;

        public string sbId
        {
            get { return _sbId; }
            set { _sbId = value; }
        }
        /// <summary>
        /// From here on the properties are auto-implemented; they behave like the backing-field
        /// properties above, only without a named private field.
        /// </summary>
        public string dqid { get; set; }
        public string p_GetNew { get; set; }
        public string query_code { get; set; }
        public string queryer { get; set; }
        public string sldbz { get; set; }
        public string ssskq { get; set; }
        public string xh { get; set; }
        public string ydID { get; set; }
        /// <summary>the assistant's instant-message request (034 IntegrationPlatViewModel.CommonInfo): token, enterprise (data channel), message code and text</summary>
        public string user_token { get; set; }
        public string EnterpriseCode { get; set; }
        public string MsgCode { get; set; }
        public string MsgDetail { get; set; }
    }

    /// <summary>
    /// Because it inherits WebCommQueryEntity, a sign request carries every query field as well as
    /// the two members declared below.
    /// </summary>
    public class WebCommSignEntity : WebCommQueryEntity
    {
        /// <summary>
        /// This is typed object here but string in WebCommQueryRetEntity, so copying a signature
        /// between the two classes needs an explicit conversion.
        /// </summary>
        object _md5Sign;

        public object md5Sign
        {
            get { return _md5Sign; }
            set { _md5Sign = value; }
        }

        string _fileName;

        public string fileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
    }

    /// <summary>
    /// 报文实体
    /// </summary>
    public class WebCommQueryRetEntity : ParentClass
    {
        string _status;

        public string status
        {
            get { return _status; }
            // The field is assigned before the event is raised, so a handler that reads status
            // already sees the new value. The event fires on every set, including a repeat of the
            // same value.
            set
            {
                _status = value;
                // The property name sent with the event is read from string table entry 12974 at
                // run time rather than written inline. A listener that filters by name reacts only
                // if that entry matches the name it expects.
                this.NotifyPropertyChanged((string)ResourceLookup.StringTable.GetString(12974));
            }
        }

        string _signStatus;

        public string signStatus
        {
            get { return _signStatus; }
            set
            {
                _signStatus = value;
                // This follows the same pattern as status, with the name taken from string table
                // entry 15634.
                this.NotifyPropertyChanged((string)ResourceLookup.StringTable.GetString(15634));
            }
        }

        string _msgId;

        /// <summary>
        /// The properties from msgId through sbPc raise no change notification. Only setters that
        /// call NotifyPropertyChanged announce updates to listeners.
        /// </summary>
        public string msgId
        {
            get { return _msgId; }
            set { _msgId = value; }
        }

        string _qyId;

        public string qyId
        {
            get { return _qyId; }
            set { _qyId = value; }
        }

        string _yhId;

        public string yhId
        {
            get { return _yhId; }
            set { _yhId = value; }
        }

        object _msg;

        public object msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        string _ywId;

        public string ywId
        {
            get { return _ywId; }
            set { _ywId = value; }
        }

        string _flag;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        string _tsFlag;

        public string tsFlag
        {
            get { return _tsFlag; }
            set { _tsFlag = value; }
        }

        string _tzUuid;

        public string tzUuid
        {
            get { return _tzUuid; }
            set { _tzUuid = value; }
        }

        string _ywType;

        public string ywType
        {
            get { return _ywType; }
            set { _ywType = value; }
        }

        string _md5Sign;

        public string md5Sign
        {
            get { return _md5Sign; }
            set { _md5Sign = value; }
        }

        string _opDateFormat;

        public string opDateFormat
        {
            get { return _opDateFormat; }
            set { _opDateFormat = value; }
        }

        string _tzDateFormat;

        public string tzDateFormat
        {
            get { return _tzDateFormat; }
            set { _tzDateFormat = value; }
        }

        string _fileName;

        public string fileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        string _sbYm;

        public string sbYm
        {
            get { return _sbYm; }
            set { _sbYm = value; }
        }

        string _sbPc;

        public string sbPc
        {
            get { return _sbPc; }
            set { _sbPc = value; }
        }
        /// <summary>
        /// These three setters pass their own names as literals, unlike status and signStatus, but
        /// they also assign the field before raising the event.
        /// </summary>
        private string _pc;
        public string pc
        {
            get { return _pc; }
            set { _pc = value; NotifyPropertyChanged("pc"); }
        }
        private string _sldbz;
        public string sldbz
        {
            get { return _sldbz; }
            set { _sldbz = value; NotifyPropertyChanged("sldbz"); }
        }
        private string _zzywlx;
        public string zzywlx
        {
            get { return _zzywlx; }
            set { _zzywlx = value; NotifyPropertyChanged("zzywlx"); }
        }
    }
}
