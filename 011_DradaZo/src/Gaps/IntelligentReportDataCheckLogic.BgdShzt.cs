// The declaration-mode switch the integration platform's login set-up reads (034 IntegrationPlatViewModel.CommonInfo
// SetCommonInfo: "1" = matching declaration, "0" = processed imported materials, anything else = no
// switch). Written from that caller: the value stored in the option file under BGD_SHZT (none = no switch).
namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        public string Get_BGD_SHZT(string enterpriseId)
        {
            return new EvmeBex.OptionXMLManager().GetOptionValue("BGD_SHZT") ?? string.Empty;
        }
    }
}
