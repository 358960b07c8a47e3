namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// The tab of the main window in use (MatchingDocumentsViewModel.TheCurrentEntityType).
    /// </summary>
    public enum TheCurrentEntityType
    {
        台账配单,
        手动配单,
        自动配单,
        明细查询
    }

    /// <summary>
    /// How the documents are being matched: by declaration, manual (MTS), automatic matching
    /// chosen by hand or done by the program (MTS_ZDPD_SD / MTS_ZDPD_ZD), or paperless (WZF).
    /// </summary>
    public enum MatchingType
    {
        None,
        BGD,
        MTS,
        MTS_ZDPD_SD,
        MTS_ZDPD_ZD,
        WZF
    }
}
