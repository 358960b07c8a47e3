using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	internal partial class DeclareViewModel : ObservableObject
	{
		/// <summary>
		/// The declaration page the main window's menu shows (DeclareCommand); declared nowhere in the first commit.
		/// </summary>
		public static readonly DeclareViewModel instance = new DeclareViewModel();
	}
}
