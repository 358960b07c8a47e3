/*
 * Holds one invoice's detail for WPF binding. Each setter stores the new value and then raises
 * PropertyChanged with the property's name, with no check for an unchanged value, so every
 * assignment notifies the bound views. Some fields look alike, such as fp_dm and fpdm or kp_date
 * and kprq, but each has its own backing field and setting one never updates the other.
 * CreateDeclareSqlDataFp reads only fp_no, fp_dm, kp_date and glxxList.
 */
using ElraDor.Helper;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 发票明细信息
    /// </summary>
    public class FpDetailInfo : ObservableObject
    {
        private string _kp_hzd_id;
        /// <summary>
        /// 红字发票ID
        /// </summary>
        public string kp_hzd_id
        {
            get
            {
                return _kp_hzd_id;
            }
            set
            {
                _kp_hzd_id = value;
                // The string must match the property name exactly, or views bound to kp_hzd_id
                // will not refresh.
                this.RaisePropertyChanged("kp_hzd_id");
            }
        }

        private string _fp_no;
        /// <summary>
        /// 红字发票号码
        /// </summary>
        public string fp_no
        {
            get
            {
                return _fp_no;
            }
            set
            {
                _fp_no = value;
                this.RaisePropertyChanged("fp_no");
            }
        }

        private string _fp_dm;
        /// <summary>
        /// 发票代码
        /// </summary>
        public string fp_dm
        {
            get
            {
                return _fp_dm;
            }
            set
            {
                _fp_dm = value;
                this.RaisePropertyChanged("fp_dm");
            }
        }

        /// <summary>
        /// Nullable. When CreateDeclareSqlDataFp passes a null date to Convert.ToDateTime, it
        /// becomes DateTime.MinValue instead of failing.
        /// </summary>
        private DateTime? _kp_date;
        /// <summary>
        /// 开票日期
        /// </summary>
        public DateTime? kp_date
        {
            get
            {
                return _kp_date;
            }
            set
            {
                _kp_date = value;
                this.RaisePropertyChanged("kp_date");
            }
        }

        /// <summary>
        /// Starts as null. CreateDeclareSqlDataFp loops over it and sums it without a null check,
        /// so it must be assigned before that call.
        /// </summary>
        private List<kp_tzd_glxx> _glxxList;
        /// <summary>
        /// 关联信息
        /// </summary>
        public List<kp_tzd_glxx> glxxList
        {
            get
            {
                return _glxxList;
            }
            set
            {
                // A notification is raised only when the whole list is replaced. Adding or
                // removing items on the same List raises nothing, so views bound to it will not
                // update.
                _glxxList = value;
                this.RaisePropertyChanged("glxxList");
            }
        }



        /// <summary>
        /// Separate from fp_dm, so the two invoice-code fields can hold different values.
        /// </summary>
        private string _fpdm;
        /// <summary>
        /// 发票代码
        /// </summary>
        public string fpdm
        {
            get { return _fpdm; }
            set { _fpdm = value; this.RaisePropertyChanged("fpdm"); }
        }

        private string _fphm;
        /// <summary>
        /// 发票号码
        /// </summary>
        public string fphm
        {
            get { return _fphm; }
            set { _fphm = value; this.RaisePropertyChanged("fphm"); }
        }

        private string _fpzt_dm;
        /// <summary>
        /// 发票状态代码
        /// </summary>
        public string fpzt_dm
        {
            get { return _fpzt_dm; }
            set { _fpzt_dm = value; this.RaisePropertyChanged("fpzt_dm"); }
        }

        /// <summary>
        /// Separate from kp_date and not read by CreateDeclareSqlDataFp.
        /// </summary>
        private DateTime? _kprq;
        /// <summary>
        /// 开票日期
        /// </summary>
        public DateTime? kprq
        {
            get { return _kprq; }
            set { _kprq = value; this.RaisePropertyChanged("kprq"); }
        }

        /// <summary>
        /// A decimal, so it reads as 0 until it is set, never null.
        /// </summary>
        private decimal _amount;
        /// <summary>
        /// 冲红金额合计
        /// </summary>
        public decimal amount
        {
            get { return _amount; }
            set { _amount = value; this.RaisePropertyChanged("amount"); }
        }

        private string _kp_fpdm_dm;
        /// <summary>
        /// 开票发票代码
        /// </summary>
        public string kp_fpdm_dm
        {
            get { return _kp_fpdm_dm; }
            set { _kp_fpdm_dm = value; this.RaisePropertyChanged("kp_fpdm_dm"); }
        }

        private string _kp_fphm_hm;
        /// <summary>
        /// 开票发票号码
        /// </summary>
        public string kp_fphm_hm
        {
            get { return _kp_fphm_hm; }
            set { _kp_fphm_hm = value; this.RaisePropertyChanged("kp_fphm_hm"); }
        }

        private string _kp_hzd_bh;
        /// <summary>
        /// 红字信息表编号
        /// </summary>
        public string kp_hzd_bh
        {
            get { return _kp_hzd_bh; }
            set { _kp_hzd_bh = value; this.RaisePropertyChanged("kp_hzd_bh"); }
        }
    }
}
