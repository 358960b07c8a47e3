/*
 * Builds a twelve-item month overview for a selected year and exposes it for binding. The
 * constructor sets the year to the current one and loads at once, and the year commands shift the
 * year and reload. Each load creates one item per month with a state taken from the year and
 * today's month. Unless the year is in the future, it then queries a table chosen by the system
 * type and adds the matching rows' amounts onto the items.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    class MonthlyOverviewViewModel : ObservableObject
    {
        private readonly IntelligentReportDataCheckLogic dataCheckLogic;
        /// <summary>
        /// After each load this holds exactly twelve items in month order, so month m sits at index
        /// m - 1. The row loops below depend on that.
        /// </summary>
        private ObservableCollection<MonthlyDataBase> monthlyItemsSourece;
        private int year;
        /// <summary>
        /// Thirteen entries, read by month number 1 to 12, so the entry at index 0 is never read.
        /// </summary>
        private List<int> monthDayIndex;

        public MonthlyOverviewViewModel()
        {
            dataCheckLogic = new IntelligentReportDataCheckLogic();
            monthlyItemsSourece = new ObservableCollection<MonthlyDataBase>();
            year = DateTime.Now.Year;

            this.monthDayIndex = new List<int>
            {
                0,15,22,15,18,15,15,16,15,17,24,15,17
            };

            // A full load, including the database query, runs during construction.
            LoadMonthlyData();
        }

        public ObservableCollection<MonthlyDataBase> MonthlyItemsSourece
        {
            get
            {
                return monthlyItemsSourece;
            }
            set
            {
                monthlyItemsSourece = value;
                base.RaisePropertyChanged("MonthlyItemsSourece");
            }
        }

        public int Year
        {
            get
            {
                return year;
            }
            // Only notifies the view and does not reload, so code that changes the year must call
            // LoadMonthlyData itself, as both year commands do.
            set
            {
                year = value;
                base.RaisePropertyChanged("Year");
            }
        }

        public void LoadMonthlyData()
        {
            // Clearing the existing collection instead of replacing it keeps the view bound to the
            // same instance.
            MonthlyItemsSourece.Clear();
            DateTime now = DateTime.Now;
            int currentMonth = now.Month;

            for (int month = 1; month <= 12; month++)
            {
                MonthlyDataBase item = new MonthlyDataBase();
                item.Month = month;

                int selectedYear = Year;
                // For the current year, months before today's month are Pass, today's month is
                // Current and later months are After. Every month of any other year starts as
                // Pass.
                if (selectedYear.Equals(DateTime.Now.Year))
                {
                    if (month < currentMonth)
                    {
                        item.MonthState = MonthState.Pass;
                    }
                    else if (month == currentMonth)
                    {
                        item.MonthState = MonthState.Current;
                    }
                    else
                    {
                        item.MonthState = MonthState.After;
                    }
                }
                else
                {
                    item.MonthState = MonthState.Pass;
                }

                if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.Local)
                {
                    item.ManufacturingVisibility = Visibility.Collapsed;
                }
                else
                {
                    item.ManufacturingVisibility = Visibility.Visible;
                }

                item.SbqDay = this.monthDayIndex[month];
                // For earlier years this visibility is collapsed. Otherwise the item keeps the
                // value it was created with.
                if (Year < DateTime.Now.Year)
                {
                    item.SbqEndVisibility = Visibility.Collapsed;
                }
                this.MonthlyItemsSourece.Add(item);
            }

            // Future years show only the freshly built items and never query.
            if (Year > DateTime.Now.Year)
            {
                return;
            }

            DataSet dataSet = new DataSet();
            // The system type picks which table is read and which three amounts are summed. It
            // matches the manufacturing visibility choice above.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.Local)
            {
                dataSet = dataCheckLogic.QueryTableDataSet(GetString(13442), "");
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // The period text splits into its first four characters as the year and the
                    // rest as the month. For example, 202403 gives year 2024 and month 3, which
                    // lands on index 2. Non-numeric text makes Convert.ToInt16 throw, and a month
                    // outside 1 to 12 makes the indexer below throw.
                    int rowYear = Convert.ToInt16(row[GetString(16866)].ToString().Substring(0, 4));
                    int rowMonth = Convert.ToInt16(row[GetString(16866)].ToString().Substring(4));
                    if (rowYear != Year)
                    {
                        continue;
                    }

                    MonthlyDataBase item = this.MonthlyItemsSourece[rowMonth - 1];
                    // Amounts are added rather than assigned, so several rows for one month
                    // accumulate.
                    item.Ck_amt = item.Ck_amt + CommonFunctions.ToDecimal(row[GetString(50182)].ToString());
                    item.Amt = item.Amt + CommonFunctions.ToDecimal(row[GetString(31764)].ToString());
                    item.Ts_amt = item.Ts_amt + CommonFunctions.ToDecimal(row[GetString(33448)].ToString());

                    // A Pass month that has at least one row becomes Before. A Current month keeps
                    // its state.
                    if (item.MonthState.Equals(MonthState.Pass))
                    {
                        item.MonthState = MonthState.Before;
                    }
                    else if (Year < DateTime.Now.Year)
                    {
                        item.MonthState = MonthState.Before;
                    }
                }
            }
            else
            {
                dataSet = dataCheckLogic.QueryTableDataSet(GetString(11484), "");
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Uses the same year and month split as the other branch, converted with
                    // CommonFunctions.ToInt.
                    int rowYear = CommonFunctions.ToInt(row[GetString(16866)].ToString().Substring(0, 4));
                    int rowMonth = CommonFunctions.ToInt(row[GetString(16866)].ToString().Substring(4));
                    if (rowYear != Year)
                    {
                        continue;
                    }
                    if (Year > DateTime.Now.Year)
                    {
                        continue;
                    }

                    MonthlyDataBase item = this.MonthlyItemsSourece[rowMonth - 1];
                    item.Rmb_amt = item.Rmb_amt + CommonFunctions.ToDecimal(row[GetString(19244)].ToString());
                    item.Bmzdkse = item.Bmzdkse + CommonFunctions.ToDecimal(row[GetString(139684)].ToString());
                    item.Ytse = item.Ytse + CommonFunctions.ToDecimal(row[GetString(140102)].ToString());

                    if (item.MonthState.Equals(MonthState.Pass))
                    {
                        item.MonthState = MonthState.Before;
                    }
                    else if (Year < DateTime.Now.Year)
                    {
                        item.MonthState = MonthState.Before;
                    }
                }
            }
        }

        /// <summary>
        /// A new RelayCommand is created on every read of this property.
        /// </summary>
        public RelayCommand YearUpCommand
        {
            get
            {
                return new RelayCommand(YearUp);
            }
        }

        public RelayCommand YearDownCommand
        {
            get
            {
                return new RelayCommand(YearDown);
            }
        }

        private void YearUp()
        {
            // Steps forward one year but never past the current year. A later year is pulled back
            // to the current one.
            if (Year < DateTime.Now.Year)
            {
                Year++;
            }
            else
            {
                Year = DateTime.Now.Year;
            }
            LoadMonthlyData();
        }

        private void YearDown()
        {
            // There is no lower bound, and each step down reloads and queries again.
            Year--;
            LoadMonthlyData();
        }

        private static string GetString(int id)
        {
            return (string)StringResources.HiddenStrings.Get(id);
        }
    }
}
