// The local-database queries the agency check page asks through DataBaseStatic.Instance (ForeignTradeAgencyViewModel.StartChecking)
// and no file declares; over the declaration table its check logic reads (tblCJTSSBSJ: sb_ym, cpgsbpc, jkzt '0' = not yet declared).
using System.Data;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public sealed class DataBaseStatic
    {
        public static readonly DataBaseStatic Instance = new DataBaseStatic();

        private readonly EvmeBex.DataOperate dataOperate = new EvmeBex.DataOperate();

        private DataBaseStatic()
        {
        }

        /// <summary>未使用的单证: the period and batch's rows not yet declared (what IntelligentReportDataCheckLogic.CheckTSType counts).</summary>
        public DataSet QuerySinglesNotUsed(string sbYm, string sbPc)
        {
            return dataOperate.SqlQuery("select * from tblCJTSSBSJ where jkzt = '0' and sb_ym = ? and cpgsbpc = ?", new[] { sbYm ?? "", sbPc ?? "" });
        }
    }
}
