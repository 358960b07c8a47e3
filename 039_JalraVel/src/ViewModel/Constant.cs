namespace JalraVel.ViewModel
{
    /// <summary>
    /// Constants of the export (DataExportViewModel.GetDataExportPath).
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Prefix of the dated export folder (prefix + yyyyMMdd) under the configured export path.
        /// </summary>
        public const string RootDatafamilyDeclsName = "DataExport";
    }
}
