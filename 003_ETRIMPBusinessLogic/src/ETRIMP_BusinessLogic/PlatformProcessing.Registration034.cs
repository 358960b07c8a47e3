// What 034's registration view model (UserCtrlNewRegisterVM.Registration/.Buttons) calls and no file declares, written from those calls.
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>the enterprise kind kept in the options (key EnterpriseKind, or def when none);
        /// the caller compares it with "进出口非生产型企业"</summary>
        public string GetEnterpriseKind(string def)
        {
            string kind = new EvmeBex.OptionXMLManager().GetOptionValue("EnterpriseKind");
            return string.IsNullOrEmpty(kind) ? def : kind;
        }

        /// <summary>the department list is read afresh by GetDepartList on each call; nothing is cached to refresh</summary>
        public void RefreshDepartList() { }
    }
}
