/*
 * Carries one row of risk data: a string ss_ym, a string fxdj and a decimal je. Each setter stores
 * the value and passes the property name to RaisePropertyChanged.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class GheEntity : ObservableObject
    {
        public GheEntity()
        {

        }
        private string _ss_ym;

        public string ss_ym
        {
            get { return _ss_ym; }
            set
            {
                _ss_ym = value;
                RaisePropertyChanged("ss_ym");
            }
        }

        private string _fxdj;

        public string fxdj
        {
            get { return _fxdj; }
            set
            {
                _fxdj = value;
                RaisePropertyChanged("fxdj");
            }
        }

        /// <summary>
        /// Because je is a decimal, it reads 0 rather than null before it is set.
        /// </summary>
        private decimal _je;

        public decimal je
        {
            get { return _je; }
            set
            {
                _je = value;
                RaisePropertyChanged("je");
            }
        }
       
    }
}
