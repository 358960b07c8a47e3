using System.Runtime.CompilerServices;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// The exchange-rate code stored for one declaration month (TelriRix ExportAgentProveConfirmVM.HlEntries
        /// reads it as the rate key when the filter period is resource 16004): BI_CODE of the
        /// Exchange_Rate row whose SB_YM is the given month, "" when none is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetExchangeInfo(string sbYm)
        {
            return GetAnyFiled("Exchange_Rate", "BI_CODE", "SB_YM='" + (sbYm ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
