/*
 * Holds one export contract record as plain properties. Three of them carry a Property attribute
 * tag: htba_ID is tagged "Key", sb_flag "SBFlag" and sh_flag "SHFlag". The lookup methods find
 * those properties by their tags at run time through reflection, not by their names.
 * GetPrimaryKeyName, GetPrimaryKeyValue, GetSBFlagValue and GetValue all walk the public
 * properties the same way and stop at the first one whose first attribute has the wanted tag.
 * Selected is the only property that raises PropertyChanged, so a bound view sees selection
 * changes but not changes to the other fields.
 */
using System.ComponentModel;
using System;
using Entities;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 导出合同记录
    /// </summary>

    
    public class ExportContractRecordEntity:INotifyPropertyChanged, IDataInfo
    {
    
        /// <summary>
        /// The "Key" tag is what makes htba_ID the property that GetPrimaryKeyName returns by name
        /// and GetPrimaryKeyValue returns as text.
        /// </summary>
        [Property("Key")]
        public string htba_ID { get; set; }  

    
        public string SbNumber { get; set; }  

    
        public string HtNumber { get; set; }  

    
        public string item_no { get; set; }  

    
        public string DlxyNumber { get; set; }  

    
        public DateTime qy_date { get; set; }  
        
        public DateTime RecordDate { get; set; } 

    
        public string cmcode { get; set; }  

    
        public string cmname { get; set; }  

    
        public string cmname_in { get; set; } 

    
        public string cmunit { get; set; } 

    
        public decimal TotalSalesLine { get; set; } 

    
        public decimal HtQuantity { get; set; } 

    
        public string bicode_ID { get; set; } 

    
        public string bicode { get; set; } 

    
        public decimal YbUsdValue { get; set; } 

    
        public decimal HlValue { get; set; } 

    
        public decimal HtUsdValue { get; set; } 

    
        public decimal TlqQuantity { get; set; } 

    
        public decimal TlqUsdValue { get; set; } 
        public decimal BaQuantity { get; set; } 
        
        public decimal BaUsdValue { get; set; } 

    
        public string ht_type { get; set; } 

    
        public string op_user { get; set; }  

    
        public DateTime op_date { get; set; }  

        
        public DateTime sb_date { get; set; }

    
        /// <summary>
        /// GetSBFlagValue searches for this tag string, so renaming the property keeps the lookup
        /// working, but changing the tag text makes it return null.
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag { get; set; }  

    
        /// <summary>
        /// sh_flag has no getter of its own, and GetValue("SHFlag") is the way to read it by tag.
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag { get; set; }  

    
        public string note { get; set; }
    
        public string UpdateTime { get; set; } 

    
        public bool Selected {
            get { return _selected;}
            set
            {
                // The event fires on every set, even when the new value equals the old one.
                _selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        #region INotifyPropertyChanged 的成员

        bool _selected;

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        [Entities.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets the name of the primary key.
        /// </summary>
        /// <returns>System.Nullable&lt;System.String&gt;.</returns>
        public string GetPrimaryKeyName()
        {
            var t = this.GetType();
            System.Reflection.PropertyInfo[] sProps = t.GetProperties();
            foreach (System.Reflection.PropertyInfo sProp in sProps)
            {
                // Passing false leaves out attributes inherited from base members, so only
                // attributes declared on this class's properties count.
                Object[] m = sProp.GetCustomAttributes(false);
                if (m.Length > 0)
                {

                    // Only the first attribute returned is checked, so on a tagged property the
                    // Property attribute has to come first to be found.
                    if ((m[0] as Property).Value == "Key")
                    {
                        return sProp.Name;
                    }
                }
            }
            // When no property is tagged "Key", the caller gets null rather than an exception.
            return null;
        }

        /// <summary>
        /// Gets the primary key value.
        /// </summary>
        /// <returns>System.Nullable&lt;System.String&gt;.</returns>
        public string GetPrimaryKeyValue()
        {
            var t = this.GetType();
            System.Reflection.PropertyInfo[] sProps = t.GetProperties();
            foreach (System.Reflection.PropertyInfo sProp in sProps)
            {
                Object[] m = sProp.GetCustomAttributes(false);
                if (m.Length > 0)
                {

                    if ((m[0] as Property).Value == "Key")
                    {
                        // An unset key gives null.
                        object key = sProp.GetValue(this, null);
                        return key == null ? null : key.ToString();
                    }
                }
            }
            // If no property is tagged "Key", the result is null, the same as for an unset key.
            return null;
        }

        /// <summary>
        /// Gets the SB flag value.
        /// </summary>
        /// <returns>System.Nullable&lt;System.String&gt;.</returns>
        public string GetSBFlagValue()
        {
            var t = this.GetType();
            System.Reflection.PropertyInfo[] sProps = t.GetProperties();
            foreach (System.Reflection.PropertyInfo sProp in sProps)
            {
                Object[] m = sProp.GetCustomAttributes(false);
                if (m.Length > 0)
                {

                    if ((m[0] as Property).Value == "SBFlag")
                    {
                        // An unset sb_flag gives null.
                        object flag = sProp.GetValue(this, null);
                        return flag == null ? null : flag.ToString();
                    }
                }
            }
            // If no property is tagged "SBFlag", the result is null, which the caller cannot tell
            // apart from an unset sb_flag.
            return null;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Nullable&lt;System.String&gt;.</returns>
        public string GetValue(string value)
        {
            var t = this.GetType();
            System.Reflection.PropertyInfo[] sProps = t.GetProperties();
            foreach (System.Reflection.PropertyInfo sProp in sProps)
            {
                Object[] m = sProp.GetCustomAttributes(false);
                if (m.Length > 0)
                {

                    // The comparison is ordinal and case-sensitive, so GetValue("Key") returns the
                    // same text as GetPrimaryKeyValue, while GetValue("key") finds nothing.
                    if ((m[0] as Property).Value == value)
                    {
                        // A tagged property whose value is null gives null. Value types such as
                        // decimal and DateTime give their culture-dependent ToString text.
                        object found = sProp.GetValue(this, null);
                        return found == null ? null : found.ToString();
                    }
                }
            }
            // An unknown tag, or a null argument, ends here and returns null.
            return null;
        }

    }
}
