using System;

namespace Entities.WM.RiskControlEntities
{
    //验证数据对象
    public class yzsj : ParentClass
    {
        /// <summary>
        /// Fields back the properties one to one; every setter stores the value and then raises a
        /// change notification, with no validation, trimming or equality check, so assigning the
        /// same value still notifies.
        /// </summary>
        private string recordId;
        private string shipContractId;
        private string billOfLadingNo;
        private string contractName;
        private string contractLogisticsName;
        private string shipperName;
        private string shipperAddress;
        private string consigneeName;
        private string consigneeAddress;
        private string goodsName;
        private decimal quantity;
        private decimal goodsWeight;
        private string handlerName;
        private DateTime? jbDate;
        private string opUser;
        private DateTime? opDate;
        private string tzUser;
        private DateTime? tzDate;
        private string _note;
        private string fjName;
        private bool haveFj;
        private string expressCompany;
        private DateTime? arrivalDate;
        private string projectContractId;
        private string projectContractNo;

        /// <summary>
        /// 验证数据ID(主键)
        /// </summary>
        [Property("Key")]
        public string yzsj_id
        {
            get { return recordId; }
            set
            {
                recordId = value;
                // The notification name is the column-style key "yzsj_id", not "RecordId";
                // anything listening by property name must use these keys, and renaming the C#
                // property alone leaves notifications unchanged.
                base.NotifyPropertyChanged("yzsj_id");
            }
        }
        /// <summary>
        /// 销售合同ID
        /// </summary>
        public string ckht_id
        {
            get { return shipContractId; }
            set
            {
                shipContractId = value;
                // Sales contract link; notified as "ckht_id", distinct from the "xmht_id" key used
                // by xmht_id below.
                base.NotifyPropertyChanged("ckht_id");
            }
        }

        /// <summary>
        /// 提单号
        /// </summary>
        public string tdh
        {
            get { return billOfLadingNo; }
            set
            {
                billOfLadingNo = value;
                base.NotifyPropertyChanged("tdh");
            }
        }

        /// <summary>
        /// 合同名称
        /// </summary>
        public string ht_mc
        {
            get { return contractName; }
            set
            {
                contractName = value;
                base.NotifyPropertyChanged("ht_mc");
            }
        }

        /// <summary>
        /// 合同名称文字模式
        /// </summary>
        public string ht_mc_wl
        {
            // Getter returns the raw stored string; null is passed through unchanged, like every
            // string property here.
            get { return  contractLogisticsName; }
            set
            {
                contractLogisticsName = value;
                // Shares the "ht_mc" prefix with ht_mc but uses its own key "ht_mc_wl", so
                // the two raise separate notifications.
                base.NotifyPropertyChanged("ht_mc_wl");
            }
        }

        /// <summary>
        /// 发货人
        /// </summary>
        public string fhr
        {
            get { return shipperName; }
            set
            {
                shipperName = value;
                base.NotifyPropertyChanged("fhr");
            }
        }

        /// <summary>
        /// 发货单位
        /// </summary>
        public string fhdz
        {
            get { return shipperAddress; }
            set
            {
                shipperAddress = value;
                base.NotifyPropertyChanged("fhdz");
            }
        }

        /// <summary>
        /// 收货人
        /// </summary>
        public string shr
        {
            get { return consigneeName; }
            set
            {
                consigneeName = value;
                base.NotifyPropertyChanged("shr");
            }
        }

        /// <summary>
        /// 收货单位
        /// </summary>
        public string shdz
        {
            get { return consigneeAddress; }
            set
            {
                consigneeAddress = value;
                base.NotifyPropertyChanged("shdz");
            }
        }

