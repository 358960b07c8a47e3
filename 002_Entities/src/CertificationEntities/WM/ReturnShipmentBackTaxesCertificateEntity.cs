/*
 * Holds one row of a return-shipment tax certificate as a bindable object and lets callers find
 * its database-tagged properties by reflection. Each property keeps its value in a private field,
 * and most setters raise PropertyChanged with a short column-style name rather than the property
 * name. A few properties carry an Entities.Property tag ("Key", "ss_ym", "SBFlag", "SHFlag"). Four
 * lookup methods scan the public properties, read only the first custom attribute of each, and
 * stop at the first tag that matches. The matching property's name or its value as text is
 * returned, or null when nothing matches.
 */
using System;
using Entities;
using Entities.Annotations;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CertificationEntities.WM
{
    /// <summary>
    /// Implements IDataInfo through the four reflection lookups below and INotifyPropertyChanged
    /// through NotifyPropertyChanged; the instance keeps no state beyond its backing fields.
    /// </summary>
    public class ReturnShipmentBackTaxesCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        #region 属性
        /// <summary>
        /// Backing field for the record key; RecordId is the only property that both reads and
        /// writes it.
        /// </summary>
        private string _tgbs_ID;
        /// <summary>
        /// The "Key" tag is what GetPrimaryKeyName and GetPrimaryKeyValue search for, so moving it
        /// to another property changes what both return; here GetPrimaryKeyName yields "RecordId".
        /// </summary>
        [Entities.Property("Key")] //数据库Key
        public string RecordId
        {
            get { return _tgbs_ID; }
            // Unlike the other setters, this one raises no PropertyChanged, so bound views are not
            // told when the key changes.
            set { _tgbs_ID = value; }
        }
        private string _ss_ym;
        /// <summary>
        /// Because of this tag, GetValue("ss_ym") returns the PeriodMonth text, while
        /// GetValue("PeriodMonth") finds no tag and returns null.
        /// </summary>
        [Entities.Property("ss_ym")]
        public string PeriodMonth
        {
            get { return _ss_ym; }
            // The event carries "ss_ym", not "PeriodMonth", so a handler that filters on the
            // property name must compare against the column-style string passed here; the same
            // pattern holds for the setters below.
            set { _ss_ym = value; NotifyPropertyChanged("ss_ym"); }
        }
        private string _sb_no;
        public string DeclarationNo
        {
            get { return _sb_no; }
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }
        private string _no;
        public string Number
        {
            get { return _no; }
            set { _no = value; NotifyPropertyChanged("no"); }
        }
        private string _hgcode_ID;
        /// <summary>
        /// Here the property name and the notified name are the same string, unlike most
        /// neighbouring properties.
        /// </summary>
        public string hgcode_ID
        {
            get { return _hgcode_ID; }
            set { _hgcode_ID = value; NotifyPropertyChanged("hgcode_ID"); }
        }
        private string _hgDm;
        public string CustomsItemCode
        {
            get { return _hgDm; }
            set { _hgDm = value; NotifyPropertyChanged("hgDm"); }
        }
        private string _hgcode;
        public string hgcode
        {
            get { return _hgcode; }
            set { _hgcode = value; NotifyPropertyChanged("hgcode"); }
        }
        private string _hgname;
        public string hgname
        {
            get { return _hgname; }
            set { _hgname = value; NotifyPropertyChanged("hgname"); }
        }
        private DateTime _lj_date;
        /// <summary>
        /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than null;
        /// compare rk_date below, which can be null.
        /// </summary>
        public DateTime lj_date
        {
            get { return _lj_date; }
            set { _lj_date = value; NotifyPropertyChanged("lj_date"); }
        }
        private string _bgd_no;
        public string ReportSheetNo
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }
        private string _dlzm_no;
        public string AgentCertificateNo
        {
            get { return _dlzm_no; }
            set { _dlzm_no = value; NotifyPropertyChanged("dlzm_no"); }
        }
        private string _hxd_no;
        public string VerificationNo
        {
            get { return _hxd_no; }
            set { _hxd_no = value; NotifyPropertyChanged("hxd_no"); }
        }
        private string _inv_no;
        public string inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; NotifyPropertyChanged("inv_no"); }
        }
        private string _zyfp_no;
        public string SpecialInvoiceNo
        {
            get { return _zyfp_no; }
            set { _zyfp_no = value; NotifyPropertyChanged("zyfp_no"); }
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
        private string _hgcmname;
        public string CustomsGoodsName
        {
            get { return _hgcmname; }
            set { _hgcmname = value; NotifyPropertyChanged("hgcmname"); }
        }
        private decimal _qnt;
        /// <summary>
        /// Decimal fields start at 0, so an unset quantity or amount cannot be told apart from a
        /// real zero.
        /// </summary>
        public decimal Quantity
        {
            get { return _qnt; }
            set { _qnt = value; NotifyPropertyChanged("qnt"); }
        }
        private decimal _ts_amt;
        public decimal RefundAmount
        {
            get { return _ts_amt; }
            set { _ts_amt = value; NotifyPropertyChanged("ts_amt"); }
        }
        private decimal _tsl;
        public decimal RefundRate
        {
            get { return _tsl; }
            set { _tsl = value; NotifyPropertyChanged("tsl"); }
        }
        private string _ts_ym;
        public string RefundPeriod
        {
            get { return _ts_ym; }
            set { _ts_ym = value; NotifyPropertyChanged("ts_ym"); }
        }
        private decimal _ysbmdtse;
        public decimal DeclaredTaxAmount
        {
            get { return _ysbmdtse; }
            set { _ysbmdtse = value; NotifyPropertyChanged("ysbmdtse"); }
        }
        private string _cjssq;
        public string TaxPeriod
        {
            get { return _cjssq; }
            set { _cjssq = value; NotifyPropertyChanged("cjssq"); }
        }
        private decimal _ycjmdtse;
        public decimal PriorTaxAmount
        {
            get { return _ycjmdtse; }
            set { _ycjmdtse = value; NotifyPropertyChanged("ycjmdtse"); }
        }
        private decimal _ytse;
        public decimal TaxAmount
        {
            get { return _ytse; }
            set { _ytse = value; NotifyPropertyChanged("ytse"); }
        }
        private decimal _ytxfsse;
        public decimal TaxPaidAmount
        {
            get { return _ytxfsse; }
            set { _ytxfsse = value; NotifyPropertyChanged("ytxfsse"); }
        }
        private decimal _th_qnt;
        public decimal ReturnQuantity
        {
            get { return _th_qnt; }
            set { _th_qnt = value; NotifyPropertyChanged("th_qnt"); }
        }
        private decimal _usd_amt;
        public decimal UsdAmount
        {
            get { return _usd_amt; }
            set { _usd_amt = value; NotifyPropertyChanged("usd_amt"); }
        }
        private decimal _ckjh_amt;
        public decimal ExportAmount
        {
            get { return _ckjh_amt; }
            set { _ckjh_amt = value; NotifyPropertyChanged("ckjh_amt"); }
        }
        private decimal _ybse;
        public decimal TaxBase
        {
            get { return _ybse; }
            set { _ybse = value; NotifyPropertyChanged("ybse"); }
        }
        private decimal _ybxfsse;
        public decimal TaxBaseAmount
        {
            get { return _ybxfsse; }
            set { _ybxfsse = value; NotifyPropertyChanged("ybxfsse"); }
        }
        private string _jks_no;
        public string ImporterNo
        {
            get { return _jks_no; }
            set { _jks_no = value; NotifyPropertyChanged("jks_no"); }
        }
        private DateTime? _rk_date;
        /// <summary>
        /// Nullable, so an unset date stays null instead of taking DateTime.MinValue.
        /// </summary>
        public DateTime? rk_date
        {
            get { return _rk_date; }
            set { _rk_date = value; NotifyPropertyChanged("rk_date"); }
        }
        private string _dzsbh;
        public string ElectronicDeclarationNo
        {
            get { return _dzsbh; }
            set { _dzsbh = value; NotifyPropertyChanged("dzsbh"); }
        }
        private string _dwcode;
        public string dwcode
        {
            get { return _dwcode; }
            set { _dwcode = value; NotifyPropertyChanged("dwcode"); }
        }
        private string _hgqyDm;
        public string CustomsEnterpriseCode
        {
            get { return _hgqyDm; }
            set { _hgqyDm = value; NotifyPropertyChanged("hgqyDm"); }
        }
        private string _nsrmc;
        public string TaxpayerName
        {
            get { return _nsrmc; }
            set { _nsrmc = value; NotifyPropertyChanged("nsrmc"); }
        }
        private string _note;
        public string Remark
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        private string _ycj_no;
        public string ReferenceNo
        {
            get { return _ycj_no; }
            set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); }
        }
        private string _wttyzm_no;
        public string EntrustmentNo
        {
            get { return _wttyzm_no; }
            set { _wttyzm_no = value; NotifyPropertyChanged("wttyzm_no"); }
        }
        private string _ywlx;
        public string BusinessType
        {
            get { return _ywlx; }
            set { _ywlx = value; NotifyPropertyChanged("ywlx"); }
        }
        private string _sb_flag;
        /// <summary>
        /// GetSBFlagValue finds this property through its "SBFlag" tag, not through its name;
        /// renaming the property leaves that lookup working, but changing the tag breaks it.
        /// </summary>
        [Entities.Property("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }
        private string _sh_flag;
        /// <summary>
        /// No dedicated getter exists for this tag; GetValue("SHFlag") returns the sh_flag text.
        /// </summary>
        [Entities.Property("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }
        private string _flag;
        public string StatusFlag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        private string _sb_rsv;
        public string DeclarationReserve
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }
        private string _bsy;
        public string Handler
        {
            get { return _bsy; }
            set { _bsy = value; NotifyPropertyChanged("bsy"); }
        }
        private string _AddTime;
        /// <summary>
        /// Kept as text with no parsing or format check, so any string is accepted; UpdateTime
        /// below works the same way.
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
        private decimal _yckjh_amt;
        /// <summary>
        /// 原出口货价
        /// </summary>
        public decimal PriorExportAmount
        {
            get { return _yckjh_amt; }
            set { _yckjh_amt = value; NotifyPropertyChanged("yckjh_amt"); }
        }
        private bool _Selected;
        /// <summary>
        /// 选择原出口货价
        /// </summary>
        public bool Selected
        {
            // Unlike most properties, this one notifies with its own name, "Selected".
            get { return _Selected; }
            set { _Selected = value; NotifyPropertyChanged("Selected"); }
        }
        #endregion
        /// <summary>
        /// Raised by NotifyPropertyChanged from almost every setter; stays null until a listener
        /// subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a listener removed between the null
            // check and the call cannot turn the invoke into a call on null.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #region 数据库主键相关方法
        /// <summary>
        /// 获取数据库主键属性的名称，如果没有设置主键则返回为null
        /// </summary>
        /// <returns>返回主键属性名</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // Type.GetProperties makes no promise about order, so if two properties carried the
            // same tag, which one this loop finds first is not fixed.
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                // Only attributes[0] is read, so each tagged property must have its
                // Entities.Property as its first custom attribute; an untagged property has none
                // and is skipped by the Length check.
                if (attributes.Length > 0 && (attributes[0] as Entities.Property).Value == "Key")
                {
                    // Returns the property name, "RecordId" here, not the stored key value.
                    return property.Name;
                }
            }
            // Reached only when no property carries the "Key" tag; with the current tags this is
            // not reached.
            return null;
        }
        /// <summary>
        /// 获取数据库主键属性的值，如果没有设置主键则返回为null
        /// </summary>
        /// <returns>返回主键值</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            // Same scan as GetPrimaryKeyName, but the matched property is read from this instance
            // instead of returning its name.
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as Entities.Property).Value == "Key")
                {
                    // Returns null if the key property is null.
                    object keyValue = property.GetValue(this, null);
                    // With RecordId set to "A1" this returns "A1".
                    return keyValue == null ? null : keyValue.ToString();
                }
            }
            return null;
        }
        /// <summary>
        /// 获取数据库已确认属性的值，如果没有设置则返回为null
        /// </summary>
        /// <returns>返回已确认属性的值</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            // Same first-attribute scan as the key lookups, matching the "SBFlag" tag that sb_flag
            // carries.
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as Entities.Property).Value == "SBFlag")
                {
                    // Returns the text of sb_flag, the property tagged "SBFlag". If sb_flag is
                    // null this returns null.
                    object flagValue = property.GetValue(this, null);
                    // Because the value goes through ToString, a string property returns the same
                    // text it holds.
                    return flagValue == null ? null : flagValue.ToString();
                }
            }
            return null;
        }
        /// <summary>
        /// 获取数据库指定属性的值，如果没有设置则返回为null
        /// </summary>
        /// <returns>返回指定属性的值</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            // General form of the lookups above: the argument is compared with the tag text, not
            // with a property name, so the key is reached with GetValue("Key").
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                // The == on two strings compares their text, so GetValue("SBFlag") matches the
                // same property GetSBFlagValue finds and gives the same result.
                if (attributes.Length > 0 && (attributes[0] as Entities.Property).Value == value)
                {
                    // A tagged property that holds null returns null here, so a null return means
                    // either the value is not set or no property carries this tag.
                    object tagValue = property.GetValue(this, null);
                    // Non-string tagged properties would come back through ToString; all four
                    // tagged properties here are strings, so their text is returned unchanged.
                    return tagValue == null ? null : tagValue.ToString();
                }
            }
            // Reached for any tag that no property carries, such as "sb_flag" given as a property
            // name.
            return null;
        }
        #endregion

        /// <summary>
        /// The constructor sets nothing, so every field starts at its default (null strings, zero
        /// decimals, DateTime.MinValue, false) until a setter runs.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public ReturnShipmentBackTaxesCertificateEntity()
        {
        }
    }
}
