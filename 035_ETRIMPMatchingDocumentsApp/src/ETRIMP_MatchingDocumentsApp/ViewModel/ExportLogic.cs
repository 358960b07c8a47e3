/*
 * Builds a four-column export table and fills it from a list, copying each entity property whose
 * name equals a column name. It wraps the table in a new DataSet and writes it through ExcelHelper
 * into the folder that CommonXmlManager reports. A GetTempTable result is the usual input to
 * ToDesignateTable, its DataSet goes to DataExport, and OpenFiles can then show the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using WelveLio;
using static ETRIMP_Common.CommonEnum;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Export of the difference subtotals to Excel: the export table's columns, its rows taken from
    /// the entities' same-named properties, and the file written to the configured export folder.
    /// </summary>
    internal class ExportLogic
    {
        /// <summary>
        /// Only the table name comes from the enum value; every value gets the same four columns.
        /// </summary>
        public DataTable GetTempTable(DataExportTempTableEnum tempTable)
        {
            DataTable table = new DataTable(tempTable.ToString());
            table.Columns.Add("ReferenceNo", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("TotalAmount", typeof(decimal));
            table.Columns.Add("Subtotal", typeof(decimal));
            return table;
        }

        public DataSet ToDesignateTable<T>(IList<T> list, DataTable designateTable, string sheetName)
        {
            designateTable.TableName = sheetName;
            foreach (T item in list)
            {
                DataRow row = designateTable.NewRow();
                foreach (DataColumn column in designateTable.Columns)
                {
                    // GetProperty matches the column name case-sensitively against public
                    // properties; a column with no such property, or a property holding null, gets
                    // DBNull.
                    var property = typeof(T).GetProperty(column.ColumnName);
                    row[column] = property == null ? DBNull.Value : property.GetValue(item, null) ?? DBNull.Value;
                }
                designateTable.Rows.Add(row);
            }
            DataSet dataSet = new DataSet();
            // A DataTable can belong to only one DataSet, so calling this twice with the same
            // table throws ArgumentException.
            dataSet.Tables.Add(designateTable);
            return dataSet;
        }

        public bool DataExport(DataSet dataSet, string name, out string fileName)
        {
            fileName = new ExcelHelper(new CommonXmlManager().GetExportPath()).DataOutput(dataSet, name, true);
            // Success is judged only by whether DataOutput returned a non-empty path.
            return !string.IsNullOrEmpty(fileName);
        }

        public void OpenFiles(string fileName)
        {
            new ExcelHelper().OpenExcelFiles(fileName);
        }
    }
}
