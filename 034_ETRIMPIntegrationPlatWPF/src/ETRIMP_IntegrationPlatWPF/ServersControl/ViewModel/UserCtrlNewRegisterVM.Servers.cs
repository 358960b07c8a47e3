// What the registration view model's local service start (MilaVik half, OpenHost) calls and that stands nowhere:
// the error log GlobalErrMessage.ErrorLog(e, text) and ShowServersErrorMessage, which shows the service error
// (GlobalSystemParam.ErrServersMessage) that OpenHost set. Written from those uses.
using System;
using ETRIMP_Common;
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        private static class GlobalErrMessage
        {
            internal static void ErrorLog(Exception ex, string message)
            {
                CommonFunctions.WriteExceptionLog(ex, message);
            }
        }

        private static void ShowServersErrorMessage()
        {
            ETRIMP_MessageBoxWPF.Show(null, GlobalSystemParam.ErrServersMessage, ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Ok);
        }
    }
}
