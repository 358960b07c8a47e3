/*
 * Static helpers give untyped access to fields of invoices, invoice items, customs-export
 * declarations, matching models and ADO.NET data objects. They also wrap decimal arithmetic,
 * comparison and rounding, plus string, date and wait calls. Most helpers take their target as
 * object, cast it to one concrete type, and then read, write or call a single member. An object of
 * the wrong type throws InvalidCastException. The helpers use only their parameters, so call order
 * matters only through the objects they change.
 */
using ElraDor.Model;
using ElraDor.ViewModel;
using Entities;
using Entities.CustomsDeclaration;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using System.Threading;
using System.Windows.Documents;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Assigns straight to the field with no check or rounding, so a zero or negative amount is
        /// stored exactly as given.
        /// </summary>
        internal static void SetInvoiceJe(object invoice, decimal value)
        {
            ((Invoice)invoice).je = value;
        }

        /// <summary>
        /// The cast runs before the read, so passing a NewMatchingFpModel or any other non-Invoice
        /// object throws InvalidCastException instead of returning zero.
        /// </summary>
        internal static decimal GetInvoiceSl(object invoice)
        {
            return ((Invoice)invoice).sl;
        }

        internal static void SetInvoiceSl(object invoice, decimal value)
        {
            ((Invoice)invoice).sl = value;
        }

        internal static decimal GetInvoiceSe(object invoice)
        {
            return ((Invoice)invoice).se;
        }

        internal static void SetInvoiceSe(object invoice, decimal value)
        {
            ((Invoice)invoice).se = value;
        }

        /// <summary>
        /// Returns the string field typed as object, so the result is either a string or null.
        /// </summary>
        internal static object GetInvoiceXfswsbh(object invoice)
        {
            return ((Invoice)invoice).xfswsbh;
        }

        /// <summary>
        /// Casting null to string succeeds and stores null. A boxed number or any other non-string
        /// value throws InvalidCastException before the field changes.
        /// </summary>
        internal static void SetInvoiceXfswsbh(object invoice, object value)
        {
            ((Invoice)invoice).xfswsbh = (string)value;
        }

        internal static object GetInvoiceGfswsbh(object invoice)
        {
            return ((Invoice)invoice).gfswsbh;
        }

        internal static void SetInvoiceGfswsbh(object invoice, object value)
        {
            ((Invoice)invoice).gfswsbh = (string)value;
        }

        internal static DateTime GetInvoiceKprq(object invoice)
        {
            return ((Invoice)invoice).kprq;
        }

        internal static void SetInvoiceKprq(object invoice, DateTime value)
        {
            ((Invoice)invoice).kprq = value;
        }

        internal static decimal GetInvoiceYzjsAmt(object invoice)
        {
            return ((Invoice)invoice).yzjs_amt;
        }

        internal static void SetInvoiceYzjsAmt(object invoice, decimal value)
        {
            ((Invoice)invoice).yzjs_amt = value;
        }

        internal static object GetInvoiceNxFlag(object invoice)
        {
            return ((Invoice)invoice).nx_flag;
        }

        internal static void SetInvoiceNxFlag(object invoice, object value)
        {
            ((Invoice)invoice).nx_flag = (string)value;
        }

        internal static DateTime GetInvoiceReadinDa(object invoice)
        {
            return ((Invoice)invoice).readin_da;
        }

        internal static void SetInvoiceReadinDa(object invoice, DateTime value)
        {
            ((Invoice)invoice).readin_da = value;
        }

        internal static object GetInvoiceNote(object invoice)
        {
            return ((Invoice)invoice).note;
        }

        internal static void SetInvoiceNote(object invoice, object value)
        {
            ((Invoice)invoice).note = (string)value;
        }

        internal static object GetInvoicePpFlag(object invoice)
        {
            return ((Invoice)invoice).pp_flag;
        }

        internal static void SetMatchingFpJeUse(object fp, decimal value)
        {
            ((NewMatchingFpModel)fp).JeUse = value;
        }

        internal static void SetMatchingFpSeUse(object fp, decimal value)
        {
            ((NewMatchingFpModel)fp).SeUse = value;
        }

        internal static void SetMatchingFpQntUse(object fp, decimal value)
        {
            ((NewMatchingFpModel)fp).QntUse = value;
        }

        internal static decimal GetCustomsExportCjQnt(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).cj_qnt;
        }

        internal static decimal GetMatchingFpQntUse(object fp)
        {
            return ((NewMatchingFpModel)fp).QntUse;
        }

        /// <summary>
        /// Reads the bgd model's Ky_qnt as a plain decimal; SetMatchingBgdKyQnt writes it back.
        /// </summary>
        internal static decimal GetMatchingBgdKyQnt(object bgd)
        {
            return ((NewMatchingBgdModel)bgd).Ky_qnt;
        }

        /// <summary>
        /// Decimals compare by numeric value, so scale does not matter: IsGreaterThan(2.50m, 2.5m)
        /// is false.
        /// </summary>
        internal static bool IsGreaterThan(decimal left, decimal right)
        {
            return left > right;
        }

        internal static decimal GetMatchingFpJeUse(object fp)
        {
            return ((NewMatchingFpModel)fp).JeUse;
        }

        /// <summary>
        /// Decimal multiplication always checks for overflow. A product beyond about ±7.9e28 throws
        /// OverflowException rather than wrapping, and 1.5 × 2.25 gives exactly 3.375.
        /// </summary>
        internal static decimal MultiplyDecimal(decimal left, decimal right)
        {
            return left * right;
        }

        /// <summary>
        /// Math.Round without a mode uses MidpointRounding.ToEven. To 2 places, 2.345 gives 2.34
        /// and 2.355 gives 2.36. A decimals value outside 0..28 throws ArgumentOutOfRangeException.
        /// </summary>
        internal static decimal RoundDecimal(decimal value, int decimals)
        {
            return Math.Round(value, decimals);
        }

        internal static decimal GetMatchingFpSeUse(object fp)
        {
            return ((NewMatchingFpModel)fp).SeUse;
        }

        internal static void SetMatchingBgdKyQnt(object bgd, decimal value)
        {
            ((NewMatchingBgdModel)bgd).Ky_qnt = value;
        }

        /// <summary>
        /// The result is not clamped at zero, so SubtractDecimal(10m, 12m) returns -2.
        /// </summary>
        internal static decimal SubtractDecimal(decimal left, decimal right)
        {
            return left - right;
        }

        /// <summary>
        /// Iszdpp and iszdpp2 are separate members, so setting one leaves the other unchanged.
        /// </summary>
        internal static void SetInvoiceIszdpp(object invoice, bool value)
        {
            ((Invoice)invoice).iszdpp = value;
        }

        internal static void SetInvoiceIszdpp2(object invoice, bool value)
        {
            ((Invoice)invoice).iszdpp2 = value;
        }

        internal static bool IsLessThan(decimal left, decimal right)
        {
            return left < right;
        }

        /// <summary>
        /// Equality ignores trailing zeros: IsDecimalEqual(1.0m, 1.00m) is true.
        /// </summary>
        internal static bool IsDecimalEqual(decimal left, decimal right)
        {
            return left == right;
        }

        internal static decimal GetMatchingBgdTsjhSl(object bgd)
        {
            return ((NewMatchingBgdModel)bgd).TsjhSl;
        }

        internal static void SetMatchingFpTsjhSl(object fp, decimal value)
        {
            ((NewMatchingFpModel)fp).TsjhSl = value;
        }

        internal static decimal GetMatchingBgdTsjhTsl(object bgd)
        {
            return ((NewMatchingBgdModel)bgd).TsjhTsl;
        }

        internal static void SetMatchingFpTsjhTsl(object fp, decimal value)
        {
            ((NewMatchingFpModel)fp).TsjhTsl = value;
        }

        internal static object GetMatchingFpXxjc(object fp)
        {
            return ((NewMatchingFpModel)fp).Xxjc;
        }

        internal static void SetMatchingFpXxjc(object fp, object value)
        {
            ((NewMatchingFpModel)fp).Xxjc = (string)value;
        }

        internal static object GetMatchingBgdTzCmcode(object bgd)
        {
            return ((NewMatchingBgdModel)bgd).TzCmcode;
        }

        internal static decimal GetMatchingFpTsjhSl(object fp)
        {
            return ((NewMatchingFpModel)fp).TsjhSl;
        }

        /// <summary>
        /// Returns the numerically smaller value, so MinimumDecimal(5m, 3.2m) gives 3.2.
        /// </summary>
        internal static decimal MinimumDecimal(decimal left, decimal right)
        {
            return Math.Min(left, right);
        }

        internal static bool IsDecimalNotEqual(decimal left, decimal right)
        {
            return left != right;
        }

        /// <summary>
        /// With MidpointRounding.AwayFromZero, 2.345 rounds to 2.35 where RoundDecimal gives 2.34,
        /// and -2.345 rounds to -2.35.
        /// </summary>
        internal static decimal RoundDecimalWithMode(decimal value, int decimals, MidpointRounding mode)
        {
            return Math.Round(value, decimals, mode);
        }

        internal static decimal GetMatchingFpTsjhTsl(object fp)
        {
            return ((NewMatchingFpModel)fp).TsjhTsl;
        }

        internal static void SetMatchingFpTsAmt(object fp, decimal value)
        {
            ((NewMatchingFpModel)fp).TsAmt = value;
        }

        /// <summary>
        /// Assigns value with no cast, unlike the string setters, so whatever object is passed is
        /// stored as is.
        /// </summary>
        internal static void SetMatchingFpBgdInfo(object fp, object value)
        {
            ((NewMatchingFpModel)fp).BgdInfo = value;
        }

        internal static object GetInvoiceHwmc(object invoice)
        {
            return ((Invoice)invoice).hwmc;
        }

        internal static void SetInvoiceHwmc(object invoice, object value)
        {
            ((Invoice)invoice).hwmc = (string)value;
        }

        internal static object GetInvoiceDw(object invoice)
        {
            return ((Invoice)invoice).dw;
        }

        internal static void SetInvoiceDw(object invoice, object value)
        {
            ((Invoice)invoice).dw = (string)value;
        }

        internal static decimal GetInvoiceQnt(object invoice)
        {
            return ((Invoice)invoice).qnt;
        }

        internal static void SetInvoiceQnt(object invoice, decimal value)
        {
            ((Invoice)invoice).qnt = value;
        }

        internal static decimal GetInvoiceDj(object invoice)
        {
            return ((Invoice)invoice).dj;
        }

        internal static void SetInvoiceDj(object invoice, decimal value)
        {
            ((Invoice)invoice).dj = value;
        }

        internal static void SetMatchingFpQntZSIsEnabled(object fp, bool value)
        {
            ((NewMatchingFpModel)fp).QntZSIsEnabled = value;
        }

        internal static object GetInvoiceSpxh(object invoice)
        {
            return ((Invoice)invoice).spxh;
        }

        internal static void SetInvoiceSpxh(object invoice, object value)
        {
            ((Invoice)invoice).spxh = (string)value;
        }

        internal static decimal GetCustomsExportFdQnt(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).fd_qnt;
        }

        internal static object GetMatchingFpZyspNo(object fp)
        {
            return ((NewMatchingFpModel)fp).ZyspNo;
        }

        /// <summary>
        /// Casts the key to string and forwards it to MatchingDocumentBizLogic.GetYzjsAmt. A
        /// non-string key throws InvalidCastException before the call, while a null key is passed
        /// through.
        /// </summary>
        internal static decimal GetMatchingDocumentYzjsAmt(object bizLogic, object key)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsAmt((string)key);
        }

        internal static decimal AddDecimal(decimal left, decimal right)
        {
            return left + right;
        }

        internal static decimal GetMatchingDocumentYzjsAmtWzf(object bizLogic, object key)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsAmt_WZF((string)key);
        }

        /// <summary>
        /// The three arguments keep their order when forwarded, and each must be a string or null,
        /// or the cast throws.
        /// </summary>
        internal static decimal GetMatchingDocumentYzjsAmtZdpd(object bizLogic, object first, object second, object third)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsAmt_ZDPD((string)first, (string)second, (string)third);
        }

        internal static decimal GetMatchingDocumentYzjsSe(object bizLogic, object key)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsSe((string)key);
        }

        internal static decimal GetMatchingDocumentYzjsSeWzf(object bizLogic, object key)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsSe_WZF((string)key);
        }

        internal static decimal GetMatchingDocumentYzjsSeZdpd(object bizLogic, object first, object second, object third)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsSe_ZDPD((string)first, (string)second, (string)third);
        }

        internal static decimal GetMatchingDocumentYzjsQntZdpd(object bizLogic, object first, object second, object third)
        {
            return ((MatchingDocumentBizLogic)bizLogic).GetYzjsQnt_ZDPD((string)first, (string)second, (string)third);
        }

        internal static decimal GetInvoiceYzQnt(object invoice)
        {
            return ((Invoice)invoice).yz_qnt;
        }

        /// <summary>
        /// ToUpper uses the current culture, so under a Turkish culture "i" becomes a dotted
        /// capital I. A null text throws NullReferenceException.
        /// </summary>
        internal static object ToUpperText(object text)
        {
            return ((string)text).ToUpper();
        }

        /// <summary>
        /// Convert.ToDateTime on a DateTime returns its argument unchanged, so the result always
        /// equals the input.
        /// </summary>
        internal static DateTime ConvertToDateTime(DateTime value)
        {
            return Convert.ToDateTime(value);
        }

        /// <summary>
        /// Parses with the current culture. A null string yields DateTime.MinValue, and text that
        /// is not a date throws FormatException.
        /// </summary>
        internal static DateTime ConvertStringToDateTime(object text)
        {
            return Convert.ToDateTime((string)text);
        }

        /// <summary>
        /// parts must be a string[]. Null elements count as empty, so {"A", null, "B"} gives "AB",
        /// while a null array throws ArgumentNullException.
        /// </summary>
        internal static object ConcatStrings(object parts)
        {
            return string.Concat((string[])parts);
        }

        internal static DataSet QueryMatchingDocumentData(object bizLogic, object first, object second)
        {
            return ((MatchingDocumentBizLogic)bizLogic).QueryData((string)first, (string)second);
        }

        internal static object GetDataSetTables(object dataSet)
        {
            return ((DataSet)dataSet).Tables;
        }

        /// <summary>
        /// InternalDataCollectionBase is the base of DataTableCollection, DataRowCollection and
        /// DataColumnCollection. That lets this one helper count the results of GetDataSetTables,
        /// GetDataTableRows or GetDataTableColumns.
        /// </summary>
        internal static int GetDataCollectionCount(object collection)
        {
            return ((InternalDataCollectionBase)collection).Count;
        }

        /// <summary>
        /// Valid indexes run from 0 to the count given by GetDataCollectionCount minus one; any
        /// other index throws.
        /// </summary>
        internal static object GetTableAt(object tables, int index)
        {
            return ((DataTableCollection)tables)[index];
        }

        internal static object GetDataTableRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        internal static object GetRowAt(object rows, int index)
        {
            return ((DataRowCollection)rows)[index];
        }

        /// <summary>
        /// Looks the column up by name, and a missing column throws ArgumentException. A database
        /// null comes back as DBNull.Value, not null, so callers casting the result must check for
        /// it.
        /// </summary>
        internal static object GetRowValue(object row, object columnName)
        {
            return ((DataRow)row)[(string)columnName];
        }

        internal static object CallGetSerialNumberOrderByWays(object options)
        {
            return ((OptionXmlCommon)options).GetSerialNumberOrderByWays();
        }

        internal static object GetMaxSbNo(object bizLogic, object first, object second)
        {
            return ((MatchingDocumentBizLogic)bizLogic).Get_maxsbno((string)first, (string)second);
        }

        /// <summary>
        /// The cast also accepts subclasses such as ObservableCollection&lt;InvoiceItem&gt;, whose
        /// Clear raises a Reset collection-changed notification that bound views react to.
        /// </summary>
        internal static void ClearInvoiceEntities(object items)
        {
            ((Collection<InvoiceItem>)items).Clear();
        }

        internal static object GetCustomsExportZnpdFlag(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).znpd_flag;
        }

        /// <summary>
        /// Needs a List&lt;ImportDetails&gt; or a subclass, so an ObservableCollection or array
        /// throws InvalidCastException.
        /// </summary>
        internal static void ClearImportDetails2(object details)
        {
            ((List<ImportDetails>)details).Clear();
        }

        internal static object GetDataTableColumns(object table)
        {
            return ((DataTable)table).Columns;
        }

        /// <summary>
        /// Renaming a column to a name another column in the same table already uses throws
        /// DuplicateNameException.
        /// </summary>
        internal static void SetColumnName(object column, object name)
        {
            ((DataColumn)column).ColumnName = (string)name;
        }

        internal static void SetColumnCaption(object column, object caption)
        {
            ((DataColumn)column).Caption = (string)caption;
        }

        /// <summary>
        /// Adding a column whose name the table already has, or one that already belongs to another
        /// table, throws.
        /// </summary>
        internal static void AddDataColumn(object columns, object column)
        {
            ((DataColumnCollection)columns).Add((DataColumn)column);
        }

        /// <summary>
        /// NewRow returns a detached row shaped by the table's columns. The row is not part of Rows
        /// until AddDataRow adds it, so a row filled here but never added is dropped.
        /// </summary>
        internal static object CreateDataRow(object table)
        {
            return ((DataTable)table).NewRow();
        }

        internal static object GetImportDetailsLdlpNo(object detail)
        {
            return ((ImportDetails)detail).ldlp_no;
        }

        /// <summary>
        /// A missing column name throws ArgumentException, and so does a value that cannot be
        /// converted to the column's DataType.
        /// </summary>
        internal static void SetRowValue(object row, object columnName, object value)
        {
            ((DataRow)row)[(string)columnName] = value;
        }

        internal static object GetImportDetailsZyfpNo(object detail)
        {
            return ((ImportDetails)detail).zyfp_no;
        }

        /// <summary>
        /// Adding the same row twice, or a row created by a different table, throws
        /// ArgumentException.
        /// </summary>
        internal static void AddDataRow(object rows, object row)
        {
            ((DataRowCollection)rows).Add((DataRow)row);
        }

        /// <summary>
        /// When the table sits in a DataSet, a name another table there already uses throws
        /// DuplicateNameException.
        /// </summary>
        internal static void SetTableName(object table, object name)
        {
            ((DataTable)table).TableName = (string)name;
        }

        /// <summary>
        /// Replacement is ordinal and case-sensitive, so "A-B-C" with "-" and "" gives "ABC". A
        /// null or empty oldValue throws, and a null newValue removes every match.
        /// </summary>
        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        internal static void SetCustomsExportIszdpp(object declaration, bool value)
        {
            ((CustomsDeclarationForExport)declaration).iszdpp = value;
        }

        /// <summary>
        /// Targets InvoiceItem, not Invoice, so passing an Invoice throws InvalidCastException;
        /// SetInvoiceIszdpp handles that type.
        /// </summary>
        internal static void SetInvoiceEntityIszdpp(object item, bool value)
        {
            ((InvoiceItem)item).iszdpp = value;
        }

        /// <summary>
        /// WaitOne with no timeout blocks the calling thread until the handle is signalled, so it
        /// returns true whenever it returns normally. On the dispatcher thread, the window stops
        /// updating until then.
        /// </summary>
        internal static bool WaitForHandle(object handle)
        {
            return ((WaitHandle)handle).WaitOne();
        }

        internal static object GetCustomsExportBgdNo(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).bgd_no;
        }

        internal static int GetStringListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// A null bgd passes the cast and is stored as null, while any type other than
        /// NewMatchingBgdModel throws.
        /// </summary>
        internal static void SetModifyBgd(object model, object bgd)
        {
            ((MatchingModifyNewModel)model).Bgd = (NewMatchingBgdModel)bgd;
        }

        internal static void SetModifyErrorReason(object model, object reason)
        {
            ((MatchingModifyNewModel)model).ErrorReason = (string)reason;
        }
    }
}
