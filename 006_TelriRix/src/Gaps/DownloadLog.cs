// Log classes of the import download (LogFile.log, LogClass, AppLogRuleSave, ExManager, Exception.Log):
// absent from the repository; written from their calls, each writing to the program's exception log.
using System;
using ETRIMP_Common;

namespace TelriRix.Helper
{
    public enum LogType
    {
        Normal
    }

    public enum Actions
    {
        None,
        UpDateSave
    }

    public sealed class AppLogger
    {
        public void Error(object message, Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, Convert.ToString(message));
        }
    }

    public static class LogFile
    {
        public static readonly AppLogger log = new AppLogger();
    }

    public static class LogClass
    {
        public static void logMessages(LogType type, Actions action, string message, string detail)
        {
            CommonFunctions.WriteExceptionLog(new Exception(detail), type + " " + action + " " + message);
        }
    }

    public static class AppLogRuleSave
    {
        public static void LogMessages(LogType type, Actions action, string message, string detail)
        {
            LogClass.logMessages(type, action, message, detail);
        }
    }

    public class ExManager
    {
        public void ProcessException(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    public static class ExceptionLogExtensions
    {
        public static void Log(this Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}

namespace TelriRix
{
    /// <summary>Column names and status text of the downloaded import declarations (the import table's bgd_no/spxh).</summary>
    internal static class Constant
    {
        internal const string JKTSColumnName_BgdNo = "bgd_no";
        internal const string JKTSColumnName_SPXH = "spxh";
        internal const string STATUS_Error = "错误";

        /// <summary>Query parameters: product queries read the customs state from the in/out table ("APP"), as the main view model passes.</summary>
        internal static class PARAMETER
        {
            internal const string Query_PIntnlRelaGoods_Product = "APP";
        }

        /// <summary>
        /// The Y-declaration tab's column lists, read through BatchModifying.LoadEntitiesDictionary(entity, language):
        /// the entity names (the constants' own names: no value shows anywhere), the language node "name" (as the
        /// other callers of LoadEntitiesDictionary pass), and "0" for the bonded filing's excluded entry.
        /// </summary>
        internal static class ConstParameter
        {
            internal const string VwConst_BaseCode_TopThree_Three = "VwConst_BaseCode_TopThree_Three";
            internal const string const_V_SQ_Jym_ImportOrExort_code = "V_SQ_Jym_ImportOrExort_code";
            internal const string const_TopThree = "name";
            internal const string const_Array_String_ZERO = "0";
        }

        /// <summary>Keys of a LoadEntitiesDictionary row: the column's Name attribute and its language node (const_TopThree).</summary>
        internal static class ListItemConstant
        {
            internal const string KEY = "Name";
            internal const string VALUE = ConstParameter.const_TopThree;
        }
    }

    /// <summary>The Y-declaration tab's product query parameter (the same "APP" as the main view model's).</summary>
    internal static class CommonSearchCodition
    {
        internal const string IntnlRelaGoods_Product = "APP";
    }
}
