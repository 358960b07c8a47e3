/*
 * Holds static pass-through helpers for the data-check view model. Each takes loosely typed object
 * arguments, casts them to a concrete WPF, task, web, HtmlAgilityPack, ADO.NET or audit-entity
 * type, and forwards exactly one member call or property access, returning the result as object
 * where possible. A wrong runtime type fails at the cast with InvalidCastException, and a null
 * reference argument usually fails at the member access. Some helpers form sequences the caller
 * must respect: web request headers before the body stream, a new DataRow before adding it, a type
 * check before reading drag data.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using MiroMex;
using TelriRix.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using Entities.MatchingDocuments;
using HtmlAgilityPack;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 数据审核视图模型。
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    {
        #region 拖拽与界面元素
        /// <summary>
        /// Resolves a runtime type handle, such as one from typeof, into its Type object.
        /// </summary>
        internal static Type GetRuntimeType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Checks whether the WPF data object carries data of this type; call it before
        /// GetDataOfType, which returns null when the format is absent.
        /// </summary>
        internal static bool HasDataOfType(object dataObject, Type type)
        {
            return ((IDataObject)dataObject).GetDataPresent(type);
        }

        internal static object GetDataOfType(object dataObject, Type type)
        {
            return ((IDataObject)dataObject).GetData(type);
        }

        /// <summary>
        /// Cancels the clipboard or drag-and-drop command that the DataObject event reports, so a
        /// rejected paste or drop is never applied.
        /// </summary>
        internal static void CancelDataCommand(object args)
        {
            ((DataObjectEventArgs)args).CancelCommand();
        }

        /// <summary>
        /// char.IsDigit accepts every Unicode decimal digit, so a full-width '１' passes as well as
        /// '1'.
        /// </summary>
        internal static bool IsDigitChar(char c)
        {
            return char.IsDigit(c);
        }

        /// <summary>
        /// Chinese characters count as letters here, so '中' returns true just like 'a'.
        /// </summary>
        internal static bool IsLetterChar(char c)
        {
            return char.IsLetter(c);
        }

        /// <summary>
        /// Unwraps the event sender carried inside an ExCommandParameter; its companion below
        /// unwraps the bound parameter.
        /// </summary>
        internal static object GetCommandSender(object parameter)
        {
            return ((ExCommandParameter)parameter).Sender;
        }

        internal static object GetCommandParameter(object parameter)
        {
            return ((ExCommandParameter)parameter).Parameter;
        }

        internal static object GetDataContext(object element)
        {
            return ((FrameworkElement)element).DataContext;
        }

        internal static object GetOriginalSource(object args)
        {
            return ((RoutedEventArgs)args).OriginalSource;
        }

        /// <summary>
        /// Returns false when focus could not move in the requested direction, so callers can
        /// detect the edge of the focus order.
        /// </summary>
        internal static bool MoveFocusTo(object element, object request)
        {
            return ((UIElement)element).MoveFocus((TraversalRequest)request);
        }

        /// <summary>
        /// Reports which mouse button caused the event, letting one handler tell left clicks from
        /// right clicks.
        /// </summary>
        internal static MouseButton GetChangedButton(object args)
        {
            return ((MouseButtonEventArgs)args).ChangedButton;
        }

        /// <summary>
        /// Returns null at the root of the visual tree, so any loop that climbs parents must stop
        /// on null.
        /// </summary>
        internal static object GetVisualParent(object element)
        {
            return VisualTreeHelper.GetParent((DependencyObject)element);
        }

        internal static object GetAppWindows(object application)
        {
            return ((Application)application).Windows;
        }

        internal static object GetWindowTitle(object window)
        {
            return ((Window)window).Title;
        }
        #endregion

        #region 日期与任务
        /// <summary>
        /// Returns whatever the class's IsInternetConnected reports, unchanged.
        /// </summary>
        internal static bool IsValidationPending()
        {
            return IsInternetConnected();
        }

        internal static DateTime ParseDateText(object text)
        {
            return CommonFunctions.ToDateTime((string)text);
        }

        internal static DateTime GetLastMonthDate(DateTime date)
        {
            return CommonFunctions.GetLastMonthToday(date);
        }

        internal static object GetMonthFirstWeekDates(DateTime date, int count)
        {
            return CommonFunctions.GetEachMonthFirstWeek(date, count);
        }

        /// <summary>
        /// A null first argument throws NullReferenceException, while a null second argument simply
        /// gives false; the comparison is ordinal and case-sensitive.
        /// </summary>
        internal static bool IsSameText(object text, object other)
        {
            return ((string)text).Equals((string)other);
        }

        internal static object GetFirstWorkingDayOf(object processing, object month)
        {
            return ((PlatformProcessing)processing).GetFirstWorkingDay((string)month);
        }

        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// StartNew queues the action at once and returns the running Task, which WaitForTask can
        /// later block on.
        /// </summary>
        internal static object StartNewTask(object factory, object action)
        {
            return ((TaskFactory)factory).StartNew((Action)action);
        }

        /// <summary>
        /// Blocks the calling thread until the task ends; an exception thrown by the action comes
        /// back wrapped in an AggregateException.
        /// </summary>
        internal static void WaitForTask(object task)
        {
            ((Task)task).Wait();
        }
        #endregion

        #region 网络请求与网页解析
        /// <summary>
        /// The returned byte array's length, not the string length, belongs in the request's
        /// content length: in UTF-8, "a=中" has 3 characters but 5 bytes.
        /// </summary>
        internal static object EncodeToBytes(object encoding, object text)
        {
            return ((Encoding)encoding).GetBytes((string)text);
        }

        /// <summary>
        /// The URL scheme decides the concrete request type, so an http address yields an
        /// HttpWebRequest.
        /// </summary>
        internal static object CreateWebRequest(object url)
        {
            return WebRequest.Create((string)url);
        }

        /// <summary>
        /// For an HTTP request, method, content type and content length must be set before
        /// GetRequestBodyStream is called; setting them afterwards throws
        /// InvalidOperationException.
        /// </summary>
        internal static void SetRequestMethod(object request, object method)
        {
            ((WebRequest)request).Method = (string)method;
        }

        internal static void SetRequestContentType(object request, object contentType)
        {
            ((WebRequest)request).ContentType = (string)contentType;
        }

        /// <summary>
        /// For an HTTP request, the bytes written to the body stream must match this length, or the
        /// request fails with a protocol violation.
        /// </summary>
        internal static void SetRequestContentLength(object request, long length)
        {
            ((WebRequest)request).ContentLength = length;
        }

        internal static object GetRequestBodyStream(object request)
        {
            return ((WebRequest)request).GetRequestStream();
        }

        /// <summary>
        /// Writes count bytes starting at offset; passing 0 and the full array length sends the
        /// whole encoded body.
        /// </summary>
        internal static void WriteBytesToStream(object stream, object buffer, int offset, int count)
        {
            ((Stream)stream).Write((byte[])buffer, offset, count);
        }

        /// <summary>
        /// Closing the body stream ends the upload, and it must happen before GetWebResponse reads
        /// the reply.
        /// </summary>
        internal static void CloseStream(object stream)
        {
            ((Stream)stream).Close();
        }

        /// <summary>
        /// Sends the request and waits for the reply; for an HTTP request, an error status code
        /// throws WebException rather than returning a response.
        /// </summary>
        internal static object GetWebResponse(object request)
        {
            return ((WebRequest)request).GetResponse();
        }

        internal static object GetResponseBodyStream(object response)
        {
            return ((WebResponse)response).GetResponseStream();
        }

        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        /// <summary>
        /// Reads from the reader's current position to the end, so a second call on the same reader
        /// returns an empty string.
        /// </summary>
        internal static object ReadAllText(object reader)
        {
            return ((TextReader)reader).ReadToEnd();
        }

        /// <summary>
        /// HtmlAgilityPack builds a node tree even from malformed markup, so loading seldom throws
        /// on bad HTML.
        /// </summary>
        internal static void LoadHtmlText(object document, object html)
        {
            ((HtmlDocument)document).LoadHtml((string)html);
        }

        /// <summary>
        /// Returns null when no element has this id, and GetInnerText would then throw on that
        /// null.
        /// </summary>
        internal static object FindElementById(object document, object id)
        {
            return ((HtmlDocument)document).GetElementbyId((string)id);
        }

        /// <summary>
        /// InnerText joins the text of the node and all its descendants, without tags.
        /// </summary>
        internal static object GetInnerText(object node)
        {
            return ((HtmlNode)node).InnerText;
        }
        #endregion

        #region 文本与表格
        /// <summary>
        /// Leading or trailing matches yield empty strings: splitting "1a2" on "\d" gives "", "a"
        /// and "". Capture groups in the pattern are also added to the result.
        /// </summary>
        internal static object SplitByRegex(object input, object pattern, RegexOptions options)
        {
            return Regex.Split((string)input, (string)pattern, options);
        }

        internal static bool MatchesRegex(object input, object pattern)
        {
            return Regex.IsMatch((string)input, (string)pattern);
        }

        /// <summary>
        /// The replacement may use group references, so pattern "(\d+)-(\d+)" with "$2-$1" turns
        /// "12-34" into "34-12".
        /// </summary>
        internal static object ReplaceByRegex(object input, object pattern, object replacement)
        {
            return Regex.Replace((string)input, (string)pattern, (string)replacement);
        }

        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// Adds a string-typed column; a duplicate name throws DuplicateNameException, and an empty
        /// or null name gets a default such as "Column1".
        /// </summary>
        internal static object AddDataColumn(object columns, object columnName)
        {
            return ((DataColumnCollection)columns).Add((string)columnName);
        }

        /// <summary>
        /// The new row carries the table's schema but is not yet in the table until AddDataRow adds
        /// it to the table's Rows.
        /// </summary>
        internal static object CreateDataRow(object table)
        {
            return ((DataTable)table).NewRow();
        }

        /// <summary>
        /// Sets a cell by zero-based column position; an index beyond the column count throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static void SetRowValue(object row, int columnIndex, object value)
        {
            ((DataRow)row)[columnIndex] = value;
        }

        /// <summary>
        /// Adding a row that already belongs to a table throws ArgumentException.
        /// </summary>
        internal static void AddDataRow(object rows, object row)
        {
            ((DataRowCollection)rows).Add((DataRow)row);
        }

        /// <summary>
        /// Works for any ADO.NET collection deriving from InternalDataCollectionBase, such as rows
        /// or columns.
        /// </summary>
        internal static object GetDataEnumerator(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        /// <summary>
        /// Current is valid only after MoveNext has returned true; no helper here advances the
        /// enumerator, so the caller must.
        /// </summary>
        internal static object GetCurrentItem(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        /// <summary>
        /// The object overload prints ToString of the value, and a null value prints an empty line.
        /// </summary>
        internal static void WriteToConsole(object value)
        {
            Console.WriteLine(value);
        }

        /// <summary>
        /// Unlike WriteToConsole, a non-string argument throws InvalidCastException.
        /// </summary>
        internal static void WriteMessage(object message)
        {
            Console.WriteLine((string)message);
        }
        #endregion

        #region 审核数据读写
        internal static void SetHlValue(object entity, decimal value)
        {
            ((HLModelEntity)entity).HlValue = value;
        }

        internal static bool IsNewEditionMatching(object option)
        {
            return ((OptionXmlCommon)option).GetIsMatchingDocumentsNewEdition();
        }

        internal static void RefreshMatchingDocuments(object processing, bool value)
        {
            ((PlatformProcessing)processing).RefreshMatchingDocumentsData(value);
        }

        internal static object GetDbfCode2(object info)
        {
            return ((t_dbfcode_info)info).dbfcode;
        }

        /// <summary>
        /// The cast succeeds for any Collection&lt;HLModelEntity&gt; subclass; for an
        /// ObservableCollection, Clear raises one Reset notification that bound views react to.
        /// </summary>
        internal static void ClearHlModels(object collection)
        {
            ((Collection<HLModelEntity>)collection).Clear();
        }

        internal static object GetBiCode(object entity)
        {
            return ((HlCodeEntity)entity).bicode;
        }

        internal static object GetYfBz(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).yf_bz;
        }

        internal static object GetBfBz(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).bf_bz;
        }

        internal static object GetZfBz(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).zf_bz;
        }

        internal static object GetXxjc(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).xxjc;
        }

        internal static object GetCmCode(object commodityCode)
        {
            return ((CommodityCode)commodityCode).cmcode;
        }

        internal static void ClearCheckCmcodes(object collection)
        {
            ((Collection<CustomsDeclarationForCheckCmcode>)collection).Clear();
        }

        internal static object GetTdCode(object tradeMode)
        {
            return ((TradeMode)tradeMode).tdcode;
        }

        internal static void ClearTdcodeModels(object collection)
        {
            ((Collection<DataCheckTdcodeModel>)collection).Clear();
        }

        internal static void SetTabName(object confirmation, object tabName)
        {
            ((CustomsDeclarationForDataConfirmation)confirmation).TabName = (string)tabName;
        }

        internal static void SetSbYearName(object confirmation, object sbYearName)
        {
            ((CustomsDeclarationForDataConfirmation)confirmation).SbYearName = (string)sbYearName;
        }

        internal static object GetConfirmDbfCode(object confirmation)
        {
            return ((CustomsDeclarationForDataConfirmation)confirmation).Dbfcode;
        }

        internal static object GetConfirmDbfName(object confirmation)
        {
            return ((CustomsDeclarationForDataConfirmation)confirmation).Dbfname;
        }

        internal static object GetTabName2(object confirmation)
        {
            return ((CustomsDeclarationForDataConfirmation)confirmation).TabName;
        }

        internal static object GetSbYearName2(object confirmation)
        {
            return ((CustomsDeclarationForDataConfirmation)confirmation).SbYearName;
        }

        /// <summary>
        /// Pairs with RemoveConfirmAt: when removing by index in a loop, walk from Count - 1 down
        /// to 0, because removing index 0 of 3 shifts the later items down.
        /// </summary>
        internal static int GetConfirmCount(object collection)
        {
            return ((Collection<CustomsDeclarationForDataConfirmation>)collection).Count;
        }

        /// <summary>
        /// An index below 0 or not less than Count throws ArgumentOutOfRangeException.
        /// </summary>
        internal static void RemoveConfirmAt(object collection, int index)
        {
            ((Collection<CustomsDeclarationForDataConfirmation>)collection).RemoveAt(index);
        }

        internal static void ClearInsertDbfRows(object collection)
        {
            ((Collection<CustomsDeclarationForInsertDbfTable>)collection).Clear();
        }

        /// <summary>
        /// Passes the four strings positionally, so swapping arguments changes the duplicate query
        /// without any compile error.
        /// </summary>
        internal static object SelectDuplicateDeclarations(object query, object first, object second, object third, object fourth)
        {
            return ((CustomerDeclarationQuery)query).SelectDuplicateData((string)first, (string)second, (string)third, (string)fourth);
        }

        internal static void SetBgdNo(object row, object bgdNo)
        {
            ((CustomsDeclarationForInsertDbfTable)row).Bgd_no = (string)bgdNo;
        }

        internal static object GetBgdNo3(object row)
        {
            return ((CustomsDeclarationForInsertDbfTable)row).Bgd_no;
        }

        internal static void SetInsertDbfCode(object row, object dbfcode)
        {
            ((CustomsDeclarationForInsertDbfTable)row).Dbfcode = (string)dbfcode;
        }

        internal static void SetInsertDbfName(object row, object dbfname)
        {
            ((CustomsDeclarationForInsertDbfTable)row).Dbfname = (string)dbfname;
        }

        internal static void SetSbYm(object row, object sbYm)
        {
            ((CustomsDeclarationForInsertDbfTable)row).Sb_ym = (string)sbYm;
        }

        internal static void SetInsertTabName(object row, object tabName)
        {
            ((CustomsDeclarationForInsertDbfTable)row).TabName = (string)tabName;
        }

        internal static void SetInsertSbYearName(object row, object sbYearName)
        {
            ((CustomsDeclarationForInsertDbfTable)row).SbYearName = (string)sbYearName;
        }

        /// <summary>
        /// Sets RowsNum on a row bound for the insert table, alongside the fields the setters above
        /// fill.
        /// </summary>
        internal static void SetRowsNum(object row, int value)
        {
            ((CustomsDeclarationForInsertDbfTable)row).RowsNum = value;
        }

        internal static object GetAdjustmentCmCode(object adjustment)
        {
            return ((AdjustmentCommodityCode)adjustment).cmcode;
        }

        internal static void SetCmcodeValue(object checkCmcode, object value)
        {
            ((CustomsDeclarationForCheckCmcode)checkCmcode).Cmocde_Value = value;
        }

        internal static bool GetIsTaxRebate(object model)
        {
            return ((DataCheckTdcodeModel)model).IsTaxRebate;
        }

        internal static object GetModelTdCode(object model)
        {
            return ((DataCheckTdcodeModel)model).tdcode;
        }

        /// <summary>
        /// Passes the td codes and the value as plain strings to the option object, which applies
        /// the tax rebate flag to those codes.
        /// </summary>
        internal static void ApplyTaxRebateByTdcodes(object option, object tdcodes, object value)
        {
            ((OptionXmlCommon)option).SetIsTaxRebateByTdcodes((string)tdcodes, (string)value);
        }
        #endregion
    }
}
