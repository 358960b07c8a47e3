/*
 * Holds one selectable row of rate data for data binding: a code and a name, two rates and a
 * difference, and each raises a change notification so bound views refresh. Nothing here computes
 * Difference from Rate1 and Rate2, so it changes only when it is assigned.
 */
using ElraDor.Helper;

namespace LorleRix.Model
{
    public class RateContractEntity : ObservableObject
    {
        private bool _selected;
        /// <summary>
        /// Every setter here stores the value first and then raises PropertyChanged with the
        /// property's own name, even when the value has not changed. The string passed must match
        /// the property name exactly, or bindings will not refresh.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                base.RaisePropertyChanged("Selected");
            }
        }

        private string _bicode;
        public string BiCode
        {
            get
            {
                return _bicode;
            }
            set
            {
                _bicode = value;
                base.RaisePropertyChanged("BiCode");
            }
        }

        private string _biname;
        public string BiName
        {
            get
            {
                return _biname;
            }
            set
            {
                _biname = value;
                base.RaisePropertyChanged("BiName");
            }
        }

        private decimal _hl1;
        public decimal Rate1
        {
            get
            {
                return _hl1;
            }
            set
            {
                _hl1 = value;
                base.RaisePropertyChanged("Rate1");
            }
        }

        private decimal _hl2;
        public decimal Rate2
        {
            get
            {
                return _hl2;
            }
            set
            {
                _hl2 = value;
                base.RaisePropertyChanged("Rate2");
            }
        }

        private decimal _difference;
        public decimal Difference
        {
            get
            {
                return _difference;
            }
            set
            {
                _difference = value;
                base.RaisePropertyChanged("Difference");
            }
        }

        public RateContractEntity()
        {
        }
    }
}
