/*
 * Gives every Exception an AddHQ extension that passes the exception and the name of the failing
 * operation to CommonFunctions.WriteExceptionLog.
 */
using System;
using ETRIMP_Common;

namespace DataAccess_CustomsDeclaration
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// 记录异常日志，title 为出错的操作名称
        /// </summary>
        internal static void AddHQ(this Exception ex, string title)
        {
            CommonFunctions.WriteExceptionLog(ex, title);
        }
    }
}
