using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The message panel's view model, one shared instance (IntegrationPlatViewModel.MsgViewModel).
    /// </summary>
    public class MessageViewModel : ObservableObject
    {
        public static readonly MessageViewModel instance = new MessageViewModel();
    }
}
