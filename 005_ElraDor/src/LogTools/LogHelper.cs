/*
 * Offers many entry names that all end in CommonFunctions.WriteExceptionLog for exceptions, or in
 * CommonFunctions.WriteLog or WriterLog for plain text. The entries differ only in argument order
 * and in how the message text is built; none of them filters, catches or formats anything else.
 */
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

        /// <summary>Logs an exception under the type that caught it.</summary>
        public static void WriteError(Type source, Exception ex)
        {
            // A null type logs with an empty message instead of failing; otherwise the
            // namespace-qualified type name becomes the message.
            Error(ex, source == null ? string.Empty : source.FullName);
        }

        /// <summary>Logs an exception under the text naming where it was caught.</summary>
        public static void WriteError(string source, Exception ex)
        {
            Error(ex, source);
        }

        public static void Error(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        public static void AppendExceptionLog(Exception ex, string message)
        {
            Error(ex, message);
        }

        public static void ErrorLog(Exception ex, string message)
        {
            Error(ex, message);
        }

        /// <summary>
        /// Takes the source first and the exception second; a null literal as the second argument
        /// is ambiguous with WriteLog(string, string) and will not compile without a cast.
        /// </summary>
        public static void WriteLog(string source, Exception ex)
        {
            WriteExceptionLog(ex, source);
        }

        public static void WriteLog(string message)
        {
            CommonFunctions.WriteLog(message);
        }

        public static void WriteLog(string message, string path)
        {
            CommonFunctions.WriterLog(message, path);
        }

        /// <summary>
        /// One line of an operation log: kind, where, what, how it ended, detail.
        /// </summary>
        public static void WriteLog(LogType type, string source, string operation, LogResult result, string detail)
        {
            // Joins the parts with single spaces, enums by member name: OperateLog, "Option",
            // "Save", Start, "ok" gives "OperateLog Option Save Start ok"; a null string part adds
            // nothing between its spaces.
            CommonFunctions.WriteLog(type + " " + source + " " + operation + " " + result + " " + detail);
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

    public enum LogType
    {
        OperateLog,
        ExceptionLog
    }

    public enum LogResult
    {
        Start,
        End
    }
}
