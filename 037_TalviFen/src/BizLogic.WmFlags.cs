// The two WM flag resets that 014's feedback read-in helpers (WinYZQFKViewModel.ObjectHelpers) call on this logic; the same
// statements as the twin class 042 FeedBackClassLibrary (WM_Upd_xxcx_xx_flag, WM_Upd_wuxx_err_flag).
namespace TalviFen
{
    public partial class BizLogic
    {
        public void WM_Upd_xxcx_xx_flag()
        {
            string sql = "update cb_commondb.track_workmate_tab set xx_flag=1 where xx_flag=0;";
            dataOperate.Update(sql);
        }

        public void WM_Upd_wuxx_err_flag()
        {
            string sql = "update cb_commondb.ods_cook_code set err_flag=1 where err_flag=0;";
            dataOperate.Update(sql);
        }
    }
}
