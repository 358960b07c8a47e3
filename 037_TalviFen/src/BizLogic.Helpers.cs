// Obfuscator call helper that BizLogic.DeclarationFeedback.cs uses but that stands nowhere in the repository: runs the
// query through the given data layer.
using System.Data;
using EvmeBex;

namespace TalviFen
{
    public partial class BizLogic
    {
        private static DataSet QueryDataSet(DataOperate dao, string sql)
        {
            return dao.ExecuteDataSet(sql);
        }
    }
}
