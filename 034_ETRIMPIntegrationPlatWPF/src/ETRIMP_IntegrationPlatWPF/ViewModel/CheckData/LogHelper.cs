// The log calls of the check pages (LogHelper.WriteLog/WriteError/WriteErrorLog/LogError/SaveLog). Under their
// usings the name resolves to 011's internal DradaZo.LogHelper; this class, in the pages' own namespace, takes
// the calls and writes them to the program's exception log (ElraDor LogHelper / CommonFunctions.WriteExceptionLog).
using System;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    internal static class LogHelper
    {
        internal static void WriteLog(Exception ex, object source)
        {
            ElraDor.LogTools.LogHelper.WriteLog(ex, Convert.ToString(source));
        }

        internal static void WriteError(Exception ex, string source)
        {
            ElraDor.LogTools.LogHelper.WriteLog(ex, source);
        }

        internal static void WriteErrorLog(string message, Exception ex)
        {
            ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
        }

        internal static void LogError(string message)
        {
            ElraDor.LogTools.LogHelper.WriteLog(message);
        }

        internal static void LogError(Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteLog(ex, message);
        }

        internal static void SaveLog(Exception ex, string source)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, source);
        }
    }
}
