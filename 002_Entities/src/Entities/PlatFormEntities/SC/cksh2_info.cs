/*
 * Holds one record as a set of string, decimal and DateTime properties over private backing
 * fields, and inherits from ParentClass. Each setter first stores the incoming value and then
 * calls NotifyPropertyChanged, so any listener reacting to the notification already reads the new
 * value. No setter writes its notification argument inline; each property passes its own integer
 * id to LookupText, which resolves it from ResourceLookup.StringTable. No setter compares the old
 * and new values, so assigning the same value again still raises a notification.
 */
using System;
using Ats.Data.MetaData;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
namespace Entities.PlatFormEntities.SC
{
  /// <summary>
  /// The class declares no constructor, so until assigned its strings are null and its decimals are
  /// zero.
  /// </summary>
  public class cksh2_info :ParentClass
  {
    /// <summary>
    /// RecordId is the only property carrying the Property attribute, here with the argument "Key";
    /// no other member has an attribute.
    /// </summary>
    [Property("Key")]
    public string RecordId
    {
      get { return _recordId; }
      // Setting RecordId stores the value in _recordId, then LookupText(2260) fetches table entry
      // 2260, ToString converts the returned object to a string, and that string is what
      // NotifyPropertyChanged receives.
      set { _recordId = value; NotifyPropertyChanged(LookupText(2260).ToString()); }
    }
    public string InsurancePeriod
    {
      get { return _insurancePeriod; }
      set { _insurancePeriod = value; NotifyPropertyChanged(LookupText(628).ToString()); }
    }
    public string InsuranceNumber
    {
      get { return _insuranceNumber; }
      set { _insuranceNumber = value; NotifyPropertyChanged(LookupText(1758).ToString()); }
    }
    public string ReportNumber
    {
      get { return _reportNumber; }
      set { _reportNumber = value; NotifyPropertyChanged(LookupText(2278).ToString()); }
    }
    public string inv_no
    {
      get { return _invNo; }
      set { _invNo = value; NotifyPropertyChanged(LookupText(2294).ToString()); }
    }
    /// <summary>
    /// As a DateTime, jxs_date reads as DateTime.MinValue until it is first assigned, and sh_date
    /// below behaves the same way.
    /// </summary>
    public DateTime jxs_date
    {
      get { return _jxsDate; }
      set { _jxsDate = value; NotifyPropertyChanged(LookupText(2310).ToString()); }
    }
    public string bicode_ID
    {
      get { return _bicodeId; }
      set { _bicodeId = value; NotifyPropertyChanged(LookupText(2330).ToString()); }
    }
    public string bicode
    {
      get { return _bicode; }
      set { _bicode = value; NotifyPropertyChanged(LookupText(2352).ToString()); }
    }
    public string biname
    {
      get { return _biname; }
      set { _biname = value; NotifyPropertyChanged(LookupText(2368).ToString()); }
    }
    /// <summary>
    /// The class never computes one of these three decimals from another, so MedicalAmount,
    /// MedicalRate and CnyAmount change only when assigned directly and callers must keep them
    /// consistent.
    /// </summary>
    public decimal MedicalAmount
    {
      get { return _medicalAmount; }
      set { _medicalAmount = value; NotifyPropertyChanged(LookupText(2384).ToString()); }
    }
    public decimal MedicalRate
    {
      get { return _medicalRate; }
      set { _medicalRate = value; NotifyPropertyChanged(LookupText(2400).ToString()); }
    }
    public decimal CnyAmount
    {
      get { return _cnyAmount; }
      set { _cnyAmount = value; NotifyPropertyChanged(LookupText(1870).ToString()); }
    }
    public string IncomeVoucherNumber
    {
      get { return _incomeVoucherNumber; }
      set { _incomeVoucherNumber = value; NotifyPropertyChanged(LookupText(2414).ToString()); }
    }
    public DateTime sh_date
    {
      get { return _shDate; }
      set { _shDate = value; NotifyPropertyChanged(LookupText(2432).ToString()); }
    }
    public string jhfscode_ID
    {
      get { return _jhfscodeId; }
      set { _jhfscodeId = value; NotifyPropertyChanged(LookupText(2450).ToString()); }
    }
    public string jhfscode
    {
      get { return _jhfscode; }
      set { _jhfscode = value; NotifyPropertyChanged(LookupText(2476).ToString()); }
    }
    public string DeliveryMethodName
    {
      get { return _deliveryMethodName; }
      set { _deliveryMethodName = value; NotifyPropertyChanged(LookupText(2496).ToString()); }
    }
    public string bkcode
    {
      get { return _bkcode; }
      set { _bkcode = value; NotifyPropertyChanged(LookupText(2516).ToString()); }
    }
    public string busicode
    {
      get { return _busicode; }
      set { _busicode = value; NotifyPropertyChanged(LookupText(2532).ToString()); }
    }
    /// <summary>
    /// These sh_ properties have backing fields of their own, separate from bicode_ID, bicode and
    /// biname above, so setting one group never alters the other.
    /// </summary>
    public string sh_bicode_ID
    {
      get { return _shBicodeId; }
      set { _shBicodeId = value; NotifyPropertyChanged(LookupText(2552).ToString()); }
    }
    public string sh_bicode
    {
      get { return _shBicode; }
      set { _shBicode = value; NotifyPropertyChanged(LookupText(2580).ToString()); }
    }
    public string sh_biname
    {
      get { return _shBiname; }
      set { _shBiname = value; NotifyPropertyChanged(LookupText(2602).ToString()); }
    }
    /// <summary>
    /// These receive-side decimals likewise use their own fields; assigning MedicalAmount leaves
    /// ReceiveMedicalAmount unchanged, and the reverse holds too.
    /// </summary>
    public decimal ReceiveMedicalAmount
    {
      get { return _receiveMedicalAmount; }
      set { _receiveMedicalAmount = value; NotifyPropertyChanged(LookupText(2624).ToString()); }
    }
    public decimal ReceiveMedicalRate
    {
      get { return _receiveMedicalRate; }
      set { _receiveMedicalRate = value; NotifyPropertyChanged(LookupText(2646).ToString()); }
    }
    public decimal ReceiveCnyAmount
    {
      get { return _receiveCnyAmount; }
      set { _receiveCnyAmount = value; NotifyPropertyChanged(LookupText(2666).ToString()); }
    }
    public string fh_user
    {
      get { return _fhUser; }
      set { _fhUser = value; NotifyPropertyChanged(LookupText(2690).ToString()); }
    }
    public string fh_addr
    {
      get { return _fhAddr; }
      set { _fhAddr = value; NotifyPropertyChanged(LookupText(2708).ToString()); }
    }
    public string ShipperRemarkA
    {
      get { return _shipperRemarkA; }
      set { _shipperRemarkA = value; NotifyPropertyChanged(LookupText(2726).ToString()); }
    }
    public string ShipperRemarkB
    {
      get { return _shipperRemarkB; }
      set { _shipperRemarkB = value; NotifyPropertyChanged(LookupText(2748).ToString()); }
    }

