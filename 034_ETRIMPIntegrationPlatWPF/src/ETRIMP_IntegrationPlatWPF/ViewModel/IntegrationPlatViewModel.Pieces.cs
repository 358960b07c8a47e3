// What the main view model's pieces .4/.5/.10/.14/.15 use and no file declares (obfuscated fields and
// helpers), written from their uses.
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>the audit/feedback logic the feedback readers and the printed feedback report use (.5)</summary>
        private IntelligentBussinessInformationCheckScore Jhv6LKOr6NB = new IntelligentBussinessInformationCheckScore();

        /// <summary>the refresh the refresh timer runs on the dispatcher (.5): every bound value is read again</summary>
        private void mID6RYJjnAo()
        {
            RefreshStatus();
        }
    }
}
