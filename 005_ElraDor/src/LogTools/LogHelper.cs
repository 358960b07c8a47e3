using System;
using ETRIMP_Common;

namespace ElraDor.LogTools
{
    /// <summary>
    /// 日志：写入程序的异常日志（CommonFunctions.WriteExceptionLog）
    /// </summary>
    public static class LogHelper
    {
        public static void WriteExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        public static void WriteLog(Exception ex, string message = "")
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        public static void Error(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        public static void ErrorLog(Exception ex, string message)
        {
            Error(ex, message);
        }

        public static void WriteLog(string message)
        {
            CommonFunctions.WriteLog(message);
        }

        public static void WriteLog(string message, string path)
        {
            CommonFunctions.WriterLog(message, path);
        }

        public static void WriteErrorLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        public static void Fatal(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, string.Empty);
        }
    }
}
