// Gaps of IntelligentReportDataCheckLogic.SummaryDeclareAndCancel (Haizhu declaration data, cancel of a declared batch): they stand
// nowhere in the repository, written from that caller.
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>The declaration data of a period/batch from the declare lists the screen hands over
        /// (DeclarationDataLogic.sbjc_sc_new takes exactly these: period, batch, way, lists).</summary>
        internal static object GetDeclarationDataFromView(object logic, object sbYm, object sbPc, object sbWays, object list)
        {
            return ((DeclarationDataLogic)logic).sbjc_sc_new((string)sbYm, (string)sbPc, (string)sbWays, (object[])list);
        }
    }

    /// <summary>Which database the common data layer works on.</summary>
    public static class CommDatabaseAccess
    {
        /// <summary>True when the data layer's database is SQL Server (the local one is SQLite).</summary>
        public static bool CommSqlserver
        {
            get { return new DataOperate().DataBaseType == DataOperate.DataBaseTypeEnum.SqlServer; }
        }
    }
}
