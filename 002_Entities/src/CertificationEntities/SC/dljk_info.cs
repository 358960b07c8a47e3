/*
 * Holds one record as a flat set of settable properties, mostly strings plus decimal amounts and a
 * DateTime, and lets generic code find particular properties by a tag instead of by name. Four
 * properties carry an Entities.Property attribute whose Value is the tag: "Key" on RecordId,
 * "ss_ym" on SettlementMonth, and "SBFlag" and "SHFlag" on sb_flag and sh_flag. The IDataInfo
 * methods at the end scan the public properties with reflection on every call and return the first
 * tagged match as text. Only Selected raises PropertyChanged, so setting any other property
 * notifies no listener.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace CertificationEntities.SC {
    public class dljk_info : INotifyPropertyChanged,IDataInfo  {
		/// <summary>
		/// Backing field for Selected, the one property whose changes are announced to listeners.
		/// </summary>
		bool _selected;
		public event PropertyChangedEventHandler PropertyChanged;

		[Entities.Annotations.NotifyPropertyChangedInvocator]
		protected virtual void NotifyPropertyChanged(String propertyName)
		{
			// The null check skips raising the event when nothing has subscribed; invoking a null
			// delegate would throw NullReferenceException.
			if (PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
        private string _dljk_ID;
        /// <summary>
        /// GetPrimaryKeyName and GetPrimaryKeyValue look for the "Key" tag. Moving the tag to
        /// another property changes the key they report, and tagging two properties would make the
        /// result depend on reflection's property order.
        /// </summary>
        [Entities.Property("Key")]
        public string RecordId
        {
            get { return _dljk_ID; }
            set { _dljk_ID = value; }
        }

        private string _ss_ym;
        /// <summary>
        /// Because of its "ss_ym" tag, GetValue("ss_ym") reads this property even though its name
        /// differs from the tag.
        /// </summary>
        [Entities.Property("ss_ym")]
        public string SettlementMonth
        {
            get { return _ss_ym; }
            set { _ss_ym = value; }
        }
        private string _sb_no;
        /// <summary>
        /// Untagged properties such as this one cannot be reached through GetValue; only the four
        /// tagged properties can.
        /// </summary>
        public string DeclarationNo
        {
            get { return _sb_no; }
            set { _sb_no = value; }
        }
        private string _no;
        public string Number
        {
            get { return _no; }
            set { _no = value; }
        }
        private string _nsrdj_no;
        public string TaxpayerNo
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; }
        }
        private string _wt_cpcode;
        public string wt_cpcode
        {
            get { return _wt_cpcode; }
            set { _wt_cpcode = value; }
        }
        private string _wt_cpname;
        public string wt_cpname
        {
            get { return _wt_cpname; }
            set { _wt_cpname = value; }
        }
        private string _item_no;
        public string item_no
        {
            get { return _item_no; }
            set { _item_no = value; }
        }
        /// <summary>
        /// DateTime is a value type, so a new instance holds DateTime.MinValue here rather than
        /// null until it is set.
        /// </summary>
        private DateTime _lj_date;
        public DateTime lj_date
        {
            get { return _lj_date; }
            set { _lj_date = value; }
        }
        private string _bgd_no;
        public string ReceiptNo
        {
            get { return _bgd_no; }
            set { _bgd_no = value; }
        }
        private string _hgdjc_no;
        public string GoodsReceiptNo
        {
            get { return _hgdjc_no; }
            set { _hgdjc_no = value; }
        }
        private string _jgdw;
        public string PriceUnit
        {
            get { return _jgdw; }
            set { _jgdw = value; }
        }
        private string _cmcode;
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; }
        }
        private string _cmname;
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; }
        }
        private string _cmunit;
        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; }
        }
        /// <summary>
        /// The decimal amounts default to 0 and are never null.
        /// </summary>
        private decimal _bg_qnt;
        public decimal Quantity
        {
            get { return _bg_qnt; }
            set { _bg_qnt = value; }
        }
        private decimal _rmb_amt;
        public decimal AmountRmb
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; }
        }
        private string _ht_no;
        public string ContractNo
        {
            get { return _ht_no; }
            set { _ht_no = value; }
        }
        private decimal _hgdz_amt;
        public decimal GoodsReceiptAmount
        {
            get { return _hgdz_amt; }
            set { _hgdz_amt = value; }
        }
        private string _sb_swname;
        public string sb_swname
        {
            get { return _sb_swname; }
            set { _sb_swname = value; }
        }
        private string _note;
        public string note
        {
            get { return _note; }
            set { _note = value; }
        }
        private string _ycj_no;
        public string AdvanceNo
        {
            get { return _ycj_no; }
            set { _ycj_no = value; }
        }
        private string _sb_flag;
        [Entities.Property("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; }
        }
        private string _sh_flag;
        [Entities.Property("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; }
        }
        private string _flag;
        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
        private string _sb_rsv;
        public string DeclarationReserve
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; }
        }
        private string _dzsbh;
        public string ElectronicReceiptNo
        {
            get { return _dzsbh; }
            set { _dzsbh = value; }
        }
        /// <summary>
        /// AddTime and UpdateTime are stored as strings rather than DateTime, so nothing here
        /// parses or checks their format.
        /// </summary>
        private string _AddTime;
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        private string _bsy;
        public string ProcessStatus
        {
            get { return _bsy; }
            set { _bsy = value; }
        }
        private string _UpdateTime;
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // The field is assigned before notifying, so handlers that read Selected see the
                // new value. The event fires even when the value has not changed.
                _selected = value;
                this.NotifyPropertyChanged("Selected");
            }
        }

        #region IDataInfo 成员
		/// <summary>
        /// 获取主键的ParameterName
        /// </summary>
        public string GetPrimaryKeyName()
        {
            // GetProperties() returns the public instance properties. The reflection runs again on
            // every call, because nothing is cached.
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var pro in properties)
            {
                // Only the first attribute on each property is inspected, and the length check
                // skips properties that have no attributes.
                object[] objects = pro.GetCustomAttributes(false) as object[];
                if (objects.Length <= 0)
                    continue;
                // String == is an ordinal, case-sensitive comparison, so a tag written "key" would
                // not match.
                if ((objects[0] as Entities.Property).Value == "Key")
                {
                    // Returns the C# property name, for example "RecordId", not the tag and not
                    // the backing field name.
                    string KeyName = pro.Name;
                    return KeyName;
                }
            }
            // Null means that no public property carries the "Key" tag.
            return null;
        }
        /// <summary>
        /// 获取主键的值
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            // Same scan as GetPrimaryKeyName, but it reads the matching property's current value
            // instead of its name.
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var pro in properties)
            {
                object[] objects = pro.GetCustomAttributes(false) as object[];
                if (objects.Length <= 0)
                    continue;
                if ((objects[0] as Entities.Property).Value == "Key")
                {
                    // A null RecordId gives null.
                    string KeyValue = pro.GetValue(this, null)?.ToString();
                    return KeyValue;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取申报标志字段值
        /// </summary>
        public string GetSBFlagValue()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var pro in properties)
            {
                object[] objects = pro.GetCustomAttributes(false) as object[];
                if (objects.Length <= 0)
                    continue;
                // The "SBFlag" tag sits on sb_flag, so this method returns the same result as
                // GetValue("SBFlag").
                if ((objects[0] as Entities.Property).Value == "SBFlag")
                {
                    // A null sb_flag gives null.
                    string ParentKeyName = pro.GetValue(this, null)?.ToString();
                    return ParentKeyName;
                }
            }
            // Null here means the tag was not found, which a caller cannot tell apart from sb_flag
            // holding null.
            return null;
        }
        /// <summary>
        /// 根据自定义属性获取相应的属性值
        /// </summary>
        /// <param name="value">Entities.Property中的键值</param>
        public string GetValue(string value)
        {
            // Generic form of the lookups above. For example, "SHFlag" returns sh_flag and "ss_ym"
            // returns SettlementMonth. An unmatched tag returns null, and so does a matched
            // property holding null.
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var pro in properties)
            {
                object[] objects = pro.GetCustomAttributes(false) as object[];
                if (objects.Length <= 0)
                    continue;
                if ((objects[0] as Entities.Property).Value == value)
                {
                    // The value is returned through ToString, so a non-string property tagged
                    // later would come back formatted by its own ToString. All four tagged
                    // properties are strings at present.
                    string ParentKeyName = pro.GetValue(this, null)?.ToString();
                    return ParentKeyName;
                }
            }
            // Reached when no property's first attribute carries the requested tag, including when
            // value itself is null and nothing matches it.
            return null;
        }
        #endregion
    }
}
