/*
 * Holds one record as a set of string, decimal and DateTime properties, each backed by a private
 * field, whose setters (all but RecordKey) raise PropertyChanged so bound views can refresh. Five
 * properties carry a Label attribute, and the lookup methods at the end find values through those
 * labels by reflection rather than by property name. GetPrimaryKeyValue, GetSBFlagValue and
 * GetValue share one pattern: walk the public properties, look only at the first attribute of
 * each, and return the first match as text. No call order is needed, because each lookup reads the
 * values as they stand at the time of the call.
 */
using Annotations;
using CustomsDeclaration.Annotations;
using System;
using System.ComponentModel;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 代理报关报检企业申请出口租赁货物单证放行通知单信息表
    /// </summary>
    public class DelegateExportCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing field for RecordKey, the only property labelled "Key", so the primary-key
        /// lookups below read this value.
        /// </summary>
        private string _kjDLZM_ID;

        [Label("Key")]
        public string RecordKey
        {
            get { return _kjDLZM_ID; }
            // The setter stores the value without raising PropertyChanged, so bound views are not
            // told when the key changes.
            set { _kjDLZM_ID = value; }
        }

        private string _ss_ym;

        [Label("ss_ym")]
        public string ss_ym
        {
            get { return _ss_ym; }
            set { _ss_ym = value; this.NotifyPropertyChanged("ss_ym"); }
        }

        private string _sb_no;

        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); }
        }

        private string _no;

        public string DocumentNumber
        {
            get { return _no; }
            // Here and in the other renamed properties, such as TaxAuthorityName, UsdAmount and
            // BusinessSerial, the event carries the field-style name ("no") rather than the
            // property name, so a listener checking PropertyName has to compare against that text.
            set { _no = value; this.NotifyPropertyChanged("no"); }
        }

        private string _nsrzgswjgmc;

        public string TaxAuthorityName
        {
            get { return _nsrzgswjgmc; }
            set { _nsrzgswjgmc = value; this.NotifyPropertyChanged("nsrzgswjgmc"); }
        }

        private string _nsrdj_no;

        public string nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); }
        }

        private string _wt_cpname;

        public string wt_cpname
        {
            get { return _wt_cpname; }
            set { _wt_cpname = value; this.NotifyPropertyChanged("wt_cpname"); }
        }

        private string _wt_cpcode;

        public string wt_cpcode
        {
            get { return _wt_cpcode; }
            set { _wt_cpcode = value; this.NotifyPropertyChanged("wt_cpcode"); }
        }

        private string _item_no;

        public string item_no
        {
            get { return _item_no; }
            set { _item_no = value; this.NotifyPropertyChanged("item_no"); }
        }

        /// <summary>
        /// DateTime is a value type, so a record whose date was never set holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _lj_date;

        public DateTime lj_date
        {
            get { return _lj_date; }
            set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); }
        }

        private string _BGD_NO;
        [Label("BgdNo")]
        public string bgd_no
        {
            get { return _BGD_NO; }
            set { _BGD_NO = value; this.NotifyPropertyChanged("bgd_no"); }
        }

        private string _hxd_no;

        public string VerificationNumber
        {
            get { return _hxd_no; }
            set { _hxd_no = value; this.NotifyPropertyChanged("hxd_no"); }
        }

        private string _dzbq_flag;

        public string dzbq_flag
        {
            get { return _dzbq_flag; }
            set { _dzbq_flag = value; this.NotifyPropertyChanged("dzbq_flag"); }
        }

        private string _tdcode_ID;

        public string tdcode_ID
        {
            get { return _tdcode_ID; }
            set { _tdcode_ID = value; this.NotifyPropertyChanged("tdcode_ID"); }
        }

        private string _tdcode;

        public string tdcode
        {
            get { return _tdcode; }
            set { _tdcode = value; this.NotifyPropertyChanged("tdcode"); }
        }

        private string _tdname;

        public string tdname
        {
            get { return _tdname; }
            set { _tdname = value; this.NotifyPropertyChanged("tdname"); }
        }

        private string _cmcode;

        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); }
        }

        private string _cmname;

        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; this.NotifyPropertyChanged("cmname"); }
        }

        private string _hgcmname;

        public string CustomsCommodityName
        {
            get { return _hgcmname; }
            set { _hgcmname = value; this.NotifyPropertyChanged("hgcmname"); }
        }

        private string _cmunit;

        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); }
        }

        /// <summary>
        /// Decimal amounts here and below default to zero when never set, and no property in this
        /// class derives one amount from another.
        /// </summary>
        private decimal _bg_qnt;

        public decimal DeclaredQuantity
        {
            get { return _bg_qnt; }
            set { _bg_qnt = value; this.NotifyPropertyChanged("bg_qnt"); }
        }

        private string _bicode_ID;

        public string bicode_ID
        {
            get { return _bicode_ID; }
            set { _bicode_ID = value; this.NotifyPropertyChanged("bicode_ID"); }
        }

        private string _bicode;

        public string bicode
        {
            get { return _bicode; }
            set { _bicode = value; this.NotifyPropertyChanged("bicode"); }
        }

        private string _biname;

        public string biname
        {
            get { return _biname; }
            set { _biname = value; this.NotifyPropertyChanged("biname"); }
        }

        private decimal _cjzj;

        public decimal cjzj
        {
            get { return _cjzj; }
            set { _cjzj = value; this.NotifyPropertyChanged("cjzj"); }
        }

        private decimal _usd_amt;

        public decimal UsdAmount
        {
            get { return _usd_amt; }
            set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); }
        }

        private decimal _usd_hl;

        public decimal usd_hl
        {
            get { return _usd_hl; }
            set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); }
        }

        private decimal _rmb_amt;

        public decimal RmbAmount
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); }
        }

        private string _ht_no;

        public string ht_no
        {
            get { return _ht_no; }
            set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); }
        }

        private string _xxbq_flag;

        public string xxbq_flag
        {
            get { return _xxbq_flag; }
            set { _xxbq_flag = value; this.NotifyPropertyChanged("xxbq_flag"); }
        }

        private string _sb_swname;

        public string sb_swname
        {
            get { return _sb_swname; }
            set { _sb_swname = value; this.NotifyPropertyChanged("sb_swname"); }
        }

        private string _note;

        public string note
        {
            get { return _note; }
            set { _note = value; this.NotifyPropertyChanged("note"); }
        }

        private string _ycj_no;

        public string ExternalNumber
        {
            get { return _ycj_no; }
            set { _ycj_no = value; this.NotifyPropertyChanged("ycj_no"); }
        }

        private string _sb_flag;
        /// <summary>
        /// GetSBFlagValue finds this property by the "SBFlag" label text, so changing the label,
        /// not the property name, is what would stop that lookup from finding it.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); }
        }

        private string _sh_flag;
        [Label("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); }
        }

        private string _flag;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; this.NotifyPropertyChanged("flag"); }
        }

        private string _sb_rsv;

        public string InsuranceReserve
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; this.NotifyPropertyChanged("sb_rsv"); }
        }


        private string _dzsbh;

        public string ElectronicSerialNumber
        {
            get { return _dzsbh; }
            set { _dzsbh = value; this.NotifyPropertyChanged("dzsbh"); }
        }

        private string _bsy;

        public string BusinessSerial
        {
            get { return _bsy; }
            set { _bsy = value; this.NotifyPropertyChanged("bsy"); }
        }

        /// <summary>
        /// AddTime and UpdateTime are kept as plain strings, unlike lj_date, so no date parsing or
        /// formatting happens in this class.
        /// </summary>
        private string _AddTime;
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; this.NotifyPropertyChanged("AddTime"); }
        }

        private string _UpdateTime;
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; this.NotifyPropertyChanged("UpdateTime"); }
        }

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// Selected has no Label, so none of the label lookups can return it, although it raises
        /// notifications like the other properties.
        /// </summary>
        private bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; this.NotifyPropertyChanged("Selected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method is protected and virtual, so a derived class can change how notifications are
        /// raised; every setter except RecordKey's goes through it.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate into a local first means a handler removed on another thread
            // between the null check and the call cannot lead to invoking null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        /// <summary>
        /// Returns the table's key column, "ID" (the edit dialog's key field), not the property name "RecordKey".
        /// </summary>
        public string GetPrimaryKeyName()
        {
            // Because RecordKey carries the "Key" label, the result for this class is "ID"; the
            // key's value is never read here.
            var type = this.GetType();

            // GetProperties returns public instance properties in an order reflection does not
            // guarantee, which matters only if two properties share a label.
            var properties = type.GetProperties();

            foreach (var propertyInfo in properties)
            {
                // GetCustomAttributes(false) ignores inherited attributes, and only attributes[0]
                // is inspected, so a Label has to be the first attribute on a property for these
                // lookups to see it.
                object[] attributes = propertyInfo.GetCustomAttributes(false) as object[];

                // Most properties carry no attribute at all and are skipped by this length check.
                if (attributes.Length > 0)
                {
                    if ((attributes[0] as LabelAttribute).GetLabel() == "Key")
                        return "ID"; // the table's key column (the edit dialog's key field), not the property name
                }
            }
            // Null here means no property carries the "Key" label.
            return null;
        }

        /// <summary>
        /// Same scan as GetPrimaryKeyName, but it returns RecordKey's current value as text instead
        /// of a fixed column name; with RecordKey set to "A1" the result is "A1".
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            var type = this.GetType();

            var properties = type.GetProperties();

            foreach (var propertyInfo in properties)
            {
                object[] attributes = propertyInfo.GetCustomAttributes(false) as object[];
                if (attributes.Length > 0)
                {

                    // ToString is called on the property's value; a null key gives an empty
                    // string. Null comes back only when no property is labelled "Key".
                    if ((attributes[0] as LabelAttribute).GetLabel() == "Key")
                        return propertyInfo.GetValue(this, null)?.ToString() ?? string.Empty;

                }
            }

            return null;
        }

        /// <summary>
        /// Returns sb_flag's current value found through its "SBFlag" label; with sb_flag set to
        /// "1" the result is "1".
        /// </summary>
        public string GetSBFlagValue()
        {
            var type = this.GetType();

            var properties = type.GetProperties();

            foreach (var propertyInfo in properties)
            {
                object[] attributes = propertyInfo.GetCustomAttributes(false) as object[];
                if (attributes.Length > 0)
                {

                    // This is the same lookup as GetValue("SBFlag"); a null sb_flag gives an
                    // empty string.
                    if ((attributes[0] as LabelAttribute).GetLabel() == "SBFlag")
                        return propertyInfo.GetValue(this, null)?.ToString() ?? string.Empty;

                }
            }
            // Reached only when no property is labelled "SBFlag".
            return null;
        }

        /// <summary>
        /// General form of the two lookups above; the parameter named value is the label text to
        /// search for, not a property value.
        /// </summary>
        public string GetValue(string value)
        {
            var type = this.GetType();

            var properties = type.GetProperties();

            foreach (var propertyInfo in properties)
            {
                object[] attributes = propertyInfo.GetCustomAttributes(false) as object[];
                if (attributes.Length > 0)
                {

                    // The argument is matched against label text, not property names. For example,
                    // "BgdNo" returns bgd_no and "SHFlag" returns sh_flag. "ss_ym" works only
                    // because that label equals its property name. The first property in
                    // reflection order with the label wins, so each label should appear once. A
                    // matching property that holds null gives an empty string.
                    if ((attributes[0] as LabelAttribute).GetLabel() == value)
                        return propertyInfo.GetValue(this, null)?.ToString() ?? string.Empty;

                }
            }
            // Null means the label was not found, which callers can tell apart from the empty
            // string returned for a matching property that holds null.
            return null;
        }
    }
}
