/*
 * Holds one acceptance-certificate record as a flat set of string and decimal properties and lets
 * callers read a few of them by tag instead of by name. Four properties carry a Property attribute
 * whose Value acts as a tag: "Key", "ss_ym", "SBFlag" and "SHFlag". The lookup methods scan the
 * type's public properties by reflection and compare the first attribute's Value with the wanted
 * tag. They return either the matching property's name or its value as text. Only Selected raises
 * PropertyChanged, so a bound view is told about changes to the selection flag and to no other
 * field.
 */
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using Entities;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// The lookups use GetType(), so a subclass's public properties are scanned too. A subclass
    /// that tags another property "Key" makes the result depend on the order reflection returns
    /// properties in.
    /// </summary>
    public class CertificateOfAcceptanceEntity : INotifyPropertyChanged, IDataInfo
    {

        /// <summary>
        /// zbzm_id
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            // RecordId is the only property tagged "Key", so GetPrimaryKeyName returns "RecordId"
            // and GetPrimaryKeyValue returns this value. Renaming the property changes the name
            // callers receive.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// ss_ym
        /// </summary>
        [Property("ss_ym")]
        public string YearMonth
        {
            // The tag here is "ss_ym", so GetValue("ss_ym") returns this value.
            // GetValue("YearMonth") matches no tag and returns null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// sb_no
        /// </summary>
        public string DeclarationNo
        {
            // Untagged, like most properties here, so no lookup method can reach it. Adding a
            // Property attribute would expose it to GetValue under that attribute's Value.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// no
        /// </summary>
        public string Number
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// item_no
        /// </summary>
        public string item_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// xm_name
        /// </summary>
        public string xm_name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// nsrno
        /// </summary>
        public string TaxpayerNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// cpname
        /// </summary>
        public string cpname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// swname
        /// </summary>
        public string swname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// wjbh
        /// </summary>
        public string FileNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// zbsbmc
        /// </summary>
        public string DeclarationTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// zbsbgg
        /// </summary>
        public string DeclarationSpec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// qnt
        /// </summary>
        public decimal Quantity
        {
            // Quantity, Price and the two amounts start at 0 rather than null on a new instance.
            // Being untagged, they are never turned into text by the lookup methods.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// pri
        /// </summary>
        public decimal Price
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// rmb_amt
        /// </summary>
        public decimal RmbAmount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// usd_amt
        /// </summary>
        public decimal UsdAmount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// cmcode
        /// </summary>
        public string cmcode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// cmname
        /// </summary>
        public string cmname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// byts_flag
        /// </summary>
        public string byts_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// reason
        /// </summary>
        public string reason
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// note
        /// </summary>
        public string note
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// ycj_no
        /// </summary>
        public string ReferenceNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// sb_flag
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            // Tagged "SBFlag", which both GetSBFlagValue and GetValue("SBFlag") match.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// sh_flag
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            // Tagged "SHFlag" but has no dedicated getter, so GetValue("SHFlag") is the way to
            // read it by tag.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// flag
        /// </summary>
        public string flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// sb_rsv
        /// </summary>
        public string ReservedField
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// AddTime
        /// </summary>
        public string AddTime
        {
            // AddTime and UpdateTime are plain strings, and nothing in this class parses or
            // assigns them.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// UpdateTime
        /// </summary>
        public string UpdateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Backing field for Selected, the only property with an explicit field, because its setter
        /// must raise PropertyChanged.
        /// </summary>
        private bool _Selected;
        public bool Selected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Selected; }
            // Raises the event on every assignment, even when the new value equals the old one.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Selected = value; NotifyPropertyChanged("Selected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null test and the call cannot lead to invoking null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Walks the public properties and returns the name of the first one whose first attribute
        /// has Value "Key". For this class that name is "RecordId". Returns null when no property
        /// is tagged that way. Every call repeats the reflection scan, because nothing is cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            PropertyInfo property;
            object[] customatt;
            string name = null;
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                property = properties[i];
                // GetCustomAttributes(false) returns only attributes declared on the property
                // itself. The NoInlining attributes sit on the accessors, so they do not appear
                // here, and an untagged property gives an empty array.
                customatt = (object[])property.GetCustomAttributes(false);
                if (customatt.Length > 0)
                {
                    // Only the first attribute is read, and it is cast with as. If a property's
                    // first attribute were of another type, the cast would give null and the
                    // .Value access would throw NullReferenceException. So a Property attribute
                    // has to stay first on every attributed property.
                    if ((customatt[0] as Property).Value == "Key")
                    {
                        name = (string)property.Name;
                        return name;
                    }
                }
            }
            return name;
        }
        /// <summary>
        /// Works the same way as GetPrimaryKeyName but returns the value of RecordId as text,
        /// or null while RecordId is unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            PropertyInfo property;
            object[] customatt;
            string name = null;
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                property = properties[i];
                customatt = (object[])property.GetCustomAttributes(false);
                if (customatt.Length > 0)
                {
                    if ((customatt[0] as Property).Value == "Key")
                    {
                        // The null-conditional ToString turns an unset RecordId into null instead
                        // of throwing, while a set string comes back unchanged.
                        name = property.GetValue(this, null)?.ToString();
                        return name;
                    }
                }
            }
            return name;
        }
        /// <summary>
        /// Returns the value of the property marked "SBFlag", which is sb_flag. It has the same
        /// rules as GetValue: a null sb_flag gives null, and the Property attribute must come first
        /// on that property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            PropertyInfo property;
            object[] customatt;
            string name = null;
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                property = properties[i];
                customatt = (object[])property.GetCustomAttributes(false);
                if (customatt.Length > 0)
                {
                    if ((customatt[0] as Property).Value == "SBFlag")
                    {
                        name = property.GetValue(this, null)?.ToString();
                        return name;
                    }
                }
            }
            return name;
        }
        /// <summary>
        /// General form of the tag lookups. GetValue("Key") gives the same result as
        /// GetPrimaryKeyValue, and GetValue("SBFlag") the same as GetSBFlagValue. The argument is a
        /// tag, not a property name: GetValue("ss_ym") returns YearMonth's text, while
        /// GetValue("note") returns null because note carries no attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            PropertyInfo property;
            object[] customatt;
            string name = null;
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                property = properties[i];
                customatt = (object[])property.GetCustomAttributes(false);
                if (customatt.Length > 0)
                {
                    // String == is ordinal and case-sensitive, so "sbflag" does not match
                    // "SBFlag". A null argument equals no tag, so the method falls through and
                    // returns null.
                    if ((customatt[0] as Property).Value == value)
                    {
                        // A matched property whose value is null gives null.
                        name = property.GetValue(this, null)?.ToString();
                        return name;
                    }
                }
            }
            // Reached only when no property carries the tag, and name is still null at this point.
            return name;
        }
        /// <summary>
        /// Leaves every string null, every decimal 0 and Selected false, so each lookup method
        /// returns null on a fresh instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CertificateOfAcceptanceEntity()
        {
        }
    }
}
