/*
 * Holds one record of string and decimal fields as plain auto-properties, plus a Selected flag
 * that raises PropertyChanged for bound views. Four properties carry Entities.Property tags
 * ("Key", "ss_ym", "SBFlag", "SHFlag"). The lookup methods scan this object's public properties by
 * reflection to find a property by its tag, then return either its name or its value as a string.
 * The methods share no state, so they can be called in any order.
 */
namespace CertificationEntities.SC
{
 public class jyzm_info : System.ComponentModel.INotifyPropertyChanged, Entities.IDataInfo
 {
  private bool __Selected;

  public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

  [Entities.Property("Key")]
  public string RecordId { get; set; }

  [Entities.Property("ss_ym")]
  public string CategoryCode { get; set; }

  public string DeclarationNo { get; set; }

  public string InvoiceNo { get; set; }

  public string BuyerTaxpayerNo { get; set; }

  public string gh_cpcode { get; set; }

  public string gh_cpname { get; set; }

  public string item_no { get; set; }

  public string cmcode { get; set; }

  public string cmname { get; set; }

  public string cmunit { get; set; }

  public string BatchNo { get; set; }

  public decimal Quantity { get; set; }

  public decimal UnitPrice { get; set; }

  public decimal Amount { get; set; }

  public decimal VatPerUnit { get; set; }

  public decimal VatAmount { get; set; }

  public decimal ConsumptionTaxPerUnit { get; set; }

  public decimal ConsumptionTaxAmount { get; set; }

  public string ExemptionNo { get; set; }

  public string SpecialInvoiceNo { get; set; }

  public string sb_swname { get; set; }

  public string Note { get; set; }

  public string ExtraNo { get; set; }

  [Entities.Property("SBFlag")]
  public string sb_flag { get; set; }

  [Entities.Property("SHFlag")]
  public string sh_flag { get; set; }

  public string Status { get; set; }

  public string DeclarationReserve { get; set; }

  public string OperatorName { get; set; }

  public string AddTime { get; set; }

  public string UpdateTime { get; set; }

  /// <summary>
  /// Only this property raises PropertyChanged; setting any auto-property notifies no listener. It
  /// notifies on every set, even when the new value equals the old one.
  /// </summary>
  public bool Selected
  {
   get
   {
    return this.__Selected;
   }
   set
   {
    this.__Selected = value;
    this.NotifyPropertyChanged("Selected");
   }
  }

  [Entities.Annotations.NotifyPropertyChangedInvocator]
  protected virtual void NotifyPropertyChanged(string propertyName)
  {
   // Copying the handler to a local first means a subscriber that detaches between the null check
   // and the call cannot cause a null invocation.
   System.ComponentModel.PropertyChangedEventHandler value = this.PropertyChanged;
   if (value != null)
   {
    value(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
   }
  }

  public string GetPrimaryKeyName()
  {
   System.Reflection.PropertyInfo[] array = this.GetType().GetProperties();
   for (int i = 0; i < array.Length; i++)
   {
    System.Reflection.PropertyInfo propertyInfo = array[i];
    object[] customAttributes = propertyInfo.GetCustomAttributes(false);
    // Only the first attribute of each property is examined, and tags match by exact,
    // case-sensitive string comparison; RecordId is the tagged property here, so the result is
    // "RecordId".
    if (customAttributes.Length > 0 && (customAttributes[0] as Entities.Property).Value == "Key")
    {
     return propertyInfo.Name;
    }
   }
   return null;
  }

  /// <summary>
  /// Same scan as GetPrimaryKeyName, but returns the tagged property's value converted with
  /// ToString, giving the same result as GetValue("Key").
  /// </summary>
  public string GetPrimaryKeyValue()
  {
   System.Reflection.PropertyInfo[] array = this.GetType().GetProperties();
   for (int i = 0; i < array.Length; i++)
   {
    System.Reflection.PropertyInfo propertyInfo = array[i];
    object[] customAttributes = propertyInfo.GetCustomAttributes(false);
    if (customAttributes.Length > 0 && (customAttributes[0] as Entities.Property).Value == "Key")
    {
     // A matching property that holds null gives null.
     return propertyInfo.GetValue(this, null)?.ToString();
    }
   }
   return null;
  }

  /// <summary>
  /// Equivalent to GetValue("SBFlag"); with sb_flag set to "1" it returns "1".
  /// </summary>
  public string GetSBFlagValue()
  {
   System.Reflection.PropertyInfo[] array = this.GetType().GetProperties();
   for (int i = 0; i < array.Length; i++)
   {
    System.Reflection.PropertyInfo propertyInfo = array[i];
    object[] customAttributes = propertyInfo.GetCustomAttributes(false);
    if (customAttributes.Length > 0 && (customAttributes[0] as Entities.Property).Value == "SBFlag")
    {
     return propertyInfo.GetValue(this, null)?.ToString();
    }
   }
   return null;
  }

  /// <summary>
  /// The parameter is a tag, not a property name: GetValue("ss_ym") returns CategoryCode's value,
  /// while GetValue("CategoryCode") returns null because no tag equals it.
  /// </summary>
  public string GetValue(string value)
  {
   System.Reflection.PropertyInfo[] array = this.GetType().GetProperties();
   for (int i = 0; i < array.Length; i++)
   {
    System.Reflection.PropertyInfo propertyInfo = array[i];
    object[] customAttributes = propertyInfo.GetCustomAttributes(false);
    if (customAttributes.Length > 0 && (customAttributes[0] as Entities.Property).Value == value)
    {
     return propertyInfo.GetValue(this, null)?.ToString();
    }
   }
   return null;
  }
 }
}
