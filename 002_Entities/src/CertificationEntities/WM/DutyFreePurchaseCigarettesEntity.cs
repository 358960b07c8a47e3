/*
 * Holds one duty-free cigarette purchase record as string and decimal properties that notify
 * listeners when set, and lets callers read some of those values by tag instead of by property
 * name. Each setter stores into a private backing field and then calls NotifyPropertyChanged with
 * a column-style name. A few properties carry an Entities.Property tag ("Key", "ss_ym", "SBFlag",
 * "SHFlag"). The reflection methods scan the public properties, read each one's first custom
 * attribute, and return the name or value of the first property whose tag matches. Untagged
 * properties, including every decimal one, cannot be reached by these lookups.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Entities;
using Entities.Annotations;
using Entities.Properties;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 免税品采购烟
    /// </summary>
    public class DutyFreePurchaseCigarettesEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// zyjy_ID 主业绩ID
        /// </summary>
        [Entities.Property("Key")]
        public string Id { get; set; }

        /// <summary>
        /// ss_ym 输入年月
        /// </summary>
        [Entities.Property("ss_ym")]
        public string PeriodMonth
        {
            get { return _mSsYm; }
            set
            {
                // The value is stored before the event fires, so a handler that reads PeriodMonth
                // sees the new value. No setter compares the old and new values, so assigning the
                // same value again still raises the event.
                _mSsYm = value;
                // The event is raised under the tag-style name "ss_ym", not "PeriodMonth", so
                // handlers that filter on PropertyName must compare against these strings. Other
                // setters follow the same pattern, for example DeclarationNo raising "sb_no" and
                // Quantity raising "qnt". Where a property is itself named in that style, such as
                // sc_cpname, the two names match.
                NotifyPropertyChanged("ss_ym");
            }
        }

        /// <summary>
        /// 进销存-报税表头ID
        /// </summary>
        public string DeclarationNo
        {
            get { return _mSbNo; }
            set
            {
                _mSbNo = value;
                NotifyPropertyChanged("sb_no");
            }
        }

        /// <summary>
        /// 进销存流水号
        /// </summary>
        public string RecordNo
        {
            get { return _mNo; }
            set
            {
                _mNo = value;
                NotifyPropertyChanged("no");
            }
        }

        /// <summary>
        /// 采购企业-纳税人识别号
        /// </summary>
        public string TaxpayerNo
        {
            get { return _mScNsrNo; }
            set
            {
                _mScNsrNo = value;
                NotifyPropertyChanged("sc_nsr_no");
            }
        }

        /// <summary>
        /// 采购企业-企业名称
        /// </summary>
        public string sc_cpname
        {
            get { return _mScCpname; }
            set
            {
                _mScCpname = value;
                NotifyPropertyChanged("sc_cpname");
            }
        }

        /// <summary>
        /// 烟采购明细--进销存序号
        /// </summary>
        public string item_no
        {
            get { return _mItemNo; }
            set
            {
                _mItemNo = value;
                NotifyPropertyChanged("item_no");
            }
        }

        /// <summary>
        /// 产地代码
        /// </summary>
        public string cmcode
        {
            get { return _mCmCode; }
            set
            {
                _mCmCode = value;
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// 产地名称
        /// </summary>
        public string cmname
        {
            get { return _mCmname; }
            set
            {
                _mCmname = value;
                NotifyPropertyChanged("cmname");
            }
        }

        /// <summary>
        /// 产地单位代码
        /// </summary>
        public string cmunit
        {
            get { return _mCmunit; }
            set
            {
                _mCmunit = value;
                NotifyPropertyChanged("cmunit");
            }
        }

        /// <summary>
        /// 品牌ID
        /// </summary>
        public string BatchNo
        {
            get { return _mPh; }
            set
            {
                _mPh = value;
                // BatchNo is backed by _mPh and notifies under the name "ph".
                NotifyPropertyChanged("ph");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            get { return _mQnt; }
            set
            {
                _mQnt = value;
                // Quantity, UnitPrice and Amount are independent fields, and setting one never
                // recomputes another. For a quantity of 10 at 25.5, the caller must store 255 in
                // Amount itself.
                NotifyPropertyChanged("qnt");
            }
        }

        /// <summary>
        /// 成交单价
        /// </summary>
        public decimal UnitPrice
        {
            get { return _mPri; }
            set
            {
                _mPri = value;
                NotifyPropertyChanged("pri");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount
        {
            get { return _mAmt; }
            set
            {
                _mAmt = value;
                NotifyPropertyChanged("amt");
            }
        }

        /// <summary>
        /// 净含量
        /// </summary>
        public decimal PurchaseQuantity
        {
            get { return _mJhQnt; }
            set
            {
                _mJhQnt = value;
                NotifyPropertyChanged("jh_qnt");
            }
        }

        /// <summary>
        /// 卡降金额
        /// </summary>
        public decimal ClearanceQuantity
        {
            get { return _mKjQnt; }
            set
            {
                _mKjQnt = value;
                NotifyPropertyChanged("kj_qnt");
            }
        }

        /// <summary>
        /// 识别统一社会信用代码
        /// </summary>
        public string sb_swname
        {
            get { return _mSbSwname; }
            set
            {
                _mSbSwname = value;
                NotifyPropertyChanged("sb_swname");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return _mNote; }
            set
            {
                _mNote = value;
                NotifyPropertyChanged("note");
            }
        }

        /// <summary>
        /// 公司出具采购单编号
        /// </summary>
        public string PreEntryNo
        {
            get { return _mYcjNo; }
            set
            {
                _mYcjNo = value;
                NotifyPropertyChanged("ycj_no");
            }
        }

        /// <summary>
        /// 报税1 未报税0
        /// </summary>
        [Entities.Property("SBFlag")]
        public string sb_flag
        {
            get { return _mSbFlag; }
            set
            {
                _mSbFlag = value;
                // GetSBFlagValue finds this property through its "SBFlag" tag. Going by its
                // summary, it holds "1" or "0" as text.
                NotifyPropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// 状态 1使用0弃用
        /// </summary>
        [Entities.Property("SHFlag")]
        public string sh_flag
        {
            get { return _mShFlag; }
            set
            {
                _mShFlag = value;
                // Because of the "SHFlag" tag, this value can also be read with
                // GetValue("SHFlag").
                NotifyPropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// 标记 免税品采购1自有烟销售2
        /// </summary>
        public string FlagValue
        {
            get { return _mFlag; }
            set
            {
                _mFlag = value;
                NotifyPropertyChanged("flag");
            }
        }

        /// <summary>
        /// 报税标识
        /// </summary>
        public string ReservedDeclare
        {
            get { return _mSbRsv; }
            set
            {
                _mSbRsv = value;
                NotifyPropertyChanged("sb_rsv");
            }
        }

        /// <summary>
        /// 被删除人ID
        /// </summary>
        public string OperatorName
        {
            get { return _mBsy; }
            set
            {
                _mBsy = value;
                NotifyPropertyChanged("bsy");
            }
        }

        /// <summary>
        /// 记录录入时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 记录修改时间
        /// </summary>
        public string UpdateTime { get; set; }

        /// <summary>
        /// Selected has no tag, so the lookups skip it. It notifies under its own property name.
        /// </summary>
        public bool Selected
        {
            get { return _mSelected; }
            set
            {
                _mSelected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Every setter routes through this method, so an override in a subclass sees every change.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means that an unsubscribe on another thread, between
            // the null check and the call, cannot leave a null delegate to invoke. When there are
            // no subscribers, nothing is raised.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // Only the first attribute of each property is read, and it is cast directly. Any
            // attributed property must therefore list an Entities.Property first, or the cast
            // throws InvalidCastException.
            foreach (var p in GetType().GetProperties())
            {
                var attr = p.GetCustomAttributes(false);
                // The string == comparison is ordinal and case-sensitive, so the tag must match
                // Resources.KeyProperty exactly.
                if (attr.Length > 0 && ((Entities.Property) attr[0]).Value == Entities.Properties.Resources.KeyProperty)
                {
                    return p.Name;
                }
            }
            // A null result means that no public property carries the key tag.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            // The scan is the same as in GetPrimaryKeyName, but it returns the current value of
            // the matching property, such as Id, instead of its name.
            foreach (var p in GetType().GetProperties())
            {
                var attr = p.GetCustomAttributes(false);
                if (attr.Length > 0 && ((Entities.Property) attr[0]).Value == Entities.Properties.Resources.KeyProperty)
                {
                    // Returns null when the key property is still null.
                    return p.GetValue(this, null)?.ToString();
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            // This does the same work as GetValue("SBFlag"), with the tag fixed.
            PropertyInfo[] props = this.GetType().GetProperties();
            for (int i = 0; i < props.Length; i++)
            {
                PropertyInfo prop = props[i];
                object[] attrs = prop.GetCustomAttributes(false);
                // Here the attribute is read with "as" rather than a cast. A first attribute of
                // another type yields null, and reading .Value on it throws NullReferenceException
                // instead of skipping that property.
                if (attrs.Length > 0 && (attrs[0] as Entities.Property).Value == "SBFlag")
                {
                    // Returns null when no property carries the tag or when sb_flag itself is
                    // unset.
                    return prop.GetValue(this, null)?.ToString();
                }
            }
            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            // This is the general tag lookup: GetValue("ss_ym") returns PeriodMonth and
            // GetValue("SHFlag") returns sh_flag. A name used only for notification, such as
            // "qnt", returns null even though Quantity raises that name.
            PropertyInfo[] props = this.GetType().GetProperties();
            for (int i = 0; i < props.Length; i++)
            {
                PropertyInfo prop = props[i];
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Length > 0 && (attrs[0] as Entities.Property).Value == value)
                {
                    // The ?. operator skips ToString on a null value. An unset tagged property and
                    // a missing tag therefore both give null, and callers cannot tell them apart.
                    return prop.GetValue(this, null)?.ToString();
                }
            }
            // The first matching property wins. Each tag appears on only one property here, so the
            // result does not depend on the order in which properties are returned.
            return null;
        }

        /// <summary>
        /// Until a setter runs, these backing fields hold their defaults: null for strings, 0 for
        /// decimals and false for _mSelected.
        /// </summary>
        private string _mSsYm;
        private string _mSbNo;
        private string _mNo;
        private string _mScNsrNo;
        private string _mScCpname;
        private string _mItemNo;
        private string _mCmCode;
        private string _mCmname;
        private string _mCmunit;
        private string _mPh;
        /// <summary>
        /// The decimal fields convert through ToString only if they are tagged, and none are, so
        /// the string lookups never expose them.
        /// </summary>
        private decimal _mQnt;
        private decimal _mPri;
        private decimal _mAmt;
        private decimal _mJhQnt;
        private decimal _mKjQnt;
        private string _mSbSwname;
        private string _mNote;
        private string _mYcjNo;
        private string _mSbFlag;
        private string _mShFlag;
        private string _mFlag;
        private string _mSbRsv;
        private string _mBsy;

        /// <summary>
        /// _mSelected backs the untagged Selected property, which no lookup reads.
        /// </summary>
        private bool _mSelected;
    }
}
