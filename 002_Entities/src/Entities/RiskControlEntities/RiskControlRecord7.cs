/*
 * Holds one risk-control record with contact, bank, application and approval fields, built the
 * same way as the other ParentClass entities. Each value has a private backing field and a setter
 * that assigns it and then calls NotifyPropertyChanged with the property's own name. All date
 * properties are nullable, so an unset date reads as null, and every string starts out null. The
 * class holds no logic beyond storing values and raising notifications, so no field is checked,
 * trimmed or derived from another.
 */
#pragma warning disable 1591

namespace Entities.RiskControlEntities
{
	public class RiskControlRecord7 : ParentClass
	{
		/// <summary>
		/// RecordId is the only member in this class marked with Property("Key").
		/// </summary>
		[Property("Key")]
		public string RecordId
		{
		    get { return recordId; }
			set { recordId = value; NotifyPropertyChanged("RecordId"); }
		}
		
		private string recordId;
	    
		public string TaxpayerNumber
		{
		    get { return taxpayerNumber; }
			set { taxpayerNumber = value; NotifyPropertyChanged("TaxpayerNumber"); }
		}
		
		private string taxpayerNumber;
	    
		public string ForwarderName
		{
		    get { return forwarderName; }
			set { forwarderName = value; NotifyPropertyChanged("ForwarderName"); }
		}
		
		private string forwarderName;
	    
		public string ProductionAddress
		{
		    get { return productionAddress; }
			set { productionAddress = value; NotifyPropertyChanged("ProductionAddress"); }
		}
		
		private string productionAddress;
	    
		public string ContactPerson
		{
		    get { return contactPerson; }
			set { contactPerson = value; NotifyPropertyChanged("ContactPerson"); }
		}
		
		private string contactPerson;
	    
		public string ContactPhone
		{
		    get { return contactPhone; }
			set { contactPhone = value; NotifyPropertyChanged("ContactPhone"); }
		}
		
		private string contactPhone;
	    
		/// <summary>
		/// SecondaryContactPhone is stored apart from ContactPhone; neither setter copies to the
		/// other or falls back on it.
		/// </summary>
		public string SecondaryContactPhone
		{
		    get { return secondaryContactPhone; }
			set { secondaryContactPhone = value; NotifyPropertyChanged("SecondaryContactPhone"); }
		}
		
		private string secondaryContactPhone;
	    
		public string BankName
		{
		    get { return bankName; }
			set { bankName = value; NotifyPropertyChanged("BankName"); }
		}
		
		private string bankName;
	    
		public string AccountNumber
		{
		    get { return accountNumber; }
			set { accountNumber = value; NotifyPropertyChanged("AccountNumber"); }
		}
		
		private string accountNumber;
	    
		public string MailingAddress
		{
		    get { return mailingAddress; }
			set { mailingAddress = value; NotifyPropertyChanged("MailingAddress"); }
		}
		
		private string mailingAddress;
	    
		public string FaxNumber
		{
		    get { return faxNumber; }
			set { faxNumber = value; NotifyPropertyChanged("FaxNumber"); }
		}
		
		private string faxNumber;
	    
		public string ApplicantName
		{
		    get { return applicantName; }
			set { applicantName = value; NotifyPropertyChanged("ApplicantName"); }
		}
		
		private string applicantName;
	    
		/// <summary>
		/// Notifies with "sq_date", the public name, not with the sqDate field. The same holds for
		/// cj_date, sp_date, op_date and tz_date, so a rename must change the string as well.
		/// </summary>
		public System.DateTime? sq_date
		{
		    get { return sqDate; }
			set { sqDate = value; NotifyPropertyChanged("sq_date"); }
		}
		
		private System.DateTime? sqDate;
	    
		public string CreatedBy
		{
		    get { return createdBy; }
			set { createdBy = value; NotifyPropertyChanged("CreatedBy"); }
		}
		
		private string createdBy;
	    
		public System.DateTime? cj_date
		{
		    get { return cjDate; }
			set { cjDate = value; NotifyPropertyChanged("cj_date"); }
		}
		
		private System.DateTime? cjDate;
	    
		public string ApproverName
		{
		    get { return approverName; }
			set { approverName = value; NotifyPropertyChanged("ApproverName"); }
		}
		
		private string approverName;
	    
		public System.DateTime? sp_date
		{
		    get { return spDate; }
			set { spDate = value; NotifyPropertyChanged("sp_date"); }
		}
		
		private System.DateTime? spDate;
	    
		/// <summary>
		/// ApprovalOpinion, ApproverName, sp_date and sp_flag are separate fields, and setting one
		/// does not set or clear the others. Callers must keep them consistent themselves.
		/// </summary>
		public string ApprovalOpinion
		{
		    get { return approvalOpinion; }
			set { approvalOpinion = value; NotifyPropertyChanged("ApprovalOpinion"); }
		}
		
		private string approvalOpinion;
	    
		/// <summary>
		/// sp_flag and flag are plain strings, so any text is accepted; no set of allowed values is
		/// enforced here.
		/// </summary>
		public string sp_flag
		{
		    get { return spFlag; }
			set { spFlag = value; NotifyPropertyChanged("sp_flag"); }
		}
		
		private string spFlag;
	    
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
		/// Like every setter in this class, this one raises the notification even when the new
		/// value equals the old one.
		/// </summary>
		public string flag
		{
		    get { return flagValue; }
			set { flagValue = value; NotifyPropertyChanged("flag"); }
		}
		
		private string flagValue;
	}
}

#pragma warning restore 1591
