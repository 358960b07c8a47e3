// DataControl and EM_BIZSTAT, named by BizLogic.OtherUpdates.cs / BizLogic.BasicDataAccess.cs but standing nowhere in the
// repository; written from their callers. DataControl runs SQL through the program's data layer
// (EvmeBex.DataOperate), as the rest of BizLogic does.
using System.Data;
using EvmeBex;

namespace TalviFen
{
    internal static class DataControl
    {
        private static readonly DataOperate dataOperate = new DataOperate();

        internal static int ExecSQL(string sql)
        {
            return dataOperate.ExecuteSql(sql);
        }

        internal static DataSet ExecQuery(string sql)
        {
            return dataOperate.ExecuteDataSet(sql);
        }
    }

    /// <summary>业务状态 (the r1 column of t_ccsj_table).</summary>
    internal enum EM_BIZSTAT
    {
        BIZ_EX
    }
}
