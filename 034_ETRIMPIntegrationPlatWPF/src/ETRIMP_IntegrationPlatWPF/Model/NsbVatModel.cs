/*
 * Carries a taxpayer id, a period start and end as strings, and three decimal amounts. It derives
 * from ObservableObject, but none of its setters raise PropertyChanged. A binding therefore sees a
 * value only when it reads one, and later sets do not notify it.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class NsbVatModel : ObservableObject
    {
        private string _nsrsbh;//	纳税人识别号
        public string nsrsbh
        {
            set
            {
                _nsrsbh = value;
            }
            get
            {
                return _nsrsbh;
            }
        }

        /// <summary>
        /// skssqq and skssqz are plain strings, so nothing here checks their format or that the
        /// start comes before the end.
        /// </summary>
        private string _skssqq;//	税款所属期起
        public string skssqq
        {
            set
            {
                _skssqq = value;
            }
            get
            {
                return _skssqq;
            }
        }

        private string _skssqz;//	税款所属期止，
        public string skssqz
        {
            set
            {
                _skssqz = value;
            }
            get
            {
                return _skssqz;
            }
        }
        /// <summary>
        /// Decimals start at 0, so an amount that was never set cannot be told apart from a real
        /// zero.
        /// </summary>
        private decimal _qmldse;//	期末留抵税额
        public decimal qmldse
        {
            set
            {
                _qmldse = value;
            }
            get
            {
                return _qmldse;
            }
        }

        private decimal _bmzdkse;
        public decimal bmzdkse
        {
            set
            {
                _bmzdkse = value;
            }
            get
            {
                return _bmzdkse;
            }
        }

        /// <summary>
        /// Set and read directly, with no rounding or range check.
        /// </summary>
        private decimal _mdtbfckxse;
        public decimal mdtbfckxse
        {
            set
            {
                _mdtbfckxse = value;
            }
            get
            {
                return _mdtbfckxse;
            }
        }
    }
}
