// Written for the build: DradaZo.Helper.Logger, which 034's audit-feedback XML read (AuditingFeedbackViewModel.ReadProduceXml) calls on an
// XML error; it writes to the exception log.
using System;

namespace DradaZo.Helper
{
    public static class Logger
    {
        public static void WriteLog(Exception ex, string where)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, where);
        }
    }
}
