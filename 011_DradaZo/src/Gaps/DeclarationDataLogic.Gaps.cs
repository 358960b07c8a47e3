// Helpers the DeclarationDataLogic pieces call but that stand in none of them (declared here,
// typed and written as their call sites need).
using System;
using EvmeBex;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        private static int ParseToInt(string text)
        {
            int value;
            return int.TryParse((text ?? string.Empty).Trim(), out value) ? value : 0;
        }

        private static bool ParseStringToBool(string text)
        {
            bool value;
            if (bool.TryParse(text, out value)) return value;
            return ParseToInt(text) != 0;
        }

        private static int FindStringIndex(string text, string value)
        {
            return text == null ? -1 : text.IndexOf(value, StringComparison.Ordinal);
        }

        private static bool StringContains(string value, string text)
        {
            return text != null && text.Contains(value);
        }

        private static object FormatTwoArgs(object format, object first, object second)
        {
            return string.Format(Convert.ToString(format), first, second);
        }

        private static string FormatString(object format, object arg)
        {
            return string.Format(Convert.ToString(format), arg);
        }

        /// <summary>Runs a query; the DataSet it returns.</summary>
        private static object QueryDataSet(DataOperate operate, object sql)
        {
            return operate.Query(Convert.ToString(sql));
        }

        /// <summary>Runs a query; its first value ("" when there is none).</summary>
        private static object ExecuteScalarQuery(DataOperate operate, string sql)
        {
            return operate.ExecuteScalar(sql) ?? string.Empty;
        }

        /// <summary>Runs a count query; its value as a number (0 when empty).</summary>
        private static int GetDataCount(DataOperate operate, string sql)
        {
            return ParseToInt(Convert.ToString(operate.ExecuteScalar(sql)));
        }

        /// <summary>Runs one statement on the given DataOperate; the rows it changed.</summary>
        private static int ExecuteSql(DataOperate operate, string sql)
        {
            return operate.ExecuteSql(sql);
        }

        /// <summary>The name of a declaration table (Set_Flag_Fp_amt compares it with the table captions).</summary>
        private static object GetDataTableName(System.Data.DataTable table)
        {
            return table.TableName;
        }

        private static string FormatThreeArgs(string format, object first, object second, object third)
        {
            return string.Format(format, first, second, third);
        }

        private static object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat(first, second, third, fourth);
        }

        private static bool FileExists(string path)
        {
            return System.IO.File.Exists(path);
        }

        /// <summary>MD5 values of the files of the last declaration package (Encry_zip fills it; the cloud upload of .TssbInfoNewWM sends it).</summary>
        private readonly System.Collections.Generic.Dictionary<string, string> packageFileMd5s = new System.Collections.Generic.Dictionary<string, string>();

        // PDF_INFO readers CreatePDF (.CreatePdf) uses: the flag picks the report, the name and the
        // coordinates go to the seal.
        private static object GetPdfFlag(PDF_INFO info)
        {
            return info.PdfFlag;
        }

        private static string GetPdfName(PDF_INFO info)
        {
            return info.PdfName;
        }

        private static int[] GetPdfXY(PDF_INFO info)
        {
            return info.Coordinates;
        }

        /// <summary>Report to sealed PDF through 005 DeclareSignaturePDF.ConvertRdlcToPdf (0 done, -2 sealing failed).</summary>
        private static int ConvertRdlcReportToPdf(ElraDor.ViewModel.DeclareSignaturePDF signature, string sbYm, Microsoft.Reporting.WinForms.ReportViewer viewer,
            string outputPath, string pathPDFPreview, string pdfName, object xy)
        {
            return signature.ConvertRdlcToPdf(sbYm, viewer, outputPath, pathPDFPreview, pdfName, xy);
        }

        /// <summary>QR-code text of the declaration: the same method of the twin class 003 DeclarationDataBusinessLogic.</summary>
        private static string ReturnEwmcode(string source)
        {
            return new ETRIMP_BusinessLogic.DeclarationDataBusinessLogic().ReturnEwmcode(source);
        }
    
        // Set nowhere in the first commit: SetDataDealWithWM (.TableSbDeclareWM) hands them to UpdateBgdSbzt as they are.
        private string tb_bgd_pch;
        private string tb_bgd_je;

        /// <summary>Text the CA key check (.CryptSign) puts before the configured value when the key does not open.</summary>
        private const string ErrMsg_CheckCa_Normal = "CA锁校验失败：";

        /// <summary>
        /// After each declaration XML is saved (.ControlDataWM): records the file's MD5 (GetMD5Str of .CryptSign) in the package
        /// digests the cloud upload (.TssbInfoNewWM) sends.
        /// </summary>
        private void LoadEncryptCodeKey(string filePath)
        {
            if (!System.IO.File.Exists(filePath)) return;
            string md5;
            string errMsg;
            if (GetMD5Str(System.IO.File.ReadAllBytes(filePath), out md5, out errMsg) == 0 && !string.IsNullOrEmpty(md5))
                packageFileMd5s[md5] = string.Empty;
        }

        /// <summary>The table a declaration query (.SbFlags) reads: the name as given.</summary>
        private static object GetTableName(string tabName, int kind)
        {
            return tabName;
        }

        // DeclarationDataLogic.CheckZgrd (the ZGRD pre-declaration check) reads a declaration's table short name,
        // sets its row count and logs a wrong change parameter through these.
        private static string Get_vc(ETRIMP_BusinessLogic.Declare declare)
        {
            return declare.TabName;
        }

        private static void SetDeclareNum(ETRIMP_BusinessLogic.Declare declare, int num)
        {
            declare.Num = num;
        }

        private static void HandleErrorInfo(DataOperate dataOperate, string message)
        {
            LogHelper.Error(new Exception(message), "DeclarationDataLogic");
        }
}
}
