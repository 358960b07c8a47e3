/*
 * Turns one section of an XML document into rows of the first table in a DataSet, or, when
 * loadRows is false, only counts that section's entries into declare.Num. LoadXmlTableRows maps
 * tableCode to an element name through the business layer and selects that section. For each child
 * element it builds a row, renaming fields with ChangeColumnName, ChangeText and EditColumnName
 * and cleaning their values. It then adds a GUID key and per-table derived totals, trims text,
 * applies CmcodeMbClForXml and fixes some columns. SortTableRows reorders two specific tables in
 * place.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel : ObservableObject
    {
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadXmlTableRows(XmlDocument xmlDoc, string namespaceUri, Dictionary<string, string> codeMap, DataSet dataSet, string tableCode, Declare declare, bool loadRows){
        // Any exception is logged and swallowed, so a caller may be left with a partly filled
        // table and an unchanged declare.Num.
        try
        {
            // Stays empty when tableCode has no entry in the lookup, and the XPath is then built
            // from its fixed prefix and suffix alone.
            string nodeName = string.Empty;
        
            Dictionary<string, string> nodeNames = _bizLogic.Get_NewbzdsDm_List(StringResources.HiddenStrings.Get(7280), StringResources.HiddenStrings.Get(10098));
            if (nodeNames.Keys.Contains(tableCode))
                nodeName = nodeNames[tableCode];
        
            // The prefix registered here is resolved against namespaceUri when the XPath below is
            // evaluated.
            XmlNamespaceManager board = new XmlNamespaceManager(xmlDoc.NameTable);
            board.AddNamespace(StringResources.HiddenStrings.Get(6902), namespaceUri);
        
            XmlNode tableNode = xmlDoc.SelectSingleNode(StringResources.HiddenStrings.Get(10118) + nodeName + StringResources.HiddenStrings.Get(10140), board);
            // A missing section leaves both the table and declare.Num untouched.
            if (tableNode == null) return;

            if (!loadRows)
            {
                // A section whose single child has no children of its own is treated as empty and
                // resets Num to 0, discarding counts from earlier calls. Otherwise the child count
                // is added, so sections of 3 and 2 entries give 5.
                if (tableNode.ChildNodes.Count == 1 && !tableNode.ChildNodes[0].HasChildNodes)
                    declare.Num = 0;
                else
                    declare.Num += tableNode.ChildNodes.Count;
                return;
            }

            // Rows always go into the first table, whatever tableCode is.
            DataTable table = dataSet.Tables[0];
            // Reads a cell of the row being built as a decimal, so derived totals only see fields
            // already copied from the XML. A null cell is replaced by a fixed string before
            // conversion.
            Func<DataRow, string, decimal> cellValue = (row, column) => CommonFunctions.ToDecimal(row[column] == null ? StringResources.HiddenStrings.Get(2566) : row[column].ToString());

            foreach (XmlNode rowNode in tableNode.ChildNodes)
            {
                DataRow newRow = table.NewRow();
                // Each child element is one field. sourceColumn keeps the first renaming for the
                // name checks below, and targetColumn is the final column name.
                foreach (XmlNode fieldNode in rowNode)
                {
                    string sourceColumn = _bizLogic.ChangeColumnName(fieldNode.Name, declare.TabName);
                    string targetColumn = ChangeText(sourceColumn);
                    targetColumn = _bizLogic.EditColumnName(targetColumn, declare.TabName);
                    // Blank text and one fixed value leave the cell unset.
                    if (fieldNode.InnerText.Trim() == "" || fieldNode.InnerText == StringResources.HiddenStrings.Get(10152))
                        continue;

                    DateTime date;
                    // Only text that contains both marker substrings and parses as a DateTime is
                    // rewritten in the fixed format. The XML node itself is changed, so later
                    // readers of xmlDoc see the new text.
                    if (fieldNode.InnerText.Contains(StringResources.HiddenStrings.Get(10176)) && fieldNode.InnerText.Contains(StringResources.HiddenStrings.Get(10182)) && DateTime.TryParse(fieldNode.InnerText, out date))
                        fieldNode.InnerText = date.ToString(StringResources.HiddenStrings.Get(10188));

                    // These two values act as placeholders. They become today's date only for
                    // three source columns; any other field holding them is skipped.
                    if (StringResources.HiddenStrings.Get(10152).Equals(fieldNode.InnerText) || StringResources.HiddenStrings.Get(10212).Equals(fieldNode.InnerText))
                    {
                        if (!StringResources.HiddenStrings.Get(10236).Equals(sourceColumn) && !StringResources.HiddenStrings.Get(10252).Equals(sourceColumn) && !StringResources.HiddenStrings.Get(10268).Equals(sourceColumn))
                            continue;
                        // ToShortDateString follows the current culture's short date pattern.
                        fieldNode.InnerText = DateTime.Now.ToShortDateString();
                    }

                    string value = fieldNode.InnerText.Trim();
                    if (table.Columns.Contains(targetColumn))
                    {
                        DataColumn column = table.Columns[targetColumn];
                        // MaxLength of -1 means unlimited. Longer strings are cut with
                        // CutByteString, because assigning a string longer than MaxLength to a
                        // DataColumn throws ArgumentException.
                        if (column.DataType == typeof(string) && column.MaxLength != -1 && CommonFunctions.GetStringLen(value) > column.MaxLength)
                            newRow[targetColumn] = CommonFunctions.CutByteString(value, 0, column.MaxLength);
                        else
                            newRow[targetColumn] = value;
                    }
                    else if (sourceColumn == StringResources.HiddenStrings.Get(10284) || sourceColumn == StringResources.HiddenStrings.Get(10294) || sourceColumn == StringResources.HiddenStrings.Get(10306))
                    {
                        // A field with no matching column but one of three source names goes into
                        // the first of three fallback columns that exists. If none exists, it is
                        // dropped.
                        if (table.Columns.Contains(StringResources.HiddenStrings.Get(8658)))
                            newRow[StringResources.HiddenStrings.Get(8658)] = value;
                        else if (table.Columns.Contains(StringResources.HiddenStrings.Get(10318)))
                            newRow[StringResources.HiddenStrings.Get(10318)] = value;
                        else if (table.Columns.Contains(StringResources.HiddenStrings.Get(10332)))
                            newRow[StringResources.HiddenStrings.Get(10332)] = value;
                    }
                }

                // An element with no children yields no row.
                if (rowNode.ChildNodes.Count == 0)
                    continue;

                // The first of two named columns, or else column 0, gets a fresh GUID string. This
                // overwrites any value copied from the XML into that column.
                if (table.Columns.Contains(StringResources.HiddenStrings.Get(10346)))
                    newRow[table.Columns[StringResources.HiddenStrings.Get(10346)].ColumnName] = Guid.NewGuid().ToString();
                else if (table.Columns.Contains(StringResources.HiddenStrings.Get(10364)))
                    newRow[table.Columns[StringResources.HiddenStrings.Get(10364)].ColumnName] = Guid.NewGuid().ToString();
                else
                    newRow[table.Columns[0].ColumnName] = Guid.NewGuid().ToString();

                // The total is written only when all four parts, the target and the TabName marker
                // are present. For example, parts 10, 20, 0 and 5 give 35.
                if (table.Columns.Contains(StringResources.HiddenStrings.Get(10392)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10416)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10440)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10462)) && declare.TabName.Contains(StringResources.HiddenStrings.Get(10484)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10500)))
                {
                    newRow[StringResources.HiddenStrings.Get(10500)] = cellValue(newRow, StringResources.HiddenStrings.Get(10392)) + cellValue(newRow, StringResources.HiddenStrings.Get(10416)) + cellValue(newRow, StringResources.HiddenStrings.Get(10440)) + cellValue(newRow, StringResources.HiddenStrings.Get(10462));
                }

                if (table.Columns.Contains(StringResources.HiddenStrings.Get(10520)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10538)) && declare.TabName.Contains(StringResources.HiddenStrings.Get(10484)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10562)))
                {
                    newRow[StringResources.HiddenStrings.Get(10562)] = cellValue(newRow, StringResources.HiddenStrings.Get(10520)) + cellValue(newRow, StringResources.HiddenStrings.Get(10538));
                }

                if (table.Columns.Contains(StringResources.HiddenStrings.Get(10590)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10608)) && declare.TabName.Contains(StringResources.HiddenStrings.Get(10484)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10632)))
                {
                    newRow[StringResources.HiddenStrings.Get(10632)] = cellValue(newRow, StringResources.HiddenStrings.Get(10590)) + cellValue(newRow, StringResources.HiddenStrings.Get(10608));
                }

                if (table.Columns.Contains(StringResources.HiddenStrings.Get(10660)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10676)) && declare.TabName.Contains(StringResources.HiddenStrings.Get(10692)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10708)))
                {
                    newRow[StringResources.HiddenStrings.Get(10708)] = cellValue(newRow, StringResources.HiddenStrings.Get(10660)) + cellValue(newRow, StringResources.HiddenStrings.Get(10676));
                }

                // Unlike the checks above, this one needs an exact TabName match rather than
                // Contains.
                if (table.Columns.Contains(StringResources.HiddenStrings.Get(10728)) && table.Columns.Contains(StringResources.HiddenStrings.Get(10748)) && declare.TabName == StringResources.HiddenStrings.Get(10758) && table.Columns.Contains(StringResources.HiddenStrings.Get(10784)))
                {
                    decimal amount = cellValue(newRow, StringResources.HiddenStrings.Get(10728));
                    decimal rate = cellValue(newRow, StringResources.HiddenStrings.Get(10748));
                    // amount × rate / 100 is rounded to two places with midpoints away from zero.
                    // For example, 1201 × 2.5 / 100 = 30.025 becomes 30.03, where banker's
                    // rounding would give 30.02.
                    newRow[StringResources.HiddenStrings.Get(10784)] = Math.Round(amount * rate / 100m, 2, MidpointRounding.AwayFromZero);
                }

                // The row is added only after its key and derived values are set.
                table.Rows.Add(newRow);
            }

            // Trimming and code mapping run once, after all rows exist, so they see the whole
            // table.
            TrimTextCells(table);
            CmcodeMbClForXml(tableNode, codeMap, table);
        
            // Every row gets fixed values in up to three columns, overwriting data from the XML.
            // The other columns named in this condition only open the block.
            if (table.Columns.Contains(StringResources.HiddenStrings.Get(8658)) || table.Columns.Contains(StringResources.HiddenStrings.Get(10332)) || table.Columns.Contains(StringResources.HiddenStrings.Get(10798)) || table.Columns.Contains(StringResources.HiddenStrings.Get(10816)) || table.Columns.Contains(StringResources.HiddenStrings.Get(10834)) || table.Columns.Contains(StringResources.HiddenStrings.Get(10318)))
            {
                foreach (DataRow vm in table.Rows)
                {
                    if (table.Columns.Contains(StringResources.HiddenStrings.Get(10798)))
                    {
                        vm[StringResources.HiddenStrings.Get(10798)] = StringResources.HiddenStrings.Get(10852);
                    }
        
                    if (table.Columns.Contains(StringResources.HiddenStrings.Get(10816)))
                    {
                        vm[StringResources.HiddenStrings.Get(10816)] = StringResources.HiddenStrings.Get(10852);
                    }
        
                    // Rows of one specific table keep their own value in this column.
                    if (table.Columns.Contains(StringResources.HiddenStrings.Get(10834)) && table.TableName != StringResources.HiddenStrings.Get(10858))
                    {
                        vm[StringResources.HiddenStrings.Get(10834)] = StringResources.HiddenStrings.Get(10880);
                    }
                }
            }
        
            // For one table code, a combined column is split: its first six characters go to one
            // column and the rest to another. For example, "12345678" gives "123456" and "78", and
            // shorter values are left alone. Indexing an absent column throws and ends in the
            // catch.
            if (tableCode == StringResources.HiddenStrings.Get(10886))
            {
                foreach (DataRow pi in table.Rows)
                {
                    if (pi[StringResources.HiddenStrings.Get(10708)].ToString().Length >= 6)
                    {
                        pi[StringResources.HiddenStrings.Get(10660)] = pi[StringResources.HiddenStrings.Get(10708)].ToString().Substring(0, 6);
                        pi[StringResources.HiddenStrings.Get(10676)] = pi[StringResources.HiddenStrings.Get(10708)].ToString().Substring(6);
                    }
                }
            }

            // Num becomes the whole table's row count, including rows that were there before this
            // call.
            declare.Num = table.Rows.Count;
        }
        catch (Exception ex)
        {
            // The exception is logged with a fixed tag and not rethrown.
            CommonFunctions.WriteExceptionLog(ex, StringResources.HiddenStrings.Get(10912));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SortTableRows(DataTable dataTable)
    {
        if (dataTable == null || dataTable.Rows.Count == 0)
            return;
        // Only two specific tables are sorted; any other table is left as is.
        if (dataTable.TableName != StringResources.HiddenStrings.Get(8718) && dataTable.TableName != StringResources.HiddenStrings.Get(8788))
            return;

        using (DataView dv = new DataView(dataTable))
        {
            dv.Sort = StringResources.HiddenStrings.Get(10926);
            // ToTable copies the rows in sorted order. Clear followed by Merge then refills the
            // original table in that order, so references to the DataTable stay valid.
            using (DataTable sortedTable = dv.ToTable())
            {
                dataTable.Clear();
                dataTable.Merge(sortedTable);
            }
        }
    }
}
}
