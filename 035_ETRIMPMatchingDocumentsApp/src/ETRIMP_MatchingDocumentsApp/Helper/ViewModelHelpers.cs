using System;
using ETRIMP_Common;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Exception log of the matching screens: the exception is written to the program's exception
    /// log (CommonFunctions.WriteExceptionLog) with the step that failed.
    /// </summary>
    internal static class ExceptionLogExtensions
    {
        public static void ExceptionWriteToFile(this Exception ex, string step)
        {
            CommonFunctions.WriteExceptionLog(ex, step);
        }
    }

    internal static class ExceptionEx
    {
        public static void WriteException(Exception ex, string step)
        {
            CommonFunctions.WriteExceptionLog(ex, step);
        }
    }

    internal static class ConvertUtil
    {
        public static string SafeString(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }
    }

    /// <summary>
    /// The UI-language text table the screens look their texts up in by name. The table is not in
    /// the repository, so every lookup returns string.Empty (no text is put in its place).
    /// </summary>
    internal static class UIResourceManager
    {
        public static string GetString(string name)
        {
            return string.Empty;
        }
    }

    internal static class UILanguageExtensions
    {
        public static string UILanguage(this string name)
        {
            return UIResourceManager.GetString(name);
        }
    }
}
