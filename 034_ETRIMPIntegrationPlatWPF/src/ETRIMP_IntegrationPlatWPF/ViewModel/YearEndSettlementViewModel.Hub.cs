// The year-end settlement page: what its built piece (YearEndSettlementViewModel.cs) and the hub
// (IntegrationPlatViewModel.StaticHelpers, M .ShowWindows) call and that no built piece holds (M .IdentityAndEducationChecks and .CheckActions stay out, another product's
// year-end; see the project file): the static constructor, WindowVisibility, the constructor's helpers.
// (OutsideDataDownloadViewModel.cs, built, derives from this class.)
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel : ElraDor.ViewModel.ViewModelBase
    {
        /// <summary>the shared instance (first commit: .CheckActions's static constructor; .CheckActions stays out, another product's year-end)</summary>
        static YearEndSettlementViewModel()
        {
            instance = new YearEndSettlementViewModel();
        }

        /// <summary>DealCount's setter calls this instead of raising PropertyChanged itself.</summary>
        private void OnDealCountChanged()
        {
            RaisePropertyChanged("DealCount");
        }

        /// <summary>The constructor's default: the check items (.CountAndRefundChecks's steps) in place, every one selected.</summary>
        private void DefaultCheckedTheReport()
        {
            InstallCheckItems();
            foreach (ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel.CheckYearEndSettlementModelBase model in CheckModels)
            {
                model.IsSelected = true;
            }
        }

        /// <summary>The constructor's column set-up: the outside-data (download) part shows only in the self-declaration edition, as isSBVersionAPPVisible reads it.</summary>
        private void LoadDataGridColumnVisbiblity()
        {
            OutsideDataVisibility = isSBVersionAPPVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        private Visibility windowVisibility;
        public Visibility WindowVisibility
        {
            get { return windowVisibility; }
            set { windowVisibility = value; RaisePropertyChanged("WindowVisibility"); }
        }
    }
}
