// Written for the build: ETRIMP_BusinessLogic.ExceptionHelper, which 034's audit-feedback read (AuditingFeedbackViewModel.FeedbackXmlUpdate)
// calls with an exception and an error code; it writes both to the exception log.
using System;

namespace ETRIMP_BusinessLogic
{
    public static class ExceptionHelper
    {
        public static void HandleException(Exception ex, string code)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, code);
        }
    }
}
