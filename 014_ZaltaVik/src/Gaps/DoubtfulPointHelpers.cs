// Small helpers the doubtful-point screen calls but that stand nowhere in the repository, written
// from their calls: LogRecord (exception log), DoubtfulData (status column name),
// ETRIMP_MessageBoxResult (what the callers keep of a message box answer).
using System;
using ETRIMP_Common;

namespace ZaltaVik
{
    /// <summary>异常日志</summary>
    public static class LogRecord
    {
        public static void ExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>疑点数据的列名</summary>
    public static class DoubtfulData
    {
        /// <summary>状态列</summary>
        public const string strStatus = "Status";
    }

    /// <summary>消息框的回答 (ETRIMP_MessageBoxWPF.Show answers true/false/null)</summary>
    public struct ETRIMP_MessageBoxResult
    {
        private readonly bool? _value;

        public ETRIMP_MessageBoxResult(bool? value)
        {
            _value = value;
        }

        public bool? Value { get { return _value; } }

        public static implicit operator ETRIMP_MessageBoxResult(bool? value)
        {
            return new ETRIMP_MessageBoxResult(value);
        }
    }
}
