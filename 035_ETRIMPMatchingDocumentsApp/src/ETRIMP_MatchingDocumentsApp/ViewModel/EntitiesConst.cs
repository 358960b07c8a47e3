using System;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Names the ledger grid uses: its entity in ListPage.config, the column-title attribute, its table
    /// (this year's ledger, as 036 names it) and the log text of a failed import.
    /// </summary>
    internal static class EntitiesConst
    {
        internal const string TP_LedgerList = "Ledger";
        internal const string Init_Lang = "name";
        internal static readonly string tp_InputtaxData = "Ledger_Y" + DateTime.Now.Year;
        internal const string ImportExceptionMessage = "台账导入错误";
    }
}
