/*
 * Holds one record of string, decimal, date and flag fields that tells listeners about changes and
 * can be searched by attribute tag through reflection. Every setter except Key's stores the value
 * and then calls RaisePropertyChanged with a name fetched by integer index from
 * ResourceLookup.StringTable. That call reaches NotifyPropertyChanged and the handlers subscribed
 * to PropertyChanged. The subscriber list lives in one delegate field that is updated with
 * compare-and-swap loops, so concurrent adds and removes don't overwrite each other.
 * GetPrimaryKeyName, GetPrimaryKeyValue, GetSBFlagValue and GetValue each scan the runtime type's
 * public properties, read the first attribute on each, and compare its Value with a looked-up or
 * supplied string.
 */
using System.Runtime.CompilerServices;
namespace CertificationEntities.SC
{
  using System.Reflection;
  using System.Threading;
  using System;
  using System.ComponentModel;
  using Entities.Annotations;

  public partial class jyhx_info : INotifyPropertyChanged, IDataInfo
  {
    private string _shipperName;
    /// <summary>
    /// Key's setter raises no change notification, unlike every other setter here, so listeners on
    /// PropertyChanged never see updates to it.
    /// </summary>
    [Entities.Property("Key")]
    public string Key
    {
      get 
      { 
        return _key;
      }
      set
      {
        _key = value;
      }
    }

    private string _key;
    /// <summary>
    /// The reflection lookups below compare the attribute's Value, not the property name, so a
    /// search for this property has to use its tag rather than ShipperName.
    /// </summary>
    [Entities.Property("ss_ym")]
    public string ShipperName
    {
      get 
      { 
        return _shipperName;
      }
      set
      {
        _shipperName = value;
        // The notification name comes from the string table by index, and each setter uses its own
        // index. A wrong index would announce a change to a different name than the property that
        // was set.
        RaisePropertyChanged(this, GetPropertyName(3238));
      }
    }

    private string _reportNumber;
    public string ReportNumber
    {
      get 
      { 
        return _reportNumber;
      }
      set
      {
        _reportNumber = value;
        RaisePropertyChanged(this, GetPropertyName(1758));
      }
    }

    private string _invNo;
    public string inv_no
    {
      get 
      { 
        return _invNo;
      }
      set
      {
        _invNo = value;
        RaisePropertyChanged(this, GetPropertyName(2294));
      }
    }

    private string _contractNumber;
    public string ContractNumber
    {
      get 
      { 
        return _contractNumber;
      }
      set
      {
        _contractNumber = value;
        RaisePropertyChanged(this, GetPropertyName(3252));
      }
    }

    private string _bgdNo;
    [Entities.Property("BgdNo")]
    public string BgdNo
    {
      get 
      { 
        return _bgdNo;
      }
      set
      {
        _bgdNo = value;
        RaisePropertyChanged(this, GetPropertyName(2278));
      }
    }

    /// <summary>
    /// As a value type, an unset lj_date holds DateTime.MinValue rather than null, so reading it
    /// through reflection gives a date string, never null.
    /// </summary>
    private System.DateTime _ljDate;
    public System.DateTime lj_date
    {
      get 
      { 
        return _ljDate;
      }
      set
      {
        _ljDate = value;
        RaisePropertyChanged(this, GetPropertyName(3266));
      }
    }

    private string _agentNumber;
    public string AgentNumber
    {
      get 
      { 
        return _agentNumber;
      }
      set
      {
        _agentNumber = value;
        RaisePropertyChanged(this, GetPropertyName(3284));
      }
    }

    private string _manifestNumber;
    public string ManifestNumber
    {
      get 
      { 
        return _manifestNumber;
      }
      set
      {
        _manifestNumber = value;
        RaisePropertyChanged(this, GetPropertyName(3302));
      }
    }

    private string _cmcode;
    public string cmcode
    {
      get 
      { 
        return _cmcode;
      }
      set
      {
        _cmcode = value;
        RaisePropertyChanged(this, GetPropertyName(1590));
      }
    }

    private string _cmname;
    public string cmname
    {
      get 
      { 
        return _cmname;
      }
      set
      {
        _cmname = value;
        RaisePropertyChanged(this, GetPropertyName(1392));
      }
    }

    private string _cmunit;
    public string cmunit
    {
      get 
      { 
        return _cmunit;
      }
      set
      {
        _cmunit = value;
        RaisePropertyChanged(this, GetPropertyName(3318));
      }
    }

    private string _phone;
    public string Phone
    {
      get 
      { 
        return _phone;
      }
      set
      {
        _phone = value;
        RaisePropertyChanged(this, GetPropertyName(3334));
      }
    }

