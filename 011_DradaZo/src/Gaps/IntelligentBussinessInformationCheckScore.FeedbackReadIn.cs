// Members of the check-score logic that 014's feedback read-in (WinYZQFKViewModel pieces) calls and that stand
// nowhere, written from their call sites.
using System.Data;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>runs a query and returns its rows (WinYZQFKViewModel.9 Get_Control_ds)</summary>
        public DataSet Get_Sql_Query(string strsql)
        {
            return dataOperate.ForIdataReader(strsql);
        }
    }
}
