// The where part of the VFP update that piece .ToDbf's Update_vfp builds
// ("update T set <columns> where " + FormatRow(row, T, usage) + ")"), declared nowhere in the first
// commit. Written from that caller: the condition opens the parenthesis the caller closes and keys
// the row by the table's first column (the column BuildColumnList treats apart for point reports).
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private string FormatRow(DataRow dr, string tabName, string usage = "")
        {
            DataColumn key = dr.Table.Columns[0];
            string value = dr.IsNull(key) ? string.Empty : dr[key].ToString();
            return "(" + key.ColumnName + " = '" + value.Replace("'", "''") + "'";
        }
    }
}
