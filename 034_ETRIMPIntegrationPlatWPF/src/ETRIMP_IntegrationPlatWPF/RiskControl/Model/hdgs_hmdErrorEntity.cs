/*
 * Holds nine boolean flags whose names all also appear on hdgsErrorEntity, each behind a property
 * that stores the value and calls RaisePropertyChanged with its own name on every assignment, even
 * when the value does not change. The flags are independent of one another, and nothing here
 * copies values to or from hdgsErrorEntity.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class hdgs_hmdErrorEntity : ObservableObject
    {
        private bool _hd_mc;
        public bool hd_mc
        {
            get { return _hd_mc; }
            set { _hd_mc = value; RaisePropertyChanged("hd_mc"); }
        }

        private bool _nsrdj_no;
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            // The string passed must be kept equal to the property name by hand, because it is a
            // literal rather than derived from the property.
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _scjydz;

        public bool scjydz
        {
            get { return _scjydz; }
            set { _scjydz = value; RaisePropertyChanged("scjydz"); }
        }

        private bool _lxr;
        public bool lxr
        {
            get { return _lxr; }
            set { _lxr = value; RaisePropertyChanged("lxr"); }
        }

        private bool _lxdh;

        public bool lxdh
        {
            get { return _lxdh; }
            set { _lxdh = value; RaisePropertyChanged("lxdh"); }
        }

        private bool _khh;

        public bool khh
        {
            get { return _khh; }
            set { _khh = value; RaisePropertyChanged("khh"); }
        }

        private bool _acc_no;

        public bool acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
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

        /// <summary>
        /// With no assignments in the constructor, all nine flags start at false.
        /// </summary>
        public hdgs_hmdErrorEntity()
        {
        }
    }
}
