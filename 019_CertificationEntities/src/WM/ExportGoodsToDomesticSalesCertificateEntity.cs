/*
 * Holds one record of the WM certificate data as a set of bindable properties and reports each
 * change through INotifyPropertyChanged. Every property setter except RecordId's writes its
 * backing field and then calls NotifyPropertyChanged, which raises PropertyChanged with a fixed
 * name string. That string is often a short column-style name rather than the property's own name.
 * Four properties carry a Label attribute: RecordId ("Key"), ss_ym, sb_flag ("SBFlag") and sh_flag
 * ("SHFlag"). The four lookup methods find values by these labels through reflection, not by
 * property name, so they never reach unlabelled properties.
 */
using System;
using System.ComponentModel;
using Annotations;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// Has no fields beyond the private backing store below, so state changes only through the
    /// property setters, and those setters raise events only through NotifyPropertyChanged.
    /// </summary>
    public class ExportGoodsToDomesticSalesCertificateEntity
        : INotifyPropertyChanged, IDataInfo
    {
        #region Fields

        /// <summary>
        /// Backs RecordId, the only property labelled "Key", so GetPrimaryKeyValue and
        /// GetValue("Key") both read this field.
        /// </summary>
        private string _recordId;

        /// <summary>
        /// Backs ss_ym, and GetValue("ss_ym") reads it because the label and the property share
        /// that name.
        /// </summary>
        private string _yearMonth;

        /// <summary>
        /// Backs sb_no.
        /// </summary>
        private string _billNo;

        private string _serialNo;

        private string _item_no;

        private string _dpcode_ID;

        private string _dpcode;

        private string _dpname;

        private string _fpcode_ID;

        private string _filingNo;

        private string _filingCode;

        private string _tradeFilingNo;

        /// <summary>
        /// Backs ghfprq and is not nullable, so an unset filing date cannot read as null the way
        /// kpdate can.
        /// </summary>
        private DateTime _filingDate;

        private string _cmcode;

        private string _cmname;

        private string _cmunit;

        private decimal _unitPrice;

        private decimal _secondaryQuantity;

        private decimal _amount;

        private decimal _quantity;

        private decimal _totalValue;

        private decimal _dutyFreeQuantity;

        private decimal _secondaryValue;

        private string _reason;

        private string _relatedFilingNo;

        /// <summary>
        /// Backs kpdate and is nullable, so listeners and readers must handle a missing date here,
        /// unlike ghfprq.
        /// </summary>
        private DateTime? _kpdate;

        private string _fp_flag;

        private decimal _count;

        private decimal _value;

        private string _note;

        private string _customsNo;

        private string _sb_flag;

        private string _sh_flag;

        private string _flag;

        private string _billReserve;

        private string _electronicBillNo;

        private string _operatorName;

        private string _addTime;

        private string _updateTime;

        /// <summary>
        /// Backs Selected, a per-record flag whose changes are announced under the name "Selected"
        /// like any other field.
        /// </summary>
        private bool _selected;

        #endregion

        #region Properties

        /// <summary>
        /// The setter writes the field without calling NotifyPropertyChanged, so a change to the
        /// key raises no event, while the "Key" label makes this the property the key lookups
        /// return.
        /// </summary>
        [Label("Key")]
        public string RecordId
        {
            get
            {
                return this._recordId;
            }
            set
            {
                this._recordId = value;
            }
        }

        /// <summary>
        /// The label matches the property name, so callers of GetValue can pass the same string
        /// they would use for the property.
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            get
            {
                return this._yearMonth;
            }
            set
            {
                this._yearMonth = value;
                this.NotifyPropertyChanged("ss_ym");
            }
        }

        /// <summary>
        /// Reads and writes _billNo, and the event name matches the property name.
        /// </summary>
        public string sb_no
        {
            get
            {
                return this._billNo;
            }
            set
            {
                this._billNo = value;
                this.NotifyPropertyChanged("sb_no");
            }
        }

        /// <summary>
        /// The event name is "no", not "SerialNo", so a listener filtering on the name must match
        /// "no" to see this change.
        /// </summary>
        public string SerialNo
        {
            get
            {
                return this._serialNo;
            }
            set
            {
                this._serialNo = value;
                this.NotifyPropertyChanged("no");
            }
        }

        public string item_no
        {
            get
            {
                return this._item_no;
            }
            set
            {
                this._item_no = value;
                this.NotifyPropertyChanged("item_no");
            }
        }

        public string dpcode_ID
        {
            get
            {
                return this._dpcode_ID;
            }
            set
            {
                this._dpcode_ID = value;
                this.NotifyPropertyChanged("dpcode_ID");
            }
        }

        public string dpcode
        {
            get
            {
                return this._dpcode;
            }
            set
            {
                this._dpcode = value;
                this.NotifyPropertyChanged("dpcode");
            }
        }

        public string dpname
        {
            get
            {
                return this._dpname;
            }
            set
            {
                this._dpname = value;
                this.NotifyPropertyChanged("dpname");
            }
        }

        public string fpcode_ID
        {
            get
            {
                return this._fpcode_ID;
            }
            set
            {
                this._fpcode_ID = value;
                this.NotifyPropertyChanged("fpcode_ID");
            }
        }

        /// <summary>
        /// Announced as "fp_no", and FilingCode and TradeFilingNo below follow the same pattern
        /// with "fp_dm" and "zyfp_no".
        /// </summary>
        public string FilingNo
        {
            get
            {
                return this._filingNo;
            }
            set
            {
                this._filingNo = value;
                this.NotifyPropertyChanged("fp_no");
            }
        }

        public string FilingCode
        {
            get
            {
                return this._filingCode;
            }
            set
            {
                this._filingCode = value;
                this.NotifyPropertyChanged("fp_dm");
            }
        }

        public string TradeFilingNo
        {
            get
            {
                return this._tradeFilingNo;
            }
            set
            {
                this._tradeFilingNo = value;
                this.NotifyPropertyChanged("zyfp_no");
            }
        }

        /// <summary>
        /// Reads and writes _filingDate, and a new record returns DateTime.MinValue here until a
        /// value is set.
        /// </summary>
        public DateTime ghfprq
        {
            get
            {
                return this._filingDate;
            }
            set
            {
                this._filingDate = value;
                this.NotifyPropertyChanged("ghfprq");
            }
        }

        public string cmcode
        {
            get
            {
                return this._cmcode;
            }
            set
            {
                this._cmcode = value;
                this.NotifyPropertyChanged("cmcode");
            }
        }

        public string cmname
        {
            get
            {
                return this._cmname;
            }
            set
            {
                this._cmname = value;
                this.NotifyPropertyChanged("cmname");
            }
        }

        public string cmunit
        {
            get
            {
                return this._cmunit;
            }
            set
            {
                this._cmunit = value;
                this.NotifyPropertyChanged("cmunit");
            }
        }

        /// <summary>
        /// Each decimal property from here to SecondaryValue announces a short name ("pri", "sl_1",
        /// "amt", "sl", "je", "zssl", "se_1") instead of its own name. None of them carries a
        /// label, so GetValue cannot read them.
        /// </summary>
        public decimal UnitPrice
        {
            get
            {
                return this._unitPrice;
            }
            set
            {
                this._unitPrice = value;
                this.NotifyPropertyChanged("pri");
            }
        }

        public decimal SecondaryQuantity
        {
            get
            {
                return this._secondaryQuantity;
            }
            set
            {
                this._secondaryQuantity = value;
                this.NotifyPropertyChanged("sl_1");
            }
        }

        public decimal Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
                this.NotifyPropertyChanged("amt");
            }
        }

        public decimal Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                this._quantity = value;
                this.NotifyPropertyChanged("sl");
            }
        }

        public decimal TotalValue
        {
            get
            {
                return this._totalValue;
            }
            set
            {
                this._totalValue = value;
                this.NotifyPropertyChanged("je");
            }
        }

        public decimal DutyFreeQuantity
        {
            get
            {
                return this._dutyFreeQuantity;
            }
            set
            {
                this._dutyFreeQuantity = value;
                this.NotifyPropertyChanged("zssl");
            }
        }

        public decimal SecondaryValue
        {
            get
            {
                return this._secondaryValue;
            }
            set
            {
                this._secondaryValue = value;
                this.NotifyPropertyChanged("se_1");
            }
        }

        public string reason
        {
            get
            {
                return this._reason;
            }
            set
            {
                this._reason = value;
                this.NotifyPropertyChanged("reason");
            }
        }

        /// <summary>
        /// Announced as "xhzyfp_no", which differs from the property name.
        /// </summary>
        public string RelatedFilingNo
        {
            get
            {
                return this._relatedFilingNo;
            }
            set
            {
                this._relatedFilingNo = value;
                this.NotifyPropertyChanged("xhzyfp_no");
            }
        }

        /// <summary>
        /// Returns null until set, and assigning null also raises "kpdate", so a cleared date is
        /// reported as a change.
        /// </summary>
        public DateTime? kpdate
        {
            get
            {
                return this._kpdate;
            }
            set
            {
                this._kpdate = value;
                this.NotifyPropertyChanged("kpdate");
            }
        }

        public string fp_flag
        {
            get
            {
                return this._fp_flag;
            }
            set
            {
                this._fp_flag = value;
                this.NotifyPropertyChanged("fp_flag");
            }
        }

        /// <summary>
        /// Count and Value below announce "qnt" and "se", and neither carries a label.
        /// </summary>
        public decimal Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
                this.NotifyPropertyChanged("qnt");
            }
        }

        public decimal Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                this.NotifyPropertyChanged("se");
            }
        }

        public string note
        {
            get
            {
                return this._note;
            }
            set
            {
                this._note = value;
                this.NotifyPropertyChanged("note");
            }
        }

        /// <summary>
        /// Announced as "ycj_no".
        /// </summary>
        public string CustomsNo
        {
            get
            {
                return this._customsNo;
            }
            set
            {
                this._customsNo = value;
                this.NotifyPropertyChanged("ycj_no");
            }
        }

        /// <summary>
        /// The "SBFlag" label is what GetSBFlagValue looks for. For example, after sb_flag = "1"
        /// that method returns "1", and while the field is null it returns null.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get
            {
                return this._sb_flag;
            }
            set
            {
                this._sb_flag = value;
                this.NotifyPropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// The "SHFlag" label has no dedicated getter method, so GetValue("SHFlag") is the
        /// reflective way to read this value.
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            get
            {
                return this._sh_flag;
            }
            set
            {
                this._sh_flag = value;
                this.NotifyPropertyChanged("sh_flag");
            }
        }

        public string flag
        {
            get
            {
                return this._flag;
            }
            set
            {
                this._flag = value;
                this.NotifyPropertyChanged("flag");
            }
        }

        /// <summary>
        /// BillReserve, ElectronicBillNo and OperatorName announce "sb_rsv", "dzsbh" and "bsy"
        /// respectively.
        /// </summary>
        public string BillReserve
        {
            get
            {
                return this._billReserve;
            }
            set
            {
                this._billReserve = value;
                this.NotifyPropertyChanged("sb_rsv");
            }
        }

        public string ElectronicBillNo
        {
            get
            {
                return this._electronicBillNo;
            }
            set
            {
                this._electronicBillNo = value;
                this.NotifyPropertyChanged("dzsbh");
            }
        }

        public string OperatorName
        {
            get
            {
                return this._operatorName;
            }
            set
            {
                this._operatorName = value;
                this.NotifyPropertyChanged("bsy");
            }
        }

        /// <summary>
        /// The timestamp is held as a plain string, and nothing in this class parses or formats it.
        /// AddTime and UpdateTime keep whatever text the caller assigns.
        /// </summary>
        public string AddTime
        {
            get
            {
                return this._addTime;
            }
            set
            {
                this._addTime = value;
                this.NotifyPropertyChanged("AddTime");
            }
        }

        public string UpdateTime
        {
            get
            {
                return this._updateTime;
            }
            set
            {
                this._updateTime = value;
                this.NotifyPropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// Selected is not labelled, so none of the lookup methods reads it.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
                this.NotifyPropertyChanged("Selected");
            }
        }

        #endregion

        #region Ctor&Dtor

        /// <summary>
        /// Raised by NotifyPropertyChanged with the name string each setter passes, and stays null
        /// until a listener subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local first means that a listener unsubscribing between the
        /// null check and the call cannot make the invocation hit a null delegate.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            // With no subscribers the call does nothing, so setters can run on records that
            // nothing observes.
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A new record has null strings, zero in every decimal, DateTime.MinValue in ghfprq
        /// and null in kpdate until set.
        /// </summary>
        public ExportGoodsToDomesticSalesCertificateEntity()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Walks the public properties and returns the constant column name as soon as one carries
        /// the "Key" label. On this class that property is RecordId, so the result is "ckznx_ID"
        /// whatever RecordId holds.
        /// </summary>
        public string GetPrimaryKeyName()
        {
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                System.Reflection.PropertyInfo propertyInfo = properties[i];
                // Passing false skips inherited attributes, and only the first attribute of each
                // property is inspected below, so a Label placed after another attribute would be
                // missed.
                object[] customAttributes = propertyInfo.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    LabelAttribute dataColumn = customAttributes[0] as LabelAttribute;
                    // Properties with no attributes are passed over by the length check, so the
                    // comparison runs only on the four labelled properties here.
                    if (dataColumn.GetLabel() == "Key")
                    {
                        return "ckznx_ID"; // the table's key column (the edit dialog's key field), not the property name
                    }
                }
            }
            // Null means no property carries "Key".
            return null;
        }

        /// <summary>
        /// Uses the same label scan as GetPrimaryKeyName but returns the labelled property's
        /// current value as text, which here means RecordId.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                System.Reflection.PropertyInfo propertyInfo = properties[i];
                object[] customAttributes = propertyInfo.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    LabelAttribute dataColumn = customAttributes[0] as LabelAttribute;
                    if (dataColumn.GetLabel() == "Key")
                    {
                        // The null-conditional call turns an unset RecordId into a null result
                        // rather than a call on null. A RecordId of "42" comes back as "42".
                        return propertyInfo.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Repeats the label scan with "SBFlag", so it returns sb_flag's current text, or null when
        /// sb_flag is unset.
        /// </summary>
        public string GetSBFlagValue()
        {
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                System.Reflection.PropertyInfo propertyInfo = properties[i];
                object[] customAttributes = propertyInfo.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    LabelAttribute dataColumn = customAttributes[0] as LabelAttribute;
                    if (dataColumn.GetLabel() == "SBFlag")
                    {
                        return propertyInfo.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// 通过属性计算型名称获取值
        /// </summary>
        public string GetValue(string value)
        {
            // The argument is matched against labels, not property names. GetValue("Key") returns
            // the same as GetPrimaryKeyValue, GetValue("SBFlag") the same as GetSBFlagValue, and
            // GetValue("cmname") returns null because cmname carries no label. If two properties
            // shared a label, the one returned would depend on the order GetProperties yields,
            // which reflection does not fix.
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                System.Reflection.PropertyInfo propertyInfo = properties[i];
                object[] customAttributes = propertyInfo.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    LabelAttribute dataColumn = customAttributes[0] as LabelAttribute;
                    // The comparison is an exact, case-sensitive string match, so "key" or
                    // "sbflag" find nothing and fall through to the null at the end.
                    if (dataColumn.GetLabel() == value)
                    {
                        return propertyInfo.GetValue(this, null)?.ToString();
                    }
                }
            }
            // Callers cannot tell a missing label apart from a labelled property whose value is
            // null, since both cases yield null.
            return null;
        }

        #endregion
    }
}
