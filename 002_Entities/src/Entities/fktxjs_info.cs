namespace Entities
{
	/// <summary>
	/// Every setter raises a change notice on each assignment, even when the new value equals the
	/// old one.
	/// </summary>
	public class fktxjs_info:ParentClass
	{
		#region Model
		private string _id;
		/// <summary>
		/// fktxjs_ID
		/// </summary>
		[Property("Key")]
		public string fktxjs_ID
		{
			// fktxjs_ID carries the Property("Key") marker, so code that reads that attribute treats this
			// value as the record key.
			get { return _id; }
			set { _id=value; NotifyPropertyChanged("fktxjs_ID"); }
		}    		
		private string _yearMonth;
		/// <summary>
		/// sb_ym
		/// </summary>
		public string sb_ym
		{
			get { return _yearMonth; }
			set { _yearMonth=value; NotifyPropertyChanged("sb_ym"); }
		}    		
		private string _progressStatus;
		/// <summary>
		/// ProgressStatus
		/// </summary>
		public string ProgressStatus
		{
			get { return _progressStatus; }
			// The notified names for the status, method, approval and category properties differ
			// from the property names, as listed in each setter.
			set { _progressStatus=value; NotifyPropertyChanged("zdjsqk"); }
		}    		
		private string _reviewStatus;
		/// <summary>
		/// ReviewStatus
		/// </summary>
		public string ReviewStatus
		{
			get { return _reviewStatus; }
			set { _reviewStatus=value; NotifyPropertyChanged("fxxtjsqk"); }
		}    		
		private string _paymentMethod;
		/// <summary>
		/// PaymentMethod
		/// </summary>
		public string PaymentMethod
		{
			get { return _paymentMethod; }
			set { _paymentMethod=value; NotifyPropertyChanged("fpbzff"); }
		}    		
		private string _approvalState;
		/// <summary>
		/// ApprovalState
		/// </summary>
		public string ApprovalState
		{
			get { return _approvalState; }
			set { _approvalState=value; NotifyPropertyChanged("ygqk"); }
		}    		
		private string _category;
		/// <summary>
		/// Category
		/// </summary>
		public string Category
		{
			get { return _category; }
			set { _category=value; NotifyPropertyChanged("fszl"); }
		}    		
		private string _note;
		/// <summary>
		/// note
		/// </summary>
		public string note
		{
			get { return _note; }
			// From here on, each notified name equals the property name.
			set { _note=value; NotifyPropertyChanged("note"); }
		}    		
		private string _sbFlag;
		/// <summary>
		/// sb_flag
		/// </summary>
		public string sb_flag
		{
			get { return _sbFlag; }
			set { _sbFlag=value; NotifyPropertyChanged("sb_flag"); }
		}    		
		private string _shFlag;
		/// <summary>
		/// sh_flag
		/// </summary>
		public string sh_flag
		{
			get { return _shFlag; }
			set { _shFlag=value; NotifyPropertyChanged("sh_flag"); }
		}    		
		private string _flag;
		/// <summary>
		/// flag
		/// </summary>
		public string flag
		{
			get { return _flag; }
			set { _flag=value; NotifyPropertyChanged("flag"); }
		}    		
		private string _updateTime;
		/// <summary>
		/// UpdateTime
		/// </summary>
		public string UpdateTime
		{
			get { return _updateTime; }
			set { _updateTime=value; NotifyPropertyChanged("UpdateTime"); }
		}    		
		#endregion
	}
}
