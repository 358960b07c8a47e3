// The overdue page as the hub names it (M IntegrationPlatViewModel.MenuCommands.cs): the two values the hub
// hands over. No piece of the page declares them.
namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>"cancel" or "declare" state handed over by the hub</summary>
        public string CancelOrDeclare { get; set; }

        public bool IsDeclareDataSuccess { get; set; }
    }
}
