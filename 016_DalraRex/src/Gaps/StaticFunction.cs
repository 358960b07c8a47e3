using System;
using ETRIMP_Common;

namespace DalraRex
{
    /// <summary>
    /// The log writer the verification dialogs call (PIMVerificationViewModel.QueryAndImport): writes a caught exception to the program's exception log.
    /// </summary>
    public static class StaticFunction
    {
        public static void RecordLogWPF(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>The error logger the data import calls (DataImportViewModel.BackgroundWork): the program's exception log.</summary>
    public static class ExceptionHandle
    {
        public static void LogError(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>The error box the data import shows (DataImportViewModel.Commands).</summary>
    public static class MessageHelper
    {
        public static void ShowError(Exception ex, string message)
        {
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, message);
        }
    }
}
