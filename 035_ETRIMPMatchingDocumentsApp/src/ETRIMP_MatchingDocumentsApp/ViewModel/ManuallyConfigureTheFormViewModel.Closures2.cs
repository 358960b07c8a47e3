namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel
    {
        /// <summary>
        /// Result of the declaration-error export (.AutoMatchingCommands): the file written is shown and can be opened
        /// (the reverse of ResetExportState).
        /// </summary>
        private sealed class ExportStatusUpdater2
        {
            public ManuallyConfigureTheFormViewModel Owner;
            public string ExportDirectory;

            public void ApplyExportState()
            {
                Owner.ExportDriectoryText = ExportDirectory;
                Owner.IsEnableClick = true;
            }
        }

        /// <summary>
        /// Result of the bonded-book list export (.AutoMatchingCommands): the file written (the reverse of
        /// ClearOpenExcelPath).
        /// </summary>
        private sealed class ExportStringListState
        {
            public ManuallyConfigureTheFormViewModel Owner;
            public string ExcelPath;

            public void ApplyExcelPath()
            {
                Owner.OpenExcelPath = ExcelPath;
            }
        }
    }
}