    /// <summary>
    /// Unset decimals hold 0, so a reflection read of Quantity or the amounts returns the current
    /// culture's text for zero rather than null.
    /// </summary>
    private decimal _quantity;
    public decimal Quantity
    {
      get 
      { 
        return _quantity;
      }
      set
      {
        _quantity = value;
        RaisePropertyChanged(this, GetPropertyName(1420));
      }
    }

    private decimal _amountUsd;
    public decimal AmountUsd
    {
      get 
      { 
        return _amountUsd;
      }
      set
      {
        _amountUsd = value;
        RaisePropertyChanged(this, GetPropertyName(3342));
      }
    }

    private decimal _amountRmb;
    public decimal AmountRmb
    {
      get 
      { 
        return _amountRmb;
      }
      set
      {
        _amountRmb = value;
        RaisePropertyChanged(this, GetPropertyName(3366));
      }
    }

    private string _masterNumber;
    public string MasterNumber
    {
      get 
      { 
        return _masterNumber;
      }
      set
      {
        _masterNumber = value;
        RaisePropertyChanged(this, GetPropertyName(3390));
      }
    }

    private string _itemNumber;
    public string ItemNumber
    {
      get 
      { 
        return _itemNumber;
      }
      set
      {
        _itemNumber = value;
        RaisePropertyChanged(this, GetPropertyName(3408));
      }
    }

    private string _remarks;
    public string Remarks
    {
      get 
      { 
        return _remarks;
      }
      set
      {
        _remarks = value;
        RaisePropertyChanged(this, GetPropertyName(214));
      }
    }

    private string _sbFlag;
    [Entities.Property("SBFlag")]
    public string sb_flag
    {
      get 
      { 
        return _sbFlag;
      }
      set
      {
        _sbFlag = value;
        RaisePropertyChanged(this, GetPropertyName(724));
      }
    }

    private string _shFlag;
    [Entities.Property("SHFlag")]
    public string sh_flag
    {
      get 
      { 
        return _shFlag;
      }
      set
      {
        _shFlag = value;
        RaisePropertyChanged(this, GetPropertyName(742));
      }
    }

    private string _flag;
    public string flag
    {
      get 
      { 
        return _flag;
      }
      set
      {
        _flag = value;
        RaisePropertyChanged(this, GetPropertyName(548));
      }
    }

    private string _reservedCode;
    public string ReservedCode
    {
      get 
      { 
        return _reservedCode;
      }
      set
      {
        _reservedCode = value;
        RaisePropertyChanged(this, GetPropertyName(3426));
      }
    }

    private string _businessCode;
    public string BusinessCode
    {
      get 
      { 
        return _businessCode;
      }
      set
      {
        _businessCode = value;
        RaisePropertyChanged(this, GetPropertyName(1964));
      }
    }

    private string _addTime;
    public string AddTime
    {
      get 
      { 
        return _addTime;
      }
      set
      {
        _addTime = value;
        RaisePropertyChanged(this, GetPropertyName(1272));
      }
    }

    private string _updateTime;
    public string UpdateTime
    {
      get 
      { 
        return _updateTime;
      }
      set
      {
        _updateTime = value;
        RaisePropertyChanged(this, GetPropertyName(760));
      }
    }

    private bool _selected;
    public bool Selected
    {
      get 
      { 
        return _selected;
      }
      set
      {
        // Like every notifying setter here, this raises the event on each assignment, even when
        // the new value equals the old one.
        _selected = value;
        RaisePropertyChanged(this, GetPropertyName(0));
      }
    }

