/*
 * Holds a set of string and decimal values as a bindable object. Most properties keep their value
 * in a private field and, when set, raise PropertyChanged with the lower-case field name rather
 * than the C# property name. A few properties carry a Property attribute whose Value acts as a tag
 * ("Key", "ss_ym", "SBFlag", "SHFlag"). The IDataInfo methods at the bottom find a property by
 * reflection through that tag and return its value as a string. No call order is needed, because
 * the lookups read whatever the setters last stored.
 */
namespace CertificationEntities.SC
{
    using System.ComponentModel;
    using Entities.Annotations;
    using Entities;
    /// <summary>
    /// Both interfaces sit on one object, so the same instance can be bound for change notification
    /// and also queried by tag. The tag lookups depend only on the Property attributes placed on
    /// the properties below.
    /// </summary>
    public class zyjy_info : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// The "Key" tag makes this the property that GetPrimaryKeyName and GetPrimaryKeyValue
        /// find, so GetPrimaryKeyName returns "DeclarationId". It is an auto-property, so setting
        /// it raises no PropertyChanged event.
        /// </summary>
        [Property("Key")]
        public string DeclarationId { get; set; }

        private string _ss_ym;
        /// <summary>
        /// Tagged "ss_ym", so GetValue("ss_ym") returns this property's value. The tag matches the
        /// name passed to NotifyPropertyChanged, while the name ReportMonth appears in neither.
        /// </summary>
        [Property("ss_ym")]
        public string ReportMonth
        {
            get { return _ss_ym; }
            set {  
                _ss_ym = value;
                NotifyPropertyChanged("ss_ym");
            }
        }

        private string _sb_no;
        /// <summary>
        /// Untagged properties like this one cannot be reached through GetValue and are read only
        /// through their getter.
        /// </summary>
        public string DeclarationNo
        {
            get { return _sb_no; }
            set {  
                _sb_no = value;
                // The event names "sb_no", not "DeclarationNo", so a listener filtering on
                // PropertyName must compare against the field-style name. The same holds for the
                // other notifying setters in this class.
                NotifyPropertyChanged("sb_no");
            }
        }

        private string _no;
        public string SerialNo
        {
            get { return _no; }
            set {  
                _no = value;
                NotifyPropertyChanged("no");
            }
        }

        private string _sc_nsr_no;
        public string TaxpayerNo
        {
            get { return _sc_nsr_no; }
            set {  
                _sc_nsr_no = value;
                NotifyPropertyChanged("sc_nsr_no");
            }
        }

        private string _sc_cpname;
        public string sc_cpname
        {
            get { return _sc_cpname; }
            set {  
                _sc_cpname = value;
                NotifyPropertyChanged("sc_cpname");
            }
        }

        private string _item_no;
        public string item_no
        {
            get { return _item_no; }
            set {  
                _item_no = value;
                NotifyPropertyChanged("item_no");
            }
        }

        private string _cmcode;
        public string cmcode
        {
            get { return _cmcode; }
            set {  
                _cmcode = value;
                NotifyPropertyChanged("cmcode");
            }
        }

        private string _cmname;
        public string cmname
        {
            get { return _cmname; }
            set {  
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }

        private string _cmunit;
        public string cmunit
        {
            get { return _cmunit; }
            set {  
                _cmunit = value;
                NotifyPropertyChanged("cmunit");
            }
        }

        private string _ph;
        public string BatchNo
        {
            get { return _ph; }
            set {  
                _ph = value;
                NotifyPropertyChanged("ph");
            }
        }

        private decimal _qnt;
        /// <summary>
        /// Decimal fields default to 0, so an unset quantity, price or amount reads as 0 rather
        /// than null.
        /// </summary>
        public decimal Quantity
        {
            get { return _qnt; }
            set {  
                _qnt = value;
                NotifyPropertyChanged("qnt");
            }
        }

        private decimal _pri;
        public decimal Price
        {
            get { return _pri; }
            set {  
                _pri = value;
                NotifyPropertyChanged("pri");
            }
        }

        private decimal _amt;
        public decimal Amount
        {
            get { return _amt; }
            set {  
                _amt = value;
                NotifyPropertyChanged("amt");
            }
        }

        private decimal _jh_qnt;
        public decimal ShippedQuantity
        {
            get { return _jh_qnt; }
            set {  
                _jh_qnt = value;
                NotifyPropertyChanged("jh_qnt");
            }
        }

        private decimal _kj_qnt;
        public decimal DeclaredQuantity
        {
            get { return _kj_qnt; }
            set {  
                _kj_qnt = value;
                NotifyPropertyChanged("kj_qnt");
            }
        }

        private string _sb_swname;
        public string sb_swname
        {
            get { return _sb_swname; }
            set {  
                _sb_swname = value;
                NotifyPropertyChanged("sb_swname");
            }
        }

        private string _note;
        public string Note
        {
            get { return _note; }
            set {  
                _note = value;
                NotifyPropertyChanged("note");
            }
        }

        private string _ycj_no;
        public string PreviousNo
        {
            get { return _ycj_no; }
            set {  
                _ycj_no = value;
                NotifyPropertyChanged("ycj_no");
            }
        }

        private string _sb_flag;
        /// <summary>
        /// Tagged "SBFlag", which is the tag GetSBFlagValue searches for. GetValue("SBFlag")
        /// returns the same result.
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set {  
                _sb_flag = value;
                NotifyPropertyChanged("sb_flag");
            }
        }

