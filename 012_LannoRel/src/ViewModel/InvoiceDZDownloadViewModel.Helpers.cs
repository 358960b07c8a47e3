/*
 * Static helpers wrap single calls to the .NET, WPF and Json.NET libraries, the InvoiceDataLogic
 * and InvoiceBizLogic layers, and field assignments on VatInvoice and t_fpcz_record records. The
 * helpers keep no state, so each one's result and exceptions are those of the call it wraps. Three
 * private factories build delegates that capture a message, a result dictionary or a running
 * counter. When a delegate runs, it updates the view model's status text, reloads data or numbers
 * detection items.
 */
#region 命名空间...

using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Media;
#endregion

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 电子票
    /// </summary>
    public partial class InvoiceDZDownloadViewModel : ObservableObject
    {
        #region 辅助方法...

        internal static int CountOfInvoiceCollection(Collection<VatInvoice> invoices)
        {
            return invoices.Count;
        }

        /// <summary>
        /// Clone copies only the schema (tables, columns, relations, constraints), so the returned
        /// DataSet has no rows; use CopyDataSet when the rows are needed too.
        /// </summary>
        internal static DataSet CloneDataSet(DataSet ds)
        {
            return ds.Clone();
        }

        /// <summary>
        /// Values are matched to columns by position, and the new row is added to the table at
        /// once; passing more values than the table has columns throws.
        /// </summary>
        internal static DataRow AddDataRow(DataRowCollection rows, object[] values)
        {
            return rows.Add(values);
        }

        internal static string TrimText(string text)
        {
            return text.Trim();
        }

        internal static void SetRowValue(DataRow row, string columnName, object value)
        {
            row[columnName] = value;
        }

        /// <summary>
        /// Ordinal, case-sensitive match; a null value argument throws rather than returning false.
        /// </summary>
        internal static bool ContainsText(string text, string value)
        {
            return text.Contains(value);
        }

        /// <summary>
        /// Forwards the row, both strings and the flag unchanged to the data layer and returns its
        /// result as an untyped object, so callers must cast it to whatever that method produces.
        /// </summary>
        internal static object CreateUpdateSqlForDownload(InvoiceDataLogic dataLogic, DataRow row, string firstValue, string secondValue, bool option)
        {
            return dataLogic.Create_fp_UpdSql_forDownload(row, firstValue, secondValue, option);
        }

        internal static string ConcatText(string first, string second)
        {
            return string.Concat(first, second);
        }

        /// <summary>
        /// True for null, empty, or whitespace-only text such as "  \t", so it is the check to use
        /// before calling TrimText, which throws on null.
        /// </summary>
        internal static bool IsBlank(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        internal static int ExecuteSql(InvoiceDataLogic dataLogic, string sql)
        {
            return dataLogic.ExecuteSql(sql);
        }

        /// <summary>
        /// Unlike CloneDataSet, Copy duplicates both schema and data, so changes to the copy do not
        /// touch the source rows.
        /// </summary>
        internal static DataSet CopyDataSet(DataSet ds)
        {
            return ds.Copy();
        }

        internal static int TextLength(string text)
        {
            return text.Length;
        }

        internal static string ReplaceText(string text, string oldValue, string newValue)
        {
            return text.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when startIndex plus length runs past the end; for
        /// "ABCDEF", (2, 3) gives "CDE" but (4, 3) throws.
        /// </summary>
        internal static string SubText(string text, int startIndex, int length)
        {
            return text.Substring(startIndex, length);
        }

        internal static string FormatText(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(format, arg0, arg1, arg2);
        }

        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        internal static void SetInvoiceId(VatInvoice invoice, string value)
        {
            invoice.fpcode_ID = value;
        }

        internal static void SetBuyerTaxNo(VatInvoice invoice, string value)
        {
            invoice.gfswsbh = value;
        }

        internal static void SetSellerTaxNo(VatInvoice invoice, string value)
        {
            invoice.xfswsbh = value;
        }

        /// <summary>
        /// Parsing uses the current culture, so a text such as "03/04/2020" can give different
        /// dates on different machines; text that does not parse throws FormatException.
        /// </summary>
        internal static DateTime ParseDate(string text)
        {
            return DateTime.Parse(text);
        }

        internal static void SetIssueDate(VatInvoice invoice, DateTime value)
        {
            invoice.kprq = value;
        }

        /// <summary>
        /// Goes through the shared CommonFunctions conversion, while ConvertToDecimal uses
        /// Convert.ToDecimal directly; the two may treat blank or bad input differently.
        /// </summary>
        internal static decimal ToDecimal(string text)
        {
            return ETRIMP_Common.CommonFunctions.ToDecimal(text);
        }

        internal static void SetAmount(VatInvoice invoice, decimal value)
        {
            invoice.je = value;
        }

        internal static void SetTax(VatInvoice invoice, decimal value)
        {
            invoice.se = value;
        }

        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static void SetReadInDate(VatInvoice invoice, DateTime value)
        {
            invoice.readin_da = value;
        }

        internal static void SetDataSource(VatInvoice invoice, string value)
        {
            invoice.sjly = value;
        }

        /// <summary>
        /// A zero divisor throws DivideByZeroException, so callers must guard it.
        /// </summary>
        internal static decimal Divide(decimal dividend, decimal divisor)
        {
            return dividend / divisor;
        }

        internal static decimal Multiply(decimal first, decimal second)
        {
            return first * second;
        }

        /// <summary>
        /// The mode decides ties only: 2.345 to two places gives 2.35 with AwayFromZero but 2.34
        /// with ToEven.
        /// </summary>
        internal static decimal RoundDecimal(decimal value, int decimals, MidpointRounding mode)
        {
            return Math.Round(value, decimals, mode);
        }

        internal static void SetTaxRate(VatInvoice invoice, decimal value)
        {
            invoice.sl = value;
        }

        internal static void SetCertifyDate(VatInvoice invoice, string value)
        {
            invoice.rzrq = value;
        }

        internal static void SetJhbz(VatInvoice invoice, string value)
        {
            invoice.jhbz = value;
        }

        internal static void SetDeclareUse(VatInvoice invoice, string value)
        {
            invoice.sbyt_dm = value;
        }

        internal static void SetCertifyFlag(VatInvoice invoice, string value)
        {
            invoice.rzbz = value;
        }

        internal static void SetXxjc(VatInvoice invoice, string value)
        {
            invoice.xxjc = value;
        }

        internal static int CountOfInvoiceList(List<VatInvoice> invoices)
        {
            return invoices.Count;
        }

        /// <summary>
        /// Sends the invoice to the data layer's insert routine and returns its untyped result;
        /// InsertElectronicInvoice is the separate path that calls InsertFpSql_Dz.
        /// </summary>
        internal static object InsertInvoice(InvoiceDataLogic dataLogic, VatInvoice invoice)
        {
            return dataLogic.InsertFpSql(invoice);
        }

        internal static StringBuilder AppendText(StringBuilder builder, string text)
        {
            return builder.Append(text);
        }

        internal static object GetInvoiceCode(VatInvoice invoice)
        {
            return invoice.fp_dm;
        }

        internal static object GetInvoiceNumber(VatInvoice invoice)
        {
            return invoice.fp_no;
        }

        internal static int CountOfTexts(List<string> texts)
        {
            return texts.Count;
        }

        internal static int BuilderLength(StringBuilder builder)
        {
            return builder.Length;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException if the range passes the builder's end; removing the
        /// last character of a joined list means startIndex = length - 1 and length 1.
        /// </summary>
        internal static StringBuilder RemoveFromBuilder(StringBuilder builder, int startIndex, int length)
        {
            return builder.Remove(startIndex, length);
        }

        internal static object QueryTsjhTable(InvoiceDataLogic dataLogic, string tableName)
        {
            return dataLogic.GetTableDataOfTsjh(tableName);
        }

        internal static object QueryFpcodeTable(InvoiceDataLogic dataLogic, string whichQuery)
        {
            return dataLogic.GetTableDataOfFpcode(whichQuery);
        }

        internal static object QueryLsAmount(InvoiceDataLogic dataLogic)
        {
            return dataLogic.GetAmtOfLsData();
        }

        internal static object SelectInvoiceCodeData(InvoiceDataLogic dataLogic, string fpdm)
        {
            return dataLogic.SelectFpcodeData(fpdm);
        }

        /// <summary>
        /// Convert.ToDecimal returns 0 for a null string but throws FormatException for text that
        /// is not a number.
        /// </summary>
        internal static decimal ConvertToDecimal(string text)
        {
            return Convert.ToDecimal(text);
        }

        /// <summary>
        /// Null elements are treated as empty strings, so { "A", null, 3 } yields "A3".
        /// </summary>
        internal static string ConcatAll(object[] values)
        {
            return string.Concat(values);
        }

        internal static TaskFactory GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// StartNew queues the action on the factory's scheduler and returns at once; an exception
        /// thrown by the action is stored on the returned Task instead of reaching the caller.
        /// </summary>
        internal static Task StartTask(TaskFactory factory, Action action)
        {
            return factory.StartNew(action);
        }

        internal static void ClearInvoiceList(List<VatInvoice> invoices)
        {
            invoices.Clear();
        }

        internal static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// File.Delete does not throw when the file is already missing, so the FileExists check is
        /// not needed to avoid an error on a missing file.
        /// </summary>
        internal static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        internal static string FormatText(string format, object arg0, object arg1)
        {
            return string.Format(format, arg0, arg1);
        }

        internal static void SetImageSource(System.Windows.Controls.Image image, ImageSource source)
        {
            image.Source = source;
        }

        internal static int CountOfDictionary(Dictionary<string, string> values)
        {
            return values.Count;
        }

        /// <summary>
        /// Throws a Json.NET reader exception when the text is not a JSON array, for example when
        /// it is a single object; use ParseJsonObject for that case.
        /// </summary>
        internal static JArray ParseJsonArray(string json)
        {
            return JArray.Parse(json);
        }

        internal static int CountOfJson(JContainer container)
        {
            return container.Count;
        }

        internal static JToken GetArrayItem(JArray array, int index)
        {
            return array[index];
        }

        internal static JObject ParseJsonObject(string json)
        {
            return JObject.Parse(json);
        }

        /// <summary>
        /// Returns null when the property is missing, so callers must check the token before
        /// reading its value.
        /// </summary>
        internal static JToken GetJsonValue(JObject jsonObject, string propertyName)
        {
            return jsonObject[propertyName];
        }

        internal static object SaveDownloadedFiles(InvoiceBizLogic bizLogic, string json, string whichQuery)
        {
            return bizLogic.SaveDownFiles(json, whichQuery);
        }

        /// <summary>
        /// A null or empty trimChars array makes TrimEnd trim trailing whitespace instead.
        /// </summary>
        internal static string TrimEndText(string text, char[] trimChars)
        {
            return text.TrimEnd(trimChars);
        }

        internal static bool IsTimerEnabled(System.Timers.Timer timer)
        {
            return timer.Enabled;
        }

        /// <summary>
        /// Stop clears Enabled, but an Elapsed callback already queued on the thread pool can still
        /// run once afterwards.
        /// </summary>
        internal static void StopTimer(System.Timers.Timer timer)
        {
            timer.Stop();
        }

        internal static void DisposeComponent(System.ComponentModel.Component component)
        {
            component.Dispose();
        }

        internal static void SetRecordStartDate(t_fpcz_record record, string value)
        {
            record.startDate = value;
        }

        internal static void SetRecordEndDate(t_fpcz_record record, string value)
        {
            record.endDate = value;
        }

        internal static void SetRecordInvoiceType(t_fpcz_record record, int value)
        {
            record.fp_type = value;
        }

        internal static void SetRecordSourceFlag(t_fpcz_record record, int value)
        {
            record.sjly_flg = value;
        }

        internal static bool InsertRecord(InvoiceDataLogic dataLogic, t_fpcz_record record)
        {
            return dataLogic.InsertFpcz(record);
        }

        internal static void QueryInvoices(InvoiceBizLogic bizLogic, string type, string startDate, string endDate)
        {
            bizLogic.Fp_Query(type, startDate, endDate);
        }

        internal static CultureInfo GetCurrentCulture()
        {
            return CultureInfo.CurrentCulture;
        }

        internal static DateTime FirstDayOfMonth(DateTime date)
        {
            return ETRIMP_Common.CommonFunctions.FirstDayOfMonth(date);
        }

        internal static DateTime LastDayOfMonth(DateTime date)
        {
            return ETRIMP_Common.CommonFunctions.LastDayOfMonth(date);
        }

        internal static void AddElapsedHandler(System.Timers.Timer timer, ElapsedEventHandler handler)
        {
            timer.Elapsed += handler;
        }

        /// <summary>
        /// With autoReset false, Elapsed fires once per Start and the timer then disables itself;
        /// with true it repeats every interval.
        /// </summary>
        internal static void SetAutoReset(System.Timers.Timer timer, bool autoReset)
        {
            timer.AutoReset = autoReset;
        }

        internal static void CloseWindow(System.Windows.Window window)
        {
            window.Close();
        }

        internal static object InsertElectronicInvoice(InvoiceDataLogic dataLogic, VatInvoice invoice)
        {
            return dataLogic.InsertFpSql_Dz(invoice);
        }

        #endregion

        #region 回调...

        /// <summary>
        /// The delegate captures errmsg and runs later. It clears the feedback text, shows the
        /// message as status and reloads data through LoadData. It sets IsOk last, so IsOk turns
        /// true only after the reload returns.
        /// </summary>
        private Action CreateFinishAction(string errmsg)
        {
            return delegate
            {
                FkxxText = "";
                ZtText = errmsg;
                LoadData();
                IsOk = true;
            };
        }

        /// <summary>
        /// Shows the value of the dictionary's first entry in enumeration order; an empty
        /// dictionary makes First throw InvalidOperationException when the delegate runs, not when
        /// it is created.
        /// </summary>
        private Action CreateResultAction(Dictionary<string, string> result)
        {
            return delegate
            {
                FkxxText = "";
                ZtText = result.First().Value;
                LoadData();
                IsOk = true;
            };
        }

        /// <summary>
        /// The counter no is captured by the closure, so it keeps its value across every call of
        /// the same delegate. With padLeftLength 3 and no 0, the first item gets "001" and the
        /// second "002". PadLeft never shortens, so item 1000 stays "1000". A negative
        /// padLeftLength throws.
        /// </summary>
        private Action<FpInfoDetectEntity> CreateNumberingAction(int padLeftLength, int no)
        {
            return delegate(FpInfoDetectEntity item)
            {
                no++;
                item.no = no.ToString().PadLeft(padLeftLength, '0');
            };
        }

        #endregion
    }
}
