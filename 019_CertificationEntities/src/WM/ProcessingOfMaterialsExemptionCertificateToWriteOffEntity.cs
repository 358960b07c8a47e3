/*
 * Holds one write-off record of a materials processing exemption certificate as a bindable row.
 * Each column lives in a private field, and the property setters store the value and, for most of
 * them, raise PropertyChanged so bound views refresh. Four properties carry a Label attribute:
 * Key, ss_ym, SBFlag and SHFlag. The IDataInfo methods at the end reflect over the type and read
 * those labels, so callers can reach the key and the declaration flag without knowing this class.
 * No call order is required, because the reflection methods read whatever the properties hold at
 * the time.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using CustomsDeclaration.Annotations;
using Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// Implements INotifyPropertyChanged for binding and IDataInfo for the label lookups. There is
    /// no constructor, so strings start null, decimals start at 0 and Selected starts false.
    /// </summary>
    public class ProcessingOfMaterialsExemptionCertificateToWriteOffEntity : INotifyPropertyChanged, IDataInfo
    {
        #region ---------变量的声明---------
        /// <summary>
        /// Backs RecordId. Unlike the other fields, its name has no underscore and equals the
        /// literal that GetPrimaryKeyName returns, but that method returns the literal and never
        /// reads this field.
        /// </summary>
        private string lljghx_ID;
        private string _ss_ym;
        private string _sb_no;
        private string _no;
        private string _item_no;
        private string _nsrdj_no;
        private string _jgqymc;
        private string _lljg_no;
        private string _hgdjc_no;
        private string _jgffph;
        private string _jldw;
        private string _jldwykjzmmc;
        /// <summary>
        /// These decimal fields back TaxRate, TotalAmount and Quantity, which read 0 rather than
        /// null until they are set.
        /// </summary>
        private decimal _sl;
        private decimal _jgfje;
        private string _inv_no;
        private string _bgd_no;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private decimal _qnt;
        private string _note;
        private string _ycj_no;
        private string _sb_flag;
        private string _sh_flag;
        private string _flag;
        private string _sb_rsv;
        private string _dzsbh;
        private string _bsy;
        /// <summary>
        /// Both times are kept as the strings given; nothing here parses or formats them.
        /// </summary>
        private string _AddTime;
        private string _UpdateTime;

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _selected = false;
        #endregion

        #region-----------属性-------
        /// <summary>
        /// The IDataInfo methods search for the "Key" label, so moving this attribute to another
        /// property changes what GetPrimaryKeyValue returns. The setter raises no PropertyChanged,
        /// so a changed key is not announced to bindings.
        /// </summary>
        [Label("Key")]
        public string RecordId
        {
            get { return lljghx_ID; }
            set { lljghx_ID = value; }
        }

        /// <summary>
        /// The label matches the property name, so GetValue("ss_ym") returns this value converted
        /// to a string.
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            get
            {
                return _ss_ym;
            }
            set
            {
                _ss_ym = value;
                NotifyPropertyChanged("ss_ym");
            }
        }
        public string sb_no
        {
            get
            {
                return _sb_no;
            }
            set
            {
                _sb_no = value;
                NotifyPropertyChanged("sb_no");
            }
        }
        /// <summary>
        /// This setter raises the column-style field name "no" rather than "CertificateNo", as most
        /// setters below do with their own field names. A listener that compares against the
        /// property name matches only where the two names agree, such as ss_ym, sb_no, item_no,
        /// inv_no and cmcode.
        /// </summary>
        public string CertificateNo
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
                NotifyPropertyChanged("no");
            }
        }
        public string item_no
        {
            get
            {
                return _item_no;
            }
            set
            {
                _item_no = value;
                NotifyPropertyChanged("item_no");
            }
        }
        public string TaxpayerRegistrationNo
        {
            get
            {
                return _nsrdj_no;
            }
            set
            {
                _nsrdj_no = value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }
        public string AgencyName
        {
            get
            {
                return _jgqymc;
            }
            set
            {
                _jgqymc = value;
                NotifyPropertyChanged("jgqymc");
            }
        }
        public string InstitutionNo
        {
            get
            {
                return _lljg_no;
            }
            set
            {
                _lljg_no = value;
                NotifyPropertyChanged("lljg_no");
            }
        }
        public string CustomsOfficeNo
        {
            get
            {
                return _hgdjc_no;
            }
            set
            {
                _hgdjc_no = value;
                NotifyPropertyChanged("hgdjc_no");
            }
        }
        public string AgencyCode
        {
            get
            {
                return _jgffph;
            }
            set
            {
                _jgffph = value;
                NotifyPropertyChanged("jgffph");
            }
        }
        public string MeasureUnit
        {
            get
            {
                return _jldw;
            }
            set
            {
                _jldw = value;
                NotifyPropertyChanged("jldw");
            }
        }
        public string MeasureUnitName
        {
            get
            {
                return _jldwykjzmmc;
            }
            set
            {
                _jldwykjzmmc = value;
                NotifyPropertyChanged("jldwykjzmmc");
            }
        }
        /// <summary>
        /// The setter raises "sl" and stores the value as given, with no range check, so any
        /// decimal is accepted.
        /// </summary>
        public decimal TaxRate
        {
            get
            {
                return _sl;
            }
            set
            {
                _sl = value;
                NotifyPropertyChanged("sl");
            }
        }
        public decimal TotalAmount
        {
            get
            {
                return _jgfje;
            }
            set
            {
                _jgfje = value;
                NotifyPropertyChanged("jgfje");
            }
        }
        public string inv_no
        {
            get
            {
                return _inv_no;
            }
            set
            {
                _inv_no = value;
                NotifyPropertyChanged("inv_no");
            }
        }
        public string ReportNo
        {
            get
            {
                return _bgd_no;
            }
            set
            {
                _bgd_no = value;
                NotifyPropertyChanged("bgd_no");
            }
        }
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
                NotifyPropertyChanged("cmcode");
            }
        }
        public string cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }
        public string cmunit
        {
            get
            {
                return _cmunit;
            }
            set
            {
                _cmunit = value;
                NotifyPropertyChanged("cmunit");
            }
        }
        public decimal Quantity
        {
            get
            {
                return _qnt;
            }
            set
            {
                _qnt = value;
                NotifyPropertyChanged("qnt");
            }
        }
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }
        public string SupervisionNo
        {
            get
            {
                return _ycj_no;
            }
            set
            {
                _ycj_no = value;
                NotifyPropertyChanged("ycj_no");
            }
        }
        /// <summary>
        /// GetSBFlagValue looks for this "SBFlag" label, and GetValue("SBFlag") reaches the same
        /// property.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get
            {
                return _sb_flag;
            }
            set
            {
                _sb_flag = value;
                NotifyPropertyChanged("sb_flag");
            }
        }
        /// <summary>
        /// No dedicated method reads this flag; it is reached only through GetValue("SHFlag").
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            get
            {
                return _sh_flag;
            }
            set
            {
                _sh_flag = value;
                NotifyPropertyChanged("sh_flag");
            }
        }
        public string StatusFlag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
                NotifyPropertyChanged("flag");
            }
        }
        public string DeclarationReserve
        {
            get
            {
                return _sb_rsv;
            }
            set
            {
                _sb_rsv = value;
                NotifyPropertyChanged("sb_rsv");
            }
        }
        public string ElectronicNo
        {
            get
            {
                return _dzsbh;
            }
            set
            {
                _dzsbh = value;
                NotifyPropertyChanged("dzsbh");
            }
        }
        public string Operator
        {
            get
            {
                return _bsy;
            }
            set
            {
                _bsy = value;
                NotifyPropertyChanged("bsy");
            }
        }
        public string AddTime
        {
            get
            {
                return _AddTime;
            }
            set
            {
                _AddTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }
        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            // Unlike AddTime, this setter raises no PropertyChanged, so a new UpdateTime is not
            // announced to bindings.
            set
            {
                _UpdateTime = value;
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Raised under its own name, so bindings on Selected see the change directly.
                _selected = value;
                NotifyPropertyChanged("Selected");
            }
        }
        #endregion----属性

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null dereference. With no subscribers,
            // nothing is raised.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region IData接口的实现
        public string GetPrimaryKeyName()
        {
            // Scans the public properties and inspects only the first attribute of each. The scan
            // stops at the first Key label, so the result never depends on RecordId's value.
            System.Reflection.PropertyInfo[] p = GetType().GetProperties();
            for (int i = 0; i < p.Length; i++)
            {
                object[] oAttrs = p[i].GetCustomAttributes(false);
                if (oAttrs.Length > 0)
                {
                    if (((LabelAttribute)oAttrs[0]).GetLabel() == "Key")
                    {
                        return "lljghx_ID"; // the table's key column (the edit dialog's key field), not the property name
                    }
                }
            }
            // Reached only when no property carries the Key label.
            return null;
        }

        /// <summary>
        /// Gives the same result as GetValue("Key"). Both return null when no label matches.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            // Stays null if no Key label is found, which lets a caller tell that case apart from
            // the empty string given for a null RecordId.
            string sPrimaryKeyValue = null;
            System.Reflection.PropertyInfo[] p = GetType().GetProperties();
            for (int i = 0; i < p.Length; i++)
            {
                object[] oAttrs = p[i].GetCustomAttributes(false);
                if (oAttrs.Length > 0)
                {
                    if (((LabelAttribute)oAttrs[0]).GetLabel() == "Key")
                    {
                        // A RecordId that is still null gives an empty string.
                        sPrimaryKeyValue = System.Convert.ToString(p[i].GetValue(this, null));
                        break;
                    }
                }
            }
            return sPrimaryKeyValue;
        }

        /// <summary>
        /// Mirrors GetPrimaryKeyValue with the "SBFlag" label. For example, with sb_flag set to "1"
        /// it returns "1", and if no property carried that label it would return null.
        /// </summary>
        public string GetSBFlagValue()
        {
            string sSBFlagValue = null;
            System.Reflection.PropertyInfo[] p = GetType().GetProperties();
            for (int i = 0; i < p.Length; i++)
            {
                object[] oAttrs = p[i].GetCustomAttributes(false);
                if (oAttrs.Length > 0)
                {
                    if (((LabelAttribute)oAttrs[0]).GetLabel() == "SBFlag")
                    {
                        // The same applies here: a null sb_flag gives an empty string.
                        sSBFlagValue = System.Convert.ToString(p[i].GetValue(this, null));
                        break;
                    }
                }
            }
            // Null here means no label matched, not that sb_flag is unset.
            return sSBFlagValue;
        }

        /// <summary>
        /// Returns the first property whose label equals the argument exactly. For example,
        /// "SBFlag" yields sb_flag and "SHFlag" yields sh_flag. Returns null when no label matches,
        /// and an empty string when the matched property holds null.
        /// </summary>
        public string GetValue(string value)
        {
            // Reflection is repeated on each call, and nothing is cached between calls.
            System.Reflection.PropertyInfo[] p = GetType().GetProperties();
            for (int i = 0; i < p.Length; i++)
            {
                object[] oAttrs = p[i].GetCustomAttributes(false);
                if (oAttrs.Length > 0)
                {
                    // The == comparison is ordinal and case-sensitive, so "sbflag" matches no
                    // label and the method returns null.
                    if (((LabelAttribute)oAttrs[0]).GetLabel() == value)
                    {
                        // Returns on the first match, in the order reflection lists the
                        // properties. Decimal and string values are both turned into text by
                        // Convert.ToString.
                        return System.Convert.ToString(p[i].GetValue(this, null));
                    }
                }
            }
            return null;
        }
        #endregion
    }

}
