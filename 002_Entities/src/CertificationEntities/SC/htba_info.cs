/*
 * Holds one record as plain get/set properties, and Selected is the only one that raises
 * PropertyChanged. Three properties carry a Property tag: htba_ID as "Key", sb_flag as "SBFlag"
 * and sh_flag as "SHFlag". The methods at the end use reflection on the runtime type to find a
 * property by its tag and return its name or its value as text. GetPrimaryKeyName,
 * GetPrimaryKeyValue and GetSBFlagValue are fixed-tag forms of the scan that GetValue runs for any
 * tag. No call order is needed, and each lookup rescans the properties afresh.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Entities.Annotations;
using Entities;

namespace CertificationEntities.SC
{
    /// <summary>
    /// Except for the tag lookups, a subclass sees the same behaviour, because GetType() in those
    /// methods returns the runtime type, so properties a subclass adds and tags are scanned as
    /// well.
    /// </summary>
    public class htba_info : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backs Selected. It starts false. It is the only field whose change is announced to
        /// PropertyChanged subscribers.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Backs htba_ID, the property tagged "Key", so this is what GetPrimaryKeyValue returns. It
        /// stays null until set.
        /// </summary>
        private string htbaId;
        private string sbNumber;
        private string htNumber;
        private string itemNo;
        private string declarationNumber;
        /// <summary>
        /// The DateTime fields default to DateTime.MinValue, not null, so an unset date cannot be
        /// told apart from a real MinValue by reading the property.
        /// </summary>
        private DateTime qyDate;
        private DateTime recordDate;
        private string cmCode;
        private string cmName;
        private string cmnameIn;
        private string cmUnit;
        /// <summary>
        /// The decimal fields default to zero and are never derived from one another in this class.
        /// </summary>
        private decimal dutyRate;
        private decimal contractQuantity;
        private string bicodeId;
        private string biCode;
        private decimal valueUsd;
        private decimal exchangeRate;
        private decimal contractValueUsd;
        private decimal declaredQuantity;
        private decimal declaredValueUsd;
        /// <summary>
        /// The balance figures are stored as given. Nothing here recomputes them from the contract
        /// and declared figures, so keeping them consistent is up to the caller.
        /// </summary>
        private decimal balanceQuantity;
        private decimal balanceValueUsd;
        private string htType;
        private string opUser;
        private DateTime opDate;
        private DateTime sbDate;
        private string sbFlag;
        private string shFlag;
        private string note;
        /// <summary>
        /// Kept as a string rather than a DateTime, so no date parsing or validation happens on
        /// assignment.
        /// </summary>
        private string updateTime;

        /// <summary>
        /// Unlike every other setter, this one raises PropertyChanged, so a listener bound to the
        /// other properties is not told when they change.
        /// </summary>
        public Boolean Selected
        {
            // DebuggerStepThrough makes the debugger step over this accessor, and NoInlining stops
            // the JIT from inlining it. Every accessor in the class carries this same pair.
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selected; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field is assigned before the event fires, so a handler that reads Selected
                // during the notification already sees the new value. The event fires even when
                // the value is unchanged.
                selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// This tag is what the reflection lookups search for. Removing it or changing its text
        /// makes GetPrimaryKeyName and GetPrimaryKeyValue return null.
        /// </summary>
        [Property("Key")]
        public string htba_ID
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return htbaId; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Plain assignment with no notification and no check, so null or empty text is
                // accepted as the key.
                htbaId = value;
            }
        }
        /// <summary>
        /// 预算书号
        /// </summary>
        public string SbNumber
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return sbNumber; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                sbNumber = value;
            }
        }
        /// <summary>
        /// 合同号
        /// </summary>
        public string HtNumber
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return htNumber; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                htNumber = value;
            }
        }

        /// <summary>
        /// 物资编码
        /// </summary>
        public string item_no
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return itemNo; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                itemNo = value;
            }
        } // 物资编码
        /// <summary>
        /// 到岗申报单编号
        /// </summary>
        public string DeclarationNumber
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return declarationNumber; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                declarationNumber = value;
            }
        } // 到岗申报单编号
        /// <summary>
        /// 签约日期
        /// </summary>
        public DateTime qy_date
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return qyDate; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                qyDate = value;
            }
        }
        /// <summary>
        /// 最晚交货日
        /// </summary>
        public DateTime RecordDate
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return recordDate; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                recordDate = value;
            }
        }
        /// <summary>
        /// 制造厂商代码
        /// </summary>
        public string cmcode
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cmCode; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cmCode = value;
            }
        } // 制造厂商代码
        /// <summary>
        /// 制造厂商中文名称
        /// </summary>
        public string cmname
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cmName; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cmName = value;
            }
        } // 制造厂商中文名称
        /// <summary>
        /// 制造厂商原文名称
        /// </summary>
        public string cmname_in
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cmnameIn; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cmnameIn = value;
            }
        } // 制造厂商原文名称
        /// <summary>
        /// 制造商简称
        /// </summary>
        public string cmunit
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cmUnit; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cmUnit = value;
            }
        } // 制造商简称
        /// <summary>
        /// Stored as given, with no range check, so any decimal value, negative ones included, is
        /// accepted.
        /// </summary>
        public decimal DutyRate
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dutyRate; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dutyRate = value;
            }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal ContractQuantity
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return contractQuantity; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                contractQuantity = value;
            }
        } // 数量
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string bicode_ID
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return bicodeId; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bicodeId = value;
            }
        } // 品牌ID
        /// <summary>
        /// 品牌代码
        /// </summary>
        public string bicode
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return biCode; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                biCode = value;
            }
        } // 品牌代码
        /// <summary>
        /// 预算单价
        /// </summary>
        public decimal ValueUsd
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return valueUsd; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                valueUsd = value;
            }
        } // 预算单价
        /// <summary>
        /// Stored only. No value in this class is multiplied or converted by it.
        /// </summary>
        public decimal ExchangeRate
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return exchangeRate; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                exchangeRate = value;
            }
        }
        /// <summary>
        /// 合同单价
        /// </summary>
        public decimal ContractValueUsd
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return contractValueUsd; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                contractValueUsd = value;
            }
        } // 合同单价
        /// <summary>
        /// 已执行数量
        /// </summary>
        public decimal DeclaredQuantity
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return declaredQuantity; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                declaredQuantity = value;
            }
        } // 已执行数量
        /// <summary>
        /// TLQ单价
        /// </summary>
        public decimal DeclaredValueUsd
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return declaredValueUsd; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                declaredValueUsd = value;
            }
        } // TLQ单价
        /// <summary>
        /// BA数量
        /// </summary>
        public decimal BalanceQuantity
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return balanceQuantity; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                balanceQuantity = value;
            }
        } // BA数量
        /// <summary>
        /// BA单价
        /// </summary>
        public decimal BalanceValueUsd
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return balanceValueUsd; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                balanceValueUsd = value;
            }
        } // BA单价
        /// <summary>
        /// 合同类型
        /// </summary>
        public string ht_type
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return htType; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                htType = value;
            }
        } // 合同类型
        /// <summary>
        /// 操作员代码
        /// </summary>
        public string op_user
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return opUser; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                opUser = value;
            }
        } // 操作员代码
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime op_date
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return opDate; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                opDate = value;
            }
        } // 操作日期
        /// <summary>
        /// Has no tag and no notification. Like the other dates, it reads as DateTime.MinValue
        /// until set.
        /// </summary>
        public DateTime sb_date
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return sbDate; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                sbDate = value;
            }
        }

        /// <summary>
        /// 标准预算书标记
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            // The "SBFlag" tag on this property is what GetSBFlagValue and GetValue("SBFlag")
            // match, so renaming the property does not break those lookups, but changing the tag
            // text does.
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return sbFlag; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                sbFlag = value;
            }
        }
        /// <summary>
        /// 标准合同标记
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            // The "SHFlag" tag has no dedicated getter method, so it is reached only through
            // GetValue("SHFlag").
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return shFlag; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                shFlag = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return note; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                note = value;
            }
        } // 备注
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string UpdateTime
        {
            // Set and read as raw text. Any format a caller stores comes back unchanged.
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return updateTime; }
            [DebuggerStepThrough]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                updateTime = value;
            }
        } // 最后更新时间

        #region INotifyPropertyChange成员

        /// <summary>
        /// Fed only by Selected's setter, through NotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Being protected virtual, a subclass can override this to change how the event is raised,
        /// and a subclass's own setters can call it.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        [DebuggerStepThrough]
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                // With no subscribers, the copy is null and nothing is raised.
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region 成员

        /// <summary>
        /// 获取类型属性上指定类型属性的Name
        /// </summary>
        [DebuggerStepThrough]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // Reflects over the runtime type on every call, with no caching. In this class only
            // htba_ID, sb_flag and sh_flag carry any attribute, so every other property has an
            // empty array and is skipped.
            var attributes = GetType().GetProperties();
            foreach (PropertyInfo info in attributes)
            {
                // Only the first element of the returned array is checked, so a property whose
                // Property tag is not first in that array is not matched.
                var attribute = info.GetCustomAttributes(false) as Object[];
                if (attribute != null && attribute.Length > 0)
                {
                    // This is an ordinal, case-sensitive string comparison, so a tag written "key"
                    // would not match. If several properties were tagged "Key", the first one the
                    // scan reaches wins.
                    if (attribute[0] as Property != null && ((Property) attribute[0]).Value == "Key")
                    {
                        // For this class it returns "htba_ID", the property's name, not its value.
                        return info.Name;
                    }
                }
            }
            // Reached only when no scanned property has "Key" as its first attribute.
            return null;
        }

        /// <summary>
        /// 获取主键的值
        /// </summary>
        [DebuggerStepThrough]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            // Runs the same scan as GetPrimaryKeyName but reads the matched property instead of
            // returning its name.
            var attributes = GetType().GetProperties();
            foreach (PropertyInfo info in attributes)
            {
                var attribute = info.GetCustomAttributes(false) as Object[];
                if (attribute != null && attribute.Length > 0)
                {
                    if (attribute[0] as Property != null && ((Property) attribute[0]).Value == "Key")
                    {
                        // The null index argument suits a non-indexed property. This call runs the
                        // property's getter on this instance.
                        object keyValue = info.GetValue(this, null);
                        // For the string key, ToString returns the same text, so an htba_ID of
                        // "A1" comes back as "A1". A null key stays null rather than throwing.
                        return keyValue == null ? null : keyValue.ToString();
                    }
                }
            }
            // Null here means no property is tagged "Key" or the key is unset, which is a different
            // case from a key whose text happens to be empty.
            return null;
        }

        /// <summary>
        /// 获取SBFlag类型属性值
        /// </summary>
        [DebuggerStepThrough]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            // The same scan with the tag fixed to "SBFlag", which in this class matches sb_flag.
            var attributes = GetType().GetProperties();
            foreach (PropertyInfo info in attributes)
            {
                var attribute = info.GetCustomAttributes(false) as Object[];
                if (attribute != null && attribute.Length > 0)
                {
                    // As with "Key", the match is exact and case-sensitive, and only the first
                    // attribute of each property is checked.
                    if (attribute[0] as Property != null && ((Property) attribute[0]).Value == "SBFlag")
                    {
                        object flagValue = info.GetValue(this, null);
                        // For example, if sb_flag holds "1", the result is "1". A non-string
                        // tagged property would instead be converted through its own ToString.
                        return flagValue == null ? null : flagValue.ToString();
                    }
                }
            }
            // Null means no property is tagged "SBFlag" as its first attribute, or the flag is unset.
            return null;
        }

        /// <summary>
        /// The parameter is the tag text to search for, not a property value. GetValue("Key") gives
        /// the same result as GetPrimaryKeyValue, GetValue("SBFlag") the same as GetSBFlagValue,
        /// and GetValue("SHFlag") returns sh_flag.
        /// </summary>
        [DebuggerStepThrough]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            var attributes = GetType().GetProperties();
            foreach (PropertyInfo info in attributes)
            {
                var attribute = info.GetCustomAttributes(false) as Object[];
                if (attribute != null && attribute.Length > 0)
                {
                    // Any tag string is compared, so passing a property name such as "sh_flag"
                    // finds nothing, because the match is on the tag and not the name.
                    if (attribute[0] as Property != null && ((Property) attribute[0]).Value == value)
                    {
                        // This is PropertyInfo.GetValue on the matched property, not a recursive
                        // call to this method.
                        object propertyValue = info.GetValue(this, null);
                        return propertyValue == null ? null : propertyValue.ToString();
                    }
                }
            }
            // Null means no property has this tag, and that includes a null or unknown tag, or the
            // tagged property holds null.
            return null;
        }

        #endregion
    }
}
