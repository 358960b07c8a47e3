// Members ExcelHelper uses and no file declares: the row filters of GhqyExportExcelByMicrosoft, a
// stand-in for the hidden-string table (GetResourceString: no strings, no decoder, returns
// string.Empty) and the small file helper CommonFun.
using System;
using System.Data;
using System.IO;

namespace WelveLio
{
    public partial class ExcelHelper
    {
        /// <summary>
        /// Row filters of GhqyExportExcelByMicrosoft, built on its first call.
        /// </summary>
        private static Func<DataRow, bool> cachedRowPredicateFirst;
        private static Func<DataRow, bool> cachedRowPredicateSecond;

        /// <summary>
        /// Rows of the outward direction (DirectionID "1") fill the 去程 sheet; "2" fills 回程.
        /// </summary>
        private static bool IsMatchingRow(DataRow r)
        {
            return r.Field<string>("DirectionID").Equals("1");
        }

        /// <summary>
        /// Stand-in for the obfuscator's hidden-string table (looked up by number). It holds no
        /// strings and no decoder: every lookup returns string.Empty.
        /// </summary>
        internal static object GetResourceString(int index)
        {
            return string.Empty;
        }

        /// <summary>读取Excel (029's import): the workbook of this helper's path, as ExcelImport reads it</summary>
        public DataSet ReadExcelToDataTable(string excelType)
        {
            return ExcelImport(excelType);
        }

        /// <summary>读取Excel (010's import): the workbook of this helper's path, as ExcelImport reads it</summary>
        public DataSet ExcelToDataSet(string excelType)
        {
            return ExcelImport(excelType);
        }
    }

    /// <summary>
    /// 文件辅助
    /// </summary>
    internal static class CommonFun
    {
        internal static void CopyFile(string sourceFile, string targetFile)
        {
            File.Copy(sourceFile, targetFile, true);
        }

        internal static string getTempFileName()
        {
            return Path.GetTempFileName();
        }
    }
}
