namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// The part of the overdue-declaration page the main view model reaches while the page's own pieces
    /// (OverdueViewModel*.cs, E and M) are not built yet. When they come in, the members below that they
    /// declare are repeats: delete them here.
    /// </summary>
    public partial class OverdueViewModel : ElraDor.Helper.ObservableObject
    {
        public static OverdueViewModel instance = new OverdueViewModel();
    }
}
