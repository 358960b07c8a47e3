/*
 * Holds one declaration line's fields: identifiers, product, batch, quantity, price, amount and
 * VAT and consumption tax figures, plus status flags and timestamps. A few properties carry Label
 * attributes, and the lookup methods scan the public properties by reflection to find a property
 * by its label and return its value as text. Only Selected raises PropertyChanged, so a bound list
 * can track which rows are ticked, while edits to the other properties raise no event.
 */
using System.ComponentModel;
using System.Reflection;
using Annotations;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.SC
{
    public class jyzm_info : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// The "Key" label marks this as the primary key that GetPrimaryKeyName and
        /// GetPrimaryKeyValue look for; moving the label moves the key.
        /// </summary>
        [Label("Key")]
        public string RecordId { get; set; }

        /// <summary>
        /// The label text differs from the property name, so GetValue("ss_ym") finds this property
        /// but GetValue("TaxPeriod") returns null.
        /// </summary>
        [Label("ss_ym")]
        public string TaxPeriod { get; set; }

        public string DeclarationNo { get; set; }

        public string Number { get; set; }
        
        public string TaxpayerId { get; set; }
        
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
        
        public decimal VatUnitTax { get; set; }

        public decimal VatTax { get; set; }
        
        public decimal ConsumptionUnitTax { get; set; }
        
        public decimal ConsumptionTax { get; set; }

        public string CertificateNo { get; set; }
        
        public string SpecialInvoiceNo { get; set; }

        public string sb_swname { get; set; }
        
        public string Note { get; set; }

        public string ReferenceNo { get; set; }

        /// <summary>
        /// GetSBFlagValue finds this property through the "SBFlag" label, and GetValue("SHFlag")
        /// reaches sh_flag the same way.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag { get; set; }

        [Label("SHFlag")]
        public string sh_flag { get; set; }

        public string Flag { get; set; }
        
        public string ReservedField { get; set; }

        public string Marker { get; set; }


        public string AddTime { get; set; }

        public string UpdateTime { get; set; }


        private bool _selected;

        /// <summary>
        /// Gets or sets Selected
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set 
            { 
                // The event fires on every assignment, even when the value is unchanged.
                _selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// NotifyPropertyChanged
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot leave a null handler to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// GetPrimaryKeyName
        /// </summary>
        public string GetPrimaryKeyName()
        {
            // Each call reflects over all public properties again, and nothing is cached between
            // calls.
            PropertyInfo[] infos = this.GetType().GetProperties();
            PropertyInfo info = null;
            for (int i = 0; i < infos.Length; i++)
            {
                info = infos[i];
                object[] attrs = info.GetCustomAttributes(false);
                // Only the first custom attribute of each property is read, so a label must be the
                // first attribute declared on its property.
                if (attrs.Length > 0)
                {
                    // Matching is exact and case-sensitive against the label text, not the
                    // property name; here it returns "RecordId".
                    if((attrs[0] as LabelAttribute).GetLabel() == "Key")
                    {
                        return info.Name;
                    }
                }
            }
            // Null means no property's first attribute is labelled "Key".
            return null;
        }

        /// <summary>
        /// GetPrimaryKeyValue
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] infos = this.GetType().GetProperties();
            PropertyInfo info = null;
            for (int i = 0; i < infos.Length; i++)
            {
                info = infos[i];
                object[] attrs = info.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as LabelAttribute).GetLabel() == "Key")
                    {
                        // The value is turned to text; an unset RecordId gives null.
                        return info.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// GetSBFlagValue
        /// </summary>
        public string GetSBFlagValue()
        {
            PropertyInfo[] infos = this.GetType().GetProperties();
            PropertyInfo info = null;
            for (int i = 0; i < infos.Length; i++)
            {
                info = infos[i];
                object[] attrs = info.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    // Unlike the key methods, this matches the "SBFlag" label, so it returns the
                    // sb_flag text, or null if sb_flag is unset.
                    if ((attrs[0] as LabelAttribute).GetLabel() == "SBFlag")
                    {
                        return info.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// GetValue
        /// </summary>
        public string GetValue(string value)
        {
            PropertyInfo[] infos = this.GetType().GetProperties();
            PropertyInfo info = null;
            for (int i = 0; i < infos.Length; i++)
            {
                info = infos[i];
                object[] attrs = info.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    // The first property whose label equals the argument wins; for example, "Key"
                    // gives the same result as GetPrimaryKeyValue.
                    if ((attrs[0] as LabelAttribute).GetLabel() == value)
                    {
                        return info.GetValue(this, null)?.ToString();
                    }
                }
            }
            // An argument naming no label, including a plain property name such as "Note", ends
            // here with null.
            return null;
        }

    }

}