    public string note
    {
      get { return _note; }
      set { _note = value; NotifyPropertyChanged(LookupText(214).ToString()); }
    }
    public string sb_flag
    {
      get { return _sbFlag; }
      set { _sbFlag = value; NotifyPropertyChanged(LookupText(724).ToString()); }
    }
    public string sh_flag
    {
      get { return _shFlag; }
      set { _shFlag = value; NotifyPropertyChanged(LookupText(742).ToString()); }
    }
    public string Handler
    {
      get { return _handler; }
      set { _handler = value; NotifyPropertyChanged(LookupText(1964).ToString()); }
    }
    public string rsv_str
    {
      get { return _rsvStr; }
      set { _rsvStr = value; NotifyPropertyChanged(LookupText(1946).ToString()); }
    }
    public string flag
    {
      get { return _flag; }
      set { _flag = value; NotifyPropertyChanged(LookupText(548).ToString()); }
    }
    /// <summary>
    /// UpdateTime is a string rather than a DateTime, so it is stored exactly as assigned, with no
    /// parsing, range check or default date.
    /// </summary>
    public string UpdateTime
    {
      get { return _updateTime; }
      set { _updateTime = value; NotifyPropertyChanged(LookupText(760).ToString()); }
    }

    /// <summary>
    /// It returns object rather than string, which is why every setter calls ToString on the
    /// result; being internal static, it can be used across the assembly without an instance of
    /// this class.
    /// </summary>
    internal static object LookupText(int id)
    {
      return ResourceLookup.StringTable.Get(id);
    }

    /// <summary>
    /// Only the matching setters in this class write these fields, which is what routes every
    /// change of a value through NotifyPropertyChanged.
    /// </summary>
    private string _recordId;
    private string _insurancePeriod;
    private string _insuranceNumber;
    private string _reportNumber;
    private string _invNo;
    /// <summary>
    /// Together with _shDate below, these are the only DateTime fields in the class; each is a
    /// value type, so reading it never yields null.
    /// </summary>
    private DateTime _jxsDate;
    private string _bicodeId;
    private string _bicode;
    private string _biname;
    private decimal _medicalAmount;
    private decimal _medicalRate;
    private decimal _cnyAmount;
    private string _incomeVoucherNumber;
    private DateTime _shDate;
    private string _jhfscodeId;
    private string _jhfscode;
    private string _deliveryMethodName;
    private string _bkcode;
    private string _busicode;
    private string _shBicodeId;
    private string _shBicode;
    private string _shBiname;
    private decimal _receiveMedicalAmount;
    private decimal _receiveMedicalRate;
    private decimal _receiveCnyAmount;
    private string _fhUser;
    private string _fhAddr;
    private string _shipperRemarkA;
    private string _shipperRemarkB;
    private string _note;
    private string _sbFlag;
    private string _shFlag;
    private string _handler;
    private string _rsvStr;
    private string _flag;
    private string _updateTime;
  }
}
