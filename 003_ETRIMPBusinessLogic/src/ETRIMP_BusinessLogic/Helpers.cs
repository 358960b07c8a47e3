using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    // Small helpers the pieces call by these names and no file defines (written for the build from
    // their calls).

    /// <summary>
    /// Number checks (DeclarationDataBusinessLogic.DeclareWM).
    /// </summary>
    internal static class NumberManager
    {
        /// <summary>
        /// True when the text is a number.
        /// </summary>
        internal static bool isNumerical(string value)
        {
            decimal number;
            return !string.IsNullOrEmpty(value) && decimal.TryParse(value, out number);
        }
    }

    /// <summary>
    /// Error reporting of the declaration-data jobs. A library shows no window: the error goes to
    /// the exception log.
    /// </summary>
    internal static class CommonFuns
    {
        internal static void ShowErrorInfo(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// Number patterns (PlatformProcessing version checks).
    /// </summary>
    internal static class RegexHelper
    {
        /// <summary>
        /// True when the text is a whole number of digits.
        /// </summary>
        internal static bool IsIntNumeral(string value)
        {
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^\d+$");
        }
    }

    /// <summary>
    /// Text comparisons of the declaration-file jobs.
    /// </summary>
    internal static class UtilityBLL
    {
        /// <summary>
        /// Folder of a declaration type: the type's name.
        /// </summary>
        internal static string GetSbTypeFolder(string sbType)
        {
            return sbType;
        }

        internal static bool IsEqual(string left, string right)
        {
            return string.Equals(left, right);
        }

        internal static bool IsEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    /// <summary>
    /// Folder helpers of the declaration-file jobs.
    /// </summary>
    internal static class MsFileHelper
    {
        internal static bool IsDir(string path)
        {
            return Directory.Exists(path);
        }

        internal static void CreateDir(string path)
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Date helpers of the declaration messages (DeclarationDataBusinessLogic.ConditionsAndXmlWM).
    /// </summary>
    internal static class DateTimeHelper
    {
        internal static DateTime GetDateTime(string value)
        {
            return Convert.ToDateTime(value);
        }

        /// <summary>
        /// The date part only, as yyyy-MM-dd.
        /// </summary>
        internal static string Trim_ToDateString(DateTime value)
        {
            return value.ToString("yyyy-MM-dd");
        }
    }

    /// <summary>
    /// Error reporting of the platform-update and matching jobs: a library shows no window, the
    /// error goes to the exception log.
    /// </summary>
    internal static class ExceptionProcessing
    {
        internal static void ExceptionDeal(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    internal static class PubFuncHelper
    {
        internal static void ShowError(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// Error log of the message-merge job (DeclarationDataBusinessLogic.ToDeclarationData).
    /// </summary>
    internal static class QKApiDataProvider
    {
        internal static void AppendDeclString(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// Data-set helpers of the declaration messages.
    /// </summary>
    internal static class DataSetHelper
    {
        /// <summary>
        /// Appends the rows of source to the table of the same name in target (the table is copied
        /// in when target lacks it).
        /// </summary>
        internal static void InsertDataInto(DataSet target, DataTable source)
        {
            if (target == null || source == null)
            {
                return;
            }
            if (!target.Tables.Contains(source.TableName))
            {
                target.Tables.Add(source.Copy());
                return;
            }
            target.Tables[source.TableName].Merge(source);
        }
    }

    /// <summary>
    /// POST requests of the JALDAZA interface (the GET side and GetResponseString stand in
    /// ExchangeRateHelperLogic).
    /// </summary>
    internal static class HttpHelper
    {
        /// <summary>
        /// Posts body to url with the given headers and returns the response.
        /// </summary>
        internal static HttpWebResponse CreatePostHttpResponse(string url, Dictionary<string, string> headers, string body, int timeout, Encoding encoding)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = timeout;
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            byte[] data = encoding.GetBytes(body ?? string.Empty);
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return (HttpWebResponse)request.GetResponse();
        }
    }

    /// <summary>
    /// Data of the declaration definitions (DeclarationDataBusinessLogic.ToDeclarationData).
    /// </summary>
    internal static class DatabaseHelper
    {
        /// <summary>
        /// The data set a Declare carries.
        /// </summary>
        internal static DataSet GetDataSetFromDeclare(Declare declare)
        {
            return declare.Ds;
        }

        /// <summary>
        /// First table of the query (empty when there is none).
        /// </summary>
        internal static DataTable GetDataTableBySqlStatement(string sql)
        {
            DataSet ds = new EvmeBex.DataOperate().QueryData(sql);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>
        /// Text of valueColumn in the first row (empty when the table has no row or no such column).
        /// </summary>
        internal static string GetValueFromTable(DataTable table, string keyColumn, string valueColumn)
        {
            if (table == null || table.Rows.Count == 0 || !table.Columns.Contains(valueColumn))
            {
                return string.Empty;
            }
            return Convert.ToString(table.Rows[0][valueColumn]);
        }
    }

    /// <summary>
    /// Comparison the declaration queries use (DeclarationDataBusinessLogic.SetDeclarationFlags).
    /// </summary>
    internal static class Validator
    {
        /// <summary>
        /// True when left sorts before right (ordinal).
        /// </summary>
        internal static bool IsLessThan(string left, string right)
        {
            return string.CompareOrdinal(left, right) < 0;
        }
    }

    /// <summary>
    /// Names of the deduction-account tables the declaration data compares DataTable names with
    /// (DeclarationDataBusinessLogic.SetDeclarationFlags): each is its table name.
    /// </summary>
    internal static class HKZDLB
    {
        internal const string SBFXBB = "SBFXBB";
        internal const string ZCGLFX = "ZCGLFX";
        internal const string SBLB_SBQS = "SBLB_SBQS";
    }

    /// <summary>
    /// Temporary copy of the platform-update file (PlatformProcessing.VersionFiles): the file is copied into
    /// the folder before the update and that copy is deleted after it.
    /// </summary>
    internal static class FileDispose
    {
        internal static void CopyFiles(string filePath, string folder)
        {
            File.Copy(filePath, Path.Combine(folder, Path.GetFileName(filePath)), true);
        }

        internal static void DeleteFile(string filePath, string folder)
        {
            string copy = Path.Combine(folder, Path.GetFileName(filePath));
            if (File.Exists(copy) && !string.Equals(Path.GetFullPath(copy), Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(copy);
            }
        }
    }
}
