/*
 * Holds one record whose table key column is named kjdl_ID, as an object that can be bound and
 * watched for changes. Each notifying setter stores its backing field, then raises PropertyChanged
 * through NotifyPropertyChanged with a column-style name that for many properties differs from the
 * C# name. Some properties carry a Label attribute. GetPrimaryKeyName, GetPrimaryKeyValue,
 * GetSBFlagValue and GetValue find them at run time: each scans the public properties by
 * reflection and stops at the first one whose first custom attribute has the wanted label. Shared
 * code can then read the key, the sb_flag status and other labeled values without knowing the
 * concrete type.
 */
using System.ComponentModel;
using Annotations;

namespace CertificationEntities.SC
{
    /// <summary>
    /// The lookup methods reflect on GetType(), so in a subclass they also scan that subclass's
    /// public properties.
    /// </summary>
    public class kjdl_info : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Raised only from NotifyPropertyChanged; RecordId and UpdateTime are auto-properties and
        /// never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing fields for the notifying properties. Unset strings stay null, the decimals stay
        /// 0 and _ljDate stays DateTime.MinValue. The lookup methods pass these defaults on as null
        /// or as their ToString text.
        /// </summary>
        private string _periodYearMonth;
        private string _declarationNo;
        private string _serialNo;
        private string _taxpayerName;
        private string _taxpayerRegistrationNo;
        private string _wtCpcode;
        private string _wtCpname;
        private string _itemNo;
        private System.DateTime _ljDate;
        private string _reportFormNo;
        private string _verificationNo;
        private string _verificationRemark;
        private string _tdcodeId;
        private string _tdcode;
        private string _tdname;
        private string _cmcode;
        private string _cmname;
        private string _customsGoodsName;
        private string _cmunit;
        private decimal _declaredQuantity;
        private string _bicodeId;
        private string _bicode;
        private string _biname;
        private decimal _totalValue;
        private decimal _usdAmount;
        private decimal _usdExchangeRate;
        private decimal _rmbAmount;
        private string _contractNo;
        private string _sbSwname;
        private string _note;
        private string _previousNo;
        private string _sbFlag;
        private string _shFlag;
        private string _statusFlag;
        private string _reservedField;
        private string _xxbqFlag;
        private string _electronicNo;
        private string _addTime;
        private string _identifier;
        private bool _selected;

        #region IDataInfo 成员

