/*
 * Passes an exception and a title straight to the shared exception log writer in CommonFunctions.
 */
using System;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.Common
{
    /// <summary>
    /// 异常记录：写入程序的异常日志
    /// </summary>
    public static class ExceptionHandel
    {
        public static void WriteToLog(Exception ex, string title)
        {
            CommonFunctions.WriteExceptionLog(ex, title);
        }
    }
}
