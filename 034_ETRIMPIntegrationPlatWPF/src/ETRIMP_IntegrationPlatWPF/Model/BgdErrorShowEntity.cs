/*
 * Holds bgd_no, spxh, lj_date, usd_amt and a BgdErrorType for one row, so that a WPF view can bind
 * to it through ObservableObject. Each of the four data setters raises PropertyChanged under its
 * own property name. The error type setter only stores its value. The constructor runs the flag
 * reset before any caller can set a property.
 */
using System;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class BgdErrorShowEntity : ObservableObject
    {
        /// <summary>
        /// Starts as UnKnow, so an entity that nobody classifies reports that value.
        /// </summary>
        private BgdErrorType _bgdErrorType = BgdErrorType.UnKnow;
        public BgdErrorType bgdErrorType
        {
            // Stores the value without raising PropertyChanged, unlike the four setters below.
            set
            {
                _bgdErrorType = value;
            }
            get
            {
                return _bgdErrorType;
            }
        }
        private string _bgd_no;
        /// <summary>
        /// 报关单号
        /// </summary>
        public string bgd_no
        {
            set
            {
                _bgd_no = value;
                // The string must match the property name exactly, or listeners bound to bgd_no
                // get no update; the same holds for each setter below.
                RaisePropertyChanged("bgd_no");
            }
            get
            {
                return _bgd_no;
            }
        }

        private string _spxh;
        /// <summary>
        /// 流水单号
        /// </summary>
        public string spxh
        {
            set
            {
                _spxh = value;
                RaisePropertyChanged("spxh");
            }
            get
            {
                return _spxh;
            }
        }

        /// <summary>
        /// DateTime is a value type, so before any set this holds default(DateTime), not null.
        /// </summary>
        private DateTime _lj_date;
        /// <summary>
        /// 上传时间
        /// </summary>
        public DateTime lj_date
        {
            set
            {
                _lj_date = value;
                RaisePropertyChanged("lj_date");
            }
            get
            {
                return _lj_date;
            }
        }

        private decimal _usd_amt;
        /// <summary>
        /// 报关单美元金额
        /// </summary>
        public decimal usd_amt
        {
            set
            {
                _usd_amt= value;
                RaisePropertyChanged("usd_amt");
            }
            get
            {
                return _usd_amt;
            }
        }

        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private void OnForm_InformationCompleted()
        {
            ErrorFlags.SetAll(this, false);
        }

        /// <summary>
        /// Runs the reset here so the state is fixed before any binding reads the object.
        /// </summary>
        public BgdErrorShowEntity()
        {
            //默认自动初始化
            OnForm_InformationCompleted();
        }
    }
}
