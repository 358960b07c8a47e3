namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The part of the audit-feedback page the main view model (IntegrationPlatViewModel) reaches while
    /// the page's own pieces (AuditingFeedbackViewModel*.cs, E and M) are not built yet. When they come
    /// in, the members below that they declare are repeats: delete them here.
    /// </summary>
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        public static AuditingFeedbackViewModel instance = new AuditingFeedbackViewModel();
    }
}
