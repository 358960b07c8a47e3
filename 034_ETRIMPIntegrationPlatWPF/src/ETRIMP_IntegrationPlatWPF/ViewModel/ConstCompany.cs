// The program names the audit-feedback screen opens through IntegrationPlatViewModel.OpenApplication
// (AuditFeedBackViewModel: ConstCompany.DetailCollecting, 归集界面). Declared nowhere in the first
// commit; the value is the suite's detail-collecting program (010 ETRIMP_DetailCollectingApp), chosen
// plainly as the menu's DetailCollecting page starts it.
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public static class ConstCompany
    {
        public const string DetailCollecting = "ETRIMP_DetailCollectingApp";
    }
}
