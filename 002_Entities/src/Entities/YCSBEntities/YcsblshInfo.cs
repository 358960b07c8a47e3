/*
 * Holds one record of string and bool values for binding, written in two styles. The earlier
 * properties, ycsblsh_ID through RecordId, store into private fields whose names differ from the
 * public names, and all of them except ReviewMessage raise no change notification. The later
 * properties, from T_SHBH onward, each store into an underscore field of the same name and then
 * call NotifyPropertyChanged with that name. Several public names differ only in case or
 * underscores, and each of those pairs is kept as two separate values with separate fields, so
 * writing one never changes the other.
 */
namespace Entities.YCSBEntities
{
	public class YcsblshInfo : ParentClass
	{
		/// <summary>the link ID the declaration answered, under which the feedback rows are read (034 IntegrationPlatViewModel.RefreshAndFeedback); a field, so the table mapping is unchanged</summary>
		public string StrRetValue;
		/// <summary>
		/// These backing fields do not follow the public names: ycsblsh_ID reads _reviewId, sb_ym
		/// reads _declareMonth, and so on. Find a property's storage through its getter rather than
		/// by matching the field name.
		/// </summary>
		private string _reviewMessage;
		private string _reviewId;
		private string _guid;
		private string _declareMonth;
		private string _declareBatch;
		private string _businessType;
		private string _auditStatus;
		private string _filename;
		private string _auditOpinion;
		private string _readYm;
		private string _uid;
		private string _addUserId;
		private string _addTime;
		private string _updateUserId;
		private string _updateTime;
		private string _tabName;
		private string _tabType;
		private string _receiptNumber;
		private string _workflowInfo;
		private string _bktgYdCount;
		private string _workflowId;
		private string _workflowInstanceId;
		/// <summary>
		/// The three bool flags start false, so a record that never sets them reports isShowFK,
		/// isShowZS and isShowNotice as false.
		/// </summary>
		private bool _isShowFK;
		private bool _isShowZS;
		private string _convertedCertificate;
		private string _confirmState;
		private string _declareId;
		private bool _isShowNotice;
		private string _flzlText;
		private string _certificateDeclareId;
		private string _recordId;

		/// <summary>
		/// ycsblsh_ID and the later YCSBLSH_ID are distinct properties backed by _reviewId and
		/// _YCSBLSH_ID. Assigning one leaves the other null, and anything that matches names
		/// without regard to case sees two candidates.
		/// </summary>
		public string ycsblsh_ID
		{
			get
			{
				return this._reviewId;
			}
			set
			{
				// This setter only stores the value, like every setter up to RecordId except
				// ReviewMessage. A bound view that has already read the value is not told of a
				// later change and keeps showing the old one until it reads again.
				this._reviewId = value;
			}
		}
		
		public string GUID
		{
			get
			{
				return this._guid;
			}
			set
			{
				this._guid = value;
			}
		}
		
		/// <summary>
		/// sb_ym is separate from the later sbym. sb_ym uses _declareMonth and raises no
		/// notification, while sbym uses _sbym and notifies under "sbym", so the two can hold
		/// different text.
		/// </summary>
		public string sb_ym
		{
			get
			{
				return this._declareMonth;
			}
			set
			{
				this._declareMonth = value;
			}
		}
		
		public string sb_pc
		{
			get
			{
				return this._declareBatch;
			}
			set
			{
				this._declareBatch = value;
			}
		}
		
		/// <summary>
		/// ywlx and the later YWLX are two properties with two fields. Only YWLX raises a
		/// notification, so a listener watching "YWLX" learns nothing when ywlx is assigned.
		/// </summary>
		public string ywlx
		{
			get
			{
				return this._businessType;
			}
			set
			{
				this._businessType = value;
			}
		}
		
		/// <summary>
		/// shzt is stored as given. The later shztImg, status and SBZT are separate strings, and
		/// none of them is set or derived from shzt here.
		/// </summary>
		public string shzt
		{
			get
			{
				return this._auditStatus;
			}
			set
			{
				this._auditStatus = value;
			}
		}
		
		public string filename
		{
			get
			{
				return this._filename;
			}
			set
			{
				this._filename = value;
			}
		}
		
		public string shyy
		{
			get
			{
				return this._auditOpinion;
			}
			set
			{
				this._auditOpinion = value;
			}
		}
		
