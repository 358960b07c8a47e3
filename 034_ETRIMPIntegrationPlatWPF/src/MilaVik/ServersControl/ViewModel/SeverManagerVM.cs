using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
   /// <summary>
   /// The server manager window's view model; its lists and commands are in SeverManagerVM.Pages.cs.
   /// </summary>
   public partial class SeverManagerVM
    {
        public SeverManagerVM() 
        {
        }
    }
}
