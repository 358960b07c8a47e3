// The overdue page as the hub names it (M IntegrationPlatViewModel.cs): shared instance and the two
// values the hub hands over. The page's own pieces are not yet compiling; when they come in, delete
// the repeats here.
namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ElraDor.Helper.ObservableObject
    {
        public static OverdueViewModel instance = new OverdueViewModel();

        /// <summary>"cancel" or "declare" state handed over by the hub</summary>
        public string CancelOrDeclare { get; set; }

        public bool IsDeclareDataSuccess { get; set; }
    }
}
