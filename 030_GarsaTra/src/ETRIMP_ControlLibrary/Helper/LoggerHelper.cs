// The error log the callers name as ETRIMP_ControlLibrary.Helper.LoggerHelper (it stood nowhere):
// writes the exception into the program's exception log, as CommonFunctions.WriteExceptionLog does.
using System;
using ETRIMP_Common;

namespace ETRIMP_ControlLibrary.Helper
{
    public static class LoggerHelper
    {
        public static void WriteLogError(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
