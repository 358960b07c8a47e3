/*
 * Holds one declaration record as mutable fields, with a selection flag that notifies data-bound
 * views when it changes. Four properties carry a LabelAttribute: "Key", "ss_ym", "SBFlag" and
 * "SHFlag". Four lookup methods find properties by label at run time rather than by name. Each
 * lookup walks the public properties from GetType(), tests only the first custom attribute of
 * each, and returns the name or string value of the first match, or null. The only shared state is
 * the backing fields, which every accessor reads and writes directly.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.SC
{
    /// <summary>
    /// Only Selected raises PropertyChanged; setting any other property changes the field silently,
    /// so a bound view shows those values as they were when it last read them.
    /// </summary>
    public class DeclarationInfo : INotifyPropertyChanged, IDataInfo
    {

        /// <summary>
        /// Backs Selected, the one property whose setter raises a change notification.
        /// </summary>
        private bool _Selected;


        private String _DeclarationId;
        /// <summary>
        /// The "Key" label marks this as the primary key. GetPrimaryKeyName finds the key this way
        /// and returns "DeclarationId", and GetPrimaryKeyValue returns this property's value.
        /// </summary>
        [global::Annotations.LabelAttribute("Key")]
        public String DeclarationId
        {
            get
            {
                return this._DeclarationId;

            }
            set { this._DeclarationId = value; }
        }
        #region ReportingPeriod
        private String _ReportingPeriod;
        /// <summary>
        /// The "ss_ym" label is what GetValue("ss_ym") matches to return ReportingPeriod.
        /// </summary>
        [global::Annotations.LabelAttribute("ss_ym")]
        public String ReportingPeriod
        {
            get
            {
                return this._ReportingPeriod;

            }
            set { this._ReportingPeriod = value; }
        }
        #endregion
        #region DeclarationNo
        private String _DeclarationNo;

        /// <summary>
        /// Has no label, so GetValue("DeclarationNo") returns null: lookups match labels, never
        /// property names.
        /// </summary>
        public String DeclarationNo
        {
            get
            {
                return this._DeclarationNo;

            }
            set { this._DeclarationNo = value; }
        }
        #endregion

        #region RecordNo
        private String _RecordNo;

        public String RecordNo
        {
            get
            {
                return this._RecordNo;

            }
            set { this._RecordNo = value; }
        }
        #endregion

        #region item_no
        private String _item_no;

        public String item_no
        {
            get
            {
                return this._item_no;

            }
            set { this._item_no = value; }
        }
        #endregion

        #region xm_name
        private String _xm_name;

        public String xm_name
        {
            get
            {
                return this._xm_name;

            }
            set { this._xm_name = value; }
        }
        #endregion

        #region TaxpayerNo
        private String _TaxpayerNo;

        public String TaxpayerNo
        {
            get
            {
                return this._TaxpayerNo;

            }
            set { this._TaxpayerNo = value; }
        }
        #endregion

        #region cpname
        private String _cpname;

        public String cpname
        {
            get
            {
                return this._cpname;

            }
            set { this._cpname = value; }
        }
        #endregion

        #region swname
        private String _swname;

        public String swname
        {
            get
            {
                return this._swname;

            }
            set { this._swname = value; }
        }
        #endregion

        #region FileNumber
        private String _FileNumber;

        public String FileNumber
        {
            get
            {
                return this._FileNumber;

            }
            set { this._FileNumber = value; }
        }
        #endregion

        #region GoodsName
        private String _GoodsName;

        public String GoodsName
        {
            get
            {
                return this._GoodsName;

            }
            set { this._GoodsName = value; }
        }
        #endregion

        #region GoodsSpec
        private String _GoodsSpec;

        public String GoodsSpec
        {
            get
            {
                return this._GoodsSpec;

            }
            set { this._GoodsSpec = value; }
        }
        #endregion

        #region Quantity
        /// <summary>
        /// Quantity and the other decimal fields default to 0 and are never null, unlike the string
        /// fields.
        /// </summary>
        private decimal _Quantity;

        public decimal Quantity
        {
            get
            {
                return this._Quantity;

            }
            set { this._Quantity = value; }
        }
        #endregion

        #region Price
        private decimal _Price;

        public decimal Price
        {
            get
            {
                return this._Price;

            }
            set { this._Price = value; }
        }

        #endregion
        #region AmountCny
        private decimal _AmountCny;

        public decimal AmountCny
        {
            get
            {
                return this._AmountCny;

            }
            set { this._AmountCny = value; }
        }
        #endregion

        #region AmountUsd
        private decimal _AmountUsd;

        public decimal AmountUsd
        {
            get
            {
                return this._AmountUsd;

            }
            set { this._AmountUsd = value; }
        }
        #endregion

        #region cmcode
        private string _cmcode;

        public string cmcode
        {
            get
            {
                return this._cmcode;

            }
            set { this._cmcode = value; }
        }
        #endregion

        #region cmname
        private string _cmname;

        public string cmname
        {
            get
            {
                return this._cmname;

            }
            set { this._cmname = value; }
        }
        #endregion

        #region byts_flag
        private String _byts_flag;

        public String byts_flag
        {
            get
            {
                return this._byts_flag;

            }
            set { this._byts_flag = value; }
        }
        #endregion

        #region reason
        private String _reason;

        public String reason
        {
            get
            {
                return this._reason;

            }
            set { this._reason = value; }
        }
        #endregion

        #region note
        private String _note;

        public String note
        {
            get
            {
                return this._note;

            }
            set { this._note = value; }
        }
        #endregion

        #region ReferenceNo
        private String _ReferenceNo;

        public String ReferenceNo
        {
            get
            {
                return this._ReferenceNo;

            }
            set { this._ReferenceNo = value; }
        }
        #endregion

        #region sb_flag
        private String _sb_flag;

        /// <summary>
        /// GetSBFlagValue and GetValue("SBFlag") both read this property through its label.
        /// </summary>
        [global::Annotations.LabelAttribute("SBFlag")]
        public String sb_flag
        {
            get
            {
                return this._sb_flag;

            }
            set { this._sb_flag = value; }
        }
        #endregion
        #region sh_flag
        private String _sh_flag;

        /// <summary>
        /// Reachable by label only through GetValue("SHFlag"); no dedicated getter exists for it.
        /// </summary>
        [global::Annotations.LabelAttribute("SHFlag")]
        public String sh_flag
        {
            get
            {
                return this._sh_flag;

            }
            set { this._sh_flag = value; }
        }
        #endregion

        #region Status
        private String _Status;

        public String Status
        {
            get
            {
                return this._Status;

            }
            set { this._Status = value; }
        }
        #endregion

        #region ReservedCode
        private String _ReservedCode;

        public String ReservedCode
        {
            get
            {
                return this._ReservedCode;

            }
            set { this._ReservedCode = value; }
        }
        #endregion

        #region AddTime
        /// <summary>
        /// AddTime and UpdateTime are plain strings; nothing here parses or formats them.
        /// </summary>
        private String _AddTime;

        public String AddTime
        {
            get
            {
                return this._AddTime;

            }
            set { this._AddTime = value; }
        }
        #endregion

        #region UpdateTime
        private String _UpdateTime;

        public String UpdateTime
        {
            get
            {
                return this._UpdateTime;

            }
            set { this._UpdateTime = value; }
        }
        #endregion
        /// <summary>
        /// The setter notifies even when the new value equals the old one, so setting true twice
        /// raises the event twice.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                // The field is assigned before the event is raised, so a handler that reads
                // Selected sees the new value.
                this._Selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        #region 实现INotifyPropertyChanged接口，便于绑定监控
        /// <summary>
        /// Null until a subscriber attaches; NotifyPropertyChanged checks for that case.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [global::CustomsDeclaration.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // subscriber list, even if a subscriber detaches in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// GetPrimaryKeyName 取得实体类的主键字段名
        /// </summary>
        public string GetPrimaryKeyName()
        {
            PropertyInfo[] myPropertyInfo;

            // GetProperties covers public instance properties of the runtime type, so a derived
            // class's labelled properties are searched as well. Reflection doesn't guarantee their
            // order, so if two properties share a label, the one returned is not fixed.
            myPropertyInfo = this.GetType().GetProperties();
            for (int i = 0; i < myPropertyInfo.Length; i++)
            {
                PropertyInfo p = myPropertyInfo[i];
                // false means attributes are read only from the property as declared, not from
                // overridden base properties.
                Object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length <= 0) continue;
                // Only the first attribute in the array is tested; a LabelAttribute placed after
                // some other attribute on the same property is never seen.
                if (!(objAttrs[0] is global::Annotations.LabelAttribute)) continue;
                // The comparison is ordinal and case-sensitive, so a label "key" would not count
                // as the key.
                if ((objAttrs[0] as global::Annotations.LabelAttribute).GetLabel() != "Key") continue;
                // Returns the property name, not its value; here that is "DeclarationId".
                return p.Name;
            }
            // Reached when no property's first attribute is a LabelAttribute reading "Key".
            return null;
        }

        /// <summary>
        /// GetPrimaryKeyValue 取得实体类的主键字段值
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] myPropertyInfo;

            // Uses the same search as GetPrimaryKeyName, but returns the value found instead of
            // the name.
            myPropertyInfo = this.GetType().GetProperties();
            for (int i = 0; i < myPropertyInfo.Length; i++)
            {
                PropertyInfo p = myPropertyInfo[i];
                Object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length <= 0) continue;
                if (!(objAttrs[0] is global::Annotations.LabelAttribute)) continue;
                if ((objAttrs[0] as global::Annotations.LabelAttribute).GetLabel() != "Key") continue;
                // A null key value gives null. An empty string is returned as it is.
                return p.GetValue(this, null)?.ToString();
            }
            return null;
        }

        /// <summary>
        /// GetSBFlagValue 取得实体类的申报标志
        /// </summary>
        public string GetSBFlagValue()
        {
            PropertyInfo[] myPropertyInfo;

            // Same scan as the key lookups, but matching the label "SBFlag", which is on sb_flag.
            myPropertyInfo = this.GetType().GetProperties();
            for (int i = 0; i < myPropertyInfo.Length; i++)
            {
                PropertyInfo p = myPropertyInfo[i];
                Object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length <= 0) continue;
                if (!(objAttrs[0] is global::Annotations.LabelAttribute)) continue;
                // A property labelled "SHFlag" fails here and the loop moves on, so sh_flag is
                // never returned by this method.
                if ((objAttrs[0] as global::Annotations.LabelAttribute).GetLabel() != "SBFlag") continue;
                // A null sb_flag gives null, as does a class with no property labelled "SBFlag".
                return p.GetValue(this, null)?.ToString();
            }
            return null;
        }

        /// <summary>
        /// General form of the three lookups above: the argument is a label, not a property name.
        /// GetValue("Key") gives the same result as GetPrimaryKeyValue, and GetValue("SBFlag") the
        /// same as GetSBFlagValue.
        /// </summary>
        public string GetValue(string value)
        {
            PropertyInfo[] myPropertyInfo;

            myPropertyInfo = this.GetType().GetProperties();
            for (int i = 0; i < myPropertyInfo.Length; i++)
            {
                PropertyInfo p = myPropertyInfo[i];
                Object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length <= 0) continue;
                if (!(objAttrs[0] is global::Annotations.LabelAttribute)) continue;
                // A null argument matches no property, because every LabelAttribute here carries a
                // non-null label, so the method then returns null.
                if ((objAttrs[0] as global::Annotations.LabelAttribute).GetLabel() != value) continue;
                // A matched property that holds null gives null. Decimal properties are never
                // null, but all labelled properties here are strings.
                return p.GetValue(this, null)?.ToString();
            }
            // Returned both for an unknown label and for an unlabelled name such as "GoodsName",
            // so callers cannot tell a missing label from a null value.
            return null;
        }
    }
}
