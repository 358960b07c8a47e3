/*
 * Holds six independent boolean flags, each behind a property whose setter stores the value and
 * then calls RaisePropertyChanged with that property's name. No flag is computed from another, and
 * every one starts false because the constructor assigns none.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class ghs_hmdErrorEntity : ObservableObject
    {
        private bool _nsrdj_no;
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            // The setter does not compare old and new values, so assigning the value a flag
            // already holds still calls RaisePropertyChanged.
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _nsrmc;  

        public bool nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; RaisePropertyChanged("nsrmc"); }
        }
        private bool _acc_no;

        public bool acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
        }

        private bool _nsrxydj;
        public bool nsrxydj
        {
            get { return _nsrxydj; }
            set { _nsrxydj = value; RaisePropertyChanged("nsrxydj"); }
        }

        private bool _sqr;
        public bool sqr
        {
            get { return _sqr; }
            set { _sqr = value; RaisePropertyChanged("sqr"); }
        }

        private bool _sq_date;
        public bool sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; RaisePropertyChanged("sq_date"); }
        }

        public ghs_hmdErrorEntity()
        {
        }
    }
}
