/*
 * Holds one declaration line as string, decimal and bool properties, each backed by a private
 * field, and reports changes to data binding. Every setter except GUID's stores the value and then
 * passes a resource string, picked by number through GetString, to RaisePropertyChanged, which
 * forwards it to NotifyPropertyChanged and so to the PropertyChanged subscribers. Four properties
 * carry a LabelAttribute. The lookup methods find a property by comparing the label of its first
 * attribute with a resource string or with text from the caller, then read its name or value by
 * reflection. The constructor runs the Bootstrapper warm-up, and small static wrappers do the
 * casts, delegate work and reflection calls that the other members share.
 */
namespace CertificationEntities.SC
{
	using System;
	using System.Collections.Generic;
	using CustomsDeclaration.Annotations;
	using Annotations;
	using Startup;
	using System.ComponentModel;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Threading;
	
	public partial class DeclarationRecord : INotifyPropertyChanged, IDataInfo
	{
		/// <summary>
		/// Carries the label "Key" so the label-matching lookups can reach it. Its setter is the
		/// only one here that stores the value without raising a change event, so bound views see
		/// no notice when it changes.
		/// </summary>
		[Label("Key")]
		public string GUID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return guid;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				guid = value;
			}
		}
		
		/// <summary>
		/// The "ss_ym" label makes this value reachable by text: GetValue("ss_ym") returns whatever
		/// this property holds.
		/// </summary>
		[Label("ss_ym")]
		public string ReportPeriod
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return reportPeriod;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.reportPeriod = value;
				// The name sent to subscribers comes from resource string 46, not from the
				// property's own name, so renaming the property does not change what listeners
				// receive. Each setter keeps its own fixed number.
				RaisePropertyChanged(this, GetString(46));
			}
		}
		
		/// <summary>
		/// Unlabelled, like most properties here, so the label lookups skip it; only its change
		/// notice and direct access expose it.
		/// </summary>
		public string DeclarationNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return declarationNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.declarationNo = value;
				RaisePropertyChanged(this, GetString(60));
			}
		}
		
		public string RecordNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return recordNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.recordNo = value;
				RaisePropertyChanged(this, GetString(74));
			}
		}
		
		public string item_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return itemNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.itemNo = value;
				RaisePropertyChanged(this, GetString(126));
			}
		}
		
		public string swcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return swCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.swCode = value;
				RaisePropertyChanged(this, GetString(900));
			}
		}
		
		public string swname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return swName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.swName = value;
				RaisePropertyChanged(this, GetString(916));
			}
		}
		
		public string TaxpayerRegistrationNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return taxpayerRegistrationNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.taxpayerRegistrationNo = value;
				RaisePropertyChanged(this, GetString(932));
			}
		}
		
		public string UnitOfMeasure
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return unitOfMeasure;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.unitOfMeasure = value;
				RaisePropertyChanged(this, GetString(952));
			}
		}
		
		public string CustomsRegistrationNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return customsRegistrationNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.customsRegistrationNo = value;
				RaisePropertyChanged(this, GetString(964));
			}
		}
		
		public string DeclarationFormNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return declarationFormNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.declarationFormNo = value;
				RaisePropertyChanged(this, GetString(468));
			}
		}
		
		/// <summary>
		/// The lower-case public names are what bindings and reflection see; GetPrimaryKeyName
		/// would report "cmcode" as written, not the field name.
		/// </summary>
		public string cmcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cmCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.cmCode = value;
				RaisePropertyChanged(this, GetString(144));
			}
		}
		
		public string cmname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cmName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.cmName = value;
				RaisePropertyChanged(this, GetString(160));
			}
		}
		
		public string cmunit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cmUnit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.cmUnit = value;
				RaisePropertyChanged(this, GetString(176));
			}
		}
		
		/// <summary>
		/// Each decimal setter stores its value as given; no setter derives one amount from another
		/// or checks them against each other.
		/// </summary>
		public decimal ImportAmount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return importAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.importAmount = value;
				RaisePropertyChanged(this, GetString(984));
			}
		}
		
		public decimal ImportQuantity
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return importQuantity;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.importQuantity = value;
				RaisePropertyChanged(this, GetString(1000));
			}
		}
		
		public decimal ImportPrice
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return importPrice;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.importPrice = value;
				RaisePropertyChanged(this, GetString(1016));
			}
		}
		
		public string PricingMethod
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return pricingMethod;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.pricingMethod = value;
				RaisePropertyChanged(this, GetString(1032));
			}
		}
		
		public string InvoiceNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return invoiceNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.invoiceNo = value;
				RaisePropertyChanged(this, GetString(734));
			}
		}
		
		/// <summary>
		/// Stored as given; nothing in this class multiplies by it or tests it for zero.
		/// </summary>
		public decimal ConversionRate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return conversionRate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.conversionRate = value;
				RaisePropertyChanged(this, GetString(1044));
			}
		}
		
		/// <summary>
		/// The fccm properties read and write the secondaryProduct fields, so the public name and
		/// the field name differ; reflection lookups only ever see the public name.
		/// </summary>
		public string fccmcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return secondaryProductCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.secondaryProductCode = value;
				RaisePropertyChanged(this, GetString(1054));
			}
		}
		
		public string SecondaryProductName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return secondaryProductName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.secondaryProductName = value;
				RaisePropertyChanged(this, GetString(1074));
			}
		}
		
		public string fccmunit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return secondaryProductUnit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.secondaryProductUnit = value;
				RaisePropertyChanged(this, GetString(1094));
			}
		}
		
		public decimal Quantity
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quantity;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.quantity = value;
				RaisePropertyChanged(this, GetString(200));
			}
		}
		
		public decimal UnitPrice
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return unitPrice;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.unitPrice = value;
				RaisePropertyChanged(this, GetString(210));
			}
		}
		
		public decimal TotalAmount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return totalAmount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.totalAmount = value;
				RaisePropertyChanged(this, GetString(220));
			}
		}
		
		public string sjname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return sjName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.sjName = value;
				RaisePropertyChanged(this, GetString(1114));
			}
		}
		
		public string note
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return noteText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.noteText = value;
				RaisePropertyChanged(this, GetString(284));
			}
		}
		
		public string ExemptionNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return exemptionNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.exemptionNo = value;
				RaisePropertyChanged(this, GetString(296));
			}
		}
		
		/// <summary>
		/// Labelled "SBFlag", so GetValue("SBFlag") returns its text; GetSBFlagValue searches in
		/// the same way but against a fixed resource label.
		/// </summary>
		[Label("SBFlag")]
		public string sb_flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return declarationFlag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.declarationFlag = value;
				RaisePropertyChanged(this, GetString(312));
			}
		}
		
		/// <summary>
		/// Labelled "SHFlag" and backed by reviewFlag. No dedicated getter looks for it, so it is
		/// reached by label only through GetValue("SHFlag").
		/// </summary>
		[Label("SHFlag")]
		public string sh_flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return reviewFlag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.reviewFlag = value;
				RaisePropertyChanged(this, GetString(330));
			}
		}
		
		public string StatusFlag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return statusFlag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.statusFlag = value;
				RaisePropertyChanged(this, GetString(348));
			}
		}
		
		public string DeclarationReserve
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return declarationReserve;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.declarationReserve = value;
				RaisePropertyChanged(this, GetString(360));
			}
		}
		
		public string ElectronicDeclarationNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return electronicDeclarationNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.electronicDeclarationNo = value;
				RaisePropertyChanged(this, GetString(574));
			}
		}
		
		public string AddTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return addTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.addTime = value;
				RaisePropertyChanged(this, GetString(588));
			}
		}
		
		public string OperatorName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return operatorName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.operatorName = value;
				RaisePropertyChanged(this, GetString(376));
			}
		}
		
		public string UpdateTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return updateTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.updateTime = value;
				RaisePropertyChanged(this, GetString(606));
			}
		}
		
		/// <summary>
		/// A bool kept beside the data; its setter raises resource string 0, as the text properties
		/// raise theirs.
		/// </summary>
		public bool Selected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return selected;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.selected = value;
				RaisePropertyChanged(this, GetString(0));
			}
		}
		
		/// <summary>
		/// The custom accessors keep subscription lock-free. Each reads the current delegate chain,
		/// builds a new chain with the handler added or removed, and publishes it with
		/// Interlocked.CompareExchange only if the field still holds the snapshot it started from.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
				while (true)
				{
					PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)CombineHandlers(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, d, propertyChangedEventHandler2);
					// If another thread changed the field in between, CompareExchange returns that
					// newer chain. The test then fails and the loop retries from it, so no
					// concurrent subscription is lost.
					if ((object)propertyChangedEventHandler == propertyChangedEventHandler2)
					{
						break;
					}
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
				while (true)
				{
					PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
					// Removing a handler that is not in the chain gives the chain back unchanged.
					// Removing the last one leaves null, which NotifyPropertyChanged treats as
					// having no subscribers.
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)RemoveHandler(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
					if ((object)propertyChangedEventHandler == propertyChangedEventHandler2)
					{
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Protected and virtual, so a derived class can change how notices go out; every setter
		/// except GUID's reaches it through RaisePropertyChanged.
		/// </summary>
		[NotifyPropertyChangedInvocator, MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			// Copying the field into a local first means a handler removed on another thread after
			// the null test cannot make the invoke see null.
			PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
			if (propertyChangedEventHandler != null)
			{
				InvokeHandler(propertyChangedEventHandler, this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPrimaryKeyName()
		{
			// Reflection runs on the runtime type, so a derived class's public properties are
			// scanned too. .NET does not fix the order it returns them in, so if two properties
			// share the matched label, either one may win.
			PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
			int i = 0;
			while (i < properties.Length)
			{
				PropertyInfo propertyInfo = properties[i];
				// Only the first attribute of each property is compared, and properties without
				// attributes are skipped. The MethodImpl markers sit on the accessors, not on the
				// property, so they are not among these attributes.
				object[] customAttributes = (object[])GetCustomAttributesOf(propertyInfo, false);
				if (customAttributes.Length > 0 && StringEquals(GetColumnKey(customAttributes[0] as LabelAttribute), GetString(20)))
				{
					// Returns the property's declared name, not its value.
					string text = (string)GetMemberName(propertyInfo);
					return text;
				}
				i++;
			}
			// Null when no property carries the matching label.
			return null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPrimaryKeyValue()
		{
			// Same search as GetPrimaryKeyName, but the matched property is read by reflection and
			// turned into text.
			PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
			int i = 0;
			while (i < properties.Length)
			{
				PropertyInfo propertyInfo = properties[i];
				object[] customAttributes = (object[])GetCustomAttributesOf(propertyInfo, false);
				if (customAttributes.Length > 0 && StringEquals(GetColumnKey(customAttributes[0] as LabelAttribute), GetString(20)))
				{
					// A key property that holds null gives null.
					string result = GetPropertyValue(propertyInfo, this, null)?.ToString();
					return result;
				}
				i++;
			}
			return null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetSBFlagValue()
		{
			// Same search, matched against resource string 30 instead of 20.
			PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
			int i = 0;
			while (i < properties.Length)
			{
				PropertyInfo propertyInfo = properties[i];
				object[] customAttributes = (object[])GetCustomAttributesOf(propertyInfo, false);
				if (customAttributes.Length > 0 && StringEquals(GetColumnKey(customAttributes[0] as LabelAttribute), GetString(30)))
				{
					string result = GetPropertyValue(propertyInfo, this, null)?.ToString();
					return result;
				}
				i++;
			}
			return null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValue(string value)
		{
			// The caller's text is compared with each label by ordinal string equality.
			// GetValue("ss_ym") therefore returns ReportPeriod's value, while GetValue("SS_YM") or
			// an unlabelled name like "swcode" returns null.
			PropertyInfo[] properties = GetRuntimeType(this).GetProperties();
			int i = 0;
			while (i < properties.Length)
			{
				PropertyInfo propertyInfo = properties[i];
				object[] customAttributes = (object[])GetCustomAttributesOf(propertyInfo, false);
				if (customAttributes.Length > 0 && StringEquals(GetColumnKey(customAttributes[0] as LabelAttribute), value))
				{
					// Decimal and bool values become text through ToString, which uses the current
					// culture for decimals, so 12.5 may come back as "12,5".
					string result = GetPropertyValue(propertyInfo, this, null)?.ToString();
					return result;
				}
				i++;
			}
			return null;
		}
		
		/// <summary>
		/// All fields start at their defaults, which means null strings, zero decimals and false;
		/// only the warm-up and the set-up hook run here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DeclarationRecord()
		{
			InitializeDependencies();
			InjectedSetUp(this);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetString(int o)
		{
			// Every change-notice name and fixed lookup label passes through here. The int picks a
			// text from Messages.ResourceStrings, and callers cast the object result back to
			// string.
			return Messages.ResourceStrings.Get(o);
		}
		
		/// <summary>
		/// Casts the sender back to DeclarationRecord, so it works only for this class or a
		/// subclass, then hands the resource text to NotifyPropertyChanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RaisePropertyChanged(object o, object s)
		{
			((DeclarationRecord)o).NotifyPropertyChanged((string)s);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombineHandlers(object o, object s)
		{
			// Delegate.Combine appends the new handler; combining with a null chain yields just
			// that handler.
			return Delegate.Combine((Delegate)o, (Delegate)s);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object RemoveHandler(object o, object s)
		{
			// Delegate.Remove takes out the last matching occurrence of the handler from the
			// chain.
			return Delegate.Remove((Delegate)o, (Delegate)s);
		}
		
		/// <summary>
		/// Invokes every handler in the chain in order, with this record as the sender.
		/// </summary>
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
			// Returns an object array typed as object; callers cast it back to object[] and look
			// only at index 0.
			return ((MemberInfo)o).GetCustomAttributes(s);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetColumnKey(object o)
		{
			// Asks the LabelAttribute for its label text through GetLabel.
			return ((LabelAttribute)o).GetLabel();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object o, object s)
		{
			// The string == operator is ordinal and case-sensitive, and treats two nulls as equal.
			return (string)o == (string)s;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMemberName(object o)
		{
			return ((MemberInfo)o).Name;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPropertyValue(object o, object s, object t)
		{
			// Passes null as the index arguments, which suits these non-indexed properties.
			return ((PropertyInfo)o).GetValue(s, (object[])t);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeDependencies()
		{
			// Forwards to Bootstrapper.WarmUp. The constructor calls it first, so its effects are
			// in place before the set-up hook runs on the new record.
			Bootstrapper.WarmUp();
		}
		
		/// <summary>Obfuscator-injected set-up call of the constructor; nothing in the code says what it does, so it does nothing.</summary>
		internal static void InjectedSetUp(object o)
		{
		}
		
		/// <summary>
		/// Backing fields for the properties above; setters write them directly and getters return
		/// them unchanged, with no validation.
		/// </summary>
		private string reportPeriod;
		
		private string declarationNo;
		
		private string recordNo;
		
		private string itemNo;
		
		private string swCode;
		
		private string swName;
		
		private string taxpayerRegistrationNo;
		
		private string unitOfMeasure;
		
		private string customsRegistrationNo;
		
		private string declarationFormNo;
		
		private string cmCode;
		
		private string cmName;
		
		private string cmUnit;
		
		private decimal importAmount;
		
		private decimal importQuantity;
		
		private decimal importPrice;
		
		private string pricingMethod;
		
		private string invoiceNo;
		
		private decimal conversionRate;
		
		private string secondaryProductCode;
		
		private string secondaryProductName;
		
		private string secondaryProductUnit;
		
		private decimal quantity;
		
		private decimal unitPrice;
		
		private decimal totalAmount;
		
		private string sjName;
		
		private string noteText;
		
		private string exemptionNo;
		
		private string declarationFlag;
		
		private string reviewFlag;
		
		private string statusFlag;
		
		private string declarationReserve;
		
		private string electronicDeclarationNo;
		
		private string addTime;
		
		private string operatorName;
		
		private string updateTime;
		
		/// <summary>
		/// Starts false for every new record.
		/// </summary>
		private bool selected;
		
		/// <summary>
		/// Holds the current handler chain, which is null while nobody is subscribed; only the
		/// event accessors replace it, and they do so through CompareExchange.
		/// </summary>
		private PropertyChangedEventHandler propertyChanged;
		
		/// <summary>
		/// Backing store for GUID; it is written without any change notice.
		/// </summary>
		private string guid;
	}
}
