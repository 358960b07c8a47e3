// The values part of the DBF insert that piece .ToDbf's Update_vfp builds
// ("insert into T (<columns>) values (" + FormatRow(row, T, usage) + ")"), declared nowhere in the first
// commit. Written from that caller: the row's values for the columns BuildColumnList names, in its order,
// each written as the data layer writes a value into SQL text (DataOperate.FormatFieldContent).
using System.Data;
using System.Linq;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private string FormatRow(DataRow dr, string tabName, string usage = "")
        {
            return string.Join(",", BuildColumnList(dr.Table, tabName, usage).Split(',').Select(c => dataOperate.FormatFieldContent(dr[c])));
        }
    }
}
