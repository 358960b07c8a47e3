using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using ElraDor.Helper;
using WelveLio;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// Members the import view model's pieces call but no piece declares, written from their callers.
    /// </summary>
    public partial class DataImportViewModel : ObservableObject
    {
        /// <summary>导入前: rows whose cells are all empty are dropped from the sheet</summary>
        private void IIfNQjrDI(DataTable table)
        {
            foreach (DataRow row in table.Rows.Cast<DataRow>().ToList())
            {
                if (row.ItemArray.All(v => v == null || v == DBNull.Value || string.IsNullOrWhiteSpace(v.ToString())))
                    table.Rows.Remove(row);
            }
        }

        /// <summary>返回汇总: the error details closed</summary>
        private void BackSummaryMessage()
        {
            IsOpenFlyImportDataErrow = false;
        }

        /// <summary>排序: the rows ordered by the table's difference field, when the sheet has it</summary>
        private string GetSortExpression(string fieldName)
        {
            return string.IsNullOrEmpty(fieldName) ? string.Empty : fieldName + " ASC";
        }

        /// <summary>sheet rows to records: each sheet column (key) fills the property it names (value); DataImport has
        /// renamed each such column to that property's name by then</summary>
        private IList<T> ConvertToEntityList<T>(DataTable table, Dictionary<string, string> columnDictionary)
        {
            IList<T> list = new List<T>();
            foreach (DataRowView rowView in table.DefaultView)
            {
                T item = Activator.CreateInstance<T>();
                foreach (KeyValuePair<string, string> column in columnDictionary)
                {
                    var property = typeof(T).GetProperty(column.Value);
                    if (property == null || !property.CanWrite || !table.Columns.Contains(column.Value))
                        continue;
                    object value = rowView.Row[column.Value];
                    if (value == DBNull.Value || value == null || value.ToString().Length == 0)
                        continue;
                    Type target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, target == typeof(string) ? value.ToString().Trim() : Convert.ChangeType(value, target), null);
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>字段最大长度 (the entity description's MaxLength)</summary>
        private int ASColumnMaxLength(Dictionary<string, Dictionary<string, string>> columItems, string columnName)
        {
            return new ExcelHelper().GetColumnsMaxLength(columItems, columnName);
        }

        /// <summary>字段最小长度 (the entity description's MinLength; none given: 0)</summary>
        private int ASColumnMinLength(Dictionary<string, Dictionary<string, string>> columItems, string columnName)
        {
            int min;
            return columItems[columnName].ContainsKey("MinLength") && int.TryParse(columItems[columnName]["MinLength"], out min) ? min : 0;
        }

        /// <summary>sheet columns allowed beside the required ones: the not-imported fields of the entity</summary>
        private List<string> GetCheckColumnList()
        {
            return ueQqf6wOUX ?? new List<string>();
        }

        /// <summary>小数位校验: format "integer digits,decimal digits" against the value's parts; the message, or "" when it fits</summary>
        private string CheckDecimalPrecision(string[] formatParts, string[] valueParts)
        {
            int intDigits, decDigits;
            if (formatParts.Length > 0 && int.TryParse(formatParts[0], out intDigits) && valueParts[0].TrimStart('-').Length > intDigits)
                return "整数位不能超过" + intDigits + "位";
            if (formatParts.Length > 1 && int.TryParse(formatParts[1], out decDigits) && valueParts.Length > 1 && valueParts[1].Length > decDigits)
                return "小数位不能超过" + decDigits + "位";
            return string.Empty;
        }

        /// <summary>扩展类型 "REGEX:pattern" (or "REGEX pattern"): the value must match the pattern</summary>
        private bool IsMatchExtendType(string extendType, string value)
        {
            int at = extendType.ToUpper().IndexOf("REGEX");
            string pattern = extendType.Substring(at + 5).TrimStart(':', ' ', '=');
            return pattern.Length == 0 || Regex.IsMatch(value ?? string.Empty, pattern);
        }
    }
}
