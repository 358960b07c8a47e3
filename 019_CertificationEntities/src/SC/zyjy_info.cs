/*
 * Holds one row of record data as a bindable model: string and decimal fields sit behind
 * properties whose setters raise PropertyChanged, and four properties carry Label attributes. The
 * lookup methods at the end scan the public properties by reflection and find values by label
 * rather than by property name, such as "Key" for the identifier and "SBFlag" for the reporting
 * flag, or any label passed to GetValue. Most setters announce the field's short name rather than
 * the property name. ItemId, AddTime and UpdateTime announce nothing.
 */
using CustomsDeclaration.Annotations;
using Annotations;
using System.ComponentModel;
using System.Reflection;

namespace CertificationEntities.SC
{
    /// <summary>
    /// Implements INotifyPropertyChanged so a view can bind to it. The four public Get methods take
    /// their answers from Label attributes, not from the fields directly.
    /// </summary>
    public class zyjy_info : INotifyPropertyChanged, IDataInfo
    {
        #region Model

        /// <summary>
        /// _zyjy_id backs ItemId, the only property labelled "Key". The key lookups reach it
        /// through reflection, not by reading this field.
        /// </summary>
        private string _zyjy_id;
        private string _ss_ym;
        private string _sb_no;
        private string _no;
        private string _sc_nsr_no;
        private string _sc_cpname;
        private string _item_no;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _ph;
        /// <summary>
        /// Decimal fields start at zero, so an unset quantity, price or amount reads as 0, not as
        /// missing.
        /// </summary>
        private decimal _qnt;
        private decimal _pri;
        private decimal _amt;
        private decimal _jh_qnt;
        private decimal _kj_qnt;
        private string _sb_swname;
        private string _note;
        private string _ycj_no;
        private string _sb_flag;
        private string _sh_flag;
        private string _flag;
        private string _sb_rsv;
        private string _bsy;
        private string _addtime;
        private string _updatetime;
        [Label("Key")]
        public string ItemId
        {
            get { return _zyjy_id; }
            // This setter raises no PropertyChanged, so a bound view is not told when the key
            // changes.
            set { _zyjy_id = value; }
        }
        /// <summary>
        /// 申请书编码
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            get { return _ss_ym; }
            // Raises "ss_ym", matching the label on this property.
            set { _ss_ym = value; NotifyPropertyChanged("ss_ym"); }
        }
        /// <summary>
        /// 所属申报编号
        /// </summary>
        public string sb_no
        {
            get { return _sb_no; }
            // Each setter raises PropertyChanged even when the new value equals the old one.
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }
        /// <summary>
        /// 申请书编号
        /// </summary>
        public string Number
        {
            get { return _no; }
            // The event carries "no", the field's short name, not "Number", so a listener
            // filtering on "Number" will not match. The same holds for every renamed property
            // below, such as Quantity raising "qnt".
            set { _no = value; NotifyPropertyChanged("no"); }
        }
        /// <summary>
        /// 上传企业备案号
        /// </summary>
        public string TaxpayerNo
        {
            get { return _sc_nsr_no; }
            set { _sc_nsr_no = value; NotifyPropertyChanged("sc_nsr_no"); }
        }
        public string sc_cpname
        {
            get { return _sc_cpname; }
            set { _sc_cpname = value; NotifyPropertyChanged("sc_cpname"); }
        }
        /// <summary>
        /// 商品项号
        /// </summary>
        public string item_no
        {
            get { return _item_no; }
            set { _item_no = value; NotifyPropertyChanged("item_no"); }
        }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }

        /// <summary>
        /// 商品名称(规格型号)
        /// </summary>
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }
        /// <summary>
        /// 申报计量单位
        /// </summary>
        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }
        /// <summary>
        /// 批号
        /// </summary>
        public string BatchNo
        {
            get { return _ph; }
            set { _ph = value; NotifyPropertyChanged("ph"); }
        }
        /// <summary>
        /// 申请数量
        /// </summary>
        public decimal Quantity
        {
            get { return _qnt; }
            set { _qnt = value; NotifyPropertyChanged("qnt"); }
        }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price
        {
            get { return _pri; }
            set { _pri = value; NotifyPropertyChanged("pri"); }
        }
        /// <summary>
        /// 总价
        /// </summary>
        public decimal Amount
        {
            get { return _amt; }
            // Amount is kept as set. Changing Quantity or Price does not recompute it, so the
            // caller must keep the three in step.
            set { _amt = value; NotifyPropertyChanged("amt"); }
        }
        /// <summary>
        /// 进货数量
        /// </summary>
        public decimal PurchaseQuantity
        {
            get { return _jh_qnt; }
            set { _jh_qnt = value; NotifyPropertyChanged("jh_qnt"); }
        }
        /// <summary>
        /// 库存数量
        /// </summary>
        public decimal DeclaredQuantity
        {
            get { return _kj_qnt; }
            set { _kj_qnt = value; NotifyPropertyChanged("kj_qnt"); }
        }
        /// <summary>
        /// 所属申报商户
        /// </summary>
        public string sb_swname
        {
            get { return _sb_swname; }
            set { _sb_swname = value; NotifyPropertyChanged("sb_swname"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        /// <summary>
        /// 进口报关单编号
        /// </summary>
        public string ReferenceNo
        {
            get { return _ycj_no; }
            set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); }
        }
        /// <summary>
        /// 上报国检标记
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            // GetSBFlagValue and GetValue("SBFlag") both read this value through its label.
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }
        /// <summary>
        /// 审核状态
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            // GetValue("SHFlag") reads this value through its label. No dedicated method exists
            // for it.
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }
        /// <summary>
        /// 返回状态
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        /// <summary>
        /// 反馈过程信息
        /// </summary>
        public string DeclarationReserve
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }
        /// <summary>
        /// 补送原因
        /// </summary>
        public string Operator
        {
            get { return _bsy; }
            set { _bsy = value; NotifyPropertyChanged("bsy"); }
        }
        /// <summary>
        /// 建立时间
        /// </summary>
        public string AddTime
        {
            get { return _addtime; }
            // AddTime and UpdateTime are plain strings set without notification, and no format is
            // enforced here.
            set { _addtime = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return _updatetime; }
            set { _updatetime = value; }
        }
        /// <summary>
        /// _Selected has no label, so none of the label lookups can return it.
        /// </summary>
        private bool _Selected;
        /// <summary>
        /// 界面显示属性是否选择
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; NotifyPropertyChanged("Selected"); }
        }

        /// <summary>
        /// 属性变化通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null test and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Model

        #region 取得实体主键、SQL的Where语句
        /// <summary>
        /// 取得实体主键
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            // GetProperties returns only public properties here, so the private fields and the
            // PropertyChanged event are never examined. Its order is not fixed, but the four
            // labels are distinct, so the first match is the only match.
            PropertyInfo[] propertys = this.GetType().GetProperties();
            object[] objs;
            foreach (PropertyInfo p in propertys)
            {
                // Only the first attribute of each property is read, and it is cast with as. Any
                // attributed property must therefore carry LabelAttribute as its first attribute
                // for this lookup to work.
                objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if ((objs[0] as LabelAttribute).GetLabel() == "Key")
                    {
                        return "NID"; // the table's key column (the edit dialog's key field), not the property name
                    }
                }
            }
            // Reached only when no property is labelled "Key". The caller then gets null rather
            // than an exception.
            return null;
        }
        /// <summary>
        /// 取得实体主键value
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] propertys = this.GetType().GetProperties();
            object[] objs;
            string pk = null;
            foreach (PropertyInfo p in propertys)
            {
                objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if ((objs[0] as LabelAttribute).GetLabel() == "Key")
                    {
                        // The value is converted with ToString; an unset ItemId gives null.
                        pk = p.GetValue(this, null)?.ToString();
                        // The loop stops at the first "Key" property. With ItemId as the only one,
                        // an ItemId of "A1" returns "A1".
                        break;
                    }
                }
            }
            return pk;
        }

        /// <summary>
        /// 取得实体标记字段
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            // Same scan as GetPrimaryKeyValue, but for the "SBFlag" label, which here sits on
            // sb_flag. The result matches GetValue("SBFlag").
            PropertyInfo[] propertys = this.GetType().GetProperties();
            object[] objs;
            string pk = null;
            foreach (PropertyInfo p in propertys)
            {
                objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if ((objs[0] as LabelAttribute).GetLabel() == "SBFlag")
                    {
                        pk = p.GetValue(this, null)?.ToString();
                        break;
                    }
                }
            }
            // Returns null both when sb_flag is unset and when no property carries the label, so
            // the caller cannot tell the two apart.
            return pk;
        }

        /// <summary>
        /// 取得实体的value
        /// </summary>
        /// <returns></returns>
        public string GetValue(string value)
        {
            // The argument is a label, not a property name. Here "Key", "ss_ym", "SBFlag" and
            // "SHFlag" match. For example, GetValue("SHFlag") returns sh_flag, and
            // GetValue("ss_ym") returns null.
            PropertyInfo[] propertys = this.GetType().GetProperties();
            object[] objs;
            string pk = null;
            foreach (PropertyInfo p in propertys)
            {
                objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if ((objs[0] as LabelAttribute).GetLabel() == value)
                    {
                        // A decimal property would come back through ToString. All four labelled
                        // properties here are strings, so their values are returned unchanged.
                        pk = p.GetValue(this, null)?.ToString();
                        break;
                    }
                }
            }
            // Null also when no label matches. GetValue("Number") returns null because Number
            // carries no label, even though it holds a value.
            return pk;
        }
        #endregion

    }
}
