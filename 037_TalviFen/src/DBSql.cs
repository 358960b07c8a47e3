// DBSql, named by BizLogic.SystemInfoUpdates.cs (DBSql.SBSql.GetCkbgdData) but standing nowhere in the repository.
// The query is the one 011's IntelligentReportDataCheckLogic.GetCkbgdData<T> runs for the same job
// (the checked export declarations offered to the user).
namespace TalviFen
{
    internal static class DBSql
    {
        internal static class SBSql
        {
            /// <summary>出口报关单列表</summary>
            internal static string GetCkbgdData()
            {
                return "select * from BusinessApp_CkDeclarationData where bgd6shb_flag='1' order by bgd6_chuangjshij desc ";
            }
        }
    }
}
