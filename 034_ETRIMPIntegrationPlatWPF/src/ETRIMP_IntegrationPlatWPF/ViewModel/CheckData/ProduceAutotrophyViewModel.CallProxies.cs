/*
 * Lets code that holds its values only as object reach typed members in one step: most methods
 * cast each object argument to one concrete type, make a single call, property read or property
 * write on it, and return the result as object or as a primitive. The methods share no state and
 * need no call order. A wrong runtime type makes the cast throw InvalidCastException. A null
 * string argument is passed on as null, but a null target object throws NullReferenceException
 * when its member is reached. The targets are entity fields, IntelligentReportDataCheckLogic
 * operations, GlobalSystemParam flags, string and StringBuilder helpers, tasks, and System.Data
 * tables, views, columns and rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using DradaZo;
using System.Data;
using System.Windows;
using DetailEntities.SC;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Windows.Controls;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using System.Data.SqlClient;
using Entities.InvoiceEntities;
using System.Data.OleDb;
using EvmeBex;
using static ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm;
using static ETRIMP_IntegrationPlatWPF.Model.CheckDataBase;
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// 产品自养
    /// <summary>
    /// 产品自养
    /// </summary>
    public partial class ProduceAutotrophyViewModel : Model.CheckDataBase
    {
        /// <summary>
        /// Returns ywlx boxed as object, so the caller never needs the confirm entity's type.
        /// </summary>
        internal static object GetConfirmBusinessType(object item)
        {
            return ((Model.CustomsDeclarationForExportDataConfirm)item).ywlx;
        }

        /// <summary>
        /// Reads inv_no from an hwcksb_info. The dlzm_no and hwcksb_ID readers below cast to the
        /// same entity type.
        /// </summary>
        internal static object GetHwcksbInvNo(object item)
        {
            return ((DetailEntities.SC.hwcksb_info)item).inv_no;
        }

        internal static object GetHwcksbDlzmNo(object item)
        {
            return ((DetailEntities.SC.hwcksb_info)item).dlzm_no;
        }

        internal static object GetKjdlInvNo(object item)
        {
            return ((Entities.CustomsDeclaration.kjdl_info)item).inv_no;
        }

        internal static object GetHwcksbId(object item)
        {
            return ((DetailEntities.SC.hwcksb_info)item).hwcksb_ID;
        }

        /// <summary>
        /// Passes first and second to UpdateHwckInvNO in the same order. Swapping them at the call
        /// site swaps the strings the logic receives.
        /// </summary>
        internal static object UpdateHwckInvNo(object logic, object first, object second)
        {
            return ((IntelligentReportDataCheckLogic)logic).UpdateHwckInvNO((string)first, (string)second);
        }

        internal static object GetExportDeclarationInvNo(object item)
        {
            return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)item).inv_no;
        }

        internal static object UpdateDlzmNoInvNo(object logic, object first, object second)
        {
            return ((IntelligentReportDataCheckLogic)logic).UpdateDlzmNoInvNO((string)first, (string)second);
        }

        internal static object UpdateBgdInvNo(object logic, object first, object second)
        {
            return ((IntelligentReportDataCheckLogic)logic).UpdateBgdInvNO((string)first, (string)second);
        }

        /// <summary>
        /// Reads the global flag on every call with no caching, so a change to GlobalSystemParam
        /// shows up on the next call.
        /// </summary>
        internal static bool GetIsSynchronizeExportInvoiceDate()
        {
            return GlobalSystemParam.IsSynchronizeExportInvoiceDate;
        }

        internal static object UpdateHwckInvNoKpdate(object logic, object first, object second)
        {
            return ((IntelligentReportDataCheckLogic)logic).UpdateHwckInvNOKpdate((string)first, (string)second);
        }

        /// <summary>
        /// StringBuilder.Clear empties the builder and returns that same instance, so the returned
        /// object can be used at once for more appends.
        /// </summary>
        internal static object ClearBuilder(object builder)
        {
            return ((StringBuilder)builder).Clear();
        }

        /// <summary>
        /// Only placeholders {0} and {1} are valid in the format. A {2} throws FormatException, and
        /// a null argument is rendered as empty text.
        /// </summary>
        internal static object FormatText(object format, object arg0, object arg1)
        {
            return string.Format((string)format, arg0, arg1);
        }

        /// <summary>
        /// The list must be a Collection&lt;OutwardInvoice&gt; or a subclass of it. A
        /// List&lt;OutwardInvoice&gt; fails the cast.
        /// </summary>
        internal static int CountOutwardInvoices(object list)
        {
            return ((Collection<OutwardInvoice>)list).Count;
        }

        /// <summary>
        /// Visibility arrives as a typed value, so only the entity is cast.
        /// </summary>
        internal static void SetBtnHlVisibility(object entity, Visibility value)
        {
            ((Model.BallSpinEntity)entity).btnHlVisibility = value;
        }

        internal static bool IsCksh(object logic)
        {
            return ((IntelligentReportDataCheckLogic)logic).is_cksh();
        }

        /// <summary>
        /// The flag goes to UpdateDataInHwck unchanged, and its int result is returned unchanged.
        /// </summary>
        internal static int UpdateDataInHwck(object logic, object text, bool flag)
        {
            return ((IntelligentReportDataCheckLogic)logic).UpdateDataInHwck((string)text, flag);
        }

        internal static int UpdateDataNotInHwck(object logic, object text, bool flag)
        {
            return ((IntelligentReportDataCheckLogic)logic).UpdateDataNotInHwck((string)text, flag);
        }

        /// <summary>
        /// Clear sets Count to 0 but keeps the list's capacity, so the same list instance can be
        /// refilled.
        /// </summary>
        internal static void ClearSerialNumberRepeats(object list)
        {
            ((List<Model.SerialNumberToRepeatEntity>)list).Clear();
        }

        internal static void UpdateShBnshDataIsEmpty(object logic, object text)
        {
            ((IntelligentReportDataCheckLogic)logic).UpdateshBnshDataIsEmpty((string)text);
        }

        internal static int IsTgbsCj(object logic, object text)
        {
            return ((IntelligentReportDataCheckLogic)logic).IsTgbsCJ((string)text);
        }

        /// <summary>
        /// tgbs must be a CertificationEntities.SC.tgbs_info. The int value is passed through
        /// unchanged.
        /// </summary>
        internal static int SelectCjHwck(object logic, object tgbs, object text, int value)
        {
            return ((IntelligentReportDataCheckLogic)logic).SelectCjHwck((CertificationEntities.SC.tgbs_info)tgbs, (string)text, value);
        }

        internal static int SelectCjHwckManualAdd(object logic, object text, int value)
        {
            return ((IntelligentReportDataCheckLogic)logic).SelectCjHwck_ManualAdd((string)text, value);
        }

        internal static bool ReadOptionXml(object logic)
        {
            return ((IntelligentReportDataCheckLogic)logic).ReadOptionXml();
        }

        internal static int CountHwcksbInfos(object list)
        {
            return ((List<DetailEntities.SC.hwcksb_info>)list).Count;
        }

        internal static void UpdateScBadzDataSbym(object logic, object text)
        {
            ((IntelligentReportDataCheckLogic)logic).UpdateSCBadzDataSbym((string)text);
        }

        /// <summary>
        /// string.Concat treats null as empty, so Concat("A", null) gives "A" rather than throwing.
        /// </summary>
        internal static object ConcatText(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static void SetSbAfter(object logic, object text)
        {
            ((IntelligentReportDataCheckLogic)logic).SetSbAfter((string)text);
        }

        internal static int CountBallInformation(object list)
        {
            return ((Collection<Model.BallInformationDataBase>)list).Count;
        }

        /// <summary>
        /// Forwards to SecectSbymData, using that name as the logic class declares it.
        /// </summary>
        internal static int SelectSbymData(object logic, object first, object second)
        {
            return ((IntelligentReportDataCheckLogic)logic).SecectSbymData((string)first, (string)second);
        }

        internal static int SelectScBadzDataRows(object logic, object text)
        {
            return ((IntelligentReportDataCheckLogic)logic).SelectSCBadzDataRows((string)text);
        }

        internal static void GetKcbsljInfo(object logic, object text)
        {
            ((IntelligentReportDataCheckLogic)logic).GetKcbsljInfo((string)text);
        }

        internal static int SelectNsbCount(object logic, object text)
        {
            return ((IntelligentReportDataCheckLogic)logic).SelectNsbCount((string)text);
        }

        /// <summary>
        /// Writes the string into sb_ym as given. A null value stores null.
        /// </summary>
        internal static void SetNsbSbYm(object nsb, object value)
        {
            ((nsb_info)nsb).sb_ym = (string)value;
        }

        internal static object GetNsbData(object logic, object nsb)
        {
            return ((IntelligentReportDataCheckLogic)logic).GetNsbData((nsb_info)nsb);
        }

        internal static decimal GetNsbBddkData(object logic, object text)
        {
            return ((IntelligentReportDataCheckLogic)logic).GetNsbBddkData((string)text);
        }

        /// <summary>
        /// The nsb_info getters from here to qmldse read decimal fields directly, so no unboxing
        /// happens on the way out.
        /// </summary>
        internal static decimal GetNsbJzbmzdkdje(object nsb)
        {
            return ((nsb_info)nsb).jzbmzdkdje;
        }

        /// <summary>
        /// The comparison is strict: IsGreater(5m, 5m) is false and IsGreater(5.01m, 5m) is true.
        /// </summary>
        internal static bool IsGreater(decimal left, decimal right)
        {
            return left > right;
        }

        internal static void SetNsbBmzdkse(object nsb, decimal value)
        {
            ((nsb_info)nsb).bmzdkse = value;
        }

        internal static decimal GetNsbRmbAmt(object nsb)
        {
            return ((nsb_info)nsb).rmb_amt;
        }

        internal static decimal GetNsbBmzdkse(object nsb)
        {
            return ((nsb_info)nsb).bmzdkse;
        }

        internal static decimal GetNsbYnse(object nsb)
        {
            return ((nsb_info)nsb).ynse;
        }

        internal static decimal GetNsbYtse(object nsb)
        {
            return ((nsb_info)nsb).ytse;
        }

        internal static decimal GetNsbQmldse(object nsb)
        {
            return ((nsb_info)nsb).qmldse;
        }

        /// <summary>
        /// All three strings go to Get_MaxColumnValue in order, and its result is returned as
        /// object.
        /// </summary>
        internal static object GetMaxColumnValue(object logic, object first, object second, object third)
        {
            return ((IntelligentReportDataCheckLogic)logic).Get_MaxColumnValue((string)first, (string)second, (string)third);
        }

        internal static object GetDqNsbInfo(object logic, object text, bool flag)
        {
            return ((IntelligentReportDataCheckLogic)logic).GetDqNsbInfo((string)text, flag);
        }

        internal static bool GetIsETaxDeclare()
        {
            return GlobalSystemParam.IsETaxDeclare;
        }

        internal static int CountNsbVatModels(object list)
        {
            return ((List<Model.NsbVatModel>)list).Count;
        }

        internal static decimal GetVatModelQmldse(object model)
        {
            return ((Model.NsbVatModel)model).qmldse;
        }

        /// <summary>
        /// args must be an object array. Array covariance lets a string[] pass the cast, but an
        /// int[] throws InvalidCastException.
        /// </summary>
        internal static object FormatTextArgs(object format, object args)
        {
            return string.Format((string)format, (object[])args);
        }

        internal static object GetColumnValue(object logic, object first, object second, object third)
        {
            return ((IntelligentReportDataCheckLogic)logic).Get_ColumnValue((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// StartNew queues the action on the factory's scheduler and returns its Task as object.
        /// Nothing waits here unless WaitTask is called afterwards.
        /// </summary>
        internal static object StartTask(object factory, object action)
        {
            return ((TaskFactory)factory).StartNew((Action)action);
        }

        /// <summary>
        /// Blocks the calling thread until the task ends. An exception thrown by the action comes
        /// back from Wait wrapped in an AggregateException.
        /// </summary>
        internal static void WaitTask(object task)
        {
            ((Task)task).Wait();
        }

        /// <summary>
        /// Decimal inequality compares numeric value, so AreDifferent(1.0m, 1.00m) is false even
        /// though the scales differ.
        /// </summary>
        internal static bool AreDifferent(decimal left, decimal right)
        {
            return left != right;
        }

        internal static int GetBgdInvNoEmptyCount(object logic)
        {
            return ((IntelligentReportDataCheckLogic)logic).GetBgdInvNoEmptyCount();
        }

        /// <summary>
        /// The ColumnTemp accessors that follow store and return ColumnT, ColumnDate, ColumnInt and
        /// ColumnState all as strings. No date or number parsing happens here.
        /// </summary>
        internal static int CountColumnTemps(object list)
        {
            return ((List<ColumnTemp>)list).Count;
        }

        internal static void SetColumnT(object column, object value)
        {
            ((ColumnTemp)column).ColumnT = (string)value;
        }

        internal static object GetColumnT(object column)
        {
            return ((ColumnTemp)column).ColumnT;
        }

        internal static void SetColumnDate(object column, object value)
        {
            ((ColumnTemp)column).ColumnDate = (string)value;
        }

        internal static object GetColumnDate(object column)
        {
            return ((ColumnTemp)column).ColumnDate;
        }

        internal static void SetColumnInt(object column, object value)
        {
            ((ColumnTemp)column).ColumnInt = (string)value;
        }

        internal static object GetColumnInt(object column)
        {
            return ((ColumnTemp)column).ColumnInt;
        }

        internal static object GetErrorText(object logic, object text)
        {
            return ((IntelligentReportDataCheckLogic)logic).GetErrorText((string)text);
        }

        internal static void SetColumnState(object column, object value)
        {
            ((ColumnTemp)column).ColumnState = (string)value;
        }

        /// <summary>
        /// Calls SCZeroRaxRateCheck on a ZeroTaxRateDataCheck, using that method's own spelling.
        /// </summary>
        internal static object ScZeroTaxRateCheck(object check, object text)
        {
            return ((ZeroTaxRateDataCheck)check).SCZeroRaxRateCheck((string)text);
        }

        /// <summary>
        /// InternalDataCollectionBase is the base of the row, column and table collections, so any
        /// of them can be enumerated through this one cast.
        /// </summary>
        internal static object GetCollectionEnumerator(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        /// <summary>
        /// Current is valid only after MoveNext on the same enumerator has returned true. The value
        /// comes back untyped.
        /// </summary>
        internal static object GetEnumeratorCurrent(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).Current;
        }

        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException for a name the enum
        /// lacks. It also accepts numeric text such as "1".
        /// </summary>
        internal static object ParseEnum(Type enumType, object value)
        {
            return Enum.Parse(enumType, (string)value);
        }

        /// <summary>
        /// The table-name value is the typed InfoTableNames enum. The number, serial number and
        /// error-status setters below take strings.
        /// </summary>
        internal static void SetInfoTableName(object entity, Model.InfoTableNames value)
        {
            ((Model.SerialNumberToRepeatEntity)entity).InfoTableName = value;
        }

        internal static void SetInfoNumber(object entity, object value)
        {
            ((Model.SerialNumberToRepeatEntity)entity).InfoNumber = (string)value;
        }

        internal static void SetInfoSerialNum(object entity, object value)
        {
            ((Model.SerialNumberToRepeatEntity)entity).InfoSerialNum = (string)value;
        }

        internal static void SetInfoErrorStatus(object entity, object value)
        {
            ((Model.SerialNumberToRepeatEntity)entity).InfoErrorStatus = (string)value;
        }

        /// <summary>
        /// Works for any non-generic ICollection, for example a List&lt;T&gt; or a Hashtable,
        /// because only Count is read.
        /// </summary>
        internal static int CountPairs(object list)
        {
            return ((System.Collections.ICollection)list).Count;
        }

        internal static object QueryTableDataSet(object logic, object first, object second)
        {
            return ((IntelligentReportDataCheckLogic)logic).QueryTableDataSet((string)first, (string)second);
        }

        /// <summary>
        /// Returns the table's live column collection, so adding or removing through it changes the
        /// table itself.
        /// </summary>
        internal static object GetTableColumns(object table)
        {
            return ((DataTable)table).Columns;
        }

        internal static bool ColumnsContain(object columns, object name)
        {
            return ((DataColumnCollection)columns).Contains((string)name);
        }

        /// <summary>
        /// Trim removes leading and trailing white space. A null text throws
        /// NullReferenceException.
        /// </summary>
        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// DefaultView is shared by every user of the table, so a Sort set on it changes the order
        /// they all see.
        /// </summary>
        internal static object GetDefaultView(object table)
        {
            return ((DataTable)table).DefaultView;
        }

        internal static void SetViewSort(object view, object sort)
        {
            ((DataView)view).Sort = (string)sort;
        }

        internal static void AddColumn(object columns, object column)
        {
            ((DataColumnCollection)columns).Add((DataColumn)column);
        }

        /// <summary>
        /// The filter uses DataTable expression syntax. No match gives an empty DataRow array, not
        /// null.
        /// </summary>
        internal static object SelectRows(object table, object filter)
        {
            return ((DataTable)table).Select((string)filter);
        }

        internal static void SetRowValue(object row, object columnName, object value)
        {
            ((DataRow)row)[(string)columnName] = value;
        }

        internal static bool TextContains(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        /// <summary>
        /// ToTable copies the view's rows into a new DataTable in the view's current sort order.
        /// Later edits to either table do not affect the other.
        /// </summary>
        internal static object ViewToTable(object view)
        {
            return ((DataView)view).ToTable();
        }

        /// <summary>
        /// Removing a name the collection lacks throws ArgumentException.
        /// </summary>
        internal static void RemoveColumn(object columns, object name)
        {
            ((DataColumnCollection)columns).Remove((string)name);
        }

        /// <summary>
        /// Clearing tables before AddTable leaves the set holding only what is added next. A table
        /// that already belongs to another DataSet throws ArgumentException when added.
        /// </summary>
        internal static void ClearTables(object tables)
        {
            ((DataTableCollection)tables).Clear();
        }

        internal static void AddTable(object tables, object table)
        {
            ((DataTableCollection)tables).Add((DataTable)table);
        }

        /// <summary>
        /// An index outside 0 to Count-1 throws IndexOutOfRangeException.
        /// </summary>
        internal static object GetColumnAt(object columns, int index)
        {
            return ((DataColumnCollection)columns)[index];
        }

        internal static object GetColumnName(object column)
        {
            return ((DataColumn)column).ColumnName;
        }

        internal static object GetRowValueAt(object row, int index)
        {
            return ((DataRow)row)[index];
        }

        /// <summary>
        /// Four strings go to Update_Order_sbno in order, and its result is returned as object.
        /// </summary>
        internal static object UpdateOrderSbno(object logic, object first, object second, object third, object fourth)
        {
            return ((IntelligentReportDataCheckLogic)logic).Update_Order_sbno((string)first, (string)second, (string)third, (string)fourth);
        }

        internal static object GetSysName()
        {
            return GlobalSystemParam.SysName;
        }

        /// <summary>
        /// Returns the new DataColumn. A name already in the table throws DuplicateNameException.
        /// </summary>
        internal static object AddTypedColumn(object columns, object name, Type type)
        {
            return ((DataColumnCollection)columns).Add((string)name, type);
        }

        /// <summary>
        /// The name indexer returns null when no column has that name, so callers see null rather
        /// than an exception.
        /// </summary>
        internal static object GetColumnByName(object columns, object name)
        {
            return ((DataColumnCollection)columns)[(string)name];
        }

        /// <summary>
        /// Setting PrimaryKey requires the key columns to hold unique values already. Duplicates
        /// throw when it is set.
        /// </summary>
        internal static void SetPrimaryKey(object table, object keys)
        {
            ((DataTable)table).PrimaryKey = (DataColumn[])keys;
        }

        internal static void SetColumnCaption(object column, object caption)
        {
            ((DataColumn)column).Caption = (string)caption;
        }

        /// <summary>
        /// Values fill columns by position in column order. More values than columns throws
        /// ArgumentException. The new DataRow is returned.
        /// </summary>
        internal static object AddRow(object rows, object values)
        {
            return ((DataRowCollection)rows).Add((object[])values);
        }

        /// <summary>
        /// Merge combines rows into the DataSet table with the same name, or adds a new table if
        /// none has that name.
        /// </summary>
        internal static void MergeTable(object dataSet, object table)
        {
            ((DataSet)dataSet).Merge((DataTable)table);
        }

        /// <summary>
        /// TableName sets the name Merge uses to match this table in a DataSet.
        /// </summary>
        internal static void SetTableName(object table, object name)
        {
            ((DataTable)table).TableName = (string)name;
        }
    }
}
