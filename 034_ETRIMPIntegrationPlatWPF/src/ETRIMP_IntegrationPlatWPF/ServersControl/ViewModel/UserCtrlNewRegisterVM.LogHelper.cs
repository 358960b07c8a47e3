// The log helper the registration pieces (UserCtrlNewRegisterVM.InitAndCountdown/.Registration/.Obpwf) call as LogHelper.LogInfo / WriteError(ex, source):
// it stands nowhere under that shape (DradaZo's LogHelper is internal, ElraDor.LogTools.LogHelper has no LogInfo).
// Nested in the view model so that the other classes of this namespace keep their LogHelper.
// Writes the exception to the program's exception log, as the other log helpers do.
using System;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        private static class LogHelper
        {
            internal static void LogInfo(Exception ex, string source)
            {
                CommonFunctions.WriteExceptionLog(ex, source);
            }

            internal static void WriteError(Exception ex, string source)
            {
                CommonFunctions.WriteExceptionLog(ex, source);
            }
        }
    }
}
