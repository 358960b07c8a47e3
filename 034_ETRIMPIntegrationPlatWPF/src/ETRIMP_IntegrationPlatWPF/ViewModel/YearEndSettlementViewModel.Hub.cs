namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The part of the year-end settlement page the main view model reaches while the page's own pieces
    /// (YearEndSettlementViewModel*.cs, E and M) are not built yet. When they come in, the members below
    /// that they declare are repeats: delete them here.
    /// </summary>
    public partial class YearEndSettlementViewModel : ElraDor.ViewModel.ViewModelBase
    {
        public static readonly YearEndSettlementViewModel instance = new YearEndSettlementViewModel();
    }

    /// <summary>
    /// The outside-data download page (ViewModel/OutsideDataDownloadViewModel.cs, not built yet; make it
    /// partial when it comes in, and delete the repeats here).
    /// </summary>
    public partial class OutsideDataDownloadViewModel : YearEndSettlementViewModel
    {
    }
}
