// The summary list the quick declaration shows after it built the declaration file (034 RDHmbVH6IIATiMqtSS
// IntelligentReportDeclareViewModel: ListShowHZ = SJSCSC(period)). Written from that caller: the period's
// export declaration records (hwcksb_info, by sb_ym), the period as a parameter.
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        public DataView SJSCSC(string sb_ym)
        {
            DataSet data = dataOperate.SqlQuery("select * from hwcksb_info where sb_ym = ?", new[] { sb_ym ?? string.Empty });
            return data == null || data.Tables.Count == 0 ? null : data.Tables[0].DefaultView;
        }
    }
}
