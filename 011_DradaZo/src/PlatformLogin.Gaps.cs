// Members the platform login (034 UserCtrlNewLoginVM) calls on the risk-control and cloud-backup
// logic and the first commit declares nowhere, written from those calls.
using System;
using System.Data;
using System.Linq;
using EvmeBex;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// The risk-control data of the company can be read after the login: its project contract
        /// table (t_pub_xmhtb) answers.
        /// </summary>
        public bool CheckRisk()
        {
            try
            {
                return dataOperate.Query("t_pub_xmhtb", new Tuple<string, QueryCondition, object>[0]) != null;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "CheckRisk");
                return false;
            }
        }
    }

    public partial class CloudBackupLogic
    {
        /// <summary>
        /// Users who logged in (distinct operateuser of the login rows of sys_user_operatelog_t).
        /// </summary>
        public int GetOnlinePeopleNum()
        {
            DataSet ds = dataOperate.Query("sys_user_operatelog_t", new[] { Tuple.Create("operatefunction", QueryCondition.等于, (object)"login") });
            if (ds == null || ds.Tables.Count == 0)
            {
                return 0;
            }
            return ds.Tables[0].AsEnumerable().Select(row => Convert.ToString(row["operateuser"])).Distinct().Count();
        }
    }
}

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// The balance-sheet statement table of that name exists in the company database (the
        /// main window checks it after a login; the version is that of the table's layout).
        /// </summary>
        public bool IsExistStatementOfBalanceSheet(string tableName, string version)
        {
            System.Data.DataSet ds = new DataOperate().Query("sqlite_master", new[] { Tuple.Create("name", QueryCondition.等于, (object)tableName) });
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }
    }
}