		public string read_ym
		{
			get
			{
				return this._readYm;
			}
			set
			{
				this._readYm = value;
			}
		}
		
		public string uid
		{
			get
			{
				return this._uid;
			}
			set
			{
				this._uid = value;
			}
		}
		
		public string AddUserID
		{
			get
			{
				return this._addUserId;
			}
			set
			{
				this._addUserId = value;
			}
		}
		
		/// <summary>
		/// AddTime and UpdateTime are plain strings with no parsing or format check, so any text,
		/// empty or null, is accepted. Callers that compare or sort these times must parse them
		/// first.
		/// </summary>
		public string AddTime
		{
			get
			{
				return this._addTime;
			}
			set
			{
				this._addTime = value;
			}
		}
		
		public string UpdateUserID
		{
			get
			{
				return this._updateUserId;
			}
			set
			{
				this._updateUserId = value;
			}
		}
		
		public string UpdateTime
		{
			get
			{
				return this._updateTime;
			}
			set
			{
				this._updateTime = value;
			}
		}
		
		public string tabName
		{
			get
			{
				return this._tabName;
			}
			set
			{
				this._tabName = value;
			}
		}
		
		public string tabType
		{
			get
			{
				return this._tabType;
			}
			set
			{
				this._tabType = value;
			}
		}
		
		public string ReceiptNumber
		{
			get
			{
				return this._receiptNumber;
			}
			set
			{
				this._receiptNumber = value;
			}
		}
		
		public string lcxx
		{
			get
			{
				return this._workflowInfo;
			}
			set
			{
				this._workflowInfo = value;
			}
		}
		
		/// <summary>
		/// bktgYdCount is typed string, so any arithmetic on it needs parsing by the caller, and a
		/// null or non-numeric value has to be handled there.
		/// </summary>
		public string bktgYdCount
		{
			get
			{
				return this._bktgYdCount;
			}
			set
			{
				this._bktgYdCount = value;
			}
		}
		
		public string lcID
		{
			get
			{
				return this._workflowId;
			}
			set
			{
				this._workflowId = value;
			}
		}
		
		public string lcslID
		{
			get
			{
				return this._workflowInstanceId;
			}
			set
			{
				this._workflowInstanceId = value;
			}
		}
		
		public bool isShowFK
		{
			get
			{
				return this._isShowFK;
			}
			set
			{
				this._isShowFK = value;
			}
		}
		
		public bool isShowZS
		{
			get
			{
				return this._isShowZS;
			}
			set
			{
				this._isShowZS = value;
			}
		}
		
		public string ZhuanZS
		{
			get
			{
				return this._convertedCertificate;
			}
			set
			{
				this._convertedCertificate = value;
			}
		}
		
		public string ConfirmState
		{
			get
			{
				return this._confirmState;
			}
			set
			{
				this._confirmState = value;
			}
		}
		
		/// <summary>
		/// ycsb_id, ycsblsh_ID and zssb_id each use their own field. Nothing copies or checks one
		/// against another.
		/// </summary>
		public string ycsb_id
		{
			get
			{
				return this._declareId;
			}
			set
			{
				this._declareId = value;
			}
		}
		
		public bool isShowNotice
		{
			get
			{
				return this._isShowNotice;
			}
			set
			{
				this._isShowNotice = value;
			}
		}
		
		/// <summary>
		/// Setting this raises a notification under the name "ReviewMessage" and also "TzztKString".
		/// Listeners bound to either name are told of the change, and renaming either side
		/// breaks the link.
		/// </summary>
		public string ReviewMessage
		{
			get
			{
				return this._reviewMessage;
			}
			set
			{
				// The field is assigned before either notification, so a listener reading
				// ReviewMessage inside either handler already sees the new value.
				this._reviewMessage = value;
				this.NotifyPropertyChanged("ReviewMessage");
				this.NotifyPropertyChanged("TzztKString");
			}
		}
		
		public string flzlText
		{
			get
			{
				return this._flzlText;
			}
			set
			{
				this._flzlText = value;
			}
		}
		
		public string zssb_id
		{
			get
			{
				return this._certificateDeclareId;
			}
			set
			{
				this._certificateDeclareId = value;
			}
		}
		
