/*
 * A data record whose string fields can be looked up by reflection through Property attribute tags
 * rather than by name. Each lookup method scans the public properties and stops at the first one
 * whose first custom attribute carries the wanted tag, returning null when none matches. Selected
 * raises PropertyChanged so that bound views see selection changes.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Entities;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    public class ExportTaxRefundRelatedProofEntity : INotifyPropertyChanged, IDataInfo
    {
        private bool _selected;
        /// <summary>
        /// The "Key" tag marks bbzm_ID as the property that GetPrimaryKeyName and
        /// GetPrimaryKeyValue find.
        /// </summary>
        [Property("Key")]
        public string bbzm_ID { get; set; }
        [Property("ss_ym")]
        public string ss_ym { get; set; }
        public string sb_no { get; set; }
        public string no { get; set; }
        public string yzm_code { get; set; }
        public string yzm_no { get; set; }
        public string ycj_swname { get; set; }
        public string note { get; set; }
        public string ycj_no { get; set; }
        /// <summary>
        /// GetSBFlagValue looks for this tag, while the SHFlag tag on sh_flag can only be reached
        /// through GetValue("SHFlag").
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag { get; set; }
        [Property("SHFlag")]
        public string sh_flag { get; set; }
        public string flag { get; set; }
        public string sb_rsv { get; set; }

        public string bsy { get; set; }

        public string UpdateTime { get; set; }

      
        public bool Selected
        {
            get { return _selected; }
            // The event is raised on every set, even when the value does not change.
            set
            {
                _selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the handler to a local before the null check means a subscriber removed
            // between the check and the call cannot lead to invoking null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public string GetPrimaryKeyName()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();

            foreach (PropertyInfo prop in properties)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                // Only the first attribute of each property is compared, so a property matches
                // only when its Property attribute comes first, and the result is a property name
                // such as "bbzm_ID".
                if (attrs.Length > 0 &&  (attrs[0] as Property).Value == "Key")
                {
                    return prop.Name;
                }
            }

            return null;
        }

        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();

            foreach (PropertyInfo prop in properties)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Length > 0 && (attrs[0] as Property).Value == "Key")
                {
                    // A null key value is returned as null.
                    object raw = prop.GetValue(this, null);
                    string val = raw == null ? null : raw.ToString();
                    return val;
                }
            }

            return null;
        }

        public string GetSBFlagValue()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();

            foreach (PropertyInfo prop in properties)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Length > 0 && (attrs[0] as Property).Value == "SBFlag")
                {
                    object raw = prop.GetValue(this, null);
                    string val = raw == null ? null : raw.ToString();
                    return val;
                }
            }

            return null;
        }

        /// <summary>
        /// The argument is a tag, not a property name, so GetValue("ss_ym") returns the ss_ym text,
        /// but GetValue("note") returns null because note carries no tag.
        /// </summary>
        public string GetValue(string value)
        {
            PropertyInfo[] properties = this.GetType().GetProperties();

            foreach (PropertyInfo prop in properties)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Length > 0 && (attrs[0] as Property).Value == value)
                {
                    // The first matching property wins, and a null value is returned as null.
                    object raw = prop.GetValue(this, null);
                    string val = raw == null ? null : raw.ToString();
                    return val;
                }
            }
            // Reached when no property carries the requested tag.
            return null;
        }
    }
}
