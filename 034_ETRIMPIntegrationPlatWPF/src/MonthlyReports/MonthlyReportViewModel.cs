/*
 * Builds a list of twelve month entries for the selected year and marks each month as past,
 * current or later relative to today. It then adds up the amounts from a data query into the
 * matching month. The global declaration system type decides the query, the fields that are summed
 * and whether the manufacturing column shows. The year-up and year-down commands change Year and
 * rebuild the whole list. The constructor sets the year before it calls RefreshMonthlyItems, so
 * the first list is always for the current year.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ETRIMP_Common;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace MonthlyReports
{
    class MonthlyReportViewModel : ObservableObject
    {
        private readonly DradaZo.IntelligentReportDataCheckLogic reportDataCheckLogic;


        private int year;
        private List<int> declarationDays;
        private ObservableCollection<MonthlyDataBase> monthlyItemsSource;


        public MonthlyReportViewModel()
        {
            reportDataCheckLogic = new IntelligentReportDataCheckLogic();
            // The collection must exist before RefreshMonthlyItems runs, because that method
            // clears it first.
            MonthlyItemsSourece = new ObservableCollection<MonthlyDataBase>();
            year = DateTime.Now.Year;
            // The list has 13 entries so that the month number 1 to 12 can be used directly as the
            // index. Index 0 is never read.
            this.declarationDays = new List<int>() { 0, 15, 22, 15, 18, 15, 15, 16, 15, 17, 24, 15, 17 };
            RefreshMonthlyItems();
        }

        public System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.MonthlyDataBase> MonthlyItemsSourece
        {
            get { return monthlyItemsSource; }
            set
            {
                monthlyItemsSource = value;
                base.RaisePropertyChanged("MonthlyItemsSourece");
            }
        }

        public int Year
        {
            get { return year; }
            set { year = value; this.RaisePropertyChanged("Year"); }
        }

        public void RefreshMonthlyItems()
        {
            // Clearing and refilling keeps the same collection instance in place. The setter only
            // raises a change when a new instance is assigned.
            MonthlyItemsSourece.Clear();
            int currentMonth = DateTime.Now.Month;
            for (int dex = 1; dex <= 12; dex++)
            {
                MonthlyDataBase monthlyData = new MonthlyDataBase();
                monthlyData.Month = dex;

                // Months are compared with today only in the current year. In every other year,
                // past or future, all twelve months start as Pass.
                if (Year.Equals(DateTime.Now.Year))
                {
                    if (dex < currentMonth)
                    {
                        monthlyData.MonthState = MonthState.Pass;
                    }
                    else if (dex == currentMonth)
                    {
                        monthlyData.MonthState = MonthState.Current;
                    }
                    else
                    {
                        monthlyData.MonthState = MonthState.After;
                    }
                }
                else
                {
                    monthlyData.MonthState = MonthState.Pass;
                }

                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SB2003)
                {
                    monthlyData.ManufacturingVisibility = Visibility.Visible;
                }
                else
                {
                    monthlyData.ManufacturingVisibility = Visibility.Collapsed;
                }
                monthlyData.SbqDay = declarationDays[dex];

                // SbqEndVisibility is set only for past years. Otherwise it keeps whatever value a
                // new MonthlyDataBase starts with.
                if (Year < DateTime.Now.Year)
                {
                    monthlyData.SbqEndVisibility = Visibility.Collapsed;
                }
                MonthlyItemsSourece.Add(monthlyData);
            }

            // A future year shows the empty month list and never runs the query.
            if (Year > DateTime.Now.Year)
                return;

            DataSet ds;
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SB2003)
            {
                ds = reportDataCheckLogic.QueryTableDataSet("ReportJcsjByAllDate2003", "");
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    // ENTRY_DATE is read as four year digits followed by the month. For example,
                    // "202403" gives year 2024 and month 3, which updates MonthlyItemsSourece[2].
                    int rowYear = ETRIMP_Common.CommonFunctions.ToInt((item["ENTRY_DATE"].ToString()).Substring(0, 4));
                    int month = ETRIMP_Common.CommonFunctions.ToInt((item["ENTRY_DATE"].ToString()).Substring(4));
                    if (rowYear != Year)
                        continue;

                    // The index month - 1 relies on the twelve items having just been added in
                    // month order.
                    MonthlyDataBase monthlyData = MonthlyItemsSourece[month - 1];
                    monthlyData.Rmb_amt = monthlyData.Rmb_amt + ETRIMP_Common.CommonFunctions.ToDecimal(item["RMB_AMT"].ToString());
                    monthlyData.Bmzdkse = monthlyData.Bmzdkse + ETRIMP_Common.CommonFunctions.ToDecimal(item["HARBOR_TRAFFIC"].ToString());
                    monthlyData.Ytse = monthlyData.Ytse + ETRIMP_Common.CommonFunctions.ToDecimal(item["YTSE"].ToString());

                    // A month that has at least one row becomes Before if it was Pass or the year
                    // is a past year. Current and later months of this year keep their state.
                    if (monthlyData.MonthState.Equals(MonthState.Pass) || Year < DateTime.Now.Year)
                    {
                        monthlyData.MonthState = MonthState.Before;
                    }
                }
            }
            else
            {
                ds = reportDataCheckLogic.QueryTableDataSet("ReportJcsjByOkDate", "");
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    // This branch parses the year and month with Convert.ToInt16, while the SB2003
                    // branch uses CommonFunctions.ToInt.
                    int rowYear = Convert.ToInt16(((item["ENTRY_DATE"]).ToString()).Substring(0, 4));
                    int month = Convert.ToInt16(((item["ENTRY_DATE"]).ToString()).Substring(4));
                    if (rowYear != Year)
                        continue;

                    MonthlyDataBase monthlyData = MonthlyItemsSourece[month - 1];
                    // RMB_AMT from the same row is added to both Ck_amt and Amt.
                    monthlyData.Ck_amt = monthlyData.Ck_amt + ETRIMP_Common.CommonFunctions.ToDecimal(item["RMB_AMT"].ToString());
                    monthlyData.Amt = monthlyData.Amt + ETRIMP_Common.CommonFunctions.ToDecimal(item["RMB_AMT"].ToString());
                    monthlyData.Ts_amt = monthlyData.Ts_amt + ETRIMP_Common.CommonFunctions.ToDecimal(item["TOTAL_RB_NUM"].ToString());

                    if (monthlyData.MonthState.Equals(MonthState.Pass) || Year < DateTime.Now.Year)
                    {
                        monthlyData.MonthState = MonthState.Before;
                    }
                }
            }
        }

        #region 当前年份按钮
        public RelayCommand YearUpCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand bound to YearUp.
                return new RelayCommand(
                     new Action(YearUp));
            }
        }
        private void YearUp()
        {
            // Once Year is at or past the current year, it is set back to the current year. YearUp
            // therefore never moves past today's year.
            if (Year >= DateTime.Now.Year)
            {
                Year = DateTime.Now.Year;

            }
            else
            {
                Year += 1;
            }
            RefreshMonthlyItems();
        }

        public RelayCommand YearDownCommand
        {
            get
            {
                return new RelayCommand(
                     new Action(YearDown));
            }
        }
        private void YearDown()
        {
            // Nothing limits how far back the year can go.
            Year -= 1;
            RefreshMonthlyItems();
        }
        #endregion
    }
}
