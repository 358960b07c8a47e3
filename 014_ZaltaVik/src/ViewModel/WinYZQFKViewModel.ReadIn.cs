// Fields of the feedback read-in pieces (WinYZQFKViewModel.2-.24) that are used there and declared nowhere,
// typed as their uses need: the feedback logic (042 FeedBackClassLibrary: Get_Count_Ym, Get_all_ds_by_ym,
// Upd_lj_tshz_fbfk ...) and the check-score logic (011 IntelligentBussinessInformationCheckScore: Sel_DataSet,
// Get_Sql_Query, Upd_lj ...).
using System.Data;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        private readonly OnlineDeclarationAppAppBizLogic.FeedBackClassLibrary Cd4di7eO7c = new OnlineDeclarationAppAppBizLogic.FeedBackClassLibrary();
        private readonly DradaZo.IntelligentBussinessInformationCheckScore Fwgz7ue05 = new DradaZo.IntelligentBussinessInformationCheckScore();
    }
}
