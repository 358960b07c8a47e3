// The tip texts and the exception handling ExemptionTaxViewModel.SubmitAndCancel names (ExemptionTaxTipsHelper,
// OnlineDeclarationExceptionHelper, ExceptionHelper): they stood nowhere. The texts follow the cancel
// prompt beside them ("确定要注销报关单{0}吗？"); nothing revealed the original wording.
using System;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace ZaltaVik
{
    /// <summary>免税出口退税的提示文字</summary>
    internal static class ExemptionTaxTipsHelper
    {
        /// <summary>{0}: 申报流水号, {1}: the action (Common_SubmitD)</summary>
        internal const string ExemptionTaxSubmission_ExecuteSubmission = "确定要{1}报关单{0}吗？";

        internal const string Common_SubmitD = "提交";
    }

    /// <summary>在线申报的异常提示文字</summary>
    internal static class OnlineDeclarationExceptionHelper
    {
        internal const string Exception_SubmitErrer = "提交失败！";

        internal const string Exception_DataSelectRequired = "请选择一条数据！";
    }

    internal static class ExceptionHelper
    {
        /// <summary>Logs a business exception and tells the user with the given text and the exception's message.</summary>
        internal static void HandleBizException(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
            ETRIMP_MessageBoxWPF.Show(null, message + ex.Message, ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }
    }
}
