/*
 * Holds one row of daily-rate data: a time text, a code, a name, a decimal rate and two values for
 * a bar. Each setter stores its field and then calls RaisePropertyChanged with the property's
 * name, whether or not the value changed.
 */
namespace LorleRix.Model
{
    using ElraDor.Helper;
    using System.Windows;

    public class RateDayEntity : ObservableObject
    {
        private string _rateTime;
        private string _biCode;
        private string _biName;
        /// <summary>
        /// Stored as decimal, so the rate keeps its decimal digits exactly rather than as binary
        /// floating point.
        /// </summary>
        private decimal _rate;
        /// <summary>
        /// Starts Hidden; BarValue starts at 0, and the string fields stay null until they are
        /// assigned.
        /// </summary>
        private Visibility _barVisibility = Visibility.Hidden;
        private int _barValue;

        public string RateTime
        {
            get { return _rateTime; }
            set
            {
                _rateTime = value;
                RaisePropertyChanged("RateTime");
            }
        }

        public string BiCode
        {
            get { return _biCode; }
            set
            {
                _biCode = value;
                RaisePropertyChanged("BiCode");
            }
        }

        public string BiName
        {
            get { return _biName; }
            set
            {
                _biName = value;
                RaisePropertyChanged("BiName");
            }
        }

        public decimal Rate
        {
            get { return _rate; }
            set
            {
                _rate = value;
                RaisePropertyChanged("Rate");
            }
        }

        public Visibility BarVisibility
        {
            get { return _barVisibility; }
            set
            {
                _barVisibility = value;
                RaisePropertyChanged("BarVisibility");
            }
        }

        public int BarValue
        {
            get { return _barValue; }
            set
            {
                _barValue = value;
                RaisePropertyChanged("BarValue");
            }
        }
    }
}
