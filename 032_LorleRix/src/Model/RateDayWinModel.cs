/*
 * Holds the state for a daily-rate window: an input date, a list of RateDayEntity rows, a data
 * table and a connection-error visibility flag. Each setter calls RaisePropertyChanged with its
 * property's name.
 */
namespace LorleRix.Model
{
    using ElraDor.Helper;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows;

    public class RateDayWinModel : ObservableObject
    {
        private DateTime _dateInput;
        private ObservableCollection<RateDayEntity> _rateDayList;
        private DataTable _dataTable;
        private Visibility _connErrorVisibility = Visibility.Hidden;
        public DateTime DateInput
        {
            get { return this._dateInput; }
            set
            {
                this._dateInput = value;
                this.RaisePropertyChanged("DateInput");
            }
        }

        public ObservableCollection<RateDayEntity> RateDayEntities
        {
            get { return _rateDayList; }
            set
            {
                _rateDayList = value;
                this.RaisePropertyChanged("RateDayEntities");
            }
        }

        /// <summary>
        /// The constructor does not set this table, so it reads null until something assigns one.
        /// </summary>
        public DataTable RateDayTable
        {
            get { return _dataTable; }
            set
            {
                _dataTable = value;
                RaisePropertyChanged("RateDayTable");
            }
        }

        public Visibility ConnErrorVisibility
        {
            get { return _connErrorVisibility; }
            set
            {
                _connErrorVisibility = value;
                RaisePropertyChanged("ConnErrorVisibility");
            }
        }
        public RateDayWinModel()
        {
            // AddMonths keeps the day and time but clamps to the last day of the earlier month, so
            // the 31st becomes the 30th when that month has 30 days.
            DateInput = DateTime.Now.AddMonths(-1);
            RateDayEntities = new ObservableCollection<RateDayEntity>();
        }
    }
}