    /// <summary>
    /// Backing store for the event. It is null while nobody is subscribed, and
    /// NotifyPropertyChanged relies on that to skip invocation.
    /// </summary>
    private PropertyChangedEventHandler _propertyChanged;
    public event PropertyChangedEventHandler PropertyChanged
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      add
      {
        // Lock-free subscribe: build the combined delegate from a snapshot, then install it only
        // if the field still holds that snapshot. For example, if another thread adds handler B
        // after we read A, CompareExchange returns A+B instead of A. The loop then retries by
        // combining A+B with ours, so B is not lost.
        PropertyChangedEventHandler current, previous;
        current = _propertyChanged;
        while (true)
        {
          previous = current;
          current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, (PropertyChangedEventHandler)CombineDelegates(previous, value), previous);
          if ((current == previous))
            break;
        }
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      remove
      {
        PropertyChangedEventHandler current, previous;
        current = _propertyChanged;
        while (true)
        {
          previous = current;
          // Same retry scheme for unsubscribing. Delegate.Remove returns null once the last
          // handler is gone, which resets the field to its no-subscriber state.
          current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, (PropertyChangedEventHandler)RemoveDelegate(previous, value), previous);
          if ((current == previous))
            break;
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [NotifyPropertyChangedInvocator] protected virtual void NotifyPropertyChanged(string propertyName)
    {
      // The field is copied to a local before the null check, so an unsubscribe on another thread
      // between the check and the call cannot leave a null delegate to invoke.
      PropertyChangedEventHandler handler = _propertyChanged;
      if (handler != null)
      {
        InvokeHandler(handler, this, new PropertyChangedEventArgs(propertyName));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetPrimaryKeyName()
    {
      string result = null;
      // GetProperties with no flags returns public properties only, including static ones. The
      // loop takes the first match in whatever order reflection returns them.
      PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo property = properties[i];
        // Attributes are read with inherit set to false, and only the first one on each property
        // is compared. Properties with no attributes are skipped.
        object[] attributes = (object[])GetCustomAttributesOf(property, false);
        if (attributes.Length <= 0)
          continue;
        // The first property whose tag equals the string-table entry at this index wins. Its
        // declared name is returned, and null is returned if none matches.
        if (IsEqualString(GetAttributeValue(attributes[0] as Entities.Property), GetPropertyName(20)))
        {
          result = (string)GetMemberName(property);
          break;
        }
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetPrimaryKeyValue()
    {
      // Returns null when no property is tagged or when the tagged property holds null.
      string result = null;
      // Same scan and match as GetPrimaryKeyName, but the matched property's current value is read
      // instead of its name.
      PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo property = properties[i];
        object[] attributes = (object[])GetCustomAttributesOf(property, false);
        if (attributes.Length <= 0)
          continue;
        if (IsEqualString(GetAttributeValue(attributes[0] as Entities.Property), GetPropertyName(20)))
        {
          // With Key unset this method returns null.
          result = GetPropertyValue(property, this, null)?.ToString();
          break;
        }
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetSBFlagValue()
    {
      // Returns the value of the property tagged with the declaration flag name, or null if none
      // is tagged or the tagged property holds null.
      string result = null;
      // Uses a different string-table index from the primary-key lookups but otherwise follows the
      // same first-match scan.
      PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo property = properties[i];
        object[] attributes = (object[])GetCustomAttributesOf(property, false);
        if (attributes.Length <= 0)
          continue;
        if (IsEqualString(GetAttributeValue(attributes[0] as Entities.Property), GetPropertyName(910)))
        {
          // ToString is applied through the null-conditional operator, so a tagged property
          // holding null yields null rather than throwing.
          result = GetPropertyValue(property, this, null)?.ToString();
          break;
        }
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetValue(string value)
    {
      // Returns null when no property has the given tag or when the matching property holds null.
      string result = null;
      // Generic form of the tag lookups: the caller supplies the tag text instead of a
      // string-table index.
      PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo property = properties[i];
        object[] attributes = (object[])GetCustomAttributesOf(property, false);
        if (attributes.Length <= 0)
          continue;
        // String equality here is ordinal and case-sensitive, so a tag that differs only in letter
        // case does not match and the method returns null.
        if (IsEqualString(GetAttributeValue(attributes[0] as Entities.Property), value))
        {
          result = GetPropertyValue(property, this, null)?.ToString();
          break;
        }
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public jyhx_info()
    {
      // The bootstrapper is triggered on every construction, before the instance is passed to the
      // second call.
      InitializeLookup();
      mcpaJhVW5OIEtbeV2Rw(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPropertyName(int o)
    {
      // Returns the table entry as object, and callers cast it to string where they need one.
      return ResourceLookup.StringTable.Get(o);
    }

    /// <summary>
    /// Passes the cast instance to the virtual NotifyPropertyChanged, so a subclass override of
    /// that method also runs for every setter.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RaisePropertyChanged(object o, object s)
    {
      ((jyhx_info)o).NotifyPropertyChanged((string)s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CombineDelegates(object o, object s)
    {
      // Delegate.Combine treats a null first argument as empty and returns the second, which is
      // how the first subscription starts the list.
      return Delegate.Combine((Delegate)o, (Delegate)s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object RemoveDelegate(object o, object s)
    {
      return Delegate.Remove((Delegate)o, (Delegate)s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InvokeHandler(object o, object s, object t)
    {
      ((PropertyChangedEventHandler)o).Invoke(s, (PropertyChangedEventArgs)t);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetRuntimeType(object o)
    {
      return o.GetType();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCustomAttributesOf(object o, bool s)
    {
      return ((MemberInfo)o).GetCustomAttributes(s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAttributeValue(object o)
    {
      return ((Entities.Property)o).Value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsEqualString(object o, object s)
    {
      // Both sides are cast to string, so the == operator compares text rather than references.
      // Two nulls compare equal.
      return ((string)o == (string)s);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMemberName(object o)
    {
      return ((MemberInfo)o).Name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPropertyValue(object o, object s, object t)
    {
      // A null index array is passed, which suits the non-indexed properties this class declares.
      return ((PropertyInfo)o).GetValue(s, (object[])t);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeLookup()
    {
      // Runs once per constructor call. Any idempotency comes from Startup.Initialize itself.
      Bootstrapper.Startup.Initialize();
    }
  }

}
