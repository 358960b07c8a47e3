/*
 * Backs a reminder dialog that lists error rows taken from the shared
 * ProduceAutotrophyViewModel.instance. The constructor collapses both sections, then RefreshData
 * splits the source rows by bgdErrorType on a background task into the two private lists. It shows
 * each section only when its list has rows and fills ShowInfoCollections with the first non-empty
 * list. CheckTableCommand later swaps the shown rows by tab name. ConfirmCommand copies both
 * checkbox flags onto the shared instance and closes the dialog with true, while CancelCommand
 * closes it with false.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
   public class WinDelareSystemReminderViewModel : ObservableObject
    {

        /// <summary>
        /// Checkbox state bound to the view; only ConfirmAction reads it, writing it to IsQqxxbq on
        /// the shared instance.
        /// </summary>
        private bool qqxxbqCkecked;
        public bool QqxxbqCkecked
        {
            get { return qqxxbqCkecked; }
            set { qqxxbqCkecked = value; RaisePropertyChanged("QqxxbqCkecked"); }
        }


        /// <summary>
        /// Checkbox state that ConfirmAction writes to IsBgdNotSb on the shared instance.
        /// </summary>
        private bool bgdswsbCkecked;
        public bool BgdswsbCkecked
        {
            get { return bgdswsbCkecked; }
            set { bgdswsbCkecked = value; RaisePropertyChanged("BgdswsbCkecked"); }
        }

        /// <summary>
        /// A new collection is assigned each time rather than the existing one being changed, so
        /// the setter's notification is what refreshes the grid.
        /// </summary>
        private ObservableCollection<BgdErrorShowEntity> showInfoCollections;
        public ObservableCollection<BgdErrorShowEntity> ShowInfoCollections
        {
            get { return showInfoCollections; }
            set { showInfoCollections = value; RaisePropertyChanged("ShowInfoCollections"); }
        }




        /// <summary>
        /// 信息不齐
        /// </summary>
        private Visibility xxbqVisibility;

        public Visibility XxbqVisibility
        {
            get { return xxbqVisibility; }
            set { xxbqVisibility = value; RaisePropertyChanged("XxbqVisibility"); }
        }

        /// <summary>
        /// The confirm button (the produce page hides it when the reminder is only shown).
        /// </summary>
        private Visibility buttonVisibility = Visibility.Visible;

        public Visibility ButtonVisibility
        {
            get { return buttonVisibility; }
            set { buttonVisibility = value; RaisePropertyChanged("ButtonVisibility"); }
        }

        /// <summary>
        /// 未申报数据
        /// </summary>
        private Visibility wsbVisibility;

        public Visibility WsbVisibility
        {
            get { return wsbVisibility; }
            set { wsbVisibility = value; RaisePropertyChanged("WsbVisibility"); }
        }


        /// <summary>
        /// Filled only by RefreshData; CheckTable rebuilds ShowInfoCollections from these lists.
        /// </summary>
        private List<BgdErrorShowEntity> xxbqCollections;
        private List<BgdErrorShowEntity> wsbCollections;

        public WinDelareSystemReminderViewModel()
        {
            // Fields are set directly, so no change notification is raised here; RefreshData later
            // sets them through the properties.
            xxbqVisibility = Visibility.Collapsed;
            wsbVisibility = Visibility.Collapsed;
            RefreshData();
        }



        /// <summary>
        /// Each get builds a new command; the view passes its own Window as the parameter.
        /// </summary>
        public RelayCommand<Window> ConfirmCommand
        {
            get { return new RelayCommand<Window>(ConfirmAction); }
        }

        /// <summary>
        /// The parameter is a tab name compared with the literals in ShowInfoCollectionsByTypeName.
        /// </summary>
        public RelayCommand<string> CheckTableCommand
        {
            get { return new RelayCommand<string>(CheckTable); }
        }

        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(w => { if (w != null) w.DialogResult = false; }); }
        }






        private void RefreshData()
        {
            // Not awaited, so the constructor returns before the lists are filled.
            Task.Factory.StartNew(() =>
            {
                List<BgdErrorShowEntity> dataSourceList = null;
                try
                {
                    // Only the 申报简单 export type reads bgdErrorCollections; any other type gives an
                    // empty list, leaving both sections collapsed and ShowInfoCollections null.
                    if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.申报简单)
                    {
                        dataSourceList = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.bgdErrorCollections;
                    }
                    else
                    {
                        dataSourceList = new List<BgdErrorShowEntity>();
                    }

                    xxbqCollections = dataSourceList.Where(b => b.bgdErrorType == BgdErrorType.信息不齐数据).ToList();
                    XxbqVisibility = xxbqCollections.Count <= 0 ? Visibility.Collapsed : Visibility.Visible;

                    // Example: with 0 信息不齐数据 rows and 3 未申报数据 rows this is skipped and the later
                    // check shows the 3 rows; when both have rows this list wins, because
                    // ShowInfoCollections is no longer null.
                    if (ShowInfoCollections == null && xxbqCollections.Count > 0)
                    {
                        ShowInfoCollections = new ObservableCollection<BgdErrorShowEntity>(xxbqCollections);
                    }

                    wsbCollections = dataSourceList.Where(b => b.bgdErrorType == BgdErrorType.未申报数据).ToList();
                    WsbVisibility = wsbCollections.Count <= 0 ? Visibility.Collapsed : Visibility.Visible;

                    if (ShowInfoCollections == null && wsbCollections.Count > 0)
                    {
                        ShowInfoCollections = new ObservableCollection<BgdErrorShowEntity>(wsbCollections);
                    }
                }
                catch (Exception e)
                {
                    // The error is logged under this tag and not rethrown, so lists set before the
                    // failure keep their values.
                    CommonFunctions.WriteExceptionLog(e, "加载错误信息");
                }

            });
        }



        private void CheckTable(string name) {
            ShowInfoCollectionsByTypeName(name);
        }

        private void ShowInfoCollectionsByTypeName(string name)
        {
            // Any other name matches no case and leaves the shown rows unchanged.
            switch (name)
            {
                case "信息不齐":
                    ShowInfoCollections = new ObservableCollection<BgdErrorShowEntity>(xxbqCollections);
                    break;
                case "未申报":
                    ShowInfoCollections = new ObservableCollection<BgdErrorShowEntity>(wsbCollections);
                    break;
            }
        }

        private void ConfirmAction(Window window)
        {
            // Both flags are written before DialogResult is set, so they are in place when the
            // dialog returns true.
            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.IsQqxxbq = QqxxbqCkecked;
            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.IsBgdNotSb = BgdswsbCkecked;
            window.DialogResult = true;
        }
    }
}
