// The printed audit-feedback report's header values, as the integration platform's Print calls them
// (034 IntegrationPlatViewModel.RefreshAndFeedback PrintFeedbackReport): customs area, unit name, seal flag. Written from
// that caller: the signed-in company's area and name, the seal flag from the option file ("0" = no seal).
using ETRIMP_Common;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>关区: the customs area the signed-in company declares under</summary>
        public string GetKgqName()
        {
            return GlobalSystemParam.TheAreaCode ?? string.Empty;
        }

        /// <summary>the signed-in company's name</summary>
        public string GetUnitName()
        {
            return SysInformation.SysInfo == null ? string.Empty : (SysInformation.SysInfo.Cpname ?? string.Empty);
        }

        /// <summary>"0" unless the option file sets SealFlag (the report then prints the seal text)</summary>
        public string GetSealFlag()
        {
            string flag = new EvmeBex.OptionXMLManager().GetOptionValue("SealFlag");
            return string.IsNullOrEmpty(flag) ? "0" : flag;
        }
    }
}
