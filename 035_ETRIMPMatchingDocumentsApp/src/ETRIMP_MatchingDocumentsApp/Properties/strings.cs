namespace ETRIMP_MatchingDocumentsApp.Properties
{
    /// <summary>
    /// The message/text table the undo screen names (Properties.strings). The table is not in the
    /// repository; IDMSG190 is the tax kind a rebuilt row gets, the value the matching screen takes
    /// from the hidden string table (ManuallyConfigureTheFormViewModel.AddModifyModel: SzSelected = GetResourceString(3666)), so it returns
    /// string.Empty like the hidden strings (no text is put in its place).
    /// </summary>
    internal static class strings
    {
        internal static string IDMSG190
        {
            get { return string.Empty; }
        }
    }
}
