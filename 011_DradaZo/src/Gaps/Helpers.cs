// Small helpers the pieces of this part call but that stand nowhere in the repository (written
// from their call sites; logging goes to ETRIMP_Common's exception log).
using System;
using System.IO;
using System.Linq;
using ETRIMP_Common;

namespace DradaZo
{
    internal static class CommonFun
    {
        internal static string CheckNullString(string text)
        {
            return text ?? string.Empty;
        }

        internal static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        internal static int CheckStringLength(string text)
        {
            return text == null ? 0 : text.Length;
        }
    }

    internal static class ConvertHelper
    {
        /// <summary>The text as a whole number, 0 when it is not one.</summary>
        internal static int ToInt(string text)
        {
            int value;
            return int.TryParse((text ?? string.Empty).Trim(), out value) ? value : 0;
        }
    }

    internal static class FileUtil
    {
        internal static string Combine(string path, string name)
        {
            return Path.Combine(path, name);
        }

        internal static bool Exists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        internal static void Delete(string path, bool recursive)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, recursive);
            else if (File.Exists(path))
                File.Delete(path);
        }
    }

    internal static class DataSecurity
    {
        /// <summary>Text of a value for an SQL literal with comment markers and statement separators taken out.</summary>
        internal static string AntiSQLInject(string text)
        {
            if (text == null) return string.Empty;
            return text.Replace("--", "").Replace("/*", "").Replace("*/", "").Replace(";", "");
        }
    }

    internal static class HelpFuncationProvider
    {
        /// <summary>
        /// Length of the (first) period in a comma-separated list of periods: 4 for years (yyyy),
        /// 6 for months (yyyyMM); 0 when it is not all digits.
        /// </summary>
        internal static int QueryIsPc(string periods)
        {
            string first = (periods ?? string.Empty).Split(',')[0].Trim();
            return first.Length > 0 && first.All(char.IsDigit) ? first.Length : 0;
        }

        /// <summary>The comma-separated items, each wrapped in the quote, joined with the separator.</summary>
        internal static string str2Array(string text, string quote, string separator)
        {
            return string.Join(separator, (text ?? string.Empty).Split(',').Select(s => quote + s.Trim() + quote));
        }
    }

    internal static class CommConstant
    {
        internal enum EnumErrTyp
        {
            Device,
            Exception
        }
    }

    internal static class LogHelper
    {
        internal static void Error(Exception ex, string source)
        {
            CommonFunctions.WriteExceptionLog(ex, source);
        }

        internal static void Export(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void WriteLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void WriteExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void WriteError(string message)
        {
            CommonFunctions.WriteLog(message);
        }
    }

    internal static class LogUtil
    {
        internal static void LogError(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    internal static class ExceptionProcessing
    {
        internal static void ExceptionDeal(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
