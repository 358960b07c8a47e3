/*
 * Drives a four-tab invoice screen. The view model owns one child view model per tab. When the tab
 * control reports a real tab switch, SelectData parses SelectTag into a SelectTabType, records the
 * matching TheCurrentEntityType, clears that child's check boxes and reloads its data. Visibility
 * properties switch between the two invoice layouts and show the panel used only by the CKFPCX
 * tab. The constructor publishes itself through a static field.
 */
using ElraDor.Helper;
using LannoRel.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;
using ElraDor.Interactivity;


namespace LannoRel.ViewModel
{
    public partial class GuidanceOfInvoiceViewModel: ObservableObject
    {

        /// <summary>
        /// Every constructor call overwrites this, so it always refers to the most recently created
        /// instance.
        /// </summary>
        public static GuidanceOfInvoiceViewModel instance;

        /// <summary>
        /// Selects which invoice layout SelectData shows: true makes PtFpVisibility Visible and
        /// ZzFpVisibility Collapsed, false does the reverse. It is read only on DKCKFP and CKFPCX
        /// selections, so a change shows on the next such selection.
        /// </summary>
        public bool IsPtFp { get; set; } = false;


        private Visibility _PtFpVisibility;

        public Visibility PtFpVisibility
        {
            get { return _PtFpVisibility; }
            // The name passed to RaisePropertyChanged must match the property name exactly for
            // bindings to update; the same holds for each setter here.
            set { _PtFpVisibility = value; base.RaisePropertyChanged("PtFpVisibility"); }
        }

        private Visibility _ZzFpVisibility;

        public Visibility ZzFpVisibility
        {
            get { return _ZzFpVisibility; }
            set { _ZzFpVisibility = value; base.RaisePropertyChanged("ZzFpVisibility"); }
        }


        private DkfpExportViewModel _DkfpExportViewModels;

        public DkfpExportViewModel DkfpExportViewModels
        {
            set { _DkfpExportViewModels = value; base.RaisePropertyChanged("DkfpExportViewModels"); }
            get { return _DkfpExportViewModels; }
        }

        private DkfpDisplayDataViewModel _DkfpDisplayDataViewModels;

        public DkfpDisplayDataViewModel DkfpDisplayDataViewModels
        {
            set { _DkfpDisplayDataViewModels = value; base.RaisePropertyChanged("DkfpDisplayDataViewModels"); }
            get { return _DkfpDisplayDataViewModels; }
        }

        private CommodityInfoViewModel _CmInfoViewModel;
        public CommodityInfoViewModel CmInfoViewModel
        {
            set { _CmInfoViewModel = value; base.RaisePropertyChanged("CmInfoViewModel"); }
            get { return _CmInfoViewModel; }
        }


        private CustomerInformationViewModel _KhInfoViewModel;
        public CustomerInformationViewModel KhInfoViewModel
        {
            set { _KhInfoViewModel = value; base.RaisePropertyChanged("KhInfoViewModel"); }
            get { return _KhInfoViewModel; }
        }

        private Visibility _KpzdDisplayVisibility;
        public Visibility KpzdDisplayVisibility
        {
            set { _KpzdDisplayVisibility = value; base.RaisePropertyChanged("KpzdDisplayVisibility"); }
            get { return _KpzdDisplayVisibility; }
        }

        public GuidanceOfInvoiceViewModel()
        {
            DkfpExportViewModels = new DkfpExportViewModel();
            DkfpDisplayDataViewModels = new DkfpDisplayDataViewModel();
            CmInfoViewModel = new CommodityInfoViewModel();
            KhInfoViewModel = new CustomerInformationViewModel();
            KpzdDisplayVisibility = Visibility.Hidden;
            IsFirst = true;

            SelectTag = "客户信息";
            TheCurrentType = TheCurrentEntityType.待开发票;
            instance = this;
        }
        /// <summary>
        /// Passed to DkfpExportViewModels.QueryData and then cleared on DKCKFP selections, so only
        /// the first such selection after construction passes true.
        /// </summary>
        public bool IsFirst { get; set; } = true;
        public object SelectTag { set { _SelectTag = value; base.RaisePropertyChanged("SelectTag"); } get { return _SelectTag; } }

        public TheCurrentEntityType TheCurrentType { get; set; }

        //选中要监听的内容
        public void SelectData()
        {
            // Reset on every selection so that the panel stays visible only while CKFPCX is the
            // current tab.
            KpzdDisplayVisibility = Visibility.Hidden;
            // Enum.Parse accepts a member name or its number as text, so a tag of "CKFPCX" or "1"
            // both reach the CKFPCX case. Text that matches neither throws ArgumentException.
            SelectTabType tab = (SelectTabType)Enum.Parse(typeof(SelectTabType), SelectTag.ToString());
            switch (tab)
            {
                case SelectTabType.KHXX:
                    TheCurrentType = TheCurrentEntityType.客户信息;
                    KhInfoViewModel.ClearCheckBox();
                    KhInfoViewModel.QueryData();
                    break;
                case SelectTabType.SPXX:
                    TheCurrentType = TheCurrentEntityType.商品信息;
                    CmInfoViewModel.ClearCheckBox();
                    CmInfoViewModel.QueryData();
                    break;
                case SelectTabType.DKCKFP:
                    if (IsPtFp)
                    {
                        PtFpVisibility = Visibility.Visible;
                        ZzFpVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        PtFpVisibility = Visibility.Collapsed;
                        ZzFpVisibility = Visibility.Visible;
                    }
                    // The current type is set before the reload, so TheCurrentType already names
                    // the new tab while QueryData runs.
                    TheCurrentType = TheCurrentEntityType.待开发票;
                    DkfpExportViewModels.ClearCheckBox();
                    DkfpExportViewModels.QueryData(IsFirst);
                    IsFirst = false;
                    break;
                case SelectTabType.CKFPCX:
                    if (IsPtFp)
                    {
                        PtFpVisibility = Visibility.Visible;
                        ZzFpVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        PtFpVisibility = Visibility.Collapsed;
                        ZzFpVisibility = Visibility.Visible;
                    }
                    TheCurrentType = TheCurrentEntityType.发票查询;
                    KpzdDisplayVisibility = Visibility.Visible;
                    DkfpDisplayDataViewModels.ClearCheckBox();
                    // Only this tab sets its query filter between clearing check boxes and
                    // querying.
                    DkfpDisplayDataViewModels.SetQueryFilter();
                    DkfpDisplayDataViewModels.QueryData();
                    break;
            }
        }

        private object _SelectTag;

        private enum SelectTabType : int
        {
            DKCKFP = 0,
            CKFPCX = 1,
            KHXX = 2,
            SPXX = 3,
        }

        /// <summary>
        /// Each read builds a new RelayCommand, and all of them route to OnTabSelectionChanged.
        /// </summary>
        public ICommand TabSelectCommand => new RelayCommand<ExCommandParameter>(OnTabSelectionChanged);

        private void OnTabSelectionChanged( ExCommandParameter parameter )
        {
            // SelectionChanged bubbles, so selections in lists or combo boxes inside a tab also
            // arrive here. Matching OriginalSource's exact type to TabControl keeps only real tab
            // switches.
            if (((System.Windows.Controls.SelectionChangedEventArgs) parameter.EventArgs).OriginalSource.GetType() == typeof(System.Windows.Controls.TabControl))
            {
                InvoiceViewModel.instance.RoutedEvent = true;
                SelectData();
            }
        }
    }
}