		public string RecordId
		{
			get
			{
				return this._recordId;
			}
			set
			{
				this._recordId = value;
			}
		}
		/// <summary>
		/// From here on, each setter stores the value and then notifies under a string equal to the
		/// property name. The setters never compare old and new values, so assigning the same text
		/// twice raises two notifications. Renaming a property without changing its string leaves
		/// listeners on the old name.
		/// </summary>
		private string _T_SHBH;
		public string T_SHBH
		{
		    get { return _T_SHBH; }
		    set { _T_SHBH = value; NotifyPropertyChanged("T_SHBH"); }
		}
		private string _YCSBLSH_ID;
		/// <summary>
		/// YCSBLSH_ID notifies, but its lowercase-style twin ycsblsh_ID does not. Code that fills
		/// one from a data source and binds to the other shows an empty value.
		/// </summary>
		public string YCSBLSH_ID
		{
		    get { return _YCSBLSH_ID; }
		    set { _YCSBLSH_ID = value; NotifyPropertyChanged("YCSBLSH_ID"); }
		}
		private string _YWLX;
		public string YWLX
		{
		    get { return _YWLX; }
		    set { _YWLX = value; NotifyPropertyChanged("YWLX"); }
		}
		private string _ID;
		/// <summary>
		/// ID and the later id are case-distinct properties backed by _ID and _id. Each notifies
		/// only under its own exact name, so they never mirror each other.
		/// </summary>
		public string ID
		{
		    get { return _ID; }
		    set { _ID = value; NotifyPropertyChanged("ID"); }
		}
		private string _NSRSBH;
		/// <summary>
		/// NSRSBH, XGR_NSRSBH, XGR_CIR_CODE_NSRSBH, XGR_ZJ_NSRSBH and skssqy_nsrsbh are all
		/// independent strings. Setting one does not fill any other.
		/// </summary>
		public string NSRSBH
		{
		    get { return _NSRSBH; }
		    set { _NSRSBH = value; NotifyPropertyChanged("NSRSBH"); }
		}
		private string _CJR_ID;
		public string CJR_ID
		{
		    get { return _CJR_ID; }
		    set { _CJR_ID = value; NotifyPropertyChanged("CJR_ID"); }
		}
		private string _CJR_MC;
		public string CJR_MC
		{
		    get { return _CJR_MC; }
		    set { _CJR_MC = value; NotifyPropertyChanged("CJR_MC"); }
		}
		private string _GJBZHYDM;
		public string GJBZHYDM
		{
		    get { return _GJBZHYDM; }
		    set { _GJBZHYDM = value; NotifyPropertyChanged("GJBZHYDM"); }
		}
		private string _JGSbresult;
		public string JGSbresult
		{
		    get { return _JGSbresult; }
		    set { _JGSbresult = value; NotifyPropertyChanged("JGSbresult"); }
		}
		private string _JZR_DH;
		public string JZR_DH
		{
		    get { return _JZR_DH; }
		    set { _JZR_DH = value; NotifyPropertyChanged("JZR_DH"); }
		}
		private string _LRR;
		/// <summary>
		/// LRR and the later lrr are separate properties with separate fields and separate
		/// notification names. Assigning LRR leaves lrr unchanged.
		/// </summary>
		public string LRR
		{
		    get { return _LRR; }
		    set { _LRR = value; NotifyPropertyChanged("LRR"); }
		}
		private string _RECORD_CIR_CODE_LOG;
		public string RECORD_CIR_CODE_LOG
		{
		    get { return _RECORD_CIR_CODE_LOG; }
		    set { _RECORD_CIR_CODE_LOG = value; NotifyPropertyChanged("RECORD_CIR_CODE_LOG"); }
		}
		private string _RECORD_LOG;
		public string RECORD_LOG
		{
		    get { return _RECORD_LOG; }
		    set { _RECORD_LOG = value; NotifyPropertyChanged("RECORD_LOG"); }
		}
		private string _RECORD_ZJ_LOG;
		public string RECORD_ZJ_LOG
		{
		    get { return _RECORD_ZJ_LOG; }
		    set { _RECORD_ZJ_LOG = value; NotifyPropertyChanged("RECORD_ZJ_LOG"); }
		}
		private string _SBRESULTMSG;
		public string SBRESULTMSG
		{
		    get { return _SBRESULTMSG; }
		    set { _SBRESULTMSG = value; NotifyPropertyChanged("SBRESULTMSG"); }
		}
		private string _SBRQ;
		/// <summary>
		/// SBRQ, SSKJQSRQ, SSKJJZRQ, Ssqq and Ssqz hold plain strings. No date format or order
		/// between them is enforced here, so an end value earlier than a start value is stored as
		/// given.
		/// </summary>
		public string SBRQ
		{
		    get { return _SBRQ; }
		    set { _SBRQ = value; NotifyPropertyChanged("SBRQ"); }
		}
		private string _SBZRZZ_ID;
		public string SBZRZZ_ID
		{
		    get { return _SBZRZZ_ID; }
		    set { _SBZRZZ_ID = value; NotifyPropertyChanged("SBZRZZ_ID"); }
		}
		private string _SBZT;
		/// <summary>
		/// SBZT is independent of shzt, status and YcsblshState. Each keeps its own field, and no
		/// setter here copies one into another.
		/// </summary>
		public string SBZT
		{
		    get { return _SBZT; }
		    set { _SBZT = value; NotifyPropertyChanged("SBZT"); }
		}
		private string _SEC_ID;
		public string SEC_ID
		{
		    get { return _SEC_ID; }
		    set { _SEC_ID = value; NotifyPropertyChanged("SEC_ID"); }
		}
		private string _SSKJJZRQ;
		public string SSKJJZRQ
		{
		    get { return _SSKJJZRQ; }
		    set { _SSKJJZRQ = value; NotifyPropertyChanged("SSKJJZRQ"); }
		}
		private string _SSKJQSRQ;
		public string SSKJQSRQ
		{
		    get { return _SSKJQSRQ; }
		    set { _SSKJQSRQ = value; NotifyPropertyChanged("SSKJQSRQ"); }
		}
		private string _SSPSSWJG_DM;
		public string SSPSSWJG_DM
		{
		    get { return _SSPSSWJG_DM; }
		    set { _SSPSSWJG_DM = value; NotifyPropertyChanged("SSPSSWJG_DM"); }
		}
		private string _SSSZJG_DM;
		public string SSSZJG_DM
		{
		    get { return _SSSZJG_DM; }
		    set { _SSSZJG_DM = value; NotifyPropertyChanged("SSSZJG_DM"); }
		}
		private string _Ssqq;
		public string Ssqq
		{
		    get { return _Ssqq; }
		    set { _Ssqq = value; NotifyPropertyChanged("Ssqq"); }
		}
		private string _Ssqz;
		public string Ssqz
		{
		    get { return _Ssqz; }
		    set { _Ssqz = value; NotifyPropertyChanged("Ssqz"); }
		}
		private string _Swjgdm;
		public string Swjgdm
		{
		    get { return _Swjgdm; }
		    set { _Swjgdm = value; NotifyPropertyChanged("Swjgdm"); }
		}
		private string _XGR;
		public string XGR
		{
		    get { return _XGR; }
		    set { _XGR = value; NotifyPropertyChanged("XGR"); }
		}
		private string _XGR_CIR_CODE;
		public string XGR_CIR_CODE
		{
		    get { return _XGR_CIR_CODE; }
		    set { _XGR_CIR_CODE = value; NotifyPropertyChanged("XGR_CIR_CODE"); }
		}
		private string _XGR_CIR_CODE_NSRSBH;
		public string XGR_CIR_CODE_NSRSBH
		{
		    get { return _XGR_CIR_CODE_NSRSBH; }
		    set { _XGR_CIR_CODE_NSRSBH = value; NotifyPropertyChanged("XGR_CIR_CODE_NSRSBH"); }
		}
		private string _XGR_ID;
		public string XGR_ID
		{
		    get { return _XGR_ID; }
		    set { _XGR_ID = value; NotifyPropertyChanged("XGR_ID"); }
		}
		private string _XGR_MC;
		public string XGR_MC
		{
		    get { return _XGR_MC; }
		    set { _XGR_MC = value; NotifyPropertyChanged("XGR_MC"); }
		}
		private string _XGR_NSRSBH;
		public string XGR_NSRSBH
		{
		    get { return _XGR_NSRSBH; }
		    set { _XGR_NSRSBH = value; NotifyPropertyChanged("XGR_NSRSBH"); }
		}
		private string _XGR_ZJ;
		public string XGR_ZJ
		{
		    get { return _XGR_ZJ; }
		    set { _XGR_ZJ = value; NotifyPropertyChanged("XGR_ZJ"); }
		}
		private string _XGR_ZJ_NSRSBH;
		public string XGR_ZJ_NSRSBH
		{
		    get { return _XGR_ZJ_NSRSBH; }
		    set { _XGR_ZJ_NSRSBH = value; NotifyPropertyChanged("XGR_ZJ_NSRSBH"); }
		}
		private string _YCID;
		public string YCID
		{
		    get { return _YCID; }
		    set { _YCID = value; NotifyPropertyChanged("YCID"); }
		}
		private string _ZQR_MC;
		public string ZQR_MC
		{
		    get { return _ZQR_MC; }
		    set { _ZQR_MC = value; NotifyPropertyChanged("ZQR_MC"); }
		}
		private string _ZQR_SFZJHM;
		public string ZQR_SFZJHM
		{
		    get { return _ZQR_SFZJHM; }
		    set { _ZQR_SFZJHM = value; NotifyPropertyChanged("ZQR_SFZJHM"); }
		}
		private string _ZQR_SFZJZL;
		public string ZQR_SFZJZL
		{
		    get { return _ZQR_SFZJZL; }
		    set { _ZQR_SFZJZL = value; NotifyPropertyChanged("ZQR_SFZJZL"); }
		}
		private string _ZSPGZZJGZZJG_ID;
		public string ZSPGZZJGZZJG_ID
		{
		    get { return _ZSPGZZJGZZJG_ID; }
		    set { _ZSPGZZJGZZJG_ID = value; NotifyPropertyChanged("ZSPGZZJGZZJG_ID"); }
		}
		private string _ZSPSSWJG_DM;
		public string ZSPSSWJG_DM
		{
		    get { return _ZSPSSWJG_DM; }
		    set { _ZSPSSWJG_DM = value; NotifyPropertyChanged("ZSPSSWJG_DM"); }
		}
		private string _ZSSWJGZZJG_ID;
		public string ZSSWJGZZJG_ID
		{
		    get { return _ZSSWJGZZJG_ID; }
		    set { _ZSSWJGZZJG_ID = value; NotifyPropertyChanged("ZSSWJGZZJG_ID"); }
		}
		private string _ZXBZ;
		public string ZXBZ
		{
		    get { return _ZXBZ; }
		    set { _ZXBZ = value; NotifyPropertyChanged("ZXBZ"); }
		}
		private string _admJqztDateTime;
		/// <summary>
		/// admJqztDateTime, admJqztInfo and admJqztStatus are set one by one and each notifies only
		/// under its own name. A listener needing all three must wait for each assignment.
		/// </summary>
		public string admJqztDateTime
		{
		    get { return _admJqztDateTime; }
		    set { _admJqztDateTime = value; NotifyPropertyChanged("admJqztDateTime"); }
		}
		private string _admJqztInfo;
		public string admJqztInfo
		{
		    get { return _admJqztInfo; }
		    set { _admJqztInfo = value; NotifyPropertyChanged("admJqztInfo"); }
		}
		private string _admJqztStatus;
		public string admJqztStatus
		{
		    get { return _admJqztStatus; }
		    set { _admJqztStatus = value; NotifyPropertyChanged("admJqztStatus"); }
		}
		private string _baseInfo006;
		public string baseInfo006
		{
		    get { return _baseInfo006; }
		    set { _baseInfo006 = value; NotifyPropertyChanged("baseInfo006"); }
		}
		private string _baseInfo016;
		public string baseInfo016
		{
		    get { return _baseInfo016; }
		    set { _baseInfo016 = value; NotifyPropertyChanged("baseInfo016"); }
		}
		private string _bcssj;
		public string bcssj
		{
		    get { return _bcssj; }
		    set { _bcssj = value; NotifyPropertyChanged("bcssj"); }
		}
		private string _bgResult;
		public string bgResult
		{
		    get { return _bgResult; }
		    set { _bgResult = value; NotifyPropertyChanged("bgResult"); }
		}
		private string _bgfs;
		public string bgfs
		{
		    get { return _bgfs; }
		    set { _bgfs = value; NotifyPropertyChanged("bgfs"); }
		}
		private string _bgjg;
		public string bgjg
		{
		    get { return _bgjg; }
		    set { _bgjg = value; NotifyPropertyChanged("bgjg"); }
		}
		private string _bgysbz;
		public string bgysbz
		{
		    get { return _bgysbz; }
		    set { _bgysbz = value; NotifyPropertyChanged("bgysbz"); }
		}
		private string _bgyy;
		public string bgyy
		{
		    get { return _bgyy; }
		    set { _bgyy = value; NotifyPropertyChanged("bgyy"); }
		}
		private string _bwjResultContent;
		public string bwjResultContent
		{
		    get { return _bwjResultContent; }
		    set { _bwjResultContent = value; NotifyPropertyChanged("bwjResultContent"); }
		}
		private string _clType;
		public string clType
		{
		    get { return _clType; }
		    set { _clType = value; NotifyPropertyChanged("clType"); }
		}
		private string _currentStatusMethod;
		public string currentStatusMethod
		{
		    get { return _currentStatusMethod; }
		    set { _currentStatusMethod = value; NotifyPropertyChanged("currentStatusMethod"); }
		}
		private string _currentStep;
		public string currentStep
		{
		    get { return _currentStep; }
		    set { _currentStep = value; NotifyPropertyChanged("currentStep"); }
		}
		private string _czcg;
		public string czcg
		{
		    get { return _czcg; }
		    set { _czcg = value; NotifyPropertyChanged("czcg"); }
		}
		private string _formatid;
		public string formatid
		{
		    get { return _formatid; }
		    set { _formatid = value; NotifyPropertyChanged("formatid"); }
		}
		private string _id;
		public string id
		{
		    get { return _id; }
		    set { _id = value; NotifyPropertyChanged("id"); }
		}
		private string _jbrStatus;
		public string jbrStatus
		{
		    get { return _jbrStatus; }
		    set { _jbrStatus = value; NotifyPropertyChanged("jbrStatus"); }
		}
		private string _jqzt;
		public string jqzt
		{
		    get { return _jqzt; }
		    set { _jqzt = value; NotifyPropertyChanged("jqzt"); }
		}
		private string _jqztText;
		/// <summary>
		/// jqztText is stored as given and is not derived from jqzt. A change to jqzt leaves
		/// jqztText as it was unless the caller sets it too.
		/// </summary>
		public string jqztText
		{
		    get { return _jqztText; }
		    set { _jqztText = value; NotifyPropertyChanged("jqztText"); }
		}
		private string _lrr;
		public string lrr
		{
		    get { return _lrr; }
		    set { _lrr = value; NotifyPropertyChanged("lrr"); }
		}
		private string _lrrPhone;
		public string lrrPhone
		{
		    get { return _lrrPhone; }
		    set { _lrrPhone = value; NotifyPropertyChanged("lrrPhone"); }
		}
		private string _msgId;
		public string msgId
		{
		    get { return _msgId; }
		    set { _msgId = value; NotifyPropertyChanged("msgId"); }
		}
		private string _pw_no;
		public string pw_no
		{
		    get { return _pw_no; }
		    set { _pw_no = value; NotifyPropertyChanged("pw_no"); }
		}
		private string _qyId;
		public string qyId
		{
		    get { return _qyId; }
		    set { _qyId = value; NotifyPropertyChanged("qyId"); }
		}
		private string _rwztDateTime;
		public string rwztDateTime
		{
		    get { return _rwztDateTime; }
		    set { _rwztDateTime = value; NotifyPropertyChanged("rwztDateTime"); }
		}
		private string _shlxr;
		public string shlxr
		{
		    get { return _shlxr; }
		    set { _shlxr = value; NotifyPropertyChanged("shlxr"); }
		}
		private string _shlxrphone;
		public string shlxrphone
		{
		    get { return _shlxrphone; }
		    set { _shlxrphone = value; NotifyPropertyChanged("shlxrphone"); }
		}
		private string _shsj;
		public string shsj
		{
		    get { return _shsj; }
		    set { _shsj = value; NotifyPropertyChanged("shsj"); }
		}
		private string _shztImg;
		/// <summary>
		/// shztImg is not computed from shzt or any other property, so it shows whatever was last
		/// assigned even after shzt changes.
		/// </summary>
		public string shztImg
		{
		    get { return _shztImg; }
		    set { _shztImg = value; NotifyPropertyChanged("shztImg"); }
		}
		private string _skssqy_nsrsbh;
		public string skssqy_nsrsbh
		{
		    get { return _skssqy_nsrsbh; }
		    set { _skssqy_nsrsbh = value; NotifyPropertyChanged("skssqy_nsrsbh"); }
		}
		private string _slr;
		public string slr
		{
		    get { return _slr; }
		    set { _slr = value; NotifyPropertyChanged("slr"); }
		}
		private string _status;
		public string status
		{
		    get { return _status; }
		    set { _status = value; NotifyPropertyChanged("status"); }
		}
		private string _tzzt;
		/// <summary>
		/// Setting tzzt raises only "tzzt". The "TzztKString" notice comes from the ReviewMessage
		/// setter, not from this one.
		/// </summary>
		public string tzzt
		{
		    get { return _tzzt; }
		    set { _tzzt = value; NotifyPropertyChanged("tzzt"); }
		}
		private string _wmzlbs;
		public string wmzlbs
		{
		    get { return _wmzlbs; }
		    set { _wmzlbs = value; NotifyPropertyChanged("wmzlbs"); }
		}
		private string _xgfsh;
		public string xgfsh
		{
		    get { return _xgfsh; }
		    set { _xgfsh = value; NotifyPropertyChanged("xgfsh"); }
		}
		private string _yhId;
		public string yhId
		{
		    get { return _yhId; }
		    set { _yhId = value; NotifyPropertyChanged("yhId"); }
		}
		private string _sbym;
		/// <summary>
		/// sbym notifies under "sbym" while sb_ym notifies under no name. A view bound to sbym
		/// refreshes on assignment, but one bound to sb_ym does not.
		/// </summary>
		public string sbym
		{
		    get { return _sbym; }
		    set { _sbym = value; NotifyPropertyChanged("sbym"); }
		}
		private string _skssqy_mc;
		public string skssqy_mc
		{
		    get { return _skssqy_mc; }
		    set { _skssqy_mc = value; NotifyPropertyChanged("skssqy_mc"); }
		}
		private string _slswjg_dm;
		public string slswjg_dm
		{
		    get { return _slswjg_dm; }
		    set { _slswjg_dm = value; NotifyPropertyChanged("slswjg_dm"); }
		}
		private string _tyshxydm;
		public string tyshxydm
		{
		    get { return _tyshxydm; }
		    set { _tyshxydm = value; NotifyPropertyChanged("tyshxydm"); }
		}
		private string _YcsblshNo;
		/// <summary>
		/// YcsblshNo and YcsblshState are stored on their own. Neither is filled from ycsblsh_ID,
		/// YCSBLSH_ID or the audit fields above.
		/// </summary>
		public string YcsblshNo
		{
		    get { return _YcsblshNo; }
		    set { _YcsblshNo = value; NotifyPropertyChanged("YcsblshNo"); }
		}
		private string _YcsblshState;
		public string YcsblshState
		{
		    get { return _YcsblshState; }
		    set { _YcsblshState = value; NotifyPropertyChanged("YcsblshState"); }
		}
		private string _WDDID;
		/// <summary>
		/// WDDID and WDDH are separate strings with separate notifications, and nothing here keeps
		/// them paired.
		/// </summary>
		public string WDDID
		{
		    get { return _WDDID; }
		    set { _WDDID = value; NotifyPropertyChanged("WDDID"); }
		}
		private string _WDDH;
		public string WDDH
		{
		    get { return _WDDH; }
		    set { _WDDH = value; NotifyPropertyChanged("WDDH"); }
		}
		private string _MSG_TYPE;
		public string MSG_TYPE
		{
		    get { return _MSG_TYPE; }
		    set { _MSG_TYPE = value; NotifyPropertyChanged("MSG_TYPE"); }
		}
		private string _XMDM;
		/// <summary>项目代码 (the doubtful-point screen's audit feedback query reads it)</summary>
		public string XMDM
		{
		    get { return _XMDM; }
		    set { _XMDM = value; NotifyPropertyChanged("XMDM"); }
		}
    }
}
