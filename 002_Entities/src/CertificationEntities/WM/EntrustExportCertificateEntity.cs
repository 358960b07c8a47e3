/*
 * Holds one entrusted-export verification record as a bindable entity. Each data property keeps
 * its value in a private backing field, and its setter stores the value and then raises
 * PropertyChanged with that property's own name, so bound views refresh. A few properties carry an
 * Entities.Property tag: WtckId is tagged "Key", SsYm "ss_ym", sb_flag "SBFlag" and sh_flag
 * "SHFlag". The reflection methods at the end find a property by this tag rather than by its name,
 * and return the primary key's name or value, the report flag or any tagged value as a string.
 * WtckId is the only setter that raises no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    ///    委托出口核销单
    /// </summary>

    public class EntrustExportCertificateEntity : INotifyPropertyChanged, IDataInfo {
  
        #region 属性定义

        /// <summary>
        /// String fields start as null, while the value-type fields (_ljDate, _amount, _selected)
        /// start at their defaults, so an unfilled record reads DateTime.MinValue, 0 and false
        /// rather than null.
        /// </summary>
        private string _ssYm;
        private string _sbNo;
        private string _serialNo;
        private string _taxpayerId;
        private string _stCpname;
        private string _stCpcode;
        private string _itemNo;
        private string _dlxyNo;
        private string _bgdNo;
        private DateTime _ljDate;
        private string _cmcode;
        private string _cmname;
        private string _bicodeId;
        private string _bicode;
        private string _biname;
        private decimal _amount;
        private string _sbSwname;
        private string _note;
        private string _ycjNo;
        private string _sbFlag;
        private string _shFlag;
        private string _flag;
        private string _sbRsv;
        private string _rsvStr;
        private string _dzsbh;
        private string _bsy;
        private string _addTime;
        private string _updateTime;
        private bool _selected;

        /// <summary>
        /// Raised from NotifyPropertyChanged after each notifying setter; when nothing is
        /// subscribed, a setter only stores its value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion 

        #region 扩展属性--外汇局已导入项

        private string _wtckId;

        /// <summary>
        /// The "Key" tag is what GetPrimaryKeyName, GetPrimaryKeyValue and GetValue("Key") search
        /// for, so this property is the record's primary key because of the tag, not because of its
        /// name.
        /// </summary>
        [Entities.Property("Key")]
        public string WtckId
        {
            get { return _wtckId; }
            // Unlike the mapped properties, assigning WtckId raises no PropertyChanged, so
            // anything bound to it is not told when the key changes.
            set { _wtckId = value; }
        }

        #endregion 

        #region 字段属性映射

        /// <summary>
        /// 受理月份
        /// </summary>
        [Entities.Property("ss_ym")]
        public  string  SsYm 
        {
            get { return _ssYm; }
            set
            {
                _ssYm = value;
                // Each setter passes its own property name as a literal and notifies on every
                // assignment, even when the value is unchanged; renaming a property without
                // updating the string would make listeners receive a name that matches nothing.
                NotifyPropertyChanged("SsYm");
            }
        }

        /// <summary>
        /// 申报名称
        /// </summary>
        public  string  SbNo 
        {
            get { return _sbNo; }
            set
            {
                _sbNo = value;
                NotifyPropertyChanged("SbNo");
            }
        }

        /// <summary>
        /// 号码
        /// </summary>
        public  string  SerialNo 
        {
            get { return _serialNo; }
            set
            {
                _serialNo = value;
                NotifyPropertyChanged("SerialNo");
            }
        }

        /// <summary>
        /// 纳税人登记号
        /// </summary>
        public  string  TaxpayerId 
        {
            get { return _taxpayerId; }
            set
            {
                _taxpayerId = value;
                NotifyPropertyChanged("TaxpayerId");
            }
        }

        /// <summary>
        /// 报关单位名称
        /// </summary>
        public  string  st_cpname 
        {
            get { return _stCpname; }
            set
            {
                _stCpname = value;
                // The string matches the lower-case property name st_cpname exactly; the
                // notification uses the property's spelling, not the field's.
                NotifyPropertyChanged("st_cpname");
            }
        }

        /// <summary>
        /// 报关单位海关代码
        /// </summary>
        public  string  st_cpcode 
        {
            get { return _stCpcode; }
            set
            {
                _stCpcode = value;
                NotifyPropertyChanged("st_cpcode");
            }
        }

        /// <summary>
        /// 核销单编号
        /// </summary>
        public  string  item_no 
        {
            get { return _itemNo; }
            set
            {
                _itemNo = value;
                NotifyPropertyChanged("item_no");
            }
        }

        /// <summary>
        /// 代理协议号
        /// </summary>
        public  string  DlxyNo 
        {
            get { return _dlxyNo; }
            set
            {
                _dlxyNo = value;
                NotifyPropertyChanged("DlxyNo");
            }
        }

        /// <summary>
        /// 报关单号
        /// </summary>
        public  string  BgdNo 
        {
            get { return _bgdNo; }
            set
            {
                _bgdNo = value;
                NotifyPropertyChanged("BgdNo");
            }
        }

        /// <summary>
        /// 报关日
        /// </summary>
        public  DateTime  lj_date 
        {
            // Being a DateTime, lj_date can never be null; a record whose date was never assigned
            // reads DateTime.MinValue here.
            get { return _ljDate; }
            set
            {
                _ljDate = value;
                NotifyPropertyChanged("lj_date");
            }
        }

        /// <summary>
        /// 客户代码
        /// </summary>
        public  string  cmcode 
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        public  string  cmname 
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }

        /// <summary>
        /// 卖方银行登记号（联通行号）
        /// </summary>
        public  string  bicode_ID 
        {
            get { return _bicodeId; }
            set
            {
                _bicodeId = value;
                NotifyPropertyChanged("bicode_ID");
            }
        }

        /// <summary>
        /// 卖方银行名称(收汇银行)
        /// </summary>
        public  string  bicode
        {
            get { return _bicode; }
            set
            {
                _bicode = value;
                NotifyPropertyChanged("bicode");
            }
        }

        /// <summary>
        /// 主体外汇局名称（银行）
        /// </summary>
        public  string  biname 
        {
            get { return _biname; }
            set
            {
                _biname = value;
                NotifyPropertyChanged("biname");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public  decimal  Amount 
        {
            // Amount carries no tag, so none of the reflection lookups below can return it.
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyPropertyChanged("Amount");
            }
        }


        /// <summary>
        /// 申报单位名称（申报单位）
        /// </summary>
        public  string  sb_swname 
        {
            get { return _sbSwname; }
            set
            {
                _sbSwname = value;
                NotifyPropertyChanged("sb_swname");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public  string  note 
        {
            get { return _note; }
            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }

        /// <summary>
        /// ERP直接出口收汇通知给国税局--海关报关单的号码
        /// </summary>
        public  string  YcjNo 
        {
            get { return _ycjNo; }
            set
            {
                _ycjNo = value;
                NotifyPropertyChanged("YcjNo");
            }
        }

        /// <summary>
        /// 上报标志(是否已经上报)
        /// </summary>
        [Entities.Property("SBFlag")]
        public  string  sb_flag 
        {
            get { return _sbFlag; }
            set
            {
                _sbFlag = value;
                NotifyPropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// 审核标志(是否已经审核)
        /// </summary>
        [Entities.Property("SHFlag")]
        public  string  sh_flag 
        {
            get { return _shFlag; }
            set
            {
                _shFlag = value;
                NotifyPropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// 标记（报送后修改 设为1）
        /// </summary>
        public  string  flag 
        {
            get { return _flag; }
            set
            {
                _flag = value;
                NotifyPropertyChanged("flag");
            }
        }

        /// <summary>
        /// 保税预留字段
        /// </summary>
        public  string  SbRsv 
        {
            get { return _sbRsv; }
            set
            {
                _sbRsv = value;
                NotifyPropertyChanged("SbRsv");
            }
        }

        /// <summary>
        /// * 预留字段
        /// </summary>
        public  string  rsv_str 
        {
            get { return _rsvStr; }
            set
            {
                _rsvStr = value;
                NotifyPropertyChanged("rsv_str");
            }
        }

        /// <summary>
        /// 本地申报单号
        /// </summary>
        public  string  Dzsbh 
        {
            get { return _dzsbh; }
            set
            {
                _dzsbh = value;
                NotifyPropertyChanged("Dzsbh");
            }
        }

        /// <summary>
        /// 办结员（传参）
        /// </summary>
        public  string  Bsy 
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                NotifyPropertyChanged("Bsy");
            }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public  string  AddTime 
        {
            get { return _addTime; }
            set
            {
                _addTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public  string  UpdateTime 
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public  bool  Selected 
        {
            get { return _selected; }
            set
            {
                _selected = value;
                // Selected notifies like the data properties but carries no tag, so it never shows
                // up in the tag-based lookups.
                NotifyPropertyChanged("Selected");
            }
        }

        #endregion 


        #region INotifyPropertyChanged成员

        /// <summary>
        /// This is the single raise point for every notifying setter; being virtual, a subclass can
        /// override how or whether the event is raised.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {

            // An event with no handlers is null, so without this check the first setter call on an
            // unbound entity would throw.
            if (PropertyChanged != null)
            {
                // The args carry only the property name, so listeners must read the new value back
                // from this entity themselves.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion 
        #region IDataInfo 成员

        /// <summary>
        /// 返回主键名称
        /// </summary>
        /// <returns>成功返回名称/失败返回NULL</returns>
        public string GetPrimaryKeyName()
        {
            // This scans the public instance properties returned by GetProperties() and returns
            // the name of the first one whose first attribute has the value "Key"; with the tags
            // shown, it yields "WtckId".
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                // Passing false leaves out inherited attributes; properties with no attributes are
                // skipped by the Length check, and only attrs[0] is compared.
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as Entities.Property).Value == "Key")
                    {
                        return p.Name;
                    }
                }
            }
            // Null means no property is tagged "Key", which the doc comment treats as failure.
            return null;
        }


        /// <summary>
        /// 返回主键的值
        /// </summary>
        /// <returns>返回主键的值</returns>
        public string GetPrimaryKeyValue()
        {
            // This repeats GetPrimaryKeyName's scan but returns the property's value, read through
            // its getter; for this class, it is WtckId's current string.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    // The == here is an ordinal, case-sensitive string comparison, so a tag
                    // written "key" would not count as the primary key.
                    if ((attrs[0] as Entities.Property).Value == "Key")
                    {
                        // If WtckId is still null, null is returned.
                        return p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 返回申报标识
        /// </summary>
        /// <returns>返回申报标识</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            // The lookup uses the attribute value "SBFlag", not the property name, so the returned
            // value is sb_flag's. Renaming the property does not affect it, but changing the
            // attribute text does. An unset sb_flag returns null.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                // The same rule applies: only the first attribute of each property is compared
                // against the tag.
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    if ((attrs[0] as Entities.Property).Value == "SBFlag")
                    {
                        // ToString on a string returns the same text, so a flag stored as "1"
                        // comes back as "1".
                        return p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                    }
                }
            }
            // This is reached only when no property is tagged "SBFlag".
            return null;

        }

        /// <summary>
        /// 获取某个自定义属性标记的字段值
        /// </summary>
        /// <param name="value">自定义属性的Value</param>
        public string GetValue(string value)
        {
            // This is a generic lookup by attribute value, for example "ss_ym" reads SsYm and
            // "SHFlag" reads sh_flag. A tag that matches no property returns null. A matched
            // property that is still null returns null. A DateTime or decimal property would
            // be returned in its culture-dependent string form.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                // The matching works as in the other lookups, so GetValue("Key") and
                // GetValue("SBFlag") return the same results as GetPrimaryKeyValue and
                // GetSBFlagValue.
                object[] attrs = p.GetCustomAttributes(false);
                if (attrs.Length > 0)
                {
                    // Only tags are matched: "ss_ym" finds SsYm, but "SsYm", the property name,
                    // finds nothing. A null argument matches no tag here, so the method returns
                    // null.
                    if ((attrs[0] as Entities.Property).Value == value)
                    {
                        return p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                    }
                }
            }
            // Null is returned both when no tag matches and when the matched property is null, so
            // a caller cannot tell those two cases apart from the result.
            return null;

        }

        #endregion
    }

}
