/*
 * Gives the data-check view model a set of static one-line helpers over ADO.NET tables and rows,
 * decimal arithmetic, strings and regular expressions, WPF key, paste and focus events, web
 * requests, HTML parsing, folders and the invoice and show-data entities. Each helper takes its
 * operands as object, casts them to the concrete type it needs and forwards to one framework or
 * entity member, so an argument of the wrong type fails with InvalidCastException at the cast.
 * Every helper is marked NoInlining, so the JIT keeps each as its own call frame. The helpers
 * share no state; any order of calls comes from the objects they touch, such as a web request that
 * is configured, written, closed and only then asked for its response.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LannoRel.Model;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using Entities.InvoiceEntities;
using System.IO;
using ETRIMP_Common;
using System.Net;
using SeldaLix;
using Entities;
using ElraDor.Helper;
using SolriRix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 单证检查
    /// </summary>
    public partial class DataCheckViewModel : ObservableObject
    {
        /// <summary>
        /// Indexes the row by column name. DataRow throws ArgumentException when no column has that
        /// name, and an empty cell comes back as DBNull.Value rather than null, so callers must
        /// test for DBNull before converting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRowValue(object row, object columnName)
        {
            return ((System.Data.DataRow)row)[(string)columnName];
        }
        /// <summary>
        /// Decimal comparison is exact, so 0.1m + 0.2m &lt;= 0.3m is true here, unlike the same
        /// test on double.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLessOrEqual(decimal left, decimal right)
        {
            return left <= right;
        }
        /// <summary>
        /// Expects the key collection of a string-to-decimal dictionary. Keys are unique, so the
        /// count equals the dictionary's entry count, and the collection is a live view that
        /// reflects later additions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetKeyCount(object keys)
        {
            return ((System.Collections.Generic.Dictionary<string, decimal>.KeyCollection)keys).Count;
        }
        /// <summary>
        /// Decimal addition throws OverflowException instead of wrapping when the sum passes
        /// decimal.MaxValue, about 7.9e28.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal AddDecimal(decimal left, decimal right)
        {
            return left + right;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLess(decimal left, decimal right)
        {
            return left < right;
        }
        /// <summary>
        /// A value the column's type cannot take raises ArgumentException. Writing to an Unchanged
        /// row marks it Modified, which affects later AcceptChanges or Delete calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRowValue(object row, object columnName, object value)
        {
            ((System.Data.DataRow)row)[(string)columnName] = value;
        }
        /// <summary>
        /// A zero divisor throws DivideByZeroException rather than giving infinity. A quotient that
        /// does not terminate is rounded to decimal's 28 to 29 significant digits, so 10m / 3m
        /// gives 3.3333333333333333333333333333.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal DivideDecimal(decimal left, decimal right)
        {
            return left / right;
        }
        /// <summary>
        /// The cast truncates toward zero, so 2.9m becomes 2 and -2.9m becomes -2. Values outside
        /// the int range throw OverflowException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ToInt(decimal value)
        {
            return (int)value;
        }
        /// <summary>
        /// The remainder keeps the sign of the left operand, so -7m % 3m is -1m and 7.5m % 2m is
        /// 1.5m. A zero right operand throws DivideByZeroException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal ModDecimal(decimal left, decimal right)
        {
            return left % right;
        }
        /// <summary>
        /// Decimal equality ignores trailing zeros in the scale, so for 1.0m and 1.00m this returns
        /// false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNotEqual(decimal left, decimal right)
        {
            return left != right;
        }
        /// <summary>
        /// The caller chooses the midpoint rule: 2.345m to two places gives 2.34 with ToEven and
        /// 2.35 with AwayFromZero. A decimals value outside 0 to 28 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal RoundDecimal(decimal value, int decimals, System.MidpointRounding mode)
        {
            return System.Math.Round(value, decimals, mode);
        }
        /// <summary>
        /// The new row follows the table's schema and starts Detached. It is not part of Rows until
        /// it is added, for example through AddRow.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object NewTableRow(object table)
        {
            return ((System.Data.DataTable)table).NewRow();
        }
        /// <summary>
        /// ItemArray returns a fresh object array of the row's values in column order. Changing
        /// that array does not change the row until it is assigned back through SetItemArray.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemArray(object row)
        {
            return ((System.Data.DataRow)row).ItemArray;
        }
        /// <summary>
        /// An array longer than the column count throws ArgumentException. A shorter array sets
        /// only the leading columns, and a null element gives that column its default value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetItemArray(object row, object items)
        {
            ((System.Data.DataRow)row).ItemArray = (object[])items;
        }
        /// <summary>
        /// Each call yields a newly generated Guid, so rows or records stamped with it get distinct
        /// identifiers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid NewGuid()
        {
            return System.Guid.NewGuid();
        }
        /// <summary>
        /// Every int converts exactly to decimal, so this conversion cannot lose precision or
        /// throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal ToDecimal(int value)
        {
            return (decimal)value;
        }
        /// <summary>
        /// Like AddDecimal, a difference beyond the decimal range throws OverflowException rather
        /// than wrapping.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SubtractDecimal(decimal left, decimal right)
        {
            return left - right;
        }
        /// <summary>
        /// Creates a row from the array, assigning values by position, then adds and returns it.
        /// Too many values throw ArgumentException, and a clash with a primary key or unique
        /// constraint throws ConstraintException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AddRowValues(object rows, object values)
        {
            return ((System.Data.DataRowCollection)rows).Add((object[])values);
        }
        /// <summary>
        /// Deleting a row in the Added state removes it from the table at once. Any other row stays
        /// in Rows as Deleted until AcceptChanges, and reading its current values then throws
        /// DeletedRowInaccessibleException, so index loops over Rows must allow for it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DeleteRow(object row)
        {
            ((System.Data.DataRow)row).Delete();
        }
        /// <summary>
        /// Returns the table's live column collection, so columns added later through AddColumn
        /// also appear in it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableColumns(object table)
        {
            return ((System.Data.DataTable)table).Columns;
        }
        /// <summary>
        /// The index is zero-based, and an index at or past the column count throws
        /// IndexOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetColumnAt(object columns, int index)
        {
            return ((System.Data.DataColumnCollection)columns)[index];
        }
        /// <summary>
        /// Setting the key adds a unique constraint. Existing values in the key columns must be
        /// unique and non-null or the assignment throws, and afterwards adding a row with a
        /// duplicate key throws ConstraintException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPrimaryKey(object table, object keyColumns)
        {
            ((System.Data.DataTable)table).PrimaryKey = (System.Data.DataColumn[])keyColumns;
        }
        /// <summary>
        /// The index is zero-based. An index equal to or greater than the length throws
        /// IndexOutOfRangeException, so "abc" accepts only 0 to 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }
        /// <summary>
        /// char.IsNumber accepts any Unicode number category. Besides '0' to '9' it is true for
        /// characters such as '²', which IsDigitChar rejects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNumberChar(char value)
        {
            return char.IsNumber(value);
        }
        /// <summary>
        /// Returns the tail from startIndex, so "AB123" from 2 gives "123". A startIndex equal to
        /// the length gives an empty string, and a larger one throws ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringFrom(object text, int startIndex)
        {
            return ((string)text).Substring(startIndex);
        }
        /// <summary>
        /// Pads on the right up to totalWidth, so "12" with width 5 and '0' becomes "12000". A
        /// string already that long or longer comes back unchanged, not cut.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object PadRightString(object text, int totalWidth, char paddingChar)
        {
            return ((string)text).PadRight(totalWidth, paddingChar);
        }
        /// <summary>
        /// string.Concat on objects calls ToString on each argument and treats null as empty, so a
        /// null first and 5 give "5".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object first, object second)
        {
            return string.Concat(first, second);
        }
        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string, but empty or non-numeric text throws
        /// FormatException and digits beyond the int range throw OverflowException. Parsing uses
        /// the current culture.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
        {
            return System.Convert.ToInt32((string)text);
        }
        /// <summary>
        /// A WPF Image must be changed on the thread that owns it, or WPF throws
        /// InvalidOperationException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetImageSource(object image, object source)
        {
            ((System.Windows.Controls.Image)image).Source = (System.Windows.Media.ImageSource)source;
        }
        /// <summary>
        /// Passes the name to the given helper and returns its answer unchanged. StartProcess
        /// passes its path and argument array the same way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsProcessExist(object helper, object processName)
        {
            return ((SolriRix.DeclarationSystemHelper)helper).IsProcessExist((string)processName);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain()
        {
            return System.AppDomain.CurrentDomain;
        }
        /// <summary>
        /// BaseDirectory is the folder the application runs from. For a desktop program it ends
        /// with a directory separator, so a file name can be appended directly with ConcatStrings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object domain)
        {
            return ((System.AppDomain)domain).BaseDirectory;
        }
        /// <summary>
        /// Null parts are treated as empty strings, so the result is never null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StartProcess(object helper, object path, object args)
        {
            return ((SolriRix.DeclarationSystemHelper)helper).StartProcess((string)path, (object[])args);
        }
        /// <summary>
        /// Unwraps the event arguments carried by the command parameter. The helpers below then
        /// cast them to KeyEventArgs, DataObjectPastingEventArgs or RoutedEventArgs, and an event
        /// of another kind fails at that later cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEventArgs(object parameter)
        {
            return ((ExCommandParameter)parameter).EventArgs;
        }
        /// <summary>
        /// While Alt is held, Key reports Key.System and the real key is in SystemKey, so a check
        /// on Key alone misses those presses.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Input.Key GetKey(object args)
        {
            return ((System.Windows.Input.KeyEventArgs)args).Key;
        }
        /// <summary>
        /// Handled set to true stops the routed event from reaching later handlers that did not ask
        /// for handled events. This is how a key press or paste is swallowed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetHandled(object args, bool handled)
        {
            ((System.Windows.RoutedEventArgs)args).Handled = handled;
        }
        /// <summary>
        /// The data object holds the content being pasted. It is read through IsDataPresent and
        /// GetData before deciding whether to call CancelPaste.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPastingDataObject(object args)
        {
            return ((System.Windows.DataObjectPastingEventArgs)args).DataObject;
        }
        /// <summary>
        /// Turns a runtime type handle into a Type, which IsDataPresent and GetData accept as the
        /// data format, for example the string type for plain text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle)
        {
            return System.Type.GetTypeFromHandle(handle);
        }
        /// <summary>
        /// Tests only whether the format is on offer and does not convert anything. GetData returns
        /// null when the format is absent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDataPresent(object dataObject, System.Type format)
        {
            return ((System.Windows.IDataObject)dataObject).GetDataPresent(format);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetData(object dataObject, System.Type format)
        {
            return ((System.Windows.IDataObject)dataObject).GetData(format);
        }
        /// <summary>
        /// CancelCommand stops the paste, so nothing reaches the target control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CancelPaste(object args)
        {
            ((System.Windows.DataObjectEventArgs)args).CancelCommand();
        }
        /// <summary>
        /// char.IsDigit accepts only decimal-digit characters, which include non-Latin decimal
        /// digits but not '²' or '½'.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDigitChar(char value)
        {
            return char.IsDigit(value);
        }
        /// <summary>
        /// char.IsLetter is true for any Unicode letter, so Chinese characters pass as well as 'a'
        /// to 'z'.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLetterChar(char value)
        {
            return char.IsLetter(value);
        }
        /// <summary>
        /// OriginalSource is the element where the event started, which can be an inner part of a
        /// control's template rather than the control in Source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOriginalSource(object args)
        {
            return ((System.Windows.RoutedEventArgs)args).OriginalSource;
        }
        /// <summary>
        /// MoveFocus returns false when no element lies in the requested direction, and focus then
        /// stays where it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveElementFocus(object element, object request)
        {
            return ((System.Windows.UIElement)element).MoveFocus((System.Windows.Input.TraversalRequest)request);
        }
        /// <summary>
        /// The accessors through GetGgxhLs read single members of the show-data model and of
        /// cmcode_fp. A null argument passes the cast but throws NullReferenceException at the
        /// member access.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasCmcodeInfo(object info)
        {
            return ((LannoRel.Model.DataCheckShowDataModel)info).IsHavaCmcodeInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal GetCmcodeQuantity(object cmcode)
        {
            return ((Entities.InvoiceEntities.cmcode_fp)cmcode).sl;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCkbgdId(object info)
        {
            return ((LannoRel.Model.DataCheckShowDataModel)info).InfoCkbgd_ID;
        }
        /// <summary>
        /// Placeholders such as {0} take items from the array in order, and a null item prints as
        /// empty. A placeholder index at or beyond the array length throws FormatException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatArgs(object format, object args)
        {
            return string.Format((string)format, (object[])args);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCmcode(object cmcode)
        {
            return ((Entities.InvoiceEntities.cmcode_fp)cmcode).cmcode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCmunit(object cmcode)
        {
            return ((Entities.InvoiceEntities.cmcode_fp)cmcode).cmunit;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCmnameLs(object info)
        {
            return ((LannoRel.Model.DataCheckShowDataModel)info).cmnameLs;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGgxhLs(object info)
        {
            return ((LannoRel.Model.DataCheckShowDataModel)info).ggxhLs;
        }
        /// <summary>
        /// Returns the result of jWEvqWewEb unchanged, with no caching.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetCheckResult()
        {
            return jWEvqWewEb();
        }
        /// <summary>
        /// With format "{0}-{1}-{2}" and 1, 2, 3 the result is "1-2-3". FormatTwo works the same
        /// way with two values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatThree(object format, object first, object second, object third)
        {
            return string.Format((string)format, first, second, third);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTaskFactory()
        {
            return System.Threading.Tasks.Task.Factory;
        }
        /// <summary>
        /// StartNew runs the action on TaskScheduler.Current, which is the thread pool unless the
        /// caller is itself running inside a task on another scheduler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object StartTask(object factory, object action)
        {
            return ((System.Threading.Tasks.TaskFactory)factory).StartNew((System.Action)action);
        }
        /// <summary>
        /// Wait blocks the calling thread until the task ends and rethrows any failure of the
        /// action wrapped in an AggregateException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WaitTask(object task)
        {
            ((System.Threading.Tasks.Task)task).Wait();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetColumnName(object column)
        {
            return ((System.Data.DataColumn)column).ColumnName;
        }
        /// <summary>
        /// The index is zero-based. Rows in the Deleted state are still counted, so a row at a
        /// given index may not be readable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRowAt(object rows, int index)
        {
            return ((System.Data.DataRowCollection)rows)[index];
        }
        /// <summary>
        /// Reads by column position rather than name, and DBNull.Value marks an empty cell as it
        /// does in GetRowValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRowValueAt(object row, int index)
        {
            return ((System.Data.DataRow)row)[index];
        }
        /// <summary>
        /// Writes the rate straight onto the entity with no range check, so any decimal, zero
        /// included, is stored as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetExchangeRate(object entity, decimal value)
        {
            ((LannoRel.Model.HLModelEntity)entity).hl = value;
        }
        /// <summary>
        /// Console.WriteLine with an object calls its ToString and writes an empty line for null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteObject(object value)
        {
            System.Console.WriteLine(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatTwo(object format, object first, object second)
        {
            return string.Format((string)format, first, second);
        }
        /// <summary>
        /// The byte count depends on the encoding. With UTF-8 a Chinese character takes three
        /// bytes, so the length of this array, not the string length, is what
        /// SetRequestContentLength needs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object encoding, object text)
        {
            return ((System.Text.Encoding)encoding).GetBytes((string)text);
        }
        /// <summary>
        /// The request type follows the URL scheme, an HttpWebRequest for http and https. An
        /// unknown scheme throws NotSupportedException and a malformed address throws
        /// UriFormatException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateWebRequest(object url)
        {
            return System.Net.WebRequest.Create((string)url);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRequestMethod(object request, object method)
        {
            ((System.Net.WebRequest)request).Method = (string)method;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRequestContentType(object request, object contentType)
        {
            ((System.Net.WebRequest)request).ContentType = (string)contentType;
        }
        /// <summary>
        /// For an HTTP request the length must be set before GetRequestStream and must match the
        /// bytes then written. Otherwise the send fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRequestContentLength(object request, long length)
        {
            ((System.Net.WebRequest)request).ContentLength = length;
        }
        /// <summary>
        /// Obtaining the request stream starts the request, after which Method, ContentType and
        /// ContentLength can no longer be changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRequestStream(object request)
        {
            return ((System.Net.WebRequest)request).GetRequestStream();
        }
        /// <summary>
        /// Writes count bytes starting at offset in the buffer. Offset plus count beyond the buffer
        /// length throws ArgumentException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteStream(object stream, object buffer, int offset, int count)
        {
            ((System.IO.Stream)stream).Write((byte[])buffer, offset, count);
        }
        /// <summary>
        /// Closing the request stream ends the body, and GetResponse must come after it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream)
        {
            ((System.IO.Stream)stream).Close();
        }
        /// <summary>
        /// Splits at every match, and adjacent matches or matches at either end leave empty
        /// strings. Splitting "a,,b" on "," gives three items, the middle one empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object RegexSplit(object input, object pattern, System.Text.RegularExpressions.RegexOptions options)
        {
            return System.Text.RegularExpressions.Regex.Split((string)input, (string)pattern, options);
        }
        /// <summary>
        /// Succeeds when the pattern matches anywhere in the input unless it is anchored with ^ and
        /// $, so \d+ matches "ab12".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool RegexIsMatch(object input, object pattern)
        {
            return System.Text.RegularExpressions.Regex.IsMatch((string)input, (string)pattern);
        }
        /// <summary>
        /// Adds a column of type string under the given name. A duplicate name throws
        /// DuplicateNameException, and a null or empty name gets a generated name such as Column1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AddColumn(object columns, object columnName)
        {
            return ((System.Data.DataColumnCollection)columns).Add((string)columnName);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRowValueAt(object row, int index, object value)
        {
            ((System.Data.DataRow)row)[index] = value;
        }
        /// <summary>
        /// The row must come from NewRow on the same table and must not already be in a table, or
        /// ArgumentException is thrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddRow(object rows, object row)
        {
            ((System.Data.DataRowCollection)rows).Add((System.Data.DataRow)row);
        }
        /// <summary>
        /// For HTTP, a status code of 400 or above throws WebException, and the server's answer is
        /// still available in its Response property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResponse(object request)
        {
            return ((System.Net.WebRequest)request).GetResponse();
        }
        /// <summary>
        /// The response stream holds the connection until it is closed or disposed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResponseStream(object response)
        {
            return ((System.Net.WebResponse)response).GetResponseStream();
        }
        /// <summary>
        /// GetBytes on Encoding.UTF8 writes no byte order mark, so bodies encoded through
        /// GetEncodedBytes start directly with the text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding()
        {
            return System.Text.Encoding.UTF8;
        }
        /// <summary>
        /// Reads from the reader's current position to the end and returns an empty string when
        /// nothing is left.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadToEnd(object reader)
        {
            return ((System.IO.TextReader)reader).ReadToEnd();
        }
        /// <summary>
        /// HtmlAgilityPack tolerates malformed markup, so broken HTML loads without throwing and
        /// the lookups below search the tree it builds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LoadHtml(object document, object html)
        {
            ((HtmlAgilityPack.HtmlDocument)document).LoadHtml((string)html);
        }
        /// <summary>
        /// Returns null when no element carries that id, so GetInnerText on the result then throws
        /// NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetElementById(object document, object id)
        {
            return ((HtmlAgilityPack.HtmlDocument)document).GetElementbyId((string)id);
        }
        /// <summary>
        /// InnerText joins the text of all descendant nodes without their tags and keeps line
        /// breaks and spaces, which RegexReplace and TrimString can strip.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetInnerText(object node)
        {
            return ((HtmlAgilityPack.HtmlNode)node).InnerText;
        }
        /// <summary>
        /// Replaces every match, not only the first, so pattern \s+ with replacement "" turns "a b
        /// c" into "abc".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object RegexReplace(object input, object pattern, object replacement)
        {
            return System.Text.RegularExpressions.Regex.Replace((string)input, (string)pattern, (string)replacement);
        }
        /// <summary>
        /// Trim removes leading and trailing white space of every kind, including tabs and line
        /// breaks, but leaves inner spaces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimString(object text)
        {
            return ((string)text).Trim();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExportPath(object xmlManager)
        {
            return ((ETRIMP_Common.CommonXmlManager)xmlManager).GetExportPath();
        }
        /// <summary>
        /// DateTime.Now is local time with Kind Local, so timestamps built from it follow the
        /// machine's time zone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.DateTime GetNow()
        {
            return System.DateTime.Now;
        }
        /// <summary>
        /// EndsWith with a string compares culture-sensitively, and an empty suffix always returns
        /// true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool EndsWithString(object text, object suffix)
        {
            return ((string)text).EndsWith((string)suffix);
        }
        /// <summary>
        /// Returns false, without throwing, for a null or invalid path and for a path that names a
        /// file.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path)
        {
            return System.IO.Directory.Exists((string)path);
        }
        /// <summary>
        /// Creates any missing parent folders as well, and does nothing if the directory already
        /// exists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CreateDirectory(object directory)
        {
            ((System.IO.DirectoryInfo)directory).Create();
        }
        /// <summary>
        /// When the list is an ObservableCollection, Clear raises one Reset notification, and a
        /// list bound to WPF must be cleared on the UI thread or NotSupportedException is thrown.
        /// ClearHLList behaves the same for the exchange-rate list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearShowList(object list)
        {
            ((System.Collections.ObjectModel.Collection<LannoRel.Model.DataCheckShowDataModel>)list).Clear();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFlag(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).flag;
        }
        /// <summary>
        /// The string operator compares ordinally and case-sensitively, so "a" and "A" differ,
        /// while two nulls count as equal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringNotEqual(object left, object right)
        {
            return (string)left != (string)right;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUpdateTime(object cmcode)
        {
            return ((Entities.InvoiceEntities.cmcode_fp)cmcode).UpdateTime;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSyyhzcbz(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).syyhzcbz;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNxNo(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).nx_no;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBgdNo(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).bgd_no;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLslbz(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).lslbz;
        }
        /// <summary>
        /// Returns the amount as a decimal, ready for the decimal helpers above such as
        /// RoundDecimal and IsLess.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal GetYbAmt(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).yb_amt;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetYbBz(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).yb_bz;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrencyCode(object currency)
        {
            return ((Entities.CurrencyType)currency).bicode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetErrorStatus(object info)
        {
            return ((LannoRel.Model.DataCheckShowDataModel)info).InfoErrorStatus;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCkbgdCmcode(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).cmcode;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCkbgdCmname(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).cmname;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearHLList(object list)
        {
            ((System.Collections.ObjectModel.Collection<LannoRel.Model.HLModelEntity>)list).Clear();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKhname(object ckbgd)
        {
            return ((Entities.InvoiceEntities.ckbgd_fp)ckbgd).khname;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFpCFCountStr(object logic)
        {
            return ((SeldaLix.InvoiceDataLogic)logic).GetFpCFCountStr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteText(object text)
        {
            System.Console.WriteLine((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFieldUpdateProperty(object info)
        {
            return ((LannoRel.Model.DataCheckShowDataModel)info).InfoFieldUpdateProperty;
        }
        /// <summary>
        /// A null property from GetFieldUpdateProperty passes the cast here but throws
        /// NullReferenceException at FieldText.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFieldText(object property)
        {
            return ((LannoRel.Model.FieldUpdateProperty)property).FieldText;
        }
        /// <summary>
        /// A name that another column already uses throws DuplicateNameException. Caption follows
        /// the name only while no caption has been set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetColumnName(object column, object columnName)
        {
            ((System.Data.DataColumn)column).ColumnName = (string)columnName;
        }
        /// <summary>
        /// Caption is a display label apart from ColumnName, so GetRowValue and SetRowValue still
        /// find the column by its name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetColumnCaption(object column, object caption)
        {
            ((System.Data.DataColumn)column).Caption = (string)caption;
        }
    }
}
