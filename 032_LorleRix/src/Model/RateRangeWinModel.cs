/*
 * Holds the state for a rate-range window: start and end dates, one data table, and two visibility
 * flags, one for a connection error and one for a check box in the range grid. Every setter stores
 * its value and then calls RaisePropertyChanged with the property name, without checking whether
 * the value changed.
 */
namespace LorleRix.Model
{
    using ElraDor.Helper;
    using System;
    using System.Data;
    using System.Windows;

    public class RateRangeWinModel : ObservableObject
    {
        private Visibility _connErrorVisibility = Visibility.Hidden;
        private DateTime _dateStart;
        private DateTime _dateEnd;
        private DataTable _dataTable;
        /// <summary>
        /// Also starts Hidden, so the grid check box stays undrawn until something sets it to
        /// Visible.
        /// </summary>
        private Visibility _rangeDataGridCheckBoxVisibility = Visibility.Hidden;

        public Visibility ConnErrorVisibility
        {
            get { return this._connErrorVisibility; }
            set
            {
                this._connErrorVisibility = value;
                this.RaisePropertyChanged("ConnErrorVisibility");
            }
        }

        public DateTime DateStart
        {
            get { return _dateStart; }
            set
            {
                _dateStart = value;
                RaisePropertyChanged("DateStart");
            }
        }

        public DateTime DateEnd
        {
            get { return _dateEnd; }
            set
            {
                _dateEnd = value;
                RaisePropertyChanged("DateEnd");
            }
        }

        public DataTable RangeDataTable
        {
            get { return _dataTable; }
            set
            {
                _dataTable = value;
                RaisePropertyChanged("RangeDataTable");
            }
        }

        public Visibility RangeDataGridCheckBoxVisibility
        {
            get { return _rangeDataGridCheckBoxVisibility; }
            set
            {
                _rangeDataGridCheckBoxVisibility = value;
                RaisePropertyChanged("RangeDataGridCheckBoxVisibility");
            }
        }
        public RateRangeWinModel()
        {
            // Goes back to the 1st of the current month at the current time of day: on the 5th, 1
            // - 5 gives -4 days, which lands on the 1st.
            DateStart = DateTime.Now.AddDays(1 - DateTime.Now.Day);
            DateEnd = DateTime.Now;
            RangeDataTable = new DataTable();
        }
    }
}
