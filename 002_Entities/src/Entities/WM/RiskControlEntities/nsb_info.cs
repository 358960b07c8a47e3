using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// One monthly VAT return. Most setters raise a change notification through ParentClass, but
    /// the key, updateTime and jzbmzdkdje do not.
    /// </summary>
    public class nsb_info : ParentClass
    {
        #region 构造函数

        public nsb_info()
        {
        }

        #endregion

        #region 属性
        private string _nsb_id;
        /// <summary>
        /// Record key for the data access layer. Its setter raises no notification, so views bound
        /// to it will not refresh when it is reassigned.
        /// </summary>
        [Property("Key")]
        public string nsb_id
        {
            get { return this._nsb_id; }
            set { this._nsb_id = value; }
        }

        /// <summary>
        /// Kept as a string with no format check; whatever the caller puts in is stored as is.
        /// </summary>
        private string _nsb_ym;
        /// <summary>
        /// 年月
        /// </summary>
        public string sb_ym
        {
            get { return this._nsb_ym; }
            set
            {
                this._nsb_ym = value;
                // Raised as "sb_ym", which matches neither the field nor the property name. Any
                // listener watching this value must use that exact string.
                this.NotifyPropertyChanged("sb_ym");
            }
        }

        private decimal _sb_rmbje;
        /// <summary>
        /// 申报人民币金额
        /// </summary>
        public decimal rmb_amt
        {
            get { return this._sb_rmbje; }
            set
            {
                this._sb_rmbje = value;
                // Raised as "rmb_amt", and the cumulative amount below as "rmb_amt_lj". Neither
                // matches its property name.
                this.NotifyPropertyChanged("rmb_amt");
            }
        }

        /// <summary>
        /// The cumulative value is stored independently. Setting rmb_amt does not add to it, so
        /// the caller must keep the two consistent.
        /// </summary>
        private decimal _sb_rmbje_lj;
        /// <summary>
        /// 申报累计人民币金额
        /// </summary>
        public decimal rmb_amt_lj
        {
            get { return this._sb_rmbje_lj; }
            set
            {
                this._sb_rmbje_lj = value;
                this.NotifyPropertyChanged("rmb_amt_lj");
            }
        }
        private decimal _sb_bmzdkse;
        /// <summary>
        /// 申报本月抵扣税额
        /// </summary>
        public decimal bmzdkse
        {
            get { return this._sb_bmzdkse; }
            set
            {
                this._sb_bmzdkse = value;
                // Raised as "bmzdkse", without the sb_ prefix the field carries. The other tax
                // amounts follow the same pattern.
                this.NotifyPropertyChanged("bmzdkse");
            }
        }

        private decimal _sb_bmzdkse_lj;
        /// <summary>
        /// 申报本月累计抵扣税额
        /// </summary>
        public decimal bmzdkse_lj
        {
            get { return this._sb_bmzdkse_lj; }
            set
            {
                this._sb_bmzdkse_lj = value;
                this.NotifyPropertyChanged("bmzdkse_lj");
            }
        }

        private decimal _sb_xxse;
        /// <summary>
        /// 申报销项税额
        /// </summary>
        public decimal xxse
        {
            get { return this._sb_xxse; }
            set
            {
                this._sb_xxse = value;
                this.NotifyPropertyChanged("xxse");
            }
        }

        private decimal _sb_jxse;
        /// <summary>
        /// 申报进项税额
        /// </summary>
        public decimal jxse
        {
            get { return this._sb_jxse; }
            set
            {
                this._sb_jxse = value;
                this.NotifyPropertyChanged("jxse");
            }
        }

        private decimal _sb_sqldse;
        /// <summary>
        /// 申报上期留抵税额
        /// </summary>
        public decimal sqldse
        {
            get { return this._sb_sqldse; }
            set
            {
                this._sb_sqldse = value;
                this.NotifyPropertyChanged("sqldse");
            }
        }

        private decimal _sb_jxsezc;
        /// <summary>
        /// 申报进项税额转出
        /// </summary>
        public decimal jxsezc
        {
            get { return this._sb_jxsezc; }
            set
            {
                this._sb_jxsezc = value;
                this.NotifyPropertyChanged("jxsezc");
            }
        }

        private decimal _sb_ytse;
        /// <summary>
        /// 申报应退税额
        /// </summary>
        public decimal ytse
        {
            get { return this._sb_ytse; }
            set
            {
                this._sb_ytse = value;
                this.NotifyPropertyChanged("ytse");
            }
        }

        private decimal _sb_cbse;
        /// <summary>
        /// 申报免税税额
        /// </summary>
        public decimal cbse
        {
            get { return this._sb_cbse; }
            set
            {
                this._sb_cbse = value;
                this.NotifyPropertyChanged("cbse");
            }
        }
        private decimal _sb_ydkse;
        /// <summary>
        /// 申报已抵扣税额
        /// </summary>
        public decimal ydkse
        {
            get { return this._sb_ydkse; }
            set
            {
                this._sb_ydkse = value;
                this.NotifyPropertyChanged("ydkse");
            }
        }

        private decimal _sb_sdkse;
        /// <summary>
        /// 申报实际抵扣税额
        /// </summary>
        public decimal sdkse
        {
            get { return this._sb_sdkse; }
            set
            {
                this._sb_sdkse = value;
                this.NotifyPropertyChanged("sdkse");
            }
        }

        /// <summary>
        /// Stored as given; nothing here works it out from output tax, input tax and carry-over.
        /// </summary>
        private decimal _sb_ynse;
        /// <summary>
        /// 申报应纳税额
        /// </summary>
        public decimal ynse
        {
            get { return this._sb_ynse; }
            set
            {
                this._sb_ynse = value;
                this.NotifyPropertyChanged("ynse");
            }
        }

        /// <summary>
        /// Ending carry-over is also stored directly, with no link to sqldse or the other amounts.
        /// </summary>
        private decimal _sb_qmldse;
        /// <summary>
        /// 申报期末留抵税额
        /// </summary>
        public decimal qmldse
        {
            get { return this._sb_qmldse; }
            set
            {
                this._sb_qmldse = value;
                this.NotifyPropertyChanged("qmldse");
            }
        }
        /// <summary>
        /// Free-text flags with no allowed set enforced here. Any string, including null, is
        /// accepted.
        /// </summary>
        private string _sb_flag;
        /// <summary>
        /// 申报标记
        /// </summary>
        public string sb_flag
        {
            get { return this._sb_flag; }
            set
            {
                this._sb_flag = value;
                this.NotifyPropertyChanged("sb_flag");
            }
        }

        private string _sh_flag;
        /// <summary>
        /// 审核标记
        /// </summary>
        public string sh_flag
        {
            get { return this._sh_flag; }
            set
            {
                this._sh_flag = value;
                this.NotifyPropertyChanged("sh_flag");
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

        private string _flag;
        /// <summary>
        /// 标记
        /// </summary>
        public string flag
        {
            get { return this._flag; }
            set
            {
                this._flag = value;
                this.NotifyPropertyChanged("flag");
            }
        }
        /// <summary>
        /// Held as a string rather than a DateTime, so no parsing or ordering is applied. Its
        /// setter raises no change notification.
        /// </summary>
        private string _UpdateTime;
        /// <summary>
        /// 更新时间
        /// </summary>
        public string updateTime
        {
            get { return this._UpdateTime; }
            set
            {
                this._UpdateTime = value;
            }
        }

        /// <summary>
        /// Plain auto-style property with no notification; bound views will not see changes to it.
        /// </summary>
        private decimal _jzbmzdkdje;
        public decimal jzbmzdkdje
        {
            get { return _jzbmzdkdje; }
            set { _jzbmzdkdje = value; }
        }

        #endregion
    
        #region 调用方使用的列
        private string _ordernumber;
        public string ordernumber { get { return _ordernumber; } set { _ordernumber = value; this.NotifyPropertyChanged("ordernumber"); } }
        #endregion
    }
}
