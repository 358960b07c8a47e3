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
        /// <summary>
        /// Each setter raises PropertyChanged with a name that must match the property, or bound
        /// views stop updating.
        /// </summary>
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
        /// Nullable; Convert.ToDateTime on a null value gives DateTime.MinValue, so a header can be
        /// saved without a real date.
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
        /// Replacing the list raises PropertyChanged, but adding or removing items does not, since
        /// this is a plain List.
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
                _glxxList = value;
                this.RaisePropertyChanged("glxxList");
            }
        }


    }
}
