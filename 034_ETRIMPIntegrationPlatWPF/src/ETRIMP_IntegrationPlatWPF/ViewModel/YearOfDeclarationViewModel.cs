/*
 * Backs a dialog window that exposes a date range from the start of 2000 to December of next year,
 * holds a chosen value and two flags, and, on confirmation, looks up existing report data for that
 * value. Depending on the first returned row, it either closes the window with a true result or
 * raises SbymYshBool or SbymYsb and keeps the window open. The flyout commands then close it with
 * false or true. The IsConver and zero-declaration choices are pushed to the shared
 * ProduceAutotrophyViewModel.instance.
 */
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using System;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class YearOfDeclarationViewModel : ObservableObject
    {
        /// <summary>
        /// Source of the report lookup in CheckSbymHzb; the constructor creates it once per view
        /// model.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic IntelligentReportDataCheckLogic;
        private DateTime _minDateTime;
        private DateTime _maxDateTime;
        /// <summary>
        /// Passed to the lookup as text, and double's ToString form follows the current culture.
        /// </summary>
        private double _nowDateTime;
        private bool _isOver;
        private bool _sbymYshBool;
        private bool _sbymYsb;
        private bool _isconver;
        /// <summary>
        /// 是否零申报
        /// </summary>
        private bool _isZeroDeclaration;

        public YearOfDeclarationViewModel()
        {
            IntelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();
            _minDateTime = new DateTime(2000, 1, 1);
            // Parses "<year>-1" as January 1 of the current year, then moves two years ahead and
            // one month back. For year Y, Y-01-01 becomes (Y+2)-01-01 and then (Y+1)-12-01. The
            // parse uses the current culture.
            _maxDateTime = Convert.ToDateTime(DateTime.Now.Year + "-1").AddYears(2).AddMonths(-1);
        }
         
        public DateTime MinDateTime
        {
            get
            {
                return _minDateTime;
            }
            set
            {
                _minDateTime = value;
                RaisePropertyChanged("MinDateTime");
            }
        }

        public DateTime MaxDateTime
        {
            get
            {
                return _maxDateTime;
            }
            set
            {
                _maxDateTime = value;
                RaisePropertyChanged("MaxDateTime");
            }
        }
        public double NowDateTime
        {
            get
            {
                return _nowDateTime;
            }
            set
            {
                _nowDateTime = value;
                RaisePropertyChanged("NowDateTime");
            }
        }

        public bool IsOver
        {
            get
            {
                return _isOver;
            }
            set
            {
                _isOver = value;
                RaisePropertyChanged("IsOver");
            }
        }


        public bool SbymYshBool
        {
            get
            {
                return _sbymYshBool;
            }
            set
            {
                _sbymYshBool = value;
                RaisePropertyChanged("SbymYshBool");
            }
        }


        public bool SbymYsb
        {
            get
            {
                return _sbymYsb;
            }
            set
            {
                _sbymYsb = value;
                RaisePropertyChanged("SbymYsb");
            }
        }

        public bool IsConver
        {
            get
            {
                return _isconver;
            }
            set
            {
                _isconver = value;
                RaisePropertyChanged("IsConver");
            }
        }

        public bool IsZeroDeclaration
        {
            get
            {
                return _isZeroDeclaration;
            }
            set
            {
                _isZeroDeclaration = value;
                // Choosing zero declaration switches IsConver off, which raises its own
                // notification, before this property notifies. Clearing it leaves IsConver as it
                // was.
                if (_isZeroDeclaration)
                {
                    IsConver = false;
                }
                RaisePropertyChanged("IsZeroDeclaration");
            }
        }

        public ICommand BtnOK
        {
            get
            {
                // A new command object is built each time the property is read; the bound Window
                // arrives as the parameter.
                return new RelayCommand<Window>((b) =>
                {
                    CheckSbymHzb(b);
                    // Runs after the check whatever its outcome, so the shared instance gets the
                    // flag even when the window stays open on a flyout.
                    ProduceAutotrophyViewModel.instance.isZeroDeclaration = _isZeroDeclaration;
                });
            }
        }
        /// <summary>
        /// 验证报表是否已审核或已申报，是则提示，否则关闭窗口
        /// </summary>
        public void CheckSbymHzb(Window thiwin)
        {
            try
            {
                // The using block disposes the DataSet on every exit, including the early returns.
                // A null result is allowed by using and is handled by the check below.
                using (System.Data.DataSet tmpname = IntelligentReportDataCheckLogic.Get_tshzsb(NowDateTime.ToString()))
                {
                    // IsNoReport is copied from IsConver before the data is inspected, so it is
                    // set even when a row keeps the window open.
                    if (IsConver)
                    {
                        ProduceAutotrophyViewModel.instance.IsNoReport = true;
                    }
                    else
                    {
                        ProduceAutotrophyViewModel.instance.IsNoReport = false;
                    }
                    // Only the first row of the first table is read. No tables or no rows fall
                    // through to closing the window with true.
                    if (tmpname != null && tmpname.Tables.Count > 0 && tmpname.Tables[0].Rows.Count > 0)
                    {
                        string tshzsbname = string.Empty;
                        string Isfbybool = string.Empty;
                        tshzsbname = tmpname.Tables[0].Rows[0]["bbmc"].ToString();
                        Isfbybool = tmpname.Tables[0].Rows[0]["isfbyb"].ToString();
                        // bbmc "1" with isfbyb "1" raises SbymYshBool and keeps the window open;
                        // SuccessFlyoutYsh later closes it with false. The setter notifies even if
                        // the flag is already true.
                        if (tshzsbname == "1" && Isfbybool == "1")
                        {
                            SbymYshBool = true;
                            return;
                        }
                        // Empty bbmc with isfbyb "1" raises SbymYsb and keeps the window open;
                        // SuccessFlyoutYsb later closes it with true. Any other pair, such as bbmc
                        // "1" with isfbyb "0", falls through.
                        if (tshzsbname == "" && Isfbybool == "1")
                        {
                            SbymYsb = true;
                            return;
                        }
                    }
                    // Setting DialogResult on a window opened with ShowDialog closes it and hands
                    // this value back to the caller.
                    thiwin.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is only written to the console, and the window still closes with
                // true, the same as when no data is found.
                Console.WriteLine(ex.ToString());
                thiwin.DialogResult = true;
            }
        }

        public ICommand SuccessFlyoutYsh
        {
            get
            {
                // Dismisses the SbymYshBool case with a false result.
                return new RelayCommand<Window>((b) => b.DialogResult = false);
            }
        }

        public ICommand SuccessFlyoutYsb
        {
            get
            {
                return new RelayCommand<Window>((b) => b.DialogResult = true);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Closes with false without calling CheckSbymHzb or touching the shared instance.
                return new RelayCommand<Window>((b) => b.DialogResult = false);
            }
        }
    }
}
