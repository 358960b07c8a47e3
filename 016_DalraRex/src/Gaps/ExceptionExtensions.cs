using System;
using ElraDor.WPFWindow;

namespace DalraRex
{
    /// <summary>
    /// The error message box the view models show for a caught exception (PIMVerificationViewModel.PageAndTags).
    /// </summary>
    public static class ExceptionExtensions
    {
        public static void ShowExceptionMessageBox(this Exception ex)
        {
            ETRIMP_MessageBoxWPF.ShowException(ex, string.Empty);
        }
    }
}
