/*
 * Holds one record of text, date and decimal fields that can be bound to a view. Each setter
 * stores into a private backing field and most then raise PropertyChanged through
 * NotifyPropertyChanged. The IDataInfo methods scan the public properties by reflection and read
 * the text of each property's first attribute as a LabelAttribute. So the Label attributes on Id,
 * ss_ym, sb_flag and sh_flag, not the property names, decide what GetPrimaryKeyValue,
 * GetSBFlagValue and GetValue return. Many setters raise a column-style name that differs from the
 * property name; for example, setting Number raises "no".
 */
using CustomsDeclaration.Annotations;
using System;
using System.ComponentModel;
using System.Reflection;
using Annotations;

namespace CertificationEntities.SC
{
    /// <summary>
    /// Nothing here validates input: every setter accepts null or any string, and the lookup
    /// methods read whatever the properties hold at the moment they are called.
    /// </summary>
    public class wtck_info : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// ss_ym
        /// </summary>	
        private string ss_ym2Id;
        /// <summary>
        /// This label makes Id the key: GetPrimaryKeyValue returns its value, GetPrimaryKeyName the column wtck_ID.
        /// Moving it moves the key.
        /// </summary>
        [Label("Key")]
        public string Id { get; set; }
        /// <summary>
        /// ss_ym
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            // Reads and writes go through ss_ym2Id. The setter raises "ss_ym" on every assignment,
            // even when the new value equals the old one, because it makes no equality check.
            get { return ss_ym2Id; }
            set { ss_ym2Id = value; NotifyPropertyChanged("ss_ym"); }
        }
        /// <summary>
        /// sb_no
        /// </summary>	
        private string sb_no2Id;
        /// <summary>
        /// sb_no has no Label, so GetValue("sb_no") returns null. Only the four labelled properties
        /// can be reached through the lookup methods.
        /// </summary>
        public string sb_no
        {
            get
            {
                return sb_no2Id;
            }
            set
            {
                sb_no2Id = value;
                NotifyPropertyChanged("sb_no");
            }
        }
        /// <summary>
        /// no
        /// </summary>	
        private string no2Id;
        /// <summary>
        /// The change event carries "no", the backing column name, not "Number". A handler that
        /// compares PropertyName with "Number" never matches.
        /// </summary>
        public string Number
        {
            get
            {
                return no2Id;
            }
            set
            {
                no2Id = value;
                NotifyPropertyChanged("no");
            }
        }
        /// <summary>
        /// st_nsrdj
        /// </summary>	
        private string st_nsrdj2Id;
        /// <summary>
        /// Raises "st_nsrdj" rather than "TaxpayerId", like the other renamed properties below.
        /// </summary>
        public string TaxpayerId
        {
            get
            {
                return st_nsrdj2Id;
            }
            set
            {
                st_nsrdj2Id = value;
                NotifyPropertyChanged("st_nsrdj");
            }
        }
        /// <summary>
        /// st_cpname
        /// </summary>	
        private string st_cpname2Id;
        public string st_cpname
        {
            get
            {
                return st_cpname2Id;
            }
            set
            {
                st_cpname2Id = value;
                NotifyPropertyChanged("st_cpname");
            }
        }
        /// <summary>
        /// st_cpcode
        /// </summary>	
        private string st_cpcode2Id;
        public string st_cpcode
        {
            get
            {
                return st_cpcode2Id;
            }
            set
            {
                st_cpcode2Id = value;
                NotifyPropertyChanged("st_cpcode");
            }
        }
        /// <summary>
        /// item_no
        /// </summary>	
        private string item_no2Id;
        public string item_no
        {
            get
            {
                return item_no2Id;
            }
            set
            {
                item_no2Id = value;
                NotifyPropertyChanged("item_no");
            }
        }
        /// <summary>
        /// dlxy_no
        /// </summary>	
        private string dlxy_no2Id;
        /// <summary>
        /// The event name is "dlxy_no", taken from the backing field, not from AgentNo.
        /// </summary>
        public string AgentNo
        {
            get
            {
                return dlxy_no2Id;
            }
            set
            {
                dlxy_no2Id = value;
                NotifyPropertyChanged("dlxy_no");
            }
        }
        /// <summary>
        /// bgd_no
        /// </summary>	
        private string bgd_no2Id;
        /// <summary>
        /// The event name is "bgd_no", not "ReportNo".
        /// </summary>
        public string ReportNo
        {
            get
            {
                return bgd_no2Id;
            }
            set
            {
                bgd_no2Id = value;
                NotifyPropertyChanged("bgd_no");
            }
        }
        /// <summary>
        /// lj_date
        /// </summary>	
        private DateTime lj_date2Id;
        /// <summary>
        /// DateTime is a value type, so a new record reads DateTime.MinValue here, never null. It
        /// has no Label, so no lookup method reaches it.
        /// </summary>
        public DateTime lj_date
        {
            get
            {
                return lj_date2Id;
            }
            set
            {
                lj_date2Id = value;
                NotifyPropertyChanged("lj_date");
            }
        }
        /// <summary>
        /// cmcode
        /// </summary>	
        private string cmcode2Id;
        public string cmcode
        {
            get
            {
                return cmcode2Id;
            }
            set
            {
                cmcode2Id = value;
                NotifyPropertyChanged("cmcode");
            }
        }
        /// <summary>
        /// cmname
        /// </summary>	
        private string cmname2Id;
        public string cmname
        {
            get
            {
                return cmname2Id;
            }
            set
            {
                cmname2Id = value;
                NotifyPropertyChanged("cmname");
            }
        }
        /// <summary>
        /// bicode_ID
        /// </summary>	
        private string bicode_ID2Id;
        public string bicode_ID
        {
            get
            {
                return bicode_ID2Id;
            }
            set
            {
                bicode_ID2Id = value;
                NotifyPropertyChanged("bicode_ID");
            }
        }
        /// <summary>
        /// bicode
        /// </summary>	
        private string bicode2Id;
        public string bicode
        {
            get
            {
                return bicode2Id;
            }
            set
            {
                bicode2Id = value;
                NotifyPropertyChanged("bicode");
            }
        }
        /// <summary>
        /// biname
        /// </summary>	
        private string biname2Id;
        public string biname
        {
            get
            {
                return biname2Id;
            }
            set
            {
                biname2Id = value;
                NotifyPropertyChanged("biname");
            }
        }
        /// <summary>
        /// amt
        /// </summary>	
        private decimal amt2Id;
        /// <summary>
        /// A new instance reads 0 until Amount is set. Setting it raises "amt".
        /// </summary>
        public decimal Amount
        {
            get
            {
                return amt2Id;
            }
            set
            {
                amt2Id = value;
                NotifyPropertyChanged("amt");
            }
        }
        /// <summary>
        /// sb_swname
        /// </summary>	
        private string sb_swname2Id;
        public string sb_swname
        {
            get
            {
                return sb_swname2Id;
            }
            set
            {
                sb_swname2Id = value;
                NotifyPropertyChanged("sb_swname");
            }
        }
        /// <summary>
        /// note
        /// </summary>	
        private string note2Id;
        public string Note
        {
            get
            {
                return note2Id;
            }
            set
            {
                note2Id = value;
                NotifyPropertyChanged("note");
            }
        }
        /// <summary>
        /// ycj_no
        /// </summary>	
        private string ycj_no2Id;
        public string ReceiptNo
        {
            get
            {
                return ycj_no2Id;
            }
            set
            {
                ycj_no2Id = value;
                NotifyPropertyChanged("ycj_no");
            }
        }
        /// <summary>
        /// SBFlag
        /// </summary>	
        private string sb_flag2Id;
        /// <summary>
        /// GetSBFlagValue finds this property through this label text. Renaming the property keeps
        /// it found, but changing or removing the label makes GetSBFlagValue return null.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get
            {
                return sb_flag2Id;
            }
            set
            {
                sb_flag2Id = value;
                NotifyPropertyChanged("sb_flag");
            }
        }
        /// <summary>
        /// SHFlag
        /// </summary>	
        private string sh_flag2Id;
        /// <summary>
        /// Only GetValue("SHFlag") reads this field through a label.
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            get
            {
                return sh_flag2Id;
            }
            set
            {
                sh_flag2Id = value;
                NotifyPropertyChanged("sh_flag");
            }
        }
        /// <summary>
        /// Flag
        /// </summary>	
        private string flag2Id;
        /// <summary>
        /// Raises "flag", the backing column name, not "Status".
        /// </summary>
        public string Status
        {
            get
            {
                return flag2Id;
            }
            set
            {
                flag2Id = value;
                NotifyPropertyChanged("flag");
            }
        }
        /// <summary>
        /// sb_rsv
        /// </summary>	
        private string sb_rsv2Id;
        public string ReservedCode
        {
            get
            {
                return sb_rsv2Id;
            }
            set
            {
                sb_rsv2Id = value;
                NotifyPropertyChanged("sb_rsv");
            }
        }
        /// <summary>
        /// rsv_str
        /// </summary>	
        private string rsv_str2Id;
        public string rsv_str
        {
            get
            {
                return rsv_str2Id;
            }
            set
            {
                rsv_str2Id = value;
                NotifyPropertyChanged("rsv_str");
            }
        }
        /// <summary>
        /// dzsbh
        /// </summary>	
        private string dzsbh2Id;
        public string ElectronicDeclarationNo
        {
            get
            {
                return dzsbh2Id;
            }
            set
            {
                dzsbh2Id = value;
                NotifyPropertyChanged("dzsbh");
            }
        }
        /// <summary>
        /// bsy
        /// </summary>	
        private string bsy2Id;
        public string OperatorName
        {
            get
            {
                return bsy2Id;
            }
            set
            {
                bsy2Id = value;
                NotifyPropertyChanged("bsy");
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>	
        private string AddTime2Id;
        /// <summary>
        /// Kept as plain text, so no date format is parsed or enforced.
        /// </summary>
        public string AddTime
        {
            get
            {
                return AddTime2Id;
            }
            set
            {
                AddTime2Id = value;
                NotifyPropertyChanged("AddTime");
            }
        }
        /// <summary>
        /// 修改时间
        /// </summary>	
        private string UpdateTime2Id;
        /// <summary>
        /// Unlike AddTime, this setter raises no PropertyChanged, so a view bound to UpdateTime
        /// does not refresh when it is assigned.
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return UpdateTime2Id;
            }
            set
            {
                UpdateTime2Id = value;
            }
        }

        private bool selected2Id;
        /// <summary>
        /// Raises "Selected", which matches its own name. It has no Label, so the lookup methods
        /// skip it.
        /// </summary>
        public bool Selected
        {
            get
            {
                return selected2Id;
            }
            set
            {
                selected2Id = value;
                NotifyPropertyChanged("Selected");
            }
        }

        #region INotifyPropertyChanged 成员
        /// <summary>
        /// Null until something subscribes; NotifyPropertyChanged checks for that before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate before the null check keeps a subscriber that is removed on
            // another thread, between the check and the call, from leaving a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The sender is this record, and the name string is passed through unchanged, so
                // listeners see exactly what each setter supplies.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IDataInfo 成员

        public string GetPrimaryKeyName()
        {
            // Scans every public property in the order reflection returns them. The first property
            // whose label is Key decides, and the returned name is fixed.
            foreach (PropertyInfo pInfo in this.GetType().GetProperties())
            {
                // Only the first custom attribute of each property is examined, so a Label placed
                // after another attribute is not seen.
                object[] cAttrs = pInfo.GetCustomAttributes(false) as object[];
                // The Length test skips properties with no attributes before any cast is tried.
                if (cAttrs.Length > 0 && (cAttrs[0] as LabelAttribute).GetLabel() == "Key")
                {
                    return "wtck_ID"; // the table's key column (the edit dialog's key field), not the property name
                }
            }
            // Returns null when no property carries the Key label. For example, removing
            // [Label("Key")] from Id makes both this method and GetPrimaryKeyValue return null.
            return null;
        }

        public string GetPrimaryKeyValue()
        {
            // Uses the same scan as GetPrimaryKeyName, so both methods agree on which property is
            // the key.
            foreach (PropertyInfo pInfo in this.GetType().GetProperties())
            {
                object[] cAttrs = pInfo.GetCustomAttributes(false) as object[];
                if (cAttrs.Length > 0 && (cAttrs[0] as LabelAttribute).GetLabel() == "Key")
                {
                    // Returns the property's value as text, so any property type can serve as the
                    // key; an unset key gives null.
                    return pInfo.GetValue(this, null)?.ToString();
                }
            }
            // An absent Key label and an Id that was never set both give null, so a caller cannot
            // tell the two apart from the result.
            return null;
        }

        /// <summary>
        /// Behaves like GetValue("SBFlag"): it finds sb_flag through its label and returns its
        /// text, or null when sb_flag is unset.
        /// </summary>
        public string GetSBFlagValue()
        {
            foreach (PropertyInfo pInfo in this.GetType().GetProperties())
            {
                object[] cAttrs = pInfo.GetCustomAttributes(false) as object[];
                if (cAttrs.Length > 0 && (cAttrs[0] as LabelAttribute).GetLabel() == "SBFlag")
                {
                    return pInfo.GetValue(this, null)?.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up a property by its Label text, not by its name. For example, GetValue("SHFlag")
        /// returns sh_flag, GetValue("ss_ym") returns ss_ym, and GetValue("ss_ym") returns
        /// null.
        /// </summary>
        public string GetValue(string value)
        {
            // Matching uses exact, case-sensitive string equality, so "sbflag" finds nothing.
            // Passing "Key" returns the value of Id.
            foreach (PropertyInfo pInfo in this.GetType().GetProperties())
            {
                object[] cAttrs = pInfo.GetCustomAttributes(false) as object[];
                if (cAttrs.Length > 0 && (cAttrs[0] as LabelAttribute).GetLabel() == value)
                {
                    // ToString would format a property of any type, but every labelled property
                    // here is a string, so the stored text comes back as is.
                    return pInfo.GetValue(this, null)?.ToString();
                }
            }
            // Any label other than those on Id, ss_ym, sb_flag and sh_flag ends here. For example,
            // GetValue("cmcode") returns null even though a cmcode property exists.
            return null;
        }
        #endregion
    }
}
