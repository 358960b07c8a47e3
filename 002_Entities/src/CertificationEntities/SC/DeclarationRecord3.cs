/*
 * Holds one declaration line as string and decimal properties, plus a Selected flag that raises
 * PropertyChanged so bound views can follow selection. Lookups by tag go through reflection: each
 * of the four lookup methods walks GetType().GetProperties(), looks only at the first custom
 * attribute of each property, casts it to Property and compares its Value with a tag.
 * GetPrimaryKeyName and GetPrimaryKeyValue search for "Key", GetSBFlagValue for "SBFlag", and
 * GetValue for any tag passed in. No call order is needed, and every lookup returns null when
 * nothing matches.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Entities;
using Entities.Annotations;

// ReSharper disable once CheckNamespace
namespace CertificationEntities.SC
{
    /// <summary>
    /// Only RecordId ("Key"), ReportYearMonth ("ss_ym"), sb_flag ("SBFlag") and sh_flag ("SHFlag")
    /// carry a Property tag, so every other property is invisible to the lookup methods.
    /// </summary>
    public class DeclarationRecord3 : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing field for Selected, the only property here that raises a change notification;
        /// the auto-properties change silently.
        /// </summary>
        private bool _selected;

        /// <summary>
        /// Tagging RecordId with "Key" makes GetPrimaryKeyName return "RecordId" and
        /// GetPrimaryKeyValue return its current value; moving the tag changes both results.
        /// </summary>
        [Property("Key")]
        public string RecordId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// The "ss_ym" tag is reached only through GetValue("ss_ym"), which returns
        /// ReportYearMonth.
        /// </summary>
        [Property("ss_ym")]
        public string ReportYearMonth { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string DeclarationNumber { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string SerialNo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string item_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string xm_name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string TaxpayerNumber { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string cpname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string swname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string FileNumber { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string EquipmentName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string EquipmentSpec { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public decimal Quantity { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public decimal UnitPrice { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public decimal RmbAmount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public decimal UsdAmount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string cmcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string cmname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string byts_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Read through GetSBFlagValue or GetValue("SBFlag"), both of which give the same string.
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// No dedicated getter exists for this flag, so it is read only through GetValue("SHFlag").
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Status { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string reason { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Note { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string DeclarationReserve { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string AuxiliaryNumber { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string AddTime { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string UpdateTime { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool Selected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _selected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field is stored before notifying, so a handler that reads Selected sees the
                // new value; the event fires even when the value is unchanged.
                _selected = value;
                NotifyPropertyChanged(@"Selected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the call into a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // Returns the name of the first property whose first attribute has Value "Key", or
            // null if no property matches.
            PropertyInfo[] t = GetType().GetProperties();

            foreach (var v in t)
            {
                object[] a = v.GetCustomAttributes(false);

                // The Length test skips untagged properties; a tagged property whose first
                // attribute is not a Property would make this cast throw.
                if (a.Length > 0 && ((Property)a[0]).Value == @"Key")
                {
                    return v.Name;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            // Same search as GetPrimaryKeyName, but reads the matched property's value instead of
            // its name.
            PropertyInfo[] t = GetType().GetProperties();
            string value = null;

            foreach (var v in t)
            {
                object[] a = v.GetCustomAttributes(false);

                if (a.Length > 0 && ((Property)a[0]).Value == @"Key")
                {
                    // A null RecordId gives null.
                    value = v.GetValue(this, null)?.ToString();
                    break;
                }
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            // Same search with the tag "SBFlag", so the result equals GetValue("SBFlag").
            PropertyInfo[] t = GetType().GetProperties();
            string value = null;

            foreach (var v in t)
            {
                object[] a = v.GetCustomAttributes(false);

                if (a.Length > 0 && ((Property)a[0]).Value == @"SBFlag")
                {
                    // A null sb_flag gives null, as does a class with no property tagged
                    // "SBFlag".
                    value = v.GetValue(this, null)?.ToString();
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Matches the tag, not the property name: GetValue("SHFlag") returns sh_flag, while
        /// GetValue("sh_flag") finds no tag and returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            PropertyInfo[] t = GetType().GetProperties();
            string val = null;

            foreach (var v in t)
            {
                object[] a = v.GetCustomAttributes(false);

                if (a.Length > 0 && ((Property)a[0]).Value == value)
                {
                    // The result is the property's ToString, so a tagged decimal would come back
                    // in the current culture's number format.
                    val = v.GetValue(this, null)?.ToString();
                    break;
                }
            }
            return val;
        }
    }
}
