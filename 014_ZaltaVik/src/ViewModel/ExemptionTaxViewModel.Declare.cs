// Members ExemptionTaxViewModel.ExemptionDeclarations calls (declare, united-agent push) that stood nowhere, written from
// their names and uses: the busy indicator (WaitImg, as .SubmitAndCancel's BeginWait/EndWait), the notices of each
// outcome, and the single-document AI switch (GlobalSystemParam.IsSelnoLixAI, as 006 reads it).
// Built together with .5.
using System.Windows;
using ETRIMP_Common;
using ElraDor.WPFWindow;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel
    {
        private static bool IsSelnoLixEnabled()
        {
            return GlobalSystemParam.IsSelnoLixAI;
        }

        private void BeginDeclareLoading() { WaitImg = true; }
        private void EndDeclareLoading() { WaitImg = false; }
        private void BeginPushLoading() { WaitImg = true; }
        private void EndPushLoading() { WaitImg = false; }
        private void EndPushLoadingOnError() { WaitImg = false; }

        private static void ShowDeclareUploadedTip() { ShowDeclareTip("该申报数据已上传！", false); }
        private static void ShowDeclareFinishedTip() { ShowDeclareTip("转正式申报完成！", false); }
        private static void ShowDeclareErrorTip() { ShowDeclareTip("转正式申报失败！", true); }
        private static void ShowPushUploadedTip() { ShowDeclareTip("该申报数据已推送！", false); }
        private static void ShowPushFailedTip() { ShowDeclareTip("推送失败！", true); }
        private static void ShowPushErrorTip() { ShowDeclareTip("推送出错！", true); }

        private static void ShowDeclareTip(string text, bool isError)
        {
            ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.SystemTip,
                isError ? ETRIMP_MessageBoxIcon.Error : ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }
    }
}
