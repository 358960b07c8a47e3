namespace Entities.YCSBEntities
{
	/// <summary>
	/// Review record for a declaration. All text values, including the month, batch, times and
	/// counts, are stored exactly as given, and nothing here parses or checks their format. Only
	/// ReviewMessage raises a change notification, so a bound screen is not told when any other
	/// property changes.
	/// </summary>
	public class YcsblshInfo : ParentClass
	{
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
		/// The display flags default to false until a value is assigned.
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

		public string ycsblsh_ID
		{
			get
			{
				return this._reviewId;
			}
			set
			{
				this._reviewId = value;
			}
		}
		
		/// <summary>
		/// This is held as a string, so a null or empty value is accepted as it stands.
		/// </summary>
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
		/// The month is kept as text. Comparing or sorting it is ordinal unless the caller parses
		/// it first.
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
		/// Times are strings, so nothing here orders them or converts them to another time zone.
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
		/// This count is a string, so it can be empty or hold something that is not a number.
		/// Arithmetic on it has to parse it first.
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
		
		public string ConvertedCertificate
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
		
		public string DeclareId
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
		/// Setting this raises a notification under the name "TzztKString", not "ReviewMessage".
		/// Only listeners bound to that name are told of the change, and renaming either side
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
				this._reviewMessage = value;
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
		
		public string CertificateDeclareId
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
    }
}
