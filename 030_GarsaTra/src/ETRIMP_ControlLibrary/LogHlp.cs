// The control library's error log under the name the quick declaration's result page calls
// (034 RDHmbVH6IIATiMqtSS IntelligentReportDeclareViewModel.ResultFormAndPrint: LogHlp.Error(ex, text)) -> the suite's exception log.
using System;

namespace ETRIMP_ControlLibrary
{
    public static class LogHlp
    {
        public static void Error(Exception ex, string text)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, text);
        }
    }
}