        /// <summary>
        /// 货物名称
        /// </summary>
        public string hw_mc
        {
            get { return goodsName; }
            set
            {
                goodsName = value;
                base.NotifyPropertyChanged("hw_mc");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qnt
        {
            get { return quantity; }
            set
            {
                // Decimal with no range check: zero and negative values are stored and notified as
                // given.
                quantity = value;
                base.NotifyPropertyChanged("qnt");
            }
        }

        /// <summary>
        /// 货物重量
        /// </summary>
        public decimal hw_mz
        {
            get { return goodsWeight; }
            set
            {
                // Weight is stored independently of qnt; nothing here derives one from the
                // other or keeps them consistent.
                goodsWeight = value;
                base.NotifyPropertyChanged("hw_mz");
            }
        }


        /// <summary>
        /// 经办人
        /// </summary>
        public string jbr
        {
            get { return handlerName; }
            set
            {
                handlerName = value;
                base.NotifyPropertyChanged("jbr");
            }
        }

        /// <summary>
        /// 经办日期
        /// </summary>
        public DateTime? jb_date
        {
            // Properties named in the column style, such as jb_date, notify under their own name,
            // so for these the property name and notification key match.
            get { return jbDate; }
            set
            {
                jbDate = value;              
                base.NotifyPropertyChanged("jb_date");
            }
        }
        
        /// <summary>
        /// 操作员
        /// </summary>
        public string op_user
        {
            get { return opUser; }
            set
            {
                // Operator and operation time are plain settable fields; this class never fills
                // them in itself.
                opUser = value;
                base.NotifyPropertyChanged("op_user");
            }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? op_date
        {
            get { return opDate; }
            set
            {
                opDate = value;
                base.NotifyPropertyChanged("op_date");
            }
        }

        /// <summary>
        /// 调整操作员
        /// </summary>
        public string tz_user
        {
            get { return tzUser; }
            set
            {
                tzUser = value;
                base.NotifyPropertyChanged("tz_user");
            }
        }

        /// <summary>
        /// 调整时间
        /// </summary>
        public DateTime? tz_date
        {
            get { return tzDate; }
            set
            {
                tzDate = value;
                base.NotifyPropertyChanged("tz_date");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set
            {
                _note = value;
                base.NotifyPropertyChanged("note");
            }
        }
        /// <summary>
        /// 附件
        /// </summary>
        public string fj_name
        {
            get { return fjName; }
            set
            {
                // fj_name and have_fj are set separately; setting one does not update the other,
                // so callers must keep them in step.
                fjName = value;
                base.NotifyPropertyChanged("fj_name");
            }
        }

        /// <summary>
        /// 是否附件
        /// </summary>
        public bool have_fj
        {
            get { return haveFj; }
            set
            {
                haveFj = value;
                base.NotifyPropertyChanged("have_fj");
            }
        }

        /// <summary>
        /// 快递公司
        /// </summary>
        public string kdgs
        {
            get { return expressCompany; }
            set
            {
                expressCompany = value;
                base.NotifyPropertyChanged("kdgs");
            }
        }

        /// <summary>
        /// The notification key for this property is "sjr", which does not follow the sjr
        /// name; listeners must match "sjr".
        /// </summary>
        public DateTime? sjr
        {
            get { return arrivalDate; }
            set
            {
                arrivalDate = value;
                base.NotifyPropertyChanged("sjr");
            }
        }

        /// <summary>
        /// 出口合同ID
        /// </summary>
        public string xmht_id
        {
            get { return projectContractId; }
            set
            {
                projectContractId = value;
                // Uses the same "xmht_id" and "xmht_no" keys as the change-request record, so both
                // records notify the same names for the project contract link.
                base.NotifyPropertyChanged("xmht_id");
            }
        }

        /// <summary>
        /// 贸易合同号
        /// </summary>
        public string xmht_no
        {
            get { return projectContractNo; }
            set
            {
                projectContractNo = value;
                base.NotifyPropertyChanged("xmht_no");
            }
        }

    
        #region 调用方使用的列
        private bool _PageState;
        private string _title_num;
        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string title_num { get { return _title_num; } set { _title_num = value; this.NotifyPropertyChanged("title_num"); } }
        #endregion
    }

}
