// Readers the feedback comparisons of IntelligentBussinessInformationCheckScore.DzFkdit/.TabFkdit call, declared
// nowhere. Which Declare member each reads is shown by the twin of these pieces in 042
// (FeedBackClassLibrary.DzFeedback/.TabFeedback: TabName, DbfName, TabMean, Ds in the same order); MergeTable,
// FilterTable and Set_Column_Format as the twin does the same steps (Merge, Select, Caption).
using System.Data;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        private static object GetDeclareCountType(Declare dec) { return dec.TabName; }
        private static object GetDeclareBatchNum(Declare dec) { return dec.DbfName; }
        private static object GetDeclareTaxOrgCode(Declare dec) { return dec.TabMean; }
        private static object GetDeclareDataSet(Declare dec) { return dec.Ds; }

        private static object Get_TableName(Declare dec) { return dec.TabName; }
        private static object Get_jybgid(Declare dec) { return dec.DbfName; }
        private static object Get_sb_fil_name(Declare dec) { return dec.TabMean; }
        private static object Get_dec_ds(Declare dec) { return dec.Ds; }

        private static void MergeTable(DataSet target, DataTable table)
        {
            target.Merge(table);
        }

        private static DataRow[] FilterTable(DataTable table, string filter)
        {
            return table.Select(filter);
        }

        private static void Set_Column_Format(DataColumn column, string format)
        {
            column.Caption = format;
        }
    }
}
