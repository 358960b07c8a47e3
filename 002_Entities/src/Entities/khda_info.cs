/*
 * Holds one khda_info record as private fields behind properties. Every setter stores its value
 * first and then, for most properties, calls the inherited NotifyPropertyChanged so listeners can
 * react. Most setters get the name they pass to that call from ResolveLabel, which looks an
 * integer id up in ResourceLookup.StringTable. file_name, file_ext and zl_id pass their own names
 * instead, and UpdateUserID and AddUserID raise no notification. No setter validates or compares
 * values, so any string, including null, is accepted, and assigning an unchanged value still
 * raises a notification.
 */
using System;

namespace Entities
{
    /// <summary>
    /// Inherits NotifyPropertyChanged from ParentClass and declares no constructor, so a new
    /// instance starts with null strings, zero decimals and DateTime.MinValue dates until each
    /// property is set.
    /// </summary>
    public class khda_info : ParentClass
    {
		#region model
		/// <summary>
		/// Each backing field is read and written only through its property, but several property
		/// names differ from their field, for example UserType stores into _yhlx and
		/// AccountingRegNo into _jsjdj_no, so trace a value by its field rather than by its
		/// property name.
		/// </summary>
		private string _khda_id;
		private string _khda_no;
		private string _yhlx;
		private string _qylx;
		private string _cpcode;
		private string _dldate;
		private string _shxy_no;
		private string _nsrdj_no;
		private string _jsjdj_no;
		private string _cpname;
		private decimal _zyjh;
		private decimal _tszb;
		private decimal _bgd_mth;
		private decimal _yqshts;
		private string _address;
		private string _postcode;
		private string _cwfzr;
		private string _bsy;
		private string _tel;
		private string _fax;
		private string _email;
		private string _tsdjz_no;
		/// <summary>
		/// DateTime is a value type, so this and the other date fields can never hold null; an
		/// unset date reads as DateTime.MinValue, and code that must detect "not set" has to
		/// compare against that value.
		/// </summary>
		private DateTime _tsdjz_fzrq;
		private string _nsrlb;
		private string _js_mode;
		private string _jl_mode;
		private string _flglcd;
		private string _bkcode;
		private string _bkname;
		private string _acc_no;
		private string _cbjc;
		private string _jhjc;
		private string _fbhs;
		private string _fbsb;
		private string _ysb;
		private string _cwgg;
		private string _dzbq_mdt;
		private string _xxbq_mdt;
		private string _fqms_flag;
		private string _fqms_date;
		private string _cksh_flag;
		private DateTime _cksh_st;
		private DateTime _cksh_end;
		private string _fqlsl_flag;
		private DateTime _fqlsl_st;
		private DateTime _fqlsl_end;
		private string _sb_version;
		private string _sh_version;
		private string _cm_version;
		private string _sjcode;
		private string _sjname;
		private string _areacode;
		private string _dlr;
		private decimal _dllimit;
		private string _dlts;
		private string _khdsj;
		private string _note;
		private string _serial_no;
		private string _UpdateUserID;
		private string _UpdateTime;
		private string _AddUserID;
		private string _qylxName;
		private string _XTTS_SD_ID;
		private string _Max_sb_ym;
        /// <summary>
        /// Marks khda_ID as the record's key for whatever reads the Property attribute. It is a
        /// plain string with no check, so null, empty or duplicate ids are accepted here.
        /// </summary>
        [Property("Key")]
		public string khda_ID
		{
			// The field is assigned before the notification, so a listener that reads khda_ID back
			// inside its change handler sees the new value; swapping the two statements would hand
			// it the old one.
			set{ _khda_id=value; NotifyPropertyChanged(ResolveLabel(8064));}
			get{return _khda_id;}
		}
		public string khda_no
		{
			set{ _khda_no=value; NotifyPropertyChanged(ResolveLabel(8082));}
			get{return _khda_no;}
		}
		public string UserType
		{
			set{ _yhlx=value; NotifyPropertyChanged(ResolveLabel(8100));}
			get{return _yhlx;}
		}
		public string qylx
		{
			set{ _qylx=value; NotifyPropertyChanged(ResolveLabel(8112));}
			get{return _qylx;}
		}
		public string cpcode
		{
			set{ _cpcode=value; NotifyPropertyChanged(ResolveLabel(5368));}
			get{return _cpcode;}
		}
		public string dldate
		{
			// dldate is kept as a string rather than a DateTime, so no date format is checked or
			// normalized here; the same holds for fqms_date, UpdateTime and CustomerTime.
			set{ _dldate=value; NotifyPropertyChanged(ResolveLabel(8124));}
			get{return _dldate;}
		}
		public string shxy_no
		{
			set{ _shxy_no=value; NotifyPropertyChanged(ResolveLabel(976));}
			get{return _shxy_no;}
		}
		public string nsrdj_no
		{
			set{ _nsrdj_no=value; NotifyPropertyChanged(ResolveLabel(46));}
			get{return _nsrdj_no;}
		}
		public string AccountingRegNo
		{
			set{ _jsjdj_no=value; NotifyPropertyChanged(ResolveLabel(8140));}
			get{return _jsjdj_no;}
		}
		public string cpname
		{
			set{ _cpname=value; NotifyPropertyChanged(ResolveLabel(4266));}
			get{return _cpname;}
		}
		public decimal MainQuota
		{
			// Decimal properties default to 0 and the setter accepts any value, including
			// negatives, so any range rule has to be enforced by the caller.
			set{ _zyjh=value; NotifyPropertyChanged(ResolveLabel(8160));}
			get{return _zyjh;}
		}
		public decimal InvestmentRatio
		{
			set{ _tszb=value; NotifyPropertyChanged(ResolveLabel(8172));}
			get{return _tszb;}
		}
		public decimal ChangeMonths
		{
			set{ _bgd_mth=value; NotifyPropertyChanged(ResolveLabel(8184));}
			get{return _bgd_mth;}
		}
		public decimal OverdueTerms
		{
			set{ _yqshts=value; NotifyPropertyChanged(ResolveLabel(8202));}
			get{return _yqshts;}
		}
		public string address
		{
			set{ _address=value; NotifyPropertyChanged(ResolveLabel(4310));}
			get{return _address;}
		}
		public string postcode
		{
			set{ _postcode=value; NotifyPropertyChanged(ResolveLabel(8218));}
			get{return _postcode;}
		}
		public string FinanceManager
		{
			set{ _cwfzr=value; NotifyPropertyChanged(ResolveLabel(8238));}
			get{return _cwfzr;}
		}
		public string Clerk
		{
			set{ _bsy=value; NotifyPropertyChanged(ResolveLabel(1964));}
			get{return _bsy;}
		}
		public string Telephone
		{
			set{ _tel=value; NotifyPropertyChanged(ResolveLabel(4300));}
			get{return _tel;}
		}
		public string Fax
		{
			set{ _fax=value; NotifyPropertyChanged(ResolveLabel(8252));}
			get{return _fax;}
		}
		public string email
		{
			set{ _email=value; NotifyPropertyChanged(ResolveLabel(8262));}
			get{return _email;}
		}
		public string SpecialCertNo
		{
			set{ _tsdjz_no=value; NotifyPropertyChanged(ResolveLabel(8276));}
			get{return _tsdjz_no;}
		}
		public DateTime SpecialCertIssueDate
		{
			set{ _tsdjz_fzrq=value; NotifyPropertyChanged(ResolveLabel(8296));}
			get{return _tsdjz_fzrq;}
		}
		public string TaxpayerType
		{
			set{ _nsrlb=value; NotifyPropertyChanged(ResolveLabel(8320));}
			get{return _nsrlb;}
		}
		public string js_mode
		{
			set{ _js_mode=value; NotifyPropertyChanged(ResolveLabel(8334));}
			get{return _js_mode;}
		}
		public string jl_mode
		{
			set{ _jl_mode=value; NotifyPropertyChanged(ResolveLabel(8352));}
			get{return _jl_mode;}
		}
		public string ClassificationCode
		{
			set{ _flglcd=value; NotifyPropertyChanged(ResolveLabel(8370));}
			get{return _flglcd;}
		}
		public string bkcode
		{
			set{ _bkcode=value; NotifyPropertyChanged(ResolveLabel(2516));}
			get{return _bkcode;}
		}
		public string bkname
		{
			set{ _bkname=value; NotifyPropertyChanged(ResolveLabel(7748));}
			get{return _bkname;}
		}
		public string AccountNo
		{
			set{ _acc_no=value; NotifyPropertyChanged(ResolveLabel(80));}
			get{return _acc_no;}
		}
		public string CurrencyCode
		{
			set{ _cbjc=value; NotifyPropertyChanged(ResolveLabel(8386));}
			get{return _cbjc;}
		}
		public string PlanCode
		{
			set{ _jhjc=value; NotifyPropertyChanged(ResolveLabel(8398));}
			get{return _jhjc;}
		}
		public string PublishCount
		{
			set{ _fbhs=value; NotifyPropertyChanged(ResolveLabel(8410));}
			get{return _fbhs;}
		}
		public string PublishDevice
		{
			set{ _fbsb=value; NotifyPropertyChanged(ResolveLabel(8422));}
			get{return _fbsb;}
		}
		public string ReportCount
		{
			set{ _ysb=value; NotifyPropertyChanged(ResolveLabel(8434));}
			get{return _ysb;}
		}
		public string FinanceSpec
		{
			set{ _cwgg=value; NotifyPropertyChanged(ResolveLabel(8444));}
			get{return _cwgg;}
		}
		public string ElectronicLabelTag
		{
			set{ _dzbq_mdt=value; NotifyPropertyChanged(ResolveLabel(8456));}
			get{return _dzbq_mdt;}
		}
		public string InfoLabelTag
		{
			set{ _xxbq_mdt=value; NotifyPropertyChanged(ResolveLabel(8476));}
			get{return _xxbq_mdt;}
		}
		public string fqms_flag
		{
			set{ _fqms_flag=value; NotifyPropertyChanged(ResolveLabel(8496));}
			get{return _fqms_flag;}
		}
		public string fqms_date
		{
			set{ _fqms_date=value; NotifyPropertyChanged(ResolveLabel(8518));}
			get{return _fqms_date;}
		}
		public string cksh_flag
		{
			set{ _cksh_flag=value; NotifyPropertyChanged(ResolveLabel(8540));}
			get{return _cksh_flag;}
		}
		public DateTime AuditStart
		{
			// AuditStart and cksh_end are set independently, so nothing stops the end from
			// preceding the start; RetailStart and fqlsl_end behave the same way.
			set{ _cksh_st=value; NotifyPropertyChanged(ResolveLabel(8562));}
			get{return _cksh_st;}
		}
		public DateTime cksh_end
		{
			set{ _cksh_end=value; NotifyPropertyChanged(ResolveLabel(8580));}
			get{return _cksh_end;}
		}
		public string fqlsl_flag
		{
			set{ _fqlsl_flag=value; NotifyPropertyChanged(ResolveLabel(8600));}
			get{return _fqlsl_flag;}
		}
		public DateTime RetailStart
		{
			set{ _fqlsl_st=value; NotifyPropertyChanged(ResolveLabel(8624));}
			get{return _fqlsl_st;}
		}
		public DateTime fqlsl_end
		{
			set{ _fqlsl_end=value; NotifyPropertyChanged(ResolveLabel(8644));}
			get{return _fqlsl_end;}
		}
		public string sb_version
		{
			set{ _sb_version=value; NotifyPropertyChanged(ResolveLabel(8666));}
			get{return _sb_version;}
		}
		public string sh_version
		{
			set{ _sh_version=value; NotifyPropertyChanged(ResolveLabel(8690));}
			get{return _sh_version;}
		}
		public string cm_version
		{
			set{ _cm_version=value; NotifyPropertyChanged(ResolveLabel(8714));}
			get{return _cm_version;}
		}
		public string sjcode
		{
			set{ _sjcode=value; NotifyPropertyChanged(ResolveLabel(8738));}
			get{return _sjcode;}
		}
		public string sjname
		{
			set{ _sjname=value; NotifyPropertyChanged(ResolveLabel(8754));}
			get{return _sjname;}
		}
		public string areacode
		{
			set{ _areacode=value; NotifyPropertyChanged(ResolveLabel(5434));}
			get{return _areacode;}
		}
		public string dlr
		{
			set{ _dlr=value; NotifyPropertyChanged(ResolveLabel(8770));}
			get{return _dlr;}
		}
		public decimal dllimit
		{
			set{ _dllimit=value; NotifyPropertyChanged(ResolveLabel(8780));}
			get{return _dllimit;}
		}
		public string AgentTerms
		{
			set{ _dlts=value; NotifyPropertyChanged(ResolveLabel(8798));}
			get{return _dlts;}
		}
		public string CustomerTime
		{
			set{ _khdsj=value; NotifyPropertyChanged(ResolveLabel(8810));}
			get{return _khdsj;}
		}
		public string Note
		{
			set{ _note=value; NotifyPropertyChanged(ResolveLabel(214));}
			get{return _note;}
		}
		public string serial_no
		{
			set{ _serial_no=value; NotifyPropertyChanged(ResolveLabel(8824));}
			get{return _serial_no;}
		}
		public string UpdateUserID
		{
			// Unlike its neighbour UpdateTime, this setter raises no change notification, so a
			// bound view will not refresh when only UpdateUserID changes; AddUserID behaves the
			// same way.
			set{ _UpdateUserID=value;}
			get{return _UpdateUserID;}
		}
		public string UpdateTime
		{
			set{ _UpdateTime=value; NotifyPropertyChanged(ResolveLabel(760));}
			get{return _UpdateTime;}
		}
		public string AddUserID
		{
			set{ _AddUserID=value;}
			get{return _AddUserID;}
		}
		/// <summary>
		/// qylxName is stored apart from qylx, and setting one never updates
		/// the other, so they can disagree if only one is assigned.
		/// </summary>
		public string qylxName
		{
			set{ _qylxName=value; NotifyPropertyChanged(ResolveLabel(8846));}
			get{return _qylxName;}
		}
		public string XTTS_SD_ID
		{
			set{ _XTTS_SD_ID=value; NotifyPropertyChanged(ResolveLabel(8866));}
			get{return _XTTS_SD_ID;}
		}
		public string Max_sb_ym
		{
			set{ _Max_sb_ym=value; NotifyPropertyChanged(ResolveLabel(8890));}
			get{return _Max_sb_ym;}
		}
		/// <summary>
		/// These two fields are declared after the properties but work like the others; nothing
		/// ties file_ext to file_name, so either one can be set without the other.
		/// </summary>
		private string _file_name;
		private string _file_ext;
		/// <summary>
		/// File name and extension of a customer's backup file, when the record stands for one entry of a restore list.
		/// </summary>
		public string file_name
		{
			// nameof(file_name) becomes the literal text file_name at compile time, so this
			// notification bypasses the string table and stays correct if the property is renamed
			// through refactoring.
			set{ _file_name=value; NotifyPropertyChanged(nameof(file_name));}
			get{return _file_name;}
		}
		public string file_ext
		{
			set{ _file_ext=value; NotifyPropertyChanged(nameof(file_ext));}
			get{return _file_ext;}
		}
		#endregion Model

		/// <summary>
		/// Fetches the entry stored under id from ResourceLookup.StringTable and casts it to
		/// string. A null entry comes back as null, while a non-string object would make the cast
		/// throw InvalidCastException inside the setter that asked for it. Being internal and
		/// static, the method can also be called by other types in this assembly without an
		/// instance.
		/// </summary>
		internal static string ResolveLabel(int id)
		{
			return (string)ResourceLookup.StringTable.Get(id);
		}

		private string _zl_id;
		public string zl_id
		{
		    get { return _zl_id; }
		    // This setter passes a hard-coded name, so renaming the property without also changing
		    // the string would announce a name that no longer matches any property.
		    set { _zl_id = value; NotifyPropertyChanged("zl_id"); }
		}
    }
}