        private string _sh_flag;
        /// <summary>
        /// No dedicated method looks for "SHFlag", so this value is read through
        /// GetValue("SHFlag").
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set {  
                _sh_flag = value;
                NotifyPropertyChanged("sh_flag");
            }
        }

        private string _flag;
        public string Flag
        {
            get { return _flag; }
            set {  
                _flag = value;
                NotifyPropertyChanged("flag");
            }
        }

        private string _sb_rsv;
        public string Reserve
        {
            get { return _sb_rsv; }
            set {  
                _sb_rsv = value;
                NotifyPropertyChanged("sb_rsv");
            }
        }

        private string _bsy;
        public string Operator
        {
            get { return _bsy; }
            set {  
                _bsy = value;
                NotifyPropertyChanged("bsy");
            }
        }

        /// <summary>
        /// AddTime and UpdateTime are plain auto-properties: changing them raises no event, and
        /// they carry no tag.
        /// </summary>
        public string AddTime
        {
            get;
            set;
        }

        public string UpdateTime
        {
            get;
            set;
        }

        private bool _Selected;
        /// <summary>
        /// Selected
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set
            {
                _Selected = value;
                // Under the INotifyPropertyChanged convention, a null property name signals that
                // all properties may have changed. Bound listeners therefore refresh every value
                // when the selection flips.
                NotifyPropertyChanged(null);
            }
        }
        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The event is null when no handler is subscribed, and the check skips raising it in
            // that case.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IDataInfo 成员

        /// <summary>
        /// Get the Primary key of the entity.
        /// </summary>
        public string GetPrimaryKeyName()
        {
            // Stays null, and is returned as null, when no property is tagged "Key".
            string  name = null;
            var type = this.GetType();
            // GetType reports the runtime type, so properties declared on a derived type are
            // scanned too. GetProperties does not guarantee any order, so the result relies on
            // just one property carrying each tag.
            var properties = type.GetProperties();
            foreach (var p in properties)
            {
                // Passing false leaves out inherited attributes. Properties with no attributes,
                // which are most of those in this class, are passed over.
                var attr = p.GetCustomAttributes(false);
                if (attr == null || attr.Length <= 0) 
                    continue;

                // Only the first attribute is inspected, and it is cast to Property, so the tag
                // has to be the first attribute on a property. The first match ends the loop.
                if (((Property) attr[0]).Value == "Key")
                {
                    name = p.Name;
                    break;
                }
            }
            return name;
        }

        /// <summary>
        /// Get the Primary key value.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            // Uses the same scan as GetPrimaryKeyName but returns the value. With DeclarationId
            // unset it returns null; with DeclarationId set to "A12" it returns "A12".
            string value = null;
            var type = this.GetType();
            var properties = type.GetProperties();
            foreach (var p in properties)
            {
                var attr = p.GetCustomAttributes(false);
                if (attr == null || attr.Length <= 0) 
                    continue;

                if (((Property) attr[0]).Value == "Key")
                {
                    // ToString is called on the stored value. A null key returns null.
                    value = p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Get the SBFlag value.
        /// </summary>
        public string GetSBFlagValue()
        {
            // Returns null both when sb_flag is unset and when no property is tagged "SBFlag", so
            // callers cannot tell the two cases apart.
            string value = null;
            var type = this.GetType();
            var properties = type.GetProperties();
            foreach (var p in properties) {
                var attr = p.GetCustomAttributes(false);
                if (attr == null || attr.Length <= 0) 
                    continue;

                if (((Property) attr[0]).Value == "SBFlag") {
                    // A null flag comes back as null.
                    value = p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Get the value of the property whose attribute has the given value.
        /// </summary>
        public string GetValue(string value)
        {
            // This is the general form of the two lookups above: GetValue("Key") gives the same
            // result as GetPrimaryKeyValue, and GetValue("SBFlag") the same as GetSBFlagValue.
            string _value = null;
            var type = this.GetType();
            var properties = type.GetProperties();
            foreach (var p in properties)
            {
                var attr = p.GetCustomAttributes(false);
                if (attr == null || attr.Length <= 0) 
                    continue;

                // String == compares ordinally and is case-sensitive, so GetValue("sbflag")
                // matches nothing and returns null. A null argument also matches nothing here,
                // because every Property tag in this class is non-null.
                if (((Property) attr[0]).Value == value)
                {
                    // Decimal and other non-string values come back as their ToString text, and a
                    // null property value returns null.
                    _value = p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                    break;
                }
            }
            return _value;
        }
        #endregion
                
    }
}