        [Label("Key")]
        public string RecordId {get;set;}
        /// <summary>
        /// The label equals the property name, so GetValue("ss_ym") reaches this property, and the
        /// notification name is also "ss_ym".
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym { get { return _periodYearMonth; } set { _periodYearMonth = value; NotifyPropertyChanged("ss_ym"); } }
        /// <summary>
        /// Listeners receive the string passed here, "sb_no", not "DeclarationNo". Code that
        /// filters on PropertyChangedEventArgs.PropertyName must compare against these column-style
        /// strings.
        /// </summary>
        public string DeclarationNo { get { return _declarationNo; } set { _declarationNo = value; NotifyPropertyChanged("sb_no"); } }
        public string SerialNo { get { return _serialNo; } set { _serialNo = value; NotifyPropertyChanged("no"); } }
        public string TaxpayerName { get { return _taxpayerName; } set { _taxpayerName = value; NotifyPropertyChanged("nsrzgswjgmc"); } }
        public string TaxpayerRegistrationNo { get { return _taxpayerRegistrationNo; } set { _taxpayerRegistrationNo = value; NotifyPropertyChanged("nsrdj_no"); } }
        public string wt_cpcode { get { return _wtCpcode; } set { _wtCpcode = value; NotifyPropertyChanged("wt_cpcode"); } }
        public string wt_cpname { get { return _wtCpname; } set { _wtCpname = value; NotifyPropertyChanged("wt_cpname"); } }
        public string item_no { get { return _itemNo; } set { _itemNo = value; NotifyPropertyChanged("item_no"); } }
        /// <summary>
        /// An unset date reads as DateTime.MinValue rather than null, because DateTime is a value
        /// type.
        /// </summary>
        public System.DateTime lj_date { get { return _ljDate; } set { _ljDate = value; NotifyPropertyChanged("lj_date"); } }
        /// <summary>
        /// The label is "BgdNo" but the notification name is "bgd_no", so GetValue needs the first
        /// string and a change listener needs the second.
        /// </summary>
        [Label("BgdNo")]
        public string ReportFormNo { get { return _reportFormNo; } set { _reportFormNo = value; NotifyPropertyChanged("bgd_no"); } }
        public string VerificationNo { get { return _verificationNo; } set { _verificationNo = value; NotifyPropertyChanged("hxd_no"); } }
        public string VerificationRemark { get { return _verificationRemark; } set { _verificationRemark = value; NotifyPropertyChanged("hxddzbqbz"); } }
        public string tdcode_ID { get { return _tdcodeId; } set { _tdcodeId = value; NotifyPropertyChanged("tdcode_ID"); } }
        public string tdcode { get { return _tdcode; } set { _tdcode = value; NotifyPropertyChanged("tdcode"); } }
        public string tdname { get { return _tdname; } set { _tdname = value; NotifyPropertyChanged("tdname"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; NotifyPropertyChanged("cmname"); } }
        public string CustomsGoodsName { get { return _customsGoodsName; } set { _customsGoodsName = value; NotifyPropertyChanged("hgcmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; NotifyPropertyChanged("cmunit"); } }
        public decimal bg_qnt { get { return _declaredQuantity; } set { _declaredQuantity = value; NotifyPropertyChanged("bg_qnt"); } }
        public string bicode_ID { get { return _bicodeId; } set { _bicodeId = value; NotifyPropertyChanged("bicode_ID"); } }
        public string bicode { get { return _bicode; } set { _bicode = value; NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; NotifyPropertyChanged("biname"); } }
        public decimal cjzj { get { return _totalValue; } set { _totalValue = value; NotifyPropertyChanged("cjzj"); } }
        /// <summary>
        /// Setting UsdAmount, UsdExchangeRate or RmbAmount changes only that one value; no setter
        /// here derives one amount from another.
        /// </summary>
        public decimal UsdAmount { get { return _usdAmount; } set { _usdAmount = value; NotifyPropertyChanged("usd_amt"); } }
        public decimal UsdExchangeRate { get { return _usdExchangeRate; } set { _usdExchangeRate = value; NotifyPropertyChanged("usd_hl"); } }
        public decimal RmbAmount { get { return _rmbAmount; } set { _rmbAmount = value; NotifyPropertyChanged("rmb_amt"); } }
        public string ContractNo { get { return _contractNo; } set { _contractNo = value; NotifyPropertyChanged("ht_no"); } }
        public string sb_swname { get { return _sbSwname; } set { _sbSwname = value; NotifyPropertyChanged("sb_swname"); } }
        public string Note { get { return _note; } set { _note = value; NotifyPropertyChanged("note"); } }
        public string PreviousNo { get { return _previousNo; } set { _previousNo = value; NotifyPropertyChanged("ycj_no"); } }
        /// <summary>
        /// GetSBFlagValue searches for this "SBFlag" label; without it that method returns null.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag { get { return _sbFlag; } set { _sbFlag = value; NotifyPropertyChanged("sb_flag"); } }
        /// <summary>
        /// No dedicated getter exists for this label; GetValue("SHFlag") reads it.
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag { get { return _shFlag; } set { _shFlag = value; NotifyPropertyChanged("sh_flag"); } }
        public string StatusFlag { get { return _statusFlag; } set { _statusFlag = value; NotifyPropertyChanged("flag"); } }
        public string ReservedField { get { return _reservedField; } set { _reservedField = value; NotifyPropertyChanged("sb_rsv"); } }
        public string xxbq_flag { get { return _xxbqFlag; } set { _xxbqFlag = value; NotifyPropertyChanged("xxbq_flag"); } }
        public string ElectronicNo { get { return _electronicNo; } set { _electronicNo = value; NotifyPropertyChanged("dzsbh"); } }
        public string AddTime { get { return _addTime; } set { _addTime = value; NotifyPropertyChanged("AddTime"); } }
        public string Identifier { get { return _identifier; } set { _identifier = value; NotifyPropertyChanged("bsy"); } }
        /// <summary>
        /// A plain auto-property with no label, so setting it raises no notification and none of
        /// the lookup methods can reach it.
        /// </summary>
        public string UpdateTime {get;set; }
        public bool Selected { get { return _selected; } set { _selected = value; NotifyPropertyChanged("Selected"); } }


        /// <summary>
        /// 提供子类修改字段值时触发属性改变通知的方法
        /// </summary>
        [CustomsDeclaration.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means that if the last subscriber is removed
            // on another thread between the null check and the call, the saved delegate is still
            // invoked rather than a null one.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }



        /// <summary>
        /// 获取主键的字段名称，这是为方便通用代码中的多数据表操作增加的。
        /// </summary>
        /// <returns>如果不存在该属性则返回null，如果存在则返回表的主键字段名 kjdl_ID。</returns>
        public string GetPrimaryKeyName()
        {
            // Reflection runs on every call with no caching. GetCustomAttributes(false) returns
            // only attributes declared on each property, and only the first one is checked. Any
            // property with attributes must therefore list a LabelAttribute first, or the as-cast
            // gives null before GetLabel is called.
            var properties = this.GetType().GetProperties();
            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == "Key")
                    return "kjdl_ID"; // the table's key column (the edit dialog's key field), not the property name
            }
            // Reached only when no property carries the "Key" label. Since RecordId carries it,
            // this class as declared returns "kjdl_ID".
            return null;
        }

        /// <summary>
        /// 获取主键的值，这是为方便通用代码中的多数据表操作增加的。
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            // RecordId's value is turned into text with ToString; an unset RecordId gives null.
            var properties = this.GetType().GetProperties();
            // Returns the first "Key" property in reflection order, which the runtime does not
            // guarantee. Keeping a single Key label per class keeps the result fixed.
            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == "Key")
                    return property.GetValue(this, null)?.ToString();
            }
            return null;
        }


        /// <summary>
        /// 获取状态成员的值
        /// </summary>
        public string GetSBFlagValue()
        {
            // Same scan as GetPrimaryKeyValue, but for the "SBFlag" label. It returns the text of
            // sb_flag, or null when sb_flag is unset.
            var properties = this.GetType().GetProperties();
            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == "SBFlag")
                    return property.GetValue(this, null)?.ToString();
            }
            return null;
        }

        /// <summary>
        /// 自定义成员标注的获取属性值，要和字段标记属性一同使用
        /// </summary>
        public string GetValue(string value)
        {
            // The argument is a label value, not a property name. For example, GetValue("BgdNo")
            // returns ReportFormNo and GetValue("ss_ym") returns ss_ym. It returns null
            // when no label matches, such as for "sb_no", which only appears as a notification
            // name.
            var properties = this.GetType().GetProperties();
            // Labels are compared with C# string equality, which is ordinal and case-sensitive, so
            // GetValue("bgdno") finds nothing and returns null.
            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(false);
                // A matched property that holds null gives null.
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == value)
                    return property.GetValue(this, null)?.ToString();
            }
            return null;
        }

        #endregion
    }
}
