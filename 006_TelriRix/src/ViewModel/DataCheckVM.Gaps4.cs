/*
 * Reads and writes named values on rows that are either DataRow objects or plain objects with
 * properties, so the check code can handle both row shapes through one set of static accessors.
 * ReadMember and WriteMember do the lookup: a DataRow is searched by column name, and any other
 * object by public property name through reflection. ReadDecimal and ReadInt turn the looked-up
 * value into a number, with 0 for anything absent or blank. Each Get or Set wrapper fixes one
 * column name, several wrappers share the same column, and those bound to HiddenColumn never reach
 * a row. A few WPF helpers unwrap command arguments and walk the visual tree.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ElraDor.Interactivity;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        // Getters and setters the check's pieces call on their rows (declared nowhere), written
        // beside the class's own (GetYf, GetBgdNo, ...). Where the row's column shows (the row
        // classes' members of the same meaning) they read/write it by name; where nothing shows
        // which column is meant, the name is a hidden one and stays string.Empty (ReadMember then
        // reads nothing and WriteMember writes nothing).
        private static readonly string HiddenColumn = string.Empty;

        /// <summary>the row's value under the column/member name (DataRow column or property); empty when it has none</summary>
        internal static object ReadMember(object row, string name)
        {
            // A null row or an empty name gives string.Empty rather than null, but a real null can
            // still come back from a property whose value is null.
            if (row == null || string.IsNullOrEmpty(name))
                return string.Empty;
            // DataRow is tried before reflection, and a missing column gives string.Empty instead
            // of the exception the indexer would throw. A present column may give DBNull.Value,
            // which ReadDecimal and ReadInt turn into zero.
            DataRow dataRow = row as DataRow;
            if (dataRow != null)
                return dataRow.Table.Columns.Contains(name) ? dataRow[name] : string.Empty;
            // GetProperty matches a public property by exact name, and no match gives
            // string.Empty. It throws AmbiguousMatchException if the type has two public
            // properties of that name.
            PropertyInfo property = row.GetType().GetProperty(name);
            return property == null ? string.Empty : property.GetValue(row, null);
        }

        internal static void WriteMember(object row, string name, object value)
        {
            // This is the same guard as in ReadMember, so a hidden name makes the write a silent
            // no-op.
            if (row == null || string.IsNullOrEmpty(name))
                return;
            DataRow dataRow = row as DataRow;
            if (dataRow != null)
            {
                // A value for a column the table lacks is dropped, and null is stored as
                // DBNull.Value, the DataRow form of an empty cell.
                if (dataRow.Table.Columns.Contains(name))
                    dataRow[name] = value ?? DBNull.Value;
                // Returning here keeps a DataRow from falling through to reflection, where its own
                // properties could be matched by the same name.
                return;
            }
            PropertyInfo property = row.GetType().GetProperty(name);
            // A missing or read-only property is skipped without error, so a misspelt name leaves
            // the row unchanged.
            if (property == null || !property.CanWrite)
                return;
            // Convert.ChangeType cannot target Nullable<T>, so the underlying type is used; for
            // example, for a decimal? property and the int 5, the type is decimal and 5 becomes
            // 5m.
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // A value already of the target type passes through unchanged, and others go through
            // Convert.ChangeType, which throws when the value cannot convert. Passing null to a
            // non-nullable value-type property makes reflection set that type's default.
            property.SetValue(row, value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type), null);
        }

        private static decimal ReadDecimal(object row, string name)
        {
            object value = ReadMember(row, name);
            // The empty-text test also catches the string.Empty that ReadMember returns for a
            // missing column, property or hidden name, so all of these read as 0m. For example,
            // DBNull gives 0m and "12.5" gives 12.5m, while non-numeric text throws
            // FormatException.
            return value == null || value == DBNull.Value || value.ToString() == "" ? 0m : Convert.ToDecimal(value);
        }

        private static int ReadInt(object row, string name)
        {
            object value = ReadMember(row, name);
            // Convert.ToInt32 rounds a decimal or double to the nearest integer with halves to
            // even, so 2.5 gives 2. It throws OverflowException beyond int range and
            // FormatException for text such as "2.5".
            return value == null || value == DBNull.Value || value.ToString() == "" ? 0 : Convert.ToInt32(value);
        }

        // amounts and counts of the declaration lines (CustomsDeclarationForExport's columns). The three
        // quantities are one column: each caller (.UsdAmount, .NetUsdAmount, .DataChecksRun, .ExportConfirmationData) takes it in the per-quantity freight,
        // quantity x unit freight (yf), as the first commit's twins of this fee split write yf_qnt * yf
        // (034 ProduceAutotrophyViewModel.DeclarationToHwck, 016 AdjustTwoViewModel.ExportDeclarationInsert, 029 CustomsDeclarationImportViewModel).
        internal static decimal GetQuantity(object e) { return ReadDecimal(e, "yf_qnt"); }
        internal static decimal GetFreightQuantity(object e) { return ReadDecimal(e, "yf_qnt"); }
        internal static decimal GetYfBase(object e) { return ReadDecimal(e, "yf_qnt"); }
        /// <summary>
        /// GetTotalYbAmount and GetTotalAmount are the same read of sum_yb_amt, as are GetFobTotal
        /// and GetFobAmount of sum_fob_yb_amt, so a column rename must change both of each pair.
        /// </summary>
        internal static decimal GetTotalYbAmount(object e) { return ReadDecimal(e, "sum_yb_amt"); }
        internal static decimal GetTotalAmount(object e) { return ReadDecimal(e, "sum_yb_amt"); }
        internal static decimal GetFobTotal(object e) { return ReadDecimal(e, "sum_fob_yb_amt"); }
        internal static decimal GetFobAmount(object e) { return ReadDecimal(e, "sum_fob_yb_amt"); }
        /// <summary>
        /// Counts go through ReadInt, so a fractional countNum is rounded, not truncated.
        /// </summary>
        internal static int GetCountNum(object e) { return ReadInt(e, "countNum"); }
        internal static int GetItemCount(object e) { return ReadInt(e, "countNum"); }
        internal static decimal GetRmbAmount(object e) { return ReadDecimal(e, "RmbAmount"); }
        internal static decimal GetAmountValue(object e) { return ReadDecimal(e, "yb_amt"); }
        internal static decimal GetDecimalAmount(object e) { return ReadDecimal(e, "yb_amt"); }
        /// <summary>
        /// flag is returned without conversion. On write, a property row converts the value to the
        /// property's type, while a DataRow receives it as given.
        /// </summary>
        internal static object GetStatusFlag(object e) { return ReadMember(e, "flag"); }
        internal static void SetStatusFlag(object e, object value) { WriteMember(e, "flag", value); }
        internal static object GetTdcode(object e) { return ReadMember(e, "tdcode"); }
        internal static object GetDeclaredQuantity(object e) { return ReadMember(e, "fd_qnt"); }
        internal static object GetDeclaredUnit(object e) { return ReadMember(e, "fd_unit"); }
        /// <summary>
        /// GetDeclaredValue1 and GetDeclaredQuantity both read fd_qnt, and the second value comes
        /// from fd2_qnt, the counterpart of the fd2_unit that SetUnit2 writes.
        /// </summary>
        internal static object GetDeclaredValue1(object e) { return ReadMember(e, "fd_qnt"); }
        internal static object GetDeclaredValue2(object e) { return ReadMember(e, "fd2_qnt"); }
        internal static object GetBarcode(object e) { return ReadMember(e, "BarCode"); }
        /// <summary>
        /// GetFjCode reads the same cmcode column as GetCellValue.
        /// </summary>
        internal static object GetFjCode(object e) { return ReadMember(e, "cmcode"); }
        /// <summary>
        /// DeclareType is shared by GetExportSortKey, GetDeclarationType and GetAreaCode.
        /// </summary>
        internal static object GetExportSortKey(object e) { return ReadMember(e, "DeclareType"); }
        /// <summary>
        /// ckbgd_ID is the same value CommodityValues exposes as id.
        /// </summary>
        internal static object GetUpdateValue(object e) { return ReadMember(e, "ckbgd_ID"); }

        // the confirmation rows' kind is their TabName (RebuildDuplicates copies it to the duplicate's TabName),
        // the duplicates sort by their DBF code; the declaration type of a line is its DeclareType, the code
        // GetTabName takes padded to two digits (as DataCheckVM.DataInsert hands it item.DeclareType), which the
        // confirmation keeps as its Dbfcode (SetBicode); the other columns nothing in the code names (hidden names)
        internal static object GetKindCode(object e) { return ReadMember(e, "TabName"); }
        /// <summary>
        /// Every getter here bound to HiddenColumn returns string.Empty for any row, never null and
        /// never a row value.
        /// </summary>
        internal static object GetExportKindCode(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetRecordType(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetRecordCode(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetCodeText(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetCodeValue(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetCodeField(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetFieldText(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetKeyField(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetModelField(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetNameField(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetStringField(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetCellValue(object e) { return ReadMember(e, "cmcode"); }
        internal static object GetLookupValue(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetReferenceValue(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetSafeValue(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetKeyCode(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetSbCode(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetBfCode(object e) { return ReadMember(e, HiddenColumn); }
        /// <summary>
        /// GetSortKey reads Dbfcode, the column SetBicode writes, so a sort on it sees the codes
        /// set through SetBicode.
        /// </summary>
        internal static object GetSortKey(object e) { return ReadMember(e, "Dbfcode"); }
        internal static object GetStatusField(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetDeclarationType(object e) { return ReadMember(e, "DeclareType"); }
        internal static object GetAreaCode(object e) { return ReadMember(e, "DeclareType"); }
        internal static object GetOperatorCode(object e) { return ReadMember(e, HiddenColumn); }
        internal static object GetPortBicode(object e) { return ReadMember(e, HiddenColumn); }
        /// <summary>
        /// Dbfname is also the column SetDbfFileName writes.
        /// </summary>
        internal static object GetDbfFileName(object e) { return ReadMember(e, "Dbfname"); }

        // setters of the confirmation/duplicate/confirmed rows (CustomsDeclarationForDataConfirmation,
        // CustomsDeclarationForInsertDbfTable, CustomsDeclarationForExportDataConfirm)
        internal static void SetBgdCountText(object e, object value) { WriteMember(e, "BgdCount", value); }
        internal static void SetDbfFileName(object e, object value) { WriteMember(e, "Dbfname", value); }
        internal static void SetModifiedTime(object e, object value) { WriteMember(e, "SbDate", value); }
        internal static void SetRowIndex(object e, object value) { WriteMember(e, "RowsNum", value); }
        internal static void SetDuplicateBgdNo(object e, object value) { WriteMember(e, "Bgd_no", value); }
        internal static void SetDuplicateYearMonth(object e, object value) { WriteMember(e, "Sb_ym", value); }
        internal static void SetDuplicateKind(object e, object value) { WriteMember(e, "TabName", value); }
        /// <summary>
        /// SetDuplicateBarcode, SetDuplicatePortBicode and SetConfirmValue2 are bound to
        /// HiddenColumn and so never change a row.
        /// </summary>
        internal static void SetDuplicateBarcode(object e, object value) { WriteMember(e, HiddenColumn, value); }
        internal static void SetDuplicateOperatorCode(object e, object value) { WriteMember(e, "enterprisecode", value); }
        internal static void SetDuplicatePortBicode(object e, object value) { WriteMember(e, HiddenColumn, value); }
        internal static void SetBicode(object e, object value) { WriteMember(e, "Dbfcode", value); }
        internal static void SetRmbAmount(object e, object value) { WriteMember(e, "RmbAmount", value); }
        internal static void SetTaxRate(object e, object value) { WriteMember(e, "TaxRate", value); }
        internal static void SetRemark(object e, object value) { WriteMember(e, "Remark", value); }
        /// <summary>
        /// Unit is written by SetUnit1, SetMatchedUnit and SetLegalUnit, and ProductName by
        /// SetCommodityName and SetMatchedName, so on one row whichever runs last wins.
        /// </summary>
        internal static void SetUnit1(object e, object value) { WriteMember(e, "Unit", value); }
        internal static void SetUnit2(object e, object value) { WriteMember(e, "fd2_unit", value); }
        internal static void SetCommodityName(object e, object value) { WriteMember(e, "ProductName", value); }
        internal static void SetMatchedName(object e, object value) { WriteMember(e, "ProductName", value); }
        internal static void SetMatchedUnit(object e, object value) { WriteMember(e, "Unit", value); }
        internal static void SetLegalQuantity(object e, object value) { WriteMember(e, "Quantity", value); }
        internal static void SetLegalUnit(object e, object value) { WriteMember(e, "Unit", value); }
        internal static void SetDeclaredCmcode(object e, object value) { WriteMember(e, "Cmcode", value); }
        internal static void SetDeclaredCmname(object e, object value) { WriteMember(e, "Cmname", value); }
        internal static void SetConfirmCmcode(object e, object value) { WriteMember(e, "Cmcode", value); }
        internal static void SetConfirmCmname(object e, object value) { WriteMember(e, "Cmname", value); }
        internal static void SetConfirmYbAmount(object e, object value) { WriteMember(e, "YbAmount", value); }
        /// <summary>
        /// SetConfirmValue1 and SetLegalQuantity both write Quantity.
        /// </summary>
        internal static void SetConfirmValue1(object e, object value) { WriteMember(e, "Quantity", value); }
        internal static void SetConfirmValue2(object e, object value) { WriteMember(e, HiddenColumn, value); }
        /// <summary>
        /// The FOB amount is stored in UsdAmount.
        /// </summary>
        internal static void SetFobAmount(object e, object value) { WriteMember(e, "UsdAmount", value); }
        /// <summary>
        /// SetItemKey and SetBgdItemKey both write SerialNo.
        /// </summary>
        internal static void SetItemKey(object e, object value) { WriteMember(e, "SerialNo", value); }
        internal static void SetBgdItemKey(object e, object value) { WriteMember(e, "SerialNo", value); }
        internal static void SetRefundRate(object e, object value) { WriteMember(e, "tsl", value); }
        internal static void SetRefundAmount(object e, object value) { WriteMember(e, "ts_amt", value); }
        internal static void SetNonRefundAmount(object e, object value) { WriteMember(e, "ztsce", value); }

        // UI helpers
        internal static object GetCommandEventArgs(ExCommandParameter e) { return e.EventArgs; }
        /// <summary>
        /// Only the visual parent is returned, so the parent of the root is null.
        /// </summary>
        internal static object GetParentObject(DependencyObject e) { return VisualTreeHelper.GetParent(e); }
        /// <summary>
        /// The cast accepts only a DataTableCollection, such as a DataSet's Tables. Anything else
        /// throws InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        internal static int GetTableCount(object tables) { return ((DataTableCollection)tables).Count; }

        /// <summary>
        /// The method walks up from the element, for example from a cell's content to its row. An
        /// element that is itself a DataGridRow is returned as is, and null comes back when the
        /// walk reaches the root without one, so callers must check.
        /// </summary>
        internal static DataGridRow GetDataGridRow(FrameworkElement element)
        {
            DependencyObject current = element;
            while (current != null && !(current is DataGridRow))
                current = VisualTreeHelper.GetParent(current);
            return (DataGridRow)current;
        }
    }
}
