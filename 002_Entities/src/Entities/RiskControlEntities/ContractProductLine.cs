/*
 * Holds one product line of a purchase-sales contract as an entity that raises change
 * notifications. Each setter stores its value in a private backing field and then calls the
 * inherited NotifyPropertyChanged with a short field-style name, which is not always the
 * property's own name. ContractProductId is tagged with Property("Key"), and ContractId links the
 * line to its contract. No setter validates its input, compares it with the old value or derives
 * one value from another, so Amount is never recalculated from Quantity and Price.
 */
using System;

namespace Entities.RiskControlEntities
{
    /// <summary>
    /// Every setter below relies on NotifyPropertyChanged, which comes from ParentClass.
    /// </summary>
    public class ContractProductLine : ParentClass
    {
        #region 构造函数

        public ContractProductLine()
        {
        }

        #endregion

        #region 属性
        private string _gxht_cpqd_id;
        /// <summary>
        /// 购销合同产品清单ID
        /// </summary>
        [Property("Key")]
        public string ContractProductId
        {
            get { return this._gxht_cpqd_id; }
            set
            {
                // The field is assigned before the notification, so a handler that reads
                // ContractProductId during the notification already sees the new value.
                this._gxht_cpqd_id = value;
                // The string passed is gxht_cpqd_id, not ContractProductId, so code that matches
                // on the notified name must use these field-style names; they differ from the
                // property names for ContractId, Specification, Quantity, Price and Amount as
                // well.
                this.NotifyPropertyChanged("gxht_cpqd_id");
            }
        }

        private string _gxht_id;
        /// <summary>
        /// 购销合同序列号
        /// </summary>
        public string ContractId
        {
            get { return this._gxht_id; }
            set
            {
                this._gxht_id = value;
                // No equality check is made, so assigning the same value again still raises a
                // notification.
                this.NotifyPropertyChanged("gxht_id");
            }
        }

        private string _cmname;
        /// <summary>
        /// 品名
        /// </summary>
        public string cmname
        {
            get { return this._cmname; }
            set
            {
                this._cmname = value;
                this.NotifyPropertyChanged("cmname");
            }
        }


        private string _ggxh;
        /// <summary>
        /// 规格型号
        /// </summary>
        public string Specification
        {
            get { return this._ggxh; }
            set
            {
                this._ggxh = value;
                this.NotifyPropertyChanged("ggxh");
            }
        }

        private string _unitcode;
        /// <summary>
        /// 计量单位
        /// </summary>
        public string unitcode
        {
            get { return this._unitcode; }
            set
            {
                this._unitcode = value;
                this.NotifyPropertyChanged("unitcode");
            }
        }

        /// <summary>
        /// A decimal defaults to 0, so a quantity that was never set looks the same as an explicit
        /// zero.
        /// </summary>
        private decimal _qnt;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            get { return this._qnt; }
            set
            {
                this._qnt = value;
                this.NotifyPropertyChanged("qnt");
            }
        }

        private decimal _pri;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price
        {
            get { return this._pri; }
            set
            {
                this._pri = value;
                this.NotifyPropertyChanged("pri");
            }
        }

        /// <summary>
        /// Amount is stored exactly as given, so after setting Quantity 3 and Price 12.50 it stays
        /// whatever it was until a caller assigns 37.50 itself.
        /// </summary>
        private decimal _je;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount
        {
            get { return this._je; }
            set
            {
                this._je = value;
                this.NotifyPropertyChanged("je");
            }
        }

        private string _op_user;
        /// <summary>
        /// 操作员
        /// </summary>
        public string op_user
        {
            get { return this._op_user; }
            set
            {
                this._op_user = value;
                this.NotifyPropertyChanged("op_user");
            }
        }

        /// <summary>
        /// Nullable, so null marks an operation date that was never recorded, which the decimal
        /// properties above cannot express.
        /// </summary>
        private DateTime? _op_date;
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? op_date
        {
            get { return this._op_date; }
            set
            {
                this._op_date = value;
                this.NotifyPropertyChanged("op_date");
            }
        }

        private string _tz_user;
        /// <summary>
        /// 调整员
        /// </summary>
        public string tz_user
        {
            get { return this._tz_user; }
            set
            {
                this._tz_user = value;
                this.NotifyPropertyChanged("tz_user");
            }
        }

        /// <summary>
        /// Set independently of tz_user, so nothing keeps the adjuster and the adjustment date in
        /// step.
        /// </summary>
        private DateTime? _tz_date;
        /// <summary>
        /// 调整日期
        /// </summary>
        public DateTime? tz_date
        {
            get { return this._tz_date; }
            set
            {
                this._tz_date = value;
                this.NotifyPropertyChanged("tz_date");
            }
        }

        private string _note;
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return this._note; }
            set
            {
                this._note = value;
                this.NotifyPropertyChanged("note");
            }
        }
        #endregion
    }
}
