/*
 * Holds the state for a rate-contract window: two dates, two data tables, a list of
 * RateContractEntity items and a flag for showing a connection error bar. Each property setter
 * stores its value and then calls RaisePropertyChanged with the property's name. It does this on
 * every assignment, even when the value is unchanged. The constructor assigns every property, so
 * none of them reads null after construction.
 */
namespace LorleRix.Model
{
    using ElraDor.Helper;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows;

    public class RateContractWinModel : ObservableObject
    {
        /// <summary>
        /// Starts as Hidden, which in WPF keeps the element's layout space but does not draw it.
        /// </summary>
        private Visibility _connErrorVisibility = Visibility.Hidden;
        /// <summary>
        /// Backs DateFirst, and _dateSearchOut backs DateSecond.
        /// </summary>
        private DateTime _dateSearchIn;
        private DateTime _dateSearchOut;
        private ObservableCollection<RateContractEntity> _rateContractList;
        /// <summary>
        /// Backs FirstDataTable, and _dataTableOut backs SecondDataTable.
        /// </summary>
        private DataTable _dataTableIn;
        private DataTable _dataTableOut;

        /// <summary>
        /// Controls whether the message bar visibility or not
        /// </summary>
        public Visibility ConnErrorVisibility
        {
            get { return this._connErrorVisibility; }
            set
            {
                this._connErrorVisibility = value;
                this.RaisePropertyChanged("ConnErrorVisibility");
            }
        }

        public DateTime DateFirst
        {
            get { return _dateSearchIn; }
            set
            {
                _dateSearchIn = value;
                RaisePropertyChanged("DateFirst");
            }
        }

        public DateTime DateSecond
        {
            get { return _dateSearchOut; }
            set
            {
                _dateSearchOut = value;
                RaisePropertyChanged("DateSecond");
            }
        }

        public DataTable FirstDataTable
        {
            get { return _dataTableIn; }
            set
            {
                _dataTableIn = value;
                RaisePropertyChanged("FirstDataTable");
            }
        }

        public DataTable SecondDataTable
        {
            get { return _dataTableOut; }
            set
            {
                _dataTableOut = value;
                RaisePropertyChanged("SecondDataTable");
            }
        }

        public ObservableCollection<RateContractEntity> RateContractEntities
        {
            get { return _rateContractList; }
            set
            {
                _rateContractList = value;
                this.RaisePropertyChanged("RateContractEntities");
            }
        }
        public RateContractWinModel()
        {
            // Moves back to day 1 of the current month and keeps the time of day: on the 17th, 1 -
            // 17 gives -16 days, which lands on the 1st.
            DateFirst = DateTime.Now.AddDays(1 - DateTime.Now.Day);
            DateSecond = DateTime.Now;
            RateContractEntities = new ObservableCollection<RateContractEntity>();
            FirstDataTable = new DataTable();
            SecondDataTable = new DataTable();
        }
    }
}
