// The year-end settlement page as the hub names it (IntegrationPlatViewModel .13, M .2): shared
// instance and the visibilities the hub sets. The page's own pieces are not yet compiling; when they
// come in, delete the repeats here (and make OutsideDataDownloadViewModel.cs partial).
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel : ElraDor.ViewModel.ViewModelBase
    {
        public static readonly YearEndSettlementViewModel instance = new YearEndSettlementViewModel();

        private Visibility outsideDataVisibility;
        public Visibility OutsideDataVisibility
        {
            get { return outsideDataVisibility; }
            set { outsideDataVisibility = value; RaisePropertyChanged("OutsideDataVisibility"); }
        }

        private Visibility windowVisibility;
        public Visibility WindowVisibility
        {
            get { return windowVisibility; }
            set { windowVisibility = value; RaisePropertyChanged("WindowVisibility"); }
        }
    }

    public partial class OutsideDataDownloadViewModel : YearEndSettlementViewModel
    {
        private Visibility skipCommandVsibility;
        public Visibility SkipCommandVsibility
        {
            get { return skipCommandVsibility; }
            set { skipCommandVsibility = value; RaisePropertyChanged("SkipCommandVsibility"); }
        }
    }
}
