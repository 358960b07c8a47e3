/*
 * Observable holder for five product totals, one per risk level from high to low, for display.
 * Each setter stores the value and then raises a change notification with the property's name, so
 * bound views refresh; the notification fires even when the value is unchanged. Nothing here
 * checks the five counts or relates them to one another.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class FxCpxxCountShowEntity : ObservableObject
    {
        private int _highFxCpxxCount;
        /// <summary>
        /// 高风险产品总数
        /// </summary>
        public int highFxCpxxCount
        {
            get { return _highFxCpxxCount; }
            set
            {
                _highFxCpxxCount = value;
                // The string passed must match the property name exactly, or bindings on this
                // property will not update.
                RaisePropertyChanged("highFxCpxxCount");
            }
        }

        private int _mediumHighFxCpxxCount;
        /// <summary>
        /// 较高风险产品总数
        /// </summary>
        public int mediumHighFxCpxxCount
        {
            get { return _mediumHighFxCpxxCount; }
            set
            {
                _mediumHighFxCpxxCount = value;
                RaisePropertyChanged("mediumHighFxCpxxCount");
            }
        }

        private int _mediumFxCpxxCount;
        /// <summary>
        /// 中风险产品总数
        /// </summary>
        public int mediumFxCpxxCount
        {
            get { return _mediumFxCpxxCount; }
            set
            {
                _mediumFxCpxxCount = value;
                RaisePropertyChanged("mediumFxCpxxCount");
            }
        }

        private int _mediumLowFxCpxxCount;
        /// <summary>
        /// 较低风险产品总数
        /// </summary>
        public int mediumLowFxCpxxCount
        {
            get { return _mediumLowFxCpxxCount; }
            set
            {
                _mediumLowFxCpxxCount = value;
                RaisePropertyChanged("mediumLowFxCpxxCount");
            }
        }

        private int _lowFxCpxxyCount;
        /// <summary>
        /// 低风险产品总数
        /// </summary>
        public int lowFxCpxxyCount
        {
            get { return _lowFxCpxxyCount; }
            set
            {
                _lowFxCpxxyCount = value;
                // The notified name repeats the property's spelling, including the y in
                // lowFxCpxxyCount, so renaming one without the other silently stops updates.
                RaisePropertyChanged("lowFxCpxxyCount");
            }
        }
    }
}
