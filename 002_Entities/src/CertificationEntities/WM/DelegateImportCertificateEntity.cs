/*
 * Holds one record as plain string, decimal and DateTime properties. Only Selected raises
 * PropertyChanged, so a binding to any other property won't refresh when it is set later. Four
 * properties carry Entities.Property tags ("Key", "ss_ym", "SBFlag", "SHFlag"). The lookup methods
 * at the end read values by those tags: each scans the public properties through reflection and
 * compares the first custom attribute's tag. Subscribers to PropertyChanged are kept in a private
 * delegate field that is updated by compare-and-swap, so handlers can be added or removed from
 * several threads without a lock.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Reflection;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    public class DelegateImportCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing field for Selected; only the Selected setter writes it and sends the change
        /// notice.
        /// </summary>
        private bool _Selected;
        /// <summary>
        /// Holds every current subscriber as one combined delegate and is null when there are none;
        /// it is replaced whole, never changed in place.
        /// </summary>
        private PropertyChangedEventHandler _PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Reads the field, builds the combined delegate and stores it only if the field
                // still holds what was read. If another thread added a handler in between,
                // CompareExchange returns that newer delegate, current differs from comparand, and
                // the loop retries on the fresh value.
                PropertyChangedEventHandler current, comparand, updated;
                do
                {
                    current = this._PropertyChanged;
                    comparand = current;
                    // Combining makes a new delegate instance, so a thread already invoking the
                    // old one is not affected by the swap.
                    updated = comparand + value;
                    current = Interlocked.CompareExchange(ref this._PropertyChanged, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                // Same retry loop as add. Removing a handler that was never added leaves the
                // delegate unchanged, and removing the last one sets the field back to null.
                PropertyChangedEventHandler current, comparand, updated;
                do
                {
                    current = this._PropertyChanged;
                    comparand = current;
                    updated = comparand - value;
                    current = Interlocked.CompareExchange(ref this._PropertyChanged, updated, comparand);
                }
                while (current != comparand);
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copies the field first: a remove on another thread can set it to null between the
            // check and the call, and the local copy keeps the invocation on a non-null delegate.
            PropertyChangedEventHandler currentEvent = _PropertyChanged;
            if (currentEvent != null) currentEvent(this, new PropertyChangedEventArgs(propertyName));
        }
		
		private string _KeyId;
		/// <summary>
		/// The lookup methods below compare against this tag; it is what they use to find the key
		/// property.
		/// </summary>
		[Entities.Property("Key")]
		public string KeyId
		{
		  get { return _KeyId; }
		  set { _KeyId = value; }
		}
		
		private string _SubmitYearMonth;
		/// <summary>
		/// Reachable by tag text, so GetValue("ss_ym") returns this value.
		/// </summary>
		[Entities.Property("ss_ym")]
		public string SubmitYearMonth
		{
		  get { return _SubmitYearMonth; }
		  set { _SubmitYearMonth = value; }
		}
		
		private string _DeclarationNo;
		public string DeclarationNo
		{
		  get { return _DeclarationNo; }
		  set { _DeclarationNo = value; }
		}
		
		private string _Number;
		public string Number
		{
		  get { return _Number; }
		  set { _Number = value; }
		}
		
		private string _TaxpayerRegNo;
		public string TaxpayerRegNo
		{
		  get { return _TaxpayerRegNo; }
		  set { _TaxpayerRegNo = value; }
		}
		
		private string _wt_cpname;
		public string wt_cpname
		{
		  get { return _wt_cpname; }
		  set { _wt_cpname = value; }
		}
		
		private string _wt_cpcode;
		public string wt_cpcode
		{
		  get { return _wt_cpcode; }
		  set { _wt_cpcode = value; }
		}
		
		private string _item_no;
		public string item_no
		{
		  get { return _item_no; }
		  set { _item_no = value; }
		}
		
		/// <summary>
		/// A non-nullable DateTime: a record whose date was never set reads as DateTime.MinValue,
		/// not null.
		/// </summary>
		private DateTime _lj_date;
		public DateTime lj_date
		{
		  get { return _lj_date; }
		  set { _lj_date = value; }
		}
		
		private string _CustomsFormNo;
		public string CustomsFormNo
		{
		  get { return _CustomsFormNo; }
		  set { _CustomsFormNo = value; }
		}
		
		private string _CustomsEntryNo;
		public string CustomsEntryNo
		{
		  get { return _CustomsEntryNo; }
		  set { _CustomsEntryNo = value; }
		}
		
		private string _PriceUnit;
		public string PriceUnit
		{
		  get { return _PriceUnit; }
		  set { _PriceUnit = value; }
		}
		
		private string _dzbq_flag;
		public string dzbq_flag
		{
		  get { return _dzbq_flag; }
		  set { _dzbq_flag = value; }
		}
		
		private string _cmcode;
		public string cmcode
		{
		  get { return _cmcode; }
		  set { _cmcode = value; }
		}
		
		private string _cmname;
		public string cmname
		{
		  get { return _cmname; }
		  set { _cmname = value; }
		}
		
		private string _cmunit;
		public string cmunit
		{
		  get { return _cmunit; }
		  set { _cmunit = value; }
		}
		
		/// <summary>
		/// Decimals default to 0, so an unset quantity or amount looks the same as an explicit
		/// zero.
		/// </summary>
		private decimal _DeclaredQuantity;
		public decimal DeclaredQuantity
		{
		  get { return _DeclaredQuantity; }
		  set { _DeclaredQuantity = value; }
		}
		
		private decimal _RmbAmount;
		public decimal RmbAmount
		{
		  get { return _RmbAmount; }
		  set { _RmbAmount = value; }
		}
		
		private string _ContractNo;
		public string ContractNo
		{
		  get { return _ContractNo; }
		  set { _ContractNo = value; }
		}
		
		private decimal _CustomsValue;
		public decimal CustomsValue
		{
		  get { return _CustomsValue; }
		  set { _CustomsValue = value; }
		}
		
		private string _xxbq_flag;
		public string xxbq_flag
		{
		  get { return _xxbq_flag; }
		  set { _xxbq_flag = value; }
		}
		
		private string _sb_swname;
		public string sb_swname
		{
		  get { return _sb_swname; }
		  set { _sb_swname = value; }
		}
		
		private string _note;
		public string note
		{
		  get { return _note; }
		  set { _note = value; }
		}
		
		private string _ReferenceNo;
		public string ReferenceNo
		{
		  get { return _ReferenceNo; }
		  set { _ReferenceNo = value; }
		}
		
		private string _sb_flag;
		/// <summary>
		/// GetSBFlagValue finds this property through its tag.
		/// </summary>
		[Entities.Property("SBFlag")]
		public string sb_flag
		{
		  get { return _sb_flag; }
		  set { _sb_flag = value; }
		}
		
		private string _sh_flag;
		/// <summary>
		/// No dedicated getter uses this tag; GetValue("SHFlag") is the way to reach it by tag.
		/// </summary>
		[Entities.Property("SHFlag")]
		public string sh_flag
		{
		  get { return _sh_flag; }
		  set { _sh_flag = value; }
		}
		
		private string _flag;
		public string flag
		{
		  get { return _flag; }
		  set { _flag = value; }
		}
		
		private string _ReservedField;
		public string ReservedField
		{
		  get { return _ReservedField; }
		  set { _ReservedField = value; }
		}
		
		private string _ElectronicDeclarationNo;
		public string ElectronicDeclarationNo
		{
		  get { return _ElectronicDeclarationNo; }
		  set { _ElectronicDeclarationNo = value; }
		}
		
		private string _Agent;
		public string Agent
		{
		  get { return _Agent; }
		  set { _Agent = value; }
		}
		
        /// <summary>
        /// Both timestamps are stored as text and never parsed here.
        /// </summary>
        private string _AddTime;
		public string AddTime
		{
		  get { return _AddTime; }
		  set { _AddTime = value; }
		}
		
		private string _UpdateTime;
		public string UpdateTime
		{
		  get { return _UpdateTime; }
		  set { _UpdateTime = value; }
		}

        public bool Selected
        {
            get { return _Selected; }
            set
            {
                // Notifies on every set, even when the new value equals the old one.
                _Selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Checks only each property's first custom attribute and returns the name of the first
        /// property whose tag equals PropertyName.Key. Properties with no attributes, such as
        /// Selected, are skipped.
        /// </summary>
        public string GetPrimaryKeyName()
        {
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as Entities.Property).Value == PropertyName.Key)
                    {
                        return p.Name;
                    }
                }
            }
            // No property carried the matching tag.
            return null;
        }

        /// <summary>
        /// Same scan as GetPrimaryKeyName, but it returns the matched property's value as a string
        /// rather than its name.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as Entities.Property).Value == PropertyName.Key)
                    {
                        // A key property holding null gives null.
                        return p.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetPrimaryKeyValue but for the SBFlag tag; a null sb_flag gives null.
        /// </summary>
        public string GetSBFlagValue()
        {
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as Entities.Property).Value == PropertyName.SBFlag)
                    {
                        return p.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Used to read any tagged property when the caller holds the tag text rather than a
        /// PropertyName value. For example, GetValue("SBFlag") returns the same result as
        /// GetSBFlagValue, as long as the tags match exactly.
        /// </summary>
        public string GetValue(string value)
        {
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    // Compares the tag text directly with the caller's string, so the match is
                    // exact and case-sensitive, as in "ss_ym". Untagged properties are never
                    // reached, and a property whose value is null gives null.
                    if ((attrs[0] as Entities.Property).Value == value)
                    {
                        return p.GetValue(this, null)?.ToString();
                    }
                }
            }
            // Returned for tag text that no property carries, such as a property's own name like
            // "KeyId".
            return null;
        }
    }
}
