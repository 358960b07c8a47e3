/*
 * Holds one materials-processing exemption certificate record as a bindable object. Every setter
 * except that of lljg_ID stores its value and raises PropertyChanged under the property's own
 * name, so a bound view sees each edit. A few properties also carry a Property attribute. Four
 * reflection methods find properties by that attribute's value rather than by their names: the one
 * tagged "Key" is the primary key, the one tagged "SBFlag" is the status flag, and GetValue
 * accepts any tag. The constructor hands the new instance to InitializeDataInfo before the caller
 * can set anything.
 */
using System.ComponentModel;
using System.Reflection;
using Entities;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    public partial class ProcessingOfMaterialsExemptionCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Starts as false and has no Property attribute, so none of the reflection lookups below
        /// can return it.
        /// </summary>
        private bool _selected = false;
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; NotifyPropertyChanged("Selected"); }
        }

        /// <summary>
        /// 税务蓝字发票缴款书（进料加工专用）ID
        /// </summary>
        [Property("Key")]
        public string lljg_ID { get; set; }


        /// <summary>
        /// ss_ym is the only data column tagged with its own name, so GetValue("ss_ym") returns it
        /// directly.
        /// </summary>
        private string _ss_ym;
        /// <summary>
        /// 所属年月
        /// </summary>
        [Property("ss_ym")]
        public string ss_ym { get { return _ss_ym; } set { _ss_ym = value; NotifyPropertyChanged("ss_ym"); } }

        private string _sb_no;
        /// <summary>
        /// 申报编号
        /// </summary>
        public string sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                NotifyPropertyChanged("sb_no");
            }
        }
        /// <summary>
        /// The untagged properties from here on, such as no, item_no and the amount fields, are
        /// bound and notified. GetValue cannot reach them, because it matches only Property
        /// attribute values.
        /// </summary>
        private string _no;
        /// <summary>
        /// 序号
        /// </summary>
        public string no { get { return _no; } set { _no = value; NotifyPropertyChanged("no"); } }

        private string _item_no;
        /// <summary>
        /// 项目编号
        /// </summary>
        public string item_no { get { return _item_no; } set { _item_no = value; NotifyPropertyChanged("item_no"); } }

        private string _swcode;
        /// <summary>
        /// 客户代码
        /// </summary>
        public string swcode { get { return _swcode; } set { _swcode = value; NotifyPropertyChanged("swcode"); } }
        private string _swname;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string swname { get { return _swname; } set { _swname = value; NotifyPropertyChanged("swname"); } }

        private string _nsrdj_no;
        /// <summary>
        /// 进料加工客户的税务登记证
        /// </summary>
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; NotifyPropertyChanged("nsrdj_no"); } }

        private string _scdw;
        /// <summary>
        /// 生产单位
        /// </summary>
        public string scdw { get { return _scdw; } set { _scdw = value; NotifyPropertyChanged("scdw"); } }

        private string _hgdjc_no;
        /// <summary>
        /// 合同备案登记册(编号)
        /// </summary>
        public string hgdjc_no { get { return _hgdjc_no; } set { _hgdjc_no = value; NotifyPropertyChanged("hgdjc_no"); } }
        private string _bgd_no;
        /// <summary>
        /// 变更登记册(编号)
        /// </summary>
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); } }

        private string _cmcode;
        /// <summary>
        /// 原料代码（进料对应的原料）
        /// </summary>
        public string cmcode { get { return _cmcode; } set { _cmcode = value; NotifyPropertyChanged("cmcode"); } }
        private string _cmname;
        /// <summary>
        /// 原料名称
        /// </summary>
        public string cmname { get { return _cmname; } set { _cmname = value; NotifyPropertyChanged("cmname"); } }

        private string _cmunit;
        /// <summary>
        /// 原料单位
        /// </summary>
        public string cmunit { get { return _cmunit; } set { _cmunit = value; NotifyPropertyChanged("cmunit"); } }
        /// <summary>
        /// Quantities, prices and amounts are decimals that start at 0. Nothing in this class
        /// derives one from another, so jk_amt keeps its value when jk_qnt or jk_pri changes, and
        /// likewise for amt, qnt and pri.
        /// </summary>
        private decimal _jk_amt;
        /// <summary>
        /// 料件金额
        /// </summary>
        public decimal jk_amt { get { return _jk_amt; } set { _jk_amt = value; NotifyPropertyChanged("jk_amt"); } }
        private decimal _jk_qnt;
        /// <summary>
        /// 料件数量
        /// </summary>
        public decimal jk_qnt { get { return _jk_qnt; } set { _jk_qnt = value; NotifyPropertyChanged("jk_qnt"); } }
        private decimal _jk_pri;
        /// <summary>
        /// 料件单价
        /// </summary>
        public decimal jk_pri { get { return _jk_pri; } set { _jk_pri = value; NotifyPropertyChanged("jk_pri"); } }

        private string _jgfs;
        /// <summary>
        /// 加工方式
        /// </summary>
        public string jgfs { get { return _jgfs; } set { _jgfs = value; NotifyPropertyChanged("jgfs"); } }

        private string _zyfp_no;
        /// <summary>
        /// 纸质发票(编号)
        /// </summary>
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; NotifyPropertyChanged("zyfp_no"); } }

        private string _fccmcode;
        /// <summary>
        /// 进料对应的出口成品代码
        /// </summary>
        public string fccmcode { get { return _fccmcode; } set { _fccmcode = value; NotifyPropertyChanged("fccmcode"); } }
        private string _fccmname;

        /// <summary>
        /// 进料对应的出口成品名称
        /// </summary>
        public string fccmname { get { return _fccmname; } set { _fccmname = value; NotifyPropertyChanged("fccmname"); } }

        private string _fccmunit;
        /// <summary>
        /// 进料对应的出口成品单位
        /// </summary>
        public string fccmunit { get { return _fccmunit; } set { _fccmunit = value; NotifyPropertyChanged("fccmunit"); } }
        private decimal _qnt;
        /// <summary>
        /// 出口成品数量
        /// </summary>
        public decimal qnt { get { return _qnt; } set { _qnt = value; NotifyPropertyChanged("qnt"); } }
        private decimal _pri;
        /// <summary>
        /// 成品单价
        /// </summary>
        public decimal pri { get { return _pri; } set { _pri = value; NotifyPropertyChanged("pri"); } }
        private decimal _amt;
        /// <summary>
        /// 成品金额
        /// </summary>
        public decimal amt { get { return _amt; } set { _amt = value; NotifyPropertyChanged("amt"); } }

        private string _sjname;
        /// <summary>
        /// 实际进口关区
        /// </summary>
        public string sjname { get { return _sjname; } set { _sjname = value; NotifyPropertyChanged("sjname"); } }

        private string _note;
        /// <summary>
        /// 备注
        /// </summary>
        public string note { get { return _note; } set { _note = value; NotifyPropertyChanged("note"); } }

        private string _ycj_no;
        /// <summary>
        /// 远程审单发送原参数
        /// </summary>
        public string ycj_no { get { return _ycj_no; } set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); } }

        /// <summary>
        /// The tag is "SBFlag", while the property and its change notification use "sb_flag".
        /// Lookups by tag must use "SBFlag": GetValue("sb_flag") returns null.
        /// </summary>
        private string _sb_flag;
        /// <summary>
        /// SBFlag
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); } }

        /// <summary>
        /// Tagged "SHFlag", so it is read by tag as GetValue("SHFlag"); for example, sh_flag = "1"
        /// gives "1".
        /// </summary>
        private string _sh_flag;
        /// <summary>
        /// SHFlag
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); } }

        private string _flag;
        /// <summary>
        /// 删除标志
        /// </summary>
        public string flag { get { return _flag; } set { _flag = value; NotifyPropertyChanged("flag"); } }
        private string _sb_rsv;
        /// <summary>
        /// 申报备用
        /// </summary>
        public string sb_rsv { get { return _sb_rsv; } set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); } }
        private string _dzsbh;
        /// <summary>
        /// 电子申报号
        /// </summary>
        public string dzsbh { get { return _dzsbh; } set { _dzsbh = value; NotifyPropertyChanged("dzsbh"); } }
        private string _bsy;
        /// <summary>
        /// 操作员代码
        /// </summary>
        public string bsy { get { return _bsy; } set { _bsy = value; NotifyPropertyChanged("bsy"); } }
        /// <summary>
        /// Creation and update times are kept as strings exactly as assigned, with no parsing or
        /// formatting in this class.
        /// </summary>
        private string _AddTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get { return _AddTime; } set { _AddTime = value; NotifyPropertyChanged("AddTime"); } }
        private string _UpdateTime;
        /// <summary>
        /// 最近更新时间
        /// </summary>
        public string UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); } }
        /// <summary>
        /// 属性改动事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 创建实体
        /// </summary>
        public ProcessingOfMaterialsExemptionCertificateEntity()
        {
            // This runs inside the constructor, so no handler can be attached to PropertyChanged
            // yet. Any setter it reaches updates its field without anyone being notified.
            InitializeDataInfo(this);
        }

        /// <summary>
        /// 通知改动
        /// </summary>
        /// <param name="propertyName"></param>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot leave the invocation with null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 获得主关键字属性
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            string returnStr = null;
            // Scans the public properties and returns the name of the first one tagged "Key",
            // which here is "lljg_ID". Returns null when no property carries that tag.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                // Only non-inherited attributes are fetched, and only the first, o[0], is
                // compared. A property's Property tag therefore has to be its first attribute to
                // be seen by these lookups.
                object[] o = p.GetCustomAttributes(false);
                if (o.Length > 0)
                {
                    // String == is ordinal and case-sensitive, so a tag written as "key" would not
                    // match.
                    if ((o[0] as Property).Value == "Key")
                    {
                        returnStr = p.Name;
                        // The loop stops at the first match. If several properties were tagged
                        // "Key", only the first one returned by GetProperties would count.
                        break;
                    }
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 获得主键值
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            string value = null;
            // Uses the same scan as GetPrimaryKeyName but returns the tagged property's value
            // instead of its name, so the two methods refer to the same property. For example,
            // lljg_ID = "A1" gives "A1".
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] o = p.GetCustomAttributes(false);
                if (o.Length > 0)
                {
                    if ((o[0] as Property).Value == "Key")
                    {
                        // GetValue returns object; an unset lljg_ID (null) gives null.
                        value = p.GetValue(this, null)?.ToString();
                        break;
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// 根据的某个列的Property名称获取它的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetValue(string value)
        {
            // The argument is a tag value, not a property name, and is compared with each
            // property's first Property attribute. Only "Key", "ss_ym", "SBFlag" and "SHFlag"
            // resolve here. GetValue("Key") returns lljg_ID, while GetValue("jk_amt") finds no tag
            // and returns null.
            string returnValue = null;
            // 遍历属性判断特性值是否为该属性
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] o = p.GetCustomAttributes(false);
                if (o.Length > 0)
                {
                    if ((o[0] as Property).Value == value)
                    {
                        // For a string property holding null this gives null; a decimal property
                        // always yields text, e.g. jk_amt 12.50 gives "12.50".
                        returnValue = p.GetValue(this, null)?.ToString();
                        break;
                    }
                }
            }
            // Returns null both when no tag matches and when the matched property holds null, so a
            // caller cannot tell these cases apart from the result.
            return returnValue;
        }
        /// <summary>
        /// 获得数据库状态Property
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            // Gives the same result as GetValue("SBFlag"): the text of sb_flag, or null when no
            // property carries that tag.
            string returnValue = null;
            // 遍历属性判断特性值是否为该属性
            foreach (PropertyInfo p in this.GetType().GetProperties())
            {
                object[] o = p.GetCustomAttributes(false);
                if (o.Length > 0)
                {
                    if ((o[0] as Property).Value == "SBFlag")
                    {
                        // sb_flag is a string with no initial value, so a record whose SBFlag was
                        // never set gives null.
                        returnValue = p.GetValue(this, null)?.ToString();
                        break;
                    }
                }
            }
            // As with the other lookups, null here means either that no property is tagged
            // "SBFlag" or that sb_flag is unset.
            return returnValue;
        }
    }
}
