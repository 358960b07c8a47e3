using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 经办票 增值费
    /// </summary>
    public class zzf : ParentClass
    {
        #region variable
        private string _zzf_id;
        private string _fylx;
        private string _fynr;
        private string _kplx;
        private string _zyfp_no;
        private DateTime ? _kprq;
        private decimal _amt;
        private decimal _sl;
        private decimal _se;
        private string _xfswsbh;
        private string _xfmc;
        private string _qsym;
        private string _jzym;
        #endregion

        #region property
        /// <summary>
        /// Marked as the key, so each invoice line is identified by zzf_id alone.
        /// </summary>
        [Property("Key")]
        public string zzf_id
        {
            get { return _zzf_id; }
            // Listeners receive "zzf_id" here, never "InvoiceId", so bindings must use the field
            // name.
            set { _zzf_id = value; NotifyPropertyChanged("zzf_id"); }
        }
        /// <summary>
        /// 费用类型
        /// </summary>
        public string fylx
        {
            get { return _fylx; }
            set
            {
                // Stored before fynr is derived, so listeners of "fynr" already see the new
                // expense type.
                _fylx = value;
                // Only the two known types fill the item content; any other value, including null,
                // clears it, overwriting whatever fynr held before.
                if (value == "服务费")
                {
                    fynr = "1、代办增值费用";
                }
                else if (value == "技术费")
                {
                    fynr = "2、技术服务费";
                }
                else
                {
                    fynr = "";
                }
                // Fires after "fynr", so a change of expense type always raises two notifications.
                NotifyPropertyChanged("fylx");
            }
        }
        /// <summary>
        /// // 费用内容
        /// </summary>
        public string fynr
        {
            get { return _fynr; }
            // fynr can still be set directly, but the next fylx assignment replaces
            // it.
            set { _fynr = value; NotifyPropertyChanged("fynr"); }
        }
        /// <summary>
        /// 发票类型
        /// </summary>
        public string kplx
        {
            get { return _kplx; }
            set { _kplx = value; NotifyPropertyChanged("kplx");}
        }
        /// <summary>
        /// 增票发票号码 
        /// </summary>
        public string zyfp_no
        {
            get { return _zyfp_no; }
            set { _zyfp_no = value; NotifyPropertyChanged("zyfp_no");}
        }
        /// <summary>
        /// // 开票日期
        /// </summary>
        public DateTime? kprq
        {
            get { return _kprq; }
            set { _kprq = value; NotifyPropertyChanged("kprq");}
        }
        /// <summary>
        /// 价税合计
        /// </summary>
        public decimal amt
        {
            // amt is the total including tax; no setter here recomputes se from amt
            // and sl, so callers keep the three consistent.
            get { return _amt; }
            set {  _amt= value;NotifyPropertyChanged("amt"); }
        }
        /// <summary>
        /// // 税率
        /// </summary>
        public decimal sl
        {
            get { return _sl; }
            set {_sl= value; NotifyPropertyChanged("sl");  }
        }
        /// <summary>
        /// // 税额
        /// </summary>
        public decimal se
        {
            get { return _se; }
            set {  _se = value;   NotifyPropertyChanged("se"); }
        }
        /// <summary>
        /// 销方识别号
        /// </summary>
        public string xfswsbh
        {
            get { return _xfswsbh; }
            set {
                _xfswsbh = value; NotifyPropertyChanged("xfswsbh"); 
            }
        }
        /// <summary>
        /// 销方名称
        /// </summary>
        public string xfmc
        {
            get { return _xfmc; }
            set
            {
                _xfmc = value;
                NotifyPropertyChanged("xfmc");
            }
        }
        public string qsym
        {
            get { return _qsym; }
            set {
                _qsym = value; NotifyPropertyChanged("qsym");
            }
        }
        public string jzym
        {
            get { return _jzym; }
            set {
                _jzym = value;
                NotifyPropertyChanged("jzym");
            }
        }
        #endregion

    

        /// <summary>
        /// 金额、税率列名（编辑框按列名命名）
        /// </summary>
        public const string FieldName_Amt = "amt";
        public const string FieldName_Sl = "sl";
    }
}
