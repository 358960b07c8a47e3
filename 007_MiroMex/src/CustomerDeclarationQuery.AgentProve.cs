using System.Text;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// One declaration update statement for the agent-proof confirmation (TelriRix
        /// ExportAgentProveConfirmVM.7 UpdataFlag / .11 AddSqlQueryWith(out)Code): sets one column of
        /// kjdl_info for the rows whose key column has the given value. The callers hand column, value
        /// and key column in (resource strings); the statements go together to UserDefineExecute.
        /// </summary>
        public StringBuilder UpdateModelToDataBase(string col, string colValue, string whereFile, string whereValue)
        {
            StringBuilder cmdsql = new StringBuilder();
            cmdsql.Append("update kjdl_info set ");
            cmdsql.Append(col + "='" + (colValue ?? string.Empty).Replace("'", "''") + "'");
            cmdsql.Append(" where ");
            cmdsql.Append(whereFile);
            cmdsql.Append("='" + (whereValue ?? string.Empty).Replace("'", "''") + "'");
            cmdsql.Append(";");
            return cmdsql;
        }
    }
}
