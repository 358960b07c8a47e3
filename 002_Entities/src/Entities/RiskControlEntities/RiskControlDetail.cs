#pragma warning disable 1591

namespace Entities.RiskControlEntities
{
	public class RiskControlDetail : ParentClass
	{
		/// <summary>
		/// DetailId is the only property in this class that carries the Property("Key") attribute.
		/// </summary>
		[Property("Key")]
		public string DetailId
		{
		    get { return detailId; }
			// The string passed to NotifyPropertyChanged must match the property name exactly;
			// with a mismatch, the notification names a property that no binding listens to.
			set { detailId = value; NotifyPropertyChanged("DetailId"); }
		}
		
		private string detailId;
	    
		public string ContractId
		{
		    get { return contractId; }
			set { contractId = value; NotifyPropertyChanged("ContractId"); }
		}
		
		private string contractId;
	    
		public string TrackingCode
		{
		    get { return trackingCode; }
			set { trackingCode = value; NotifyPropertyChanged("TrackingCode"); }
		}
		
		private string trackingCode;
	    
		public string ContractName
		{
		    get { return contractName; }
			set { contractName = value; NotifyPropertyChanged("ContractName"); }
		}
		
		private string contractName;
	    
		/// <summary>
		/// Nullable, so null means no submitted date has been set, not DateTime.MinValue.
		/// </summary>
		public System.DateTime? SubmittedDate
		{
		    get { return submittedDate; }
			set { submittedDate = value; NotifyPropertyChanged("SubmittedDate"); }
		}
		
		private System.DateTime? submittedDate;
	    
		public string ClientCompany
		{
		    get { return clientCompany; }
			set { clientCompany = value; NotifyPropertyChanged("ClientCompany"); }
		}
		
		private string clientCompany;
	    
		public string SubmitterInfo
		{
		    get { return submitterInfo; }
			set { submitterInfo = value; NotifyPropertyChanged("SubmitterInfo"); }
		}
		
		private string submitterInfo;
	    
		public string FileNumber
		{
		    get { return fileNumber; }
			set { fileNumber = value; NotifyPropertyChanged("FileNumber"); }
		}
		
		private string fileNumber;
	    
		public string ResponsiblePerson
		{
		    get { return responsiblePerson; }
			set { responsiblePerson = value; NotifyPropertyChanged("ResponsiblePerson"); }
		}
		
		private string responsiblePerson;
	    
		public string ResponsibleAddress
		{
		    get { return responsibleAddress; }
			set { responsibleAddress = value; NotifyPropertyChanged("ResponsibleAddress"); }
		}
		
		private string responsibleAddress;
	    
		public string ReviewerName
		{
		    get { return reviewerName; }
			set { reviewerName = value; NotifyPropertyChanged("ReviewerName"); }
		}
		
		private string reviewerName;
	    
		public string ReviewerAddress
		{
		    get { return reviewerAddress; }
			set { reviewerAddress = value; NotifyPropertyChanged("ReviewerAddress"); }
		}
		
		private string reviewerAddress;
	    
		public string SummaryCode
		{
		    get { return summaryCode; }
			set { summaryCode = value; NotifyPropertyChanged("SummaryCode"); }
		}
		
		private string summaryCode;
	    
		public string DestinationPlace
		{
		    get { return destinationPlace; }
			set { destinationPlace = value; NotifyPropertyChanged("DestinationPlace"); }
		}
		
		private string destinationPlace;
	    
		public string HandlerName
		{
		    get { return handlerName; }
			set { handlerName = value; NotifyPropertyChanged("HandlerName"); }
		}
		
		private string handlerName;
	    
		/// <summary>
		/// The snake_case properties notify with their public names, for example "jb_date", not
		/// with their backing field names such as jbDate. Renaming either the property or the
		/// string means updating the other as well.
		/// </summary>
		public System.DateTime? jb_date
		{
		    get { return jbDate; }
			set { jbDate = value; NotifyPropertyChanged("jb_date"); }
		}
		
		private System.DateTime? jbDate;
	    
		public string op_user
		{
		    get { return opUser; }
			set { opUser = value; NotifyPropertyChanged("op_user"); }
		}
		
		private string opUser;
	    
		public System.DateTime? op_date
		{
		    get { return opDate; }
			set { opDate = value; NotifyPropertyChanged("op_date"); }
		}
		
		private System.DateTime? opDate;
	    
		public string tz_user
		{
		    get { return tzUser; }
			set { tzUser = value; NotifyPropertyChanged("tz_user"); }
		}
		
		private string tzUser;
	    
		public System.DateTime? tz_date
		{
		    get { return tzDate; }
			set { tzDate = value; NotifyPropertyChanged("tz_date"); }
		}
		
		private System.DateTime? tzDate;
	    
		public string note
		{
		    get { return noteText; }
			set { noteText = value; NotifyPropertyChanged("note"); }
		}
		
		private string noteText;
	    
		/// <summary>
		/// fj_name and have_fj use separate fields, attachmentName and hasAttachment, and neither
		/// setter touches the other. Setting a name therefore leaves have_fj false until it is set
		/// on its own.
		/// </summary>
		public string fj_name
		{
		    get { return attachmentName; }
			set { attachmentName = value; NotifyPropertyChanged("fj_name"); }
		}
		
		private string attachmentName;
	    
		public bool have_fj
		{
		    get { return hasAttachment; }
			set { hasAttachment = value; NotifyPropertyChanged("have_fj"); }
		}
		
		private bool hasAttachment;
	    
		/// <summary>
		/// ProjectContractId and ProjectContractNo are stored apart from ContractId, and nothing
		/// here keeps them in step.
		/// </summary>
		public string ProjectContractId
		{
		    get { return projectContractId; }
			set { projectContractId = value; NotifyPropertyChanged("ProjectContractId"); }
		}
		
		private string projectContractId;
	    
		public string ProjectContractNo
		{
		    get { return projectContractNo; }
			set { projectContractNo = value; NotifyPropertyChanged("ProjectContractNo"); }
		}
		
		private string projectContractNo;
	}
}

#pragma warning restore 1591
