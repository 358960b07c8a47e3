// What the hub (IntegrationPlatViewModel .11/.13) asks of the network-check view model, whose own
// class body (NetCheckViewModel.cs) is not yet compiling: the constructor taking the previous login
// model and CheckNetwork. When the class comes in, delete this part.
using System.Net.NetworkInformation;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class NetCheckViewModel : ObservableObject
    {
        /// <summary>the login model shown before the check, to return to</summary>
        public object PreviousViewModel { get; private set; }

        public bool IsNetworkAvailable { get; private set; }

        public NetCheckViewModel(object vm)
        {
            PreviousViewModel = vm;
        }

        /// <summary>checks whether any network interface is up</summary>
        public void CheckNetwork()
        {
            IsNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
            RaisePropertyChanged("IsNetworkAvailable");
        }
    }
}
