// SQL of the registration's risk-control read (UserCtrlNewRegisterVM.ConnectionState SenstiveWordsAuthentication), declared
// nowhere in the first commit: the plainest query its name names (all rows of the view V_RiskControlStatisticsState).
namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public static class SQLRiskControl
    {
        public const string SQL_V_RiskControlStatisticsState_Query = "SELECT * FROM V_RiskControlStatisticsState";
    }
}
