// Written for the build: the error box the audit-feedback page raises (AuditingFeedbackViewModel.ReadInAuditingFeedbackFile
// calls App.Error through the dispatcher); no file declares it.
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class App
    {
        public static void Error(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error);
        }
    }
}
