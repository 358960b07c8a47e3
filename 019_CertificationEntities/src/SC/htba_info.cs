/*
 * Holds one header record as plain properties over private string, decimal and DateTime fields,
 * and implements INotifyPropertyChanged and IDataInfo. Most setters only store the value; the
 * Selected setter is the only one that raises PropertyChanged, through NotifyPropertyChanged.
 * Three properties carry a Label attribute ("Key", "SBFlag" and "SHFlag"). The four public methods
 * scan the class's properties by reflection, reading each property's first custom attribute, to
 * find a property by its label and return its name or its value as a string. The lookups share no
 * state, so they can be called in any order.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Annotations;

namespace CertificationEntities.SC
{
    /// <summary>
    /// 转移单表头	htba_info
    /// </summary>
    public class htba_info : INotifyPropertyChanged, IDataInfo
    {
        #region 公共属性
        /// <summary>
        /// 主键
        /// </summary>
        [Label("Key")]
        public string htba_ID
        {
            // Labeled "Key", so GetPrimaryKeyName reports "htba_ID" and GetPrimaryKeyValue returns
            // this value; the setter accepts null and performs no uniqueness check.
            get
            {
                return _htba_ID;
            }
            set
            {
                _htba_ID = value;
            }
        }
        /// <summary>
        /// DEV_CASE_NO
        /// </summary>
        public string SbNumber
        {
            // Backed by _sb_no; like most properties here, the setter stores the value without
            // validation or change notification.
            get
            {
                return _sb_no;
            }
            set
            {
                _sb_no = value;
            }
        }
        /// <summary>
        /// 仓库代码
        /// </summary>
        public string HtNumber
        {
            get
            {
                return _ht_no;
            }
            set
            {
                _ht_no = value;
            }
        }
        /// <summary>
        /// item_no
        /// </summary>
        public string item_no
        {
            get
            {
                return _item_no;
            }
            set
            {
                _item_no = value;
            }
        }
        /// <summary>
        /// 转入单号
        /// </summary>
        public string ReferenceNumber
        {
            get
            {
                return _dlxy_no;
            }
            set
            {
                _dlxy_no = value;
            }
        }
        /// <summary>
        /// 转人时间
        /// </summary>
        public DateTime qy_date
        {
            get
            {
                return _qy_date;
            }
            set
            {
                _qy_date = value;
            }
        }
        /// <summary>
        /// 转出时间
        /// </summary>
        public DateTime EffectiveDate
        {
            // Backed by _zxqx; as a non-nullable DateTime it reads DateTime.MinValue until
            // assigned.
            get
            {
                return _zxqx;
            }
            set
            {
                _zxqx = value;
            }
        }
        /// <summary>
        /// CM_CODE
        /// </summary>
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
            }
        }
        /// <summary>
        /// CM_NAME
        /// </summary>
        public string cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
            }
        }
        /// <summary>
        /// CM_NAME_IN
        /// </summary>
        public string cmname_in
        {
            get
            {
                return _cmname_in;
            }
            set
            {
                _cmname_in = value;
            }
        }
        /// <summary>
        /// CM_UNIT
        /// </summary>
        public string cmunit
        {
            get
            {
                return _cmunit;
            }
            set
            {
                _cmunit = value;
            }
        }
        /// <summary>
        /// TSL
        /// </summary>
        public decimal DeclaredValue
        {
            // Backed by _tsl; decimal properties here read 0 until assigned, and no code in the
            // class keeps them in step with one another.
            get
            {
                return _tsl;
            }
            set
            {
                _tsl = value;
            }
        }
        /// <summary>
        /// HT_QNT
        /// </summary>
        public decimal ItemQuantity
        {
            get
            {
                return _ht_qnt;
            }
            set
            {
                _ht_qnt = value;
            }
        }
        /// <summary>
        /// BICODE_ID
        /// </summary>
        public string bicode_ID
        {
            get
            {
                return _bicode_ID;
            }
            set
            {
                _bicode_ID = value;
            }
        }
        /// <summary>
        /// BICODE
        /// </summary>
        public string bicode
        {
            get
            {
                return _bicode;
            }
            set
            {
                _bicode = value;
            }
        }
        /// <summary>
        /// YB_USD
        /// </summary>
        public decimal ValueUsd
        {
            get
            {
                return _yb_usd;
            }
            set
            {
                _yb_usd = value;
            }
        }
        /// <summary>
        /// HL
        /// </summary>
        public decimal Weight
        {
            get
            {
                return _hl;
            }
            set
            {
                _hl = value;
            }
        }
        /// <summary>
        /// HT_USD
        /// </summary>
        public decimal ItemValueUsd
        {
            get
            {
                return _ht_usd;
            }
            set
            {
                _ht_usd = value;
            }
        }
        /// <summary>
        /// TLQ_QNT
        /// </summary>
        public decimal TaxQuantity
        {
            get
            {
                return _tlq_qnt;
            }
            set
            {
                _tlq_qnt = value;
            }
        }
        /// <summary>
        /// TLQ_USD
        /// </summary>
        public decimal TaxValueUsd
        {
            get
            {
                return _tlq_usd;
            }
            set
            {
                _tlq_usd = value;
            }
        }
        /// <summary>
        /// BA_QNT
        /// </summary>
        public decimal BaseQuantity
        {
            get
            {
                return _ba_qnt;
            }
            set
            {
                _ba_qnt = value;
            }
        }
        /// <summary>
        /// BA_USD
        /// </summary>
        public decimal BaseValueUsd
        {
            get
            {
                return _ba_usd;
            }
            set
            {
                _ba_usd = value;
            }
        }
        /// <summary>
        /// HT_TYPE
        /// </summary>
        public string ht_type
        {
            get
            {
                return _ht_type;
            }
            set
            {
                _ht_type = value;
            }
        }
        /// <summary>
        /// OP
        /// </summary>
        public string op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                _op_user = value;
            }
        }
        /// <summary>
        /// OP_DATE
        /// </summary>
        public DateTime op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                _op_date = value;
            }
        }
        /// <summary>
        /// SB_DATE
        /// </summary>
        public DateTime sb_date
        {
            get
            {
                return _sb_date;
            }
            set
            {
                _sb_date = value;
            }
        }
        /// <summary>
        /// SB0INPUT SB1KEY
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            // Labeled "SBFlag", so GetValue("SBFlag") returns this string; GetValue("sb_flag")
            // would not match, because only labels are compared, not property names.
            get
            {
                return _sb_flag;
            }
            set
            {
                _sb_flag = value;
            }
        }
        /// <summary>
        /// SH0QUERY SH3SX
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            // Labeled "SHFlag", so it is reachable through GetValue("SHFlag").
            get
            {
                return _sh_flag;
            }
            set
            {
                _sh_flag = value;
            }
        }
        /// <summary>
        /// note
        /// </summary>
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
            }
        }
        /// <summary>
        /// UpdateTime
        /// </summary>
        public string UpdateTime
        {
            // Kept as a string rather than a DateTime, so whatever text the caller assigns is
            // stored unchanged.
            get
            {
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
            }
        }
        /// <summary>
        /// Selected
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                // The field is set before the event fires, so handlers that read Selected see the
                // new value; the event fires even when the assigned value equals the old one.
                _Selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        #endregion
        #region 公共方法
        /// <summary>
        /// 得到主键名
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            // GetProperties returns public instance properties in no guaranteed order, and the
            // first property whose label is "Key" wins; in this class that property is htba_ID.
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var p in properties)
            {
                // Only the first entry of the returned attribute array is examined, so a Label
                // must come first among a property's custom attributes for any of these lookups to
                // see it.
                object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length > 0)
                {
                    LabelAttribute attrib = objAttrs[0] as LabelAttribute;
                    if (attrib.GetLabel() == "Key")
                    {
                        return p.Name;
                    }
                }
            }
            // A null result means no property carries the "Key" label.
            return null;
        }
        /// <summary>
        /// 得到主键值
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var p in properties)
            {
                object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length > 0)
                {
                    LabelAttribute attrib = objAttrs[0] as LabelAttribute;
                    if (attrib.GetLabel() == "Key")
                    {
                        // The null-conditional yields null when htba_ID is unset, the same result
                        // as when no key property exists, so callers cannot tell those two cases
                        // apart.
                        return p.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取SBFlag为SB4SB5值
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            // Uses the same scan as GetPrimaryKeyValue but matches the label "SB4SB5"; it returns
            // null when no property carries that label or when that property's value is null.
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var p in properties)
            {
                object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length > 0)
                {
                    LabelAttribute attrib = objAttrs[0] as LabelAttribute;
                    if (attrib.GetLabel() == "SB4SB5")
                    {
                        return p.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 根据属性包含的名称得到它的值
        /// </summary>
        /// <returns></returns>
        public string GetValue(string value)
        {
            // The argument is a label, not a property name: GetValue("Key") returns htba_ID's
            // value and GetValue("SBFlag") returns sb_flag's value. The comparison is exact and
            // case-sensitive.
            PropertyInfo[] properties = this.GetType().GetProperties();
            foreach (var p in properties)
            {
                object[] objAttrs = p.GetCustomAttributes(false);
                if (objAttrs.Length > 0)
                {
                    LabelAttribute attrib = objAttrs[0] as LabelAttribute;
                    if (attrib.GetLabel() == value)
                    {
                        // Non-string values pass through ToString, so a DateTime or decimal would
                        // come back formatted for the current culture.
                        return p.GetValue(this, null)?.ToString();
                    }
                }
            }
            return null;
        }
        #endregion
        /// <summary>
        /// Backs Selected, the only property whose setter raises PropertyChanged; it defaults to
        /// false.
        /// </summary>
        private bool _Selected;

        #region INotifyPropertyChanged 成员
        /// <summary>
        /// The event is null until a handler subscribes, which is why NotifyPropertyChanged checks
        /// it before invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [CustomsDeclaration.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local first means that if another thread removes the last
            // subscriber between the null check and the call, the invocation cannot hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Model
        /// <summary>
        /// Fields behind the properties: reference-typed fields start as null, decimals as 0 and
        /// DateTimes as DateTime.MinValue, because no constructor or initializer sets them.
        /// </summary>
        private string _htba_ID;
        private string _sb_no;
        private string _ht_no;
        private string _item_no;
        private string _dlxy_no;
        private DateTime _qy_date;
        private DateTime _zxqx;
        private string _cmcode;
        private string _cmname;
        private string _cmname_in;
        private string _cmunit;
        private decimal _tsl;
        private decimal _ht_qnt;
        private string _bicode_ID;
        private string _bicode;
        private decimal _yb_usd;
        private decimal _hl;
        private decimal _ht_usd;
        private decimal _tlq_qnt;
        private decimal _tlq_usd;
        private decimal _ba_qnt;
        private decimal _ba_usd;
        private string _ht_type;
        private string _op_user;
        private DateTime _op_date;
        private DateTime _sb_date;
        private string _sb_flag;
        private string _sh_flag;
        private string _note;
        private string _UpdateTime;
        #endregion
    }
}
