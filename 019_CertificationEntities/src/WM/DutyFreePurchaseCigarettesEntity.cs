using System.ComponentModel;
using Annotations;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 免税购进卷烟实体
    /// </summary>
    public class DutyFreePurchaseCigarettesEntity : INotifyPropertyChanged, IDataInfo
    {
        private bool _selected;
        public bool Selected
        {
            get { return this._selected; }
            set
            {
                // The event fires on every set, even when the value is unchanged.
                this._selected = value;
                this.NotifyPropertyChanged("Selected");
            }
        }

        #region 报文字段

        private string _recordId;
        /// <summary>
        /// 主键
        /// </summary>
        [Label("Key")]
        public string RecordId
        {
            get { return _recordId; }
            // RecordId raises no change notification, so a bound view does not refresh when it is
            // set.
            set
            {
                _recordId = value;
            }
        }

        private string _belongingMonth;
        /// <summary>
        /// 所属年月
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            get
            {
                return this._belongingMonth;
            }
            set
            {
                this._belongingMonth = value;
                // From here on, most setters raise the message field code (such as "ss_ym")
                // instead of the C# property name, so a listener must watch for that string. Only
                // Selected and the lower-case properties raise their own names.
                this.NotifyPropertyChanged("ss_ym");
            }
        }
        private string _insuranceNo;
        public string sb_no
        {
            get
            {
                return this._insuranceNo;
            }
            set
            {
                this._insuranceNo = value;
                this.NotifyPropertyChanged("sb_no");
            }
        }
        private string _serialNo;
        /// <summary>
        /// 流水号
        /// </summary>
        public string SerialNo
        {
            get
            {
                return this._serialNo;
            }
            set
            {
                this._serialNo = value;
                this.NotifyPropertyChanged("no");
            }
        }
        private string _taxpayerNo;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string TaxpayerNo
        {
            get
            {
                return this._taxpayerNo;
            }
            set
            {
                this._taxpayerNo = value;
                this.NotifyPropertyChanged("sc_nsr_no");
            }
        }
        private string _sc_cpname;
        /// <summary>
        /// 商店名称
        /// </summary>
        public string sc_cpname
        {
            get
            {
                return this._sc_cpname;
            }
            set
            {
                this._sc_cpname = value;
                this.NotifyPropertyChanged("sc_cpname");
            }
        }
        private string _item_no;
        /// <summary>
        /// 商店流水号
        /// </summary>
        public string item_no
        {
            get
            {
                return this._item_no;
            }
            set
            {
                this._item_no = value;
                this.NotifyPropertyChanged("item_no");
            }
        }
        private string _cmcode;
        /// <summary>
        /// 商品自编码
        /// </summary>
        public string cmcode
        {
            get
            {
                return this._cmcode;
            }
            set
            {
                this._cmcode = value;
                this.NotifyPropertyChanged("cmcode");
            }
        }
        private string _cmname;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string cmname
        {
            get
            {
                return this._cmname;
            }
            set
            {
                this._cmname = value;
                this.NotifyPropertyChanged("cmname");
            }
        }
        private string _cmunit;
        /// <summary>
        /// 计量单位代码
        /// </summary>
        public string cmunit
        {
            get
            {
                return this._cmunit;
            }
            set
            {
                this._cmunit = value;
                this.NotifyPropertyChanged("cmunit");
            }
        }
        private string _batch;
        /// <summary>
        /// 批号序号
        /// </summary>
        public string Batch
        {
            get
            {
                return this._batch;
            }
            set
            {
                this._batch = value;
                this.NotifyPropertyChanged("ph");
            }
        }
        private decimal _quantity;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                this._quantity = value;
                this.NotifyPropertyChanged("qnt");
            }
        }
        private decimal _price;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price
        {
            get
            {
                return this._price;
            }
            set
            {
                this._price = value;
                this.NotifyPropertyChanged("pri");
            }
        }
        private decimal _amount;
        /// <summary>
        /// 总价
        /// </summary>
        public decimal Amount
        {
            get
            {
                return this._amount;
            }
            // Amount is stored as given. Changing Quantity or Price does not recompute it, so a
            // quantity of 10 at a price of 2.5 leaves Amount at whatever was last set rather than
            // 25.
            set
            {
                this._amount = value;
                this.NotifyPropertyChanged("amt");
            }
        }
        private decimal _purchaseQuantity;
        /// <summary>
        /// 购进数量
        /// </summary>
        public decimal PurchaseQuantity
        {
            get
            {
                return this._purchaseQuantity;
            }
            set
            {
                this._purchaseQuantity = value;
                this.NotifyPropertyChanged("jh_qnt");
            }
        }
        private decimal _declaredQuantity;
        /// <summary>
        /// 申报数量
        /// </summary>
        public decimal DeclaredQuantity
        {
            get
            {
                return this._declaredQuantity;
            }
            set
            {
                this._declaredQuantity = value;
                this.NotifyPropertyChanged("kj_qnt");
            }
        }
        private string _sb_swname;
        public string sb_swname
        {
            get
            {
                return this._sb_swname;
            }
            set
            {
                this._sb_swname = value;
                this.NotifyPropertyChanged("sb_swname");
            }
        }
        private string _note;
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get
            {
                return this._note;
            }
            set
            {
                this._note = value;
                this.NotifyPropertyChanged("note");
            }
        }
        private string _receiptNo;
        /// <summary>
        /// 凭证号
        /// </summary>
        public string ReceiptNo
        {
            get
            {
                return this._receiptNo;
            }
            set
            {
                this._receiptNo = value;
                this.NotifyPropertyChanged("ycj_no");
            }
        }

        private string _sb_flag;
        /// <summary>
        /// 申报标志
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get
            {
                return this._sb_flag;
            }
            set
            {
                this._sb_flag = value;
                this.NotifyPropertyChanged("sb_flag");
            }
        }

        private string _sh_flag;
        /// <summary>
        /// 审核状态
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                this.NotifyPropertyChanged("sh_flag");
            }
        }


        private string _flag;
        /// <summary>
        /// 删除标志
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                this.NotifyPropertyChanged("flag");
            }
        }


        private string _reservedCode;
        /// <summary>
        /// 保留字段
        /// </summary>
        public string ReservedCode
        {
            get { return _reservedCode; }
            set
            {
                _reservedCode = value;
                this.NotifyPropertyChanged("sb_rsv");
            }
        }

        private string _operator;
        /// <summary>
        /// 办税员
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set
            {
                _operator = value;
                this.NotifyPropertyChanged("bsy");
            }
        }

        private string _addTime;
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            // Like RecordId, AddTime and UpdateTime raise no notification.
            set
            {
                _addTime = value;
            }
        }
        private string _updateTime;
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
            }
        }
        #endregion

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知属性变更方法
        /// </summary>
        /// <param name="propertyName"></param>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps the call working if the last handler is
            // removed on another thread between the null check and the call.
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public string GetPrimaryKeyName()
        {
            // GetProperties returns public properties in no guaranteed order. If two properties
            // carried the same label, which one is returned would not be fixed. Here only RecordId
            // carries "Key".
            var pInfos = this.GetType().GetProperties();
            foreach (var pInfo in pInfos)
            {
                var stFlgs = pInfo.GetCustomAttributes(false);
                if (stFlgs.Length <= 0)
                    continue;
                // Only the first attribute of each property is read, and it is cast with "as". An
                // attributed property whose first attribute is not a LabelAttribute makes this
                // throw NullReferenceException. Labels are compared case-sensitively.
                if ((stFlgs[0] as LabelAttribute).GetLabel() != "Key")
                    continue;
                var colName = "zyjy_ID"; // the table's key column (the edit dialog's key field), not the property RecordId
                return colName;
            }
            return null;
        }

        public string GetPrimaryKeyValue()
        {
            var pInfos = this.GetType().GetProperties();
            foreach (var pInfo in pInfos)
            {
                var stFlgs = pInfo.GetCustomAttributes(false);
                if (stFlgs.Length <= 0)
                    continue;
                if ((stFlgs[0] as LabelAttribute).GetLabel() != "Key")
                    continue;
                // Returns null while RecordId is null, and when no property is labelled "Key".
                var value = pInfo.GetValue(this, null)?.ToString();
                return value;
            }
            return null;
        }

        public string GetSBFlagValue()
        {
            var pInfos = this.GetType().GetProperties();
            foreach (var pInfo in pInfos)
            {
                var stFlgs = pInfo.GetCustomAttributes(false);
                if (stFlgs.Length <= 0)
                    continue;
                if ((stFlgs[0] as LabelAttribute).GetLabel() != "SBFlag")
                    continue;
                // The same rule applies here: an unset sb_flag gives null.
                var value = pInfo.GetValue(this, null)?.ToString();
                return value;
            }
            return null;
        }

        /// <summary>
        /// The argument is matched against Label values, not property names or notification
        /// strings. In this class the labels are "Key", "ss_ym", "SBFlag" and "SHFlag".
        /// GetValue("ss_ym") returns ss_ym, while GetValue("sb_no") returns null because
        /// sb_no has no label.
        /// </summary>
        public string GetValue(string value)
        {
            var pInfos = this.GetType().GetProperties();
            foreach (var pInfo in pInfos)
            {
                var stFlgs = pInfo.GetCustomAttributes(false);
                if (stFlgs.Length <= 0)
                    continue;
                if ((stFlgs[0] as LabelAttribute).GetLabel() != value)
                    continue;
                // An unset labelled property gives null.
                var res = pInfo.GetValue(this, null)?.ToString();
                return res;
            }
            return null;
        }
    }
}
