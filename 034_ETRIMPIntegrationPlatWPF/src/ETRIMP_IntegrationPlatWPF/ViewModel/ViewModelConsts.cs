// Constants the dialog view models of this folder name and no file of the first commit declares.
// Written from their callers (WinSummaryTableViemModel, WinWUXXViewDetailsViewModel).
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>Statements of the summary-table dialog (WinSummaryTableViemModel).</summary>
    public static class Configs
    {
        /// <summary>
        /// Run with the id of the first record of the month and batch when the page loads no
        /// record (SelectData(false)): stamps the record as touched, as UpdateTshzData does.
        /// {0} = tshzb_ID (the caller formats it in).
        /// </summary>
        public const string UpdateSelectTshzbInfo = "UPDATE dsj_dsd_tshzb_info SET QA_XGSJ = NOW() WHERE tshzb_ID = '{0}'";
    }

    /// <summary>Names of the detail windows' exports.</summary>
    public static class UIConst
    {
        /// <summary>The export's sheet and file name (WinWUXXViewDetailsViewModel).</summary>
        public const string ExportExcelName = "WUXX";
    }
}
