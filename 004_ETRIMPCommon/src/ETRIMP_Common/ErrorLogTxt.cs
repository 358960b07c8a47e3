// The exception log under the name the export-detail dialog (034 WinExportDetialViewModel) calls:
// ErrorLogTxt.ExecptionLog.WriteLog(ex[, text]) -> CommonFunctions.WriteExceptionLog.
using System;

namespace ETRIMP_Common.ErrorLogTxt
{
    public static class ExecptionLog
    {
        public static void WriteLog(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, string.Empty);
        }

        public static void WriteLog(Exception ex, string text)
        {
            CommonFunctions.WriteExceptionLog(ex, text);
        }
    }
}
