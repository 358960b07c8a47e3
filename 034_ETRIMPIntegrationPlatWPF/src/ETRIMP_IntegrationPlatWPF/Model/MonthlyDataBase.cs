/*
 * Holds one month's figures for binding in the WPF view: six decimal amounts, a month number, a
 * month state, a day count and two Visibility values. Each setter stores the value. All of them
 * except Month, MonthState and SbqDay also raise PropertyChanged with the property's own name, so
 * only those eight properties refresh controls already bound to them when they change.
 */
using ElraDor.Helper;
using System;

namespace ETRIMP_IntegrationPlatWPF.Model
{
   public class MonthlyDataBase: ObservableObject
    {
        private decimal _ck_amt;
        public decimal Ck_amt
        {
            get { return _ck_amt; }
            set
            {
                _ck_amt = value;
                // The string passed here is the name bindings listen for, so it has to stay in
                // step with the property name if the property is ever renamed.
                RaisePropertyChanged("Ck_amt");
            }
        }

        private decimal _amt;

        public decimal Amt
        {
            get { return _amt; }
            set
            {
                _amt = value;
                RaisePropertyChanged("Amt");
            }
        }

        private decimal _ts_amt;
        public decimal Ts_amt
        {
            get { return _ts_amt; }
            set
            {
                _ts_amt = value;
                RaisePropertyChanged("Ts_amt");
            }
        }

        private decimal _rmb_amt;
        public decimal Rmb_amt
        {
            get { return _rmb_amt; }
            set
            {
                _rmb_amt = value;
                RaisePropertyChanged("Rmb_amt");
            }
        }

        private decimal _bmzdkse;
        public decimal Bmzdkse
        {
            get { return _bmzdkse; }
            set
            {
                _bmzdkse = value;
                RaisePropertyChanged("Bmzdkse");
            }
        }

        private decimal _ytse;
        public decimal Ytse
        {
            get { return _ytse; }
            set
            {
                _ytse = value;
                RaisePropertyChanged("Ytse");
            }
        }

        private int _month;
        public int Month
        {
            get { return _month; }
            set
            {
                // No change notification is raised here, so a control already bound to Month is
                // not told when the value changes.
                _month = value;
            }
        }
        /// <summary>
        /// Until it is set, this holds Visibility.Visible, the enum's zero value, so a control
        /// bound to it starts out shown.
        /// </summary>
        private System.Windows.Visibility _manufacturingVisibility;
        public System.Windows.Visibility  ManufacturingVisibility
        {
            get { return _manufacturingVisibility; }
            set
            {
                _manufacturingVisibility = value;
                RaisePropertyChanged("ManufacturingVisibility");
            }
        }

        /// <summary>
        /// Typed as the base Enum, so any enum value can be stored, and a reader has to know which
        /// enum was stored to cast it back. Like Month, it does not notify.
        /// </summary>
        private Enum _monthState;
        public Enum MonthState
        {
            get { return _monthState; }
            set
            {
                _monthState = value;
            }
        }

        /// <summary>
        /// Like Month and MonthState, this is set without raising PropertyChanged.
        /// </summary>
        private int _sbqDay;
        public int SbqDay
        {
            get { return _sbqDay; }
            set
            {
                _sbqDay = value;
            }
        }


        /// <summary>
        /// Also defaults to Visibility.Visible until it is assigned.
        /// </summary>
        private System.Windows.Visibility _sbqEndVisibility;
        public System.Windows.Visibility SbqEndVisibility
        {
            get { return _sbqEndVisibility; }
            set
            {
                _sbqEndVisibility = value;
                RaisePropertyChanged("SbqEndVisibility");
            }
        }
    }
}
