// Exception.ShowTipMsgBox(text): the notice the list commands show on failure (text + the exception's
// message) and the exception log; stands nowhere in the repository, written from its calls.
using System;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace ZaltaVik
{
    public static class ExceptionTipExtensions
    {
        public static void ShowTipMsgBox(this Exception ex, string text)
        {
            CommonFunctions.WriteExceptionLog(ex, text);
            Action show = () => ETRIMP_MessageBoxWPF.Show(null, text + ex.Message, ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            if (System.Windows.Application.Current != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                System.Windows.Application.Current.Dispatcher.BeginInvoke(show);
            else
                show();
        }
    }
}
