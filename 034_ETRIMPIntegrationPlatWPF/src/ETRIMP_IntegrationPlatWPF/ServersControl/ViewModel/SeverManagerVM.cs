/*
 * Defines a view model type that holds no state and whose constructor does nothing.
 */
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
   public class SeverManagerVM
    {
        public SeverManagerVM() 
        {
        }
    }
}
