using System;
using ETRIMP_Common;

namespace ElraDor.Model
{
    /// <summary>
    /// 异常记录
    /// </summary>
    public static class ExceptionBLL
    {
        /// <summary>
        /// 把异常写入异常日志，name 为发生处
        /// </summary>
        public static void AddExceptionLog(Exception ex, string name)
        {
            CommonFunctions.WriteExceptionLog(ex, name);
        }
    }
}
