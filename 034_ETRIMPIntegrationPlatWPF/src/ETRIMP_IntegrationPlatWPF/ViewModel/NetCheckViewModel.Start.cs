using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	public partial class NetCheckViewModel : ObservableObject
	{
		/// <summary>
		/// Starts the network check the page shows (the main window calls it when it opens the
		/// page); declared nowhere in the first commit.
		/// </summary>
		public void StartCheck()
		{
			CheckNetwork();
		}
	}
}
