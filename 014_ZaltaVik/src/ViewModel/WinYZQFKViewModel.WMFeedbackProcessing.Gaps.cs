// Members of WinYZQFKViewModel.WMFeedbackProcessing (fkxxWm_cl, the inspection feedback) used there and declared nowhere, written from
// their uses. Built together with .15.
using System.Collections.Generic;
using ETRIMP_BusinessLogic;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        private static void ShowDeclareCheckResult(Declare item, string cpcode, string fkNo)
        {
            ShowMessage(item.DisplayName + "有" + item.GetErrorCount() + "条错误（反馈编号：" + fkNo + "）");
        }

        private static void ShowSfzlEditView(string cpcode, string fkNo)
        {
            ShowMessage("示范风格反馈编号：" + fkNo);
        }

        private static void ShowSfzlMessage(string cpcode, string fkNo)
        {
            ShowMessage("反馈编号：" + fkNo);
        }

        private static string JoinSimpleNames(List<string> names)
        {
            return string.Join(",", names);
        }
    }
}
