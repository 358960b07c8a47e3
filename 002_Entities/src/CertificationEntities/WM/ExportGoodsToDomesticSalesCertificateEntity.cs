/*
 * Holds one export-goods-to-domestic-sales certificate row as mutable properties, and lets callers
 * read a few of them by label through reflection instead of by property name. Most setters store
 * the value and then raise PropertyChanged with a short column-style label such as "ss_ym" or
 * "fp_no" rather than the property name. Four properties carry a Property attribute, with the
 * labels "Key", "ss_ym", "SBFlag" and "SHFlag". The four lookup methods at the end each scan the
 * public properties for the first one whose first attribute holds the wanted label, then return
 * that property's name or its value as a string.
 */
using System;
using System.Data;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Entities;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// Each lookup method finds its property only through the label attributes below. Moving,
    /// renaming or removing a label therefore changes what these methods return, while renaming the
    /// C# property itself does not.
    /// </summary>
    public class ExportGoodsToDomesticSalesCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        #region MyRegion

        private string _InvoiceKey;
        /// <summary>
        /// This "Key" label is what GetPrimaryKeyName and GetPrimaryKeyValue search for. No other
        /// property in the class carries it.
        /// </summary>
        [Property("Key")]
        public string InvoiceKey
        {
            get { return _InvoiceKey; }
            set { _InvoiceKey = value; }
        }
        private string _SalesYearMonth;
        /// <summary>
        /// The label and the name raised by the setter are both "ss_ym", so GetValue("ss_ym")
        /// returns this value.
        /// </summary>
        [Property("ss_ym")]
        public string SalesYearMonth
        {
            get { return _SalesYearMonth; }
            set { _SalesYearMonth = value; NotifyPropertyChanged("ss_ym"); }
        }
        private string _DeclarationNo;
        public string DeclarationNo
        {
            get { return _DeclarationNo; }
            // The event names "sb_no", not "DeclarationNo". A listener keyed on property names
            // will not see this change. The same holds for every setter below that raises a label
            // differing from its property name.
            set { _DeclarationNo = value; NotifyPropertyChanged("sb_no"); }
        }
        private string _CertificateNo;
        public string CertificateNo
        {
            get { return _CertificateNo; }
            set { _CertificateNo = value; NotifyPropertyChanged("no"); }
        }
        private string _item_no;
        public string item_no
        {
            get { return _item_no; }
            set { _item_no = value; NotifyPropertyChanged("item_no"); }
        }
        private string _dpcode_ID;
        public string dpcode_ID
        {
            get { return _dpcode_ID; }
            set { _dpcode_ID = value; NotifyPropertyChanged("dpcode_ID"); }
        }
        private string _dpcode;
        public string dpcode
        {
            get { return _dpcode; }
            set { _dpcode = value; NotifyPropertyChanged("dpcode"); }
        }
        private string _dpname;
        public string dpname
        {
            get { return _dpname; }
            set { _dpname = value; NotifyPropertyChanged("dpname"); }
        }
        private string _fpcode_ID;
        public string fpcode_ID
        {
            get { return _fpcode_ID; }
            set { _fpcode_ID = value; NotifyPropertyChanged("fpcode_ID"); }
        }
        private string _InvoiceNo;
        public string InvoiceNo
        {
            get { return _InvoiceNo; }
            set { _InvoiceNo = value; NotifyPropertyChanged("fp_no"); }
        }
        private string _InvoiceCode;
        public string InvoiceCode
        {
            get { return _InvoiceCode; }
            set { _InvoiceCode = value; NotifyPropertyChanged("fp_dm"); }
        }
        private string _SpecialInvoiceNo;
        public string SpecialInvoiceNo
        {
            get { return _SpecialInvoiceNo; }
            set { _SpecialInvoiceNo = value; NotifyPropertyChanged("zyfp_no"); }
        }
        /// <summary>
        /// This is a non-nullable DateTime, so an unset value reads as DateTime.MinValue. By
        /// contrast, kpdate further down is nullable and stays null until it is set.
        /// </summary>
        private DateTime _InvoiceDate;
        public DateTime InvoiceDate
        {
            get { return _InvoiceDate; }
            set { _InvoiceDate = value; NotifyPropertyChanged("ghfprq"); }
        }
        private string _cmcode;
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }
        private string _cmname;
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }
        private string _cmunit;
        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }
        /// <summary>
        /// The explicit 0 matches the default for decimal. Every amount and quantity field in the
        /// class starts at zero, never null.
        /// </summary>
        private decimal _UnitPrice = 0;
        public decimal UnitPrice
        {
            get { return _UnitPrice; }
            set { _UnitPrice = value; NotifyPropertyChanged("pri"); }
        }
        private decimal _ExportQuantity = 0;
        public decimal ExportQuantity
        {
            get { return _ExportQuantity; }
            set { _ExportQuantity = value; NotifyPropertyChanged("sl_1"); }
        }
        private decimal _Amount = 0;
        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; NotifyPropertyChanged("amt"); }
        }
        private decimal _Quantity = 0;
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; NotifyPropertyChanged("sl"); }
        }
        private decimal _TotalAmount = 0;
        public decimal TotalAmount
        {
            get { return _TotalAmount; }
            set { _TotalAmount = value; NotifyPropertyChanged("je"); }
        }
        private decimal _TaxedQuantity = 0;
        public decimal TaxedQuantity
        {
            get { return _TaxedQuantity; }
            set { _TaxedQuantity = value; NotifyPropertyChanged("zssl"); }
        }
        private decimal _ExportTax = 0;
        public decimal ExportTax
        {
            get { return _ExportTax; }
            set { _ExportTax = value; NotifyPropertyChanged("se_1"); }
        }
        private string _reason;
        public string reason
        {
            get { return _reason; }
            set { _reason = value; NotifyPropertyChanged("reason"); }
        }
        private string _RelatedInvoiceNo;
        public string RelatedInvoiceNo
        {
            get { return _RelatedInvoiceNo; }
            set { _RelatedInvoiceNo = value; NotifyPropertyChanged("xhzyfp_no"); }
        }
        private DateTime? _kpdate;
        public DateTime? kpdate
        {
            get { return _kpdate; }
            set { _kpdate = value; NotifyPropertyChanged("kpdate"); }
        }
        private string _fp_flag;
        public string fp_flag
        {
            get { return _fp_flag; }
            set { _fp_flag = value; NotifyPropertyChanged("fp_flag"); }
        }
        private decimal _Volume = 0;
        public decimal Volume
        {
            get { return _Volume; }
            set { _Volume = value; NotifyPropertyChanged("qnt"); }
        }
        private decimal _Tax = 0;
        public decimal Tax
        {
            get { return _Tax; }
            set { _Tax = value; NotifyPropertyChanged("se"); }
        }
        private string _note;
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        private string _CustomsNo;
        public string CustomsNo
        {
            get { return _CustomsNo; }
            set { _CustomsNo = value; NotifyPropertyChanged("ycj_no"); }
        }
        private string _sb_flag;
        /// <summary>
        /// GetSBFlagValue and GetValue("SBFlag") both reach this property through the "SBFlag"
        /// label.
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }
        private string _sh_flag;
        /// <summary>
        /// No dedicated getter exists for this flag. GetValue("SHFlag") is the only lookup that
        /// returns it.
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }
        private string _flag;
        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        private string _DeclarationReserve;
        public string DeclarationReserve
        {
            get { return _DeclarationReserve; }
            set { _DeclarationReserve = value; NotifyPropertyChanged("sb_rsv"); }
        }
        private string _ElectronicDeclarationNo;
        public string ElectronicDeclarationNo
        {
            get { return _ElectronicDeclarationNo; }
            set { _ElectronicDeclarationNo = value; NotifyPropertyChanged("dzsbh"); }
        }
        private string _Handler;
        public string Handler
        {
            get { return _Handler; }
            set { _Handler = value; NotifyPropertyChanged("bsy"); }
        }
        private string _AddTime;
        /// <summary>
        /// AddTime and UpdateTime are plain strings, stored exactly as given with no parsing or
        /// format check.
        /// </summary>
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; NotifyPropertyChanged("AddTime"); }
        }
        private string _UpdateTime;
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }

        private bool _Selected;
        /// <summary>
        /// Selected has no label, so no lookup method can reach it. Its notification uses its own
        /// property name.
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; NotifyPropertyChanged("Selected"); }
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The delegate is read once into a local. This way the null check and the invocation
            // both use the same set of subscribers.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// This attribute stops the JIT from inlining the method into its callers. The same
        /// attribute is on each lookup method below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            string primaryKeyName = null;
            // GetProperties with no arguments returns the public properties. In this class all of
            // them are instance properties declared here.
            PropertyInfo[] pis = this.GetType().GetProperties();
            foreach (var item in pis)
            {
                // Passing false skips attributes inherited from base declarations. Only the
                // attributes written on the property itself are returned.
                object[] customAttributes = item.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    // Only the first attribute on each property is examined. For example,
                    // SalesYearMonth holds "ss_ym" and is passed over, while InvoiceKey holds
                    // "Key", so the method returns "InvoiceKey".
                    if ((customAttributes[0] as Property).Value == "Key")
                    {
                        primaryKeyName = item.Name;
                        return primaryKeyName; ;
                    }

                }
            }
            // Null comes back only when no property's first attribute is labelled "Key".
            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            string value = null;
            PropertyInfo[] pis = this.GetType().GetProperties();
            foreach (var item in pis)
            {
                object[] customAttributes = item.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    // The comparison is ordinal and case-sensitive, so a property labelled "key"
                    // would not match.
                    if ((customAttributes[0] as Property).Value == "Key")
                    {
                        // An InvoiceKey of null is returned as null.
                        value = item.GetValue(this, null) == null ? null : item.GetValue(this, null).ToString();
                        // InvoiceKey is a string, so ToString returns it unchanged. For example,
                        // "A1" is returned as "A1".
                        return value;
                    }
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            string sb_flag = null;
            PropertyInfo[] pis = this.GetType().GetProperties();
            foreach (var item in pis)
            {
                object[] customAttributes = item.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    // This uses the same scan as the key lookup but matches "SBFlag", which
                    // resolves to the sb_flag property.
                    if ((customAttributes[0] as Property).Value == "SBFlag")
                    {
                        // An sb_flag that has not been set is returned as null.
                        sb_flag = item.GetValue(this, null) == null ? null : item.GetValue(this, null).ToString();
                        // sb_flag is a string, so a value such as "1" is returned exactly as
                        // stored.
                        return sb_flag;
                    }
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            string property_value = null;
            PropertyInfo[] pis = this.GetType().GetProperties();
            foreach (var item in pis)
            {
                object[] customAttributes = item.GetCustomAttributes(false);
                if (customAttributes.Length > 0)
                {
                    // The argument is compared ordinally and case-sensitively. GetValue("Key")
                    // returns the same result as GetPrimaryKeyValue, and GetValue("SBFlag") the
                    // same as GetSBFlagValue, but GetValue("key") finds nothing.
                    if ((customAttributes[0] as Property).Value == value)
                    {
                        // The property is read twice, once for the null test and once for
                        // ToString. Every labelled property here is a string, so the result is the
                        // stored text itself.
                        property_value = item.GetValue(this, null) == null ? null : item.GetValue(this, null).ToString();
                        return property_value;
                    }
                }
            }
            // Null is returned when the label is missing, when the argument is null with no
            // match, and when a matched property's value is null.
            return null;
        }
    }
}
