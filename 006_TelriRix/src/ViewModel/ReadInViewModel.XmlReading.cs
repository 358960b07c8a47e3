/*
 * Reads a DataSet and its companion dictionary from an argument array, links rows of one named
 * table to a code table, and writes one field dictionary per resulting record into the caller's
 * dictionary. The source table is expanded row by row, joined against the code table three times
 * in a row, filtered and projected into records. The join delegates are stored in fields and
 * created only on first use. The cancelRequested flag reports the outcome: false once every record
 * is written and codesLoaded has turned true, and true when no source is given or anything throws.
 */
namespace TelriRix.ViewModel
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using ElraDor.Helper;
    #endregion

    public partial class ReadInViewModel : ObservableObject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void wbsj_readxml(object[] obj)
        {
            try
            {
                // The context carries the source DataSet that context.GetRows reads from when the
                // rows are expanded.
                DataSetContext context = new DataSetContext();
                context.Source = null;
                // An empty array or a null first element skips all work and sets cancelRequested
                // in the else branch.
                if (obj.Length > 0 && obj[0] != null)
                {
                    context.Source = (DataSet)obj[0];
                    DataTable codeTable = (DataTable)GetTableData(declarationQuery, LookupText(29546));
                    // The column named by LookupText(29598) is created as a string column when the
                    // table lacks it, so later reads of that column find it.
                    if (!HasColumn(GetColumns(GetTableByName(GetTables(context.Source), LookupText(29580))), LookupText(29598)))
                    {
                        AddColumn(GetColumns(GetTableByName(GetTables(context.Source), LookupText(29580))), LookupText(29598), typeof(string));
                        SetDefaultValue(GetColumnByName(GetColumns(GetTableByName(GetTables(context.Source), LookupText(29580))), LookupText(29598)), "");
                    }

                    // Every step from here to the Select is a deferred LINQ query. Nothing is
                    // joined until the foreach below enumerates records, so join errors surface
                    // there and are still caught by this try.
                    EnumerableRowCollection<DataRow> sourceRows = ((DataTable)GetTableByName(GetTables(context.Source), LookupText(29580))).AsEnumerable();
                    Func<DataRow, IEnumerable<DataRow>> rowSelector = context.GetRows;
                    // Each delegate is built once and kept in its field, so later calls reuse the
                    // same instances.
                    if (joinRowPairs == null)
                    {
                        joinRowPairs = CreateRowPair;
                    }
                    // SelectMany pairs each source row with every row that context.GetRows returns
                    // for it, and joinRowPairs combines each pair.
                    var pairs = sourceRows.SelectMany(rowSelector, joinRowPairs);

                    if (joinedPairKey == null)
                    {
                        joinedPairKey = GetPairFirstField;
                    }
                    if (rowKeyText == null)
                    {
                        rowKeyText = GetPaddedRowCode;
                    }
                    if (groupJoinRows == null)
                    {
                        groupJoinRows = CreateJoinResult;
                    }
                    // GroupJoin keeps every pair, including a pair with no matching code row,
                    // which then has an empty group. Keys are compared as returned by the two
                    // selectors.
                    var pairGroups = pairs.GroupJoin(codeTable.AsEnumerable(), joinedPairKey, rowKeyText, groupJoinRows);

                    if (groupRowsSelect == null)
                    {
                        groupRowsSelect = GetJoinDefaultRows;
                    }
                    if (groupJoinResult == null)
                    {
                        groupJoinResult = CreateJoinedRow;
                    }
                    // Each group is flattened back into single rows through groupRowsSelect before
                    // the next join.
                    var groupedRows = pairGroups.SelectMany(groupRowsSelect, groupJoinResult);

                    if (groupedRowKey == null)
                    {
                        groupedRowKey = GetJoinedField;
                    }
                    if (joinCodeText == null)
                    {
                        joinCodeText = GetPaddedJoinCode;
                    }
                    if (joinedRowsSelector == null)
                    {
                        joinedRowsSelector = CreateJoinEnumerable;
                    }
                    // This second join against the same code table uses a different field of the
                    // joined row as its key.
                    var rowSets = groupedRows.GroupJoin(codeTable.AsEnumerable(), groupedRowKey, joinCodeText, joinedRowsSelector);

                    if (groupedRowsMapper == null)
                    {
                        groupedRowsMapper = GetJoinDefaultRowsFromPair;
                    }
                    if (groupRowSelect == null)
                    {
                        groupRowSelect = CreateNestedJoinedRow;
                    }
                    var joinedRows = rowSets.SelectMany(groupedRowsMapper, groupRowSelect);

                    if (groupKeyText == null)
                    {
                        groupKeyText = GetNestedJoinedField;
                    }
                    if (rowCodeText == null)
                    {
                        rowCodeText = GetPaddedNestedCode;
                    }
                    if (groupWithRows == null)
                    {
                        groupWithRows = CreateNestedJoin;
                    }
                    // This third join repeats the pattern on the nested result.
                    var rowGroups = joinedRows.GroupJoin(codeTable.AsEnumerable(), groupKeyText, rowCodeText, groupWithRows);

                    if (groupRowsProjection == null)
                    {
                        groupRowsProjection = GetNestedJoinDefaultRows;
                    }
                    if (groupWithRowsPair == null)
                    {
                        groupWithRowsPair = WrapRow;
                    }
                    var matchedRows = rowGroups.SelectMany(groupRowsProjection, groupWithRowsPair);

                    if (groupHasMatch == null)
                    {
                        groupHasMatch = AreCodesEqual;
                    }
                    if (declarationSummarizer == null)
                    {
                        declarationSummarizer = BuildRecord;
                    }
                    // Only rows for which AreCodesEqual returns true become records.
                    var records = matchedRows.Where(groupHasMatch).Select(declarationSummarizer);

                    // The second array element is the caller's output dictionary. A one-element
                    // array makes this line throw, and the catch then sets cancelRequested.
                    Dictionary<string, Dictionary<string, object>> result = (Dictionary<string, Dictionary<string, object>>)obj[1];
                    foreach (var record in records)
                    {
                        Dictionary<string, object> fields = new Dictionary<string, object>();
                        Guid guid = CreateGuid();
                        // A fresh GUID per record gives each row its id, which also forms part of
                        // the outer dictionary key.
                        string rowId = guid.ToString((string)LookupText(17650));
                        // The declaration key is bgd_no followed by spxh run through PadLeftChars
                        // with width 2 and '0'. If that pads like string.PadLeft, bgd_no "A" and
                        // spxh "3" give "A03".
                        string declarationKey = (string)JoinStrings(record.bgd_no, PadLeftChars(record.spxh, 2, '0'));

                        fields.Add((string)LookupText(18924), rowId);
                        fields.Add((string)LookupText(2542), record.bgd_no);
                        fields.Add((string)LookupText(2896), record.hgdjc_no);
                        fields.Add((string)LookupText(11884), record.hxd_no);
                        // A date of exactly eight characters is split into parts of 4, 2 and 2
                        // characters, with the LookupText(6620) separator between them. For
                        // example, "12345678" becomes "1234", "56" and "78" joined by that
                        // separator. Any other length yields "".
                        fields.Add((string)LookupText(11916), GetLength(record.lj_date) != 8
                            ? ""
                            : ConcatStrings(new string[]
                            {
                                (string)TakeSubstring(record.lj_date, 0, 4),
                                (string)LookupText(6620),
                                (string)TakeSubstring(record.lj_date, 4, 2),
                                (string)LookupText(6620),
                                (string)TakeSubstring(record.lj_date, 6, 2)
                            }));
                        fields.Add((string)LookupText(11870), record.ht_no);
                        // ht_no is written under two keys, and cmcode likewise further down.
                        fields.Add((string)LookupText(27598), record.ht_no);
                        // A cj_type equal to LookupText(29620) is replaced by LookupText(29626).
                        // Any other value is copied unchanged.
                        if (StringEquals(record.cj_type, LookupText(29620)))
                        {
                            fields.Add((string)LookupText(27998), LookupText(29626));
                        }
                        else
                        {
                            fields.Add((string)LookupText(27998), record.cj_type);
                        }
                        fields.Add((string)LookupText(29636), record.yf);
                        fields.Add((string)LookupText(27616), record.yf_type);
                        fields.Add((string)LookupText(12154), ToUpperCase(record.yf_bz));
                        fields.Add((string)LookupText(29644), record.bf);
                        fields.Add((string)LookupText(27712), record.bf_type);
                        fields.Add((string)LookupText(11574), ToUpperCase(record.bf_bz));
                        fields.Add((string)LookupText(29652), record.zf);
                        fields.Add((string)LookupText(27664), record.zf_type);
                        fields.Add((string)LookupText(12200), ToUpperCase(record.zf_bz));
                        fields.Add((string)LookupText(12042), record.tdcode);
                        fields.Add((string)LookupText(2916), record.spxh);
                        fields.Add((string)LookupText(11708), record.cmcode);
                        fields.Add((string)LookupText(26818), record.cmcode);
                        fields.Add((string)LookupText(27030), record.cm_name);
                        fields.Add((string)LookupText(11682), ToUpperCase(record.yb_bz));
                        fields.Add((string)LookupText(12138), record.yb_amt);
                        fields.Add((string)LookupText(27114), record.fd_unit);
                        fields.Add((string)LookupText(28062), record.fd_qnt);
                        fields.Add((string)LookupText(29660), record.no2_fd_unit);
                        fields.Add((string)LookupText(29680), record.no2_fd_qnt);
                        fields.Add((string)LookupText(27090), record.cj_unit);
                        fields.Add((string)LookupText(29698), record.cj_qnt);
                        fields.Add((string)LookupText(29598), record.traf_name);
                        // Every record gets the same constant under this key.
                        fields.Add((string)LookupText(27010), LookupText(29714));

                        // The three amounts are first added as raw strings. When their type
                        // matches one of two codes, the value is replaced with a decimal divided
                        // by 10000 or 100. For example, "25000" becomes 2.5 or 250. The indexer is
                        // needed here because Add would throw on the key already present. Any
                        // other type leaves the raw string.
                        if (IsEqual(record.yf_type, LookupText(2890)))
                        {
                            fields[(string)LookupText(29636)] = DivideDecimal(ParseDecimal(record.yf), 10000m);
                        }
                        else if (IsEqual(record.yf_type, LookupText(4828)))
                        {
                            fields[(string)LookupText(29636)] = DivideDecimal(ParseDecimal(record.yf), 100m);
                        }

                        if (IsEqual(record.bf_type, LookupText(2890)))
                        {
                            fields[(string)LookupText(29644)] = DivideDecimal(ParseDecimal(record.bf), 10000m);
                        }
                        else if (IsEqual(record.bf_type, LookupText(4828)))
                        {
                            fields[(string)LookupText(29644)] = DivideDecimal(ParseDecimal(record.bf), 100m);
                        }

                        if (IsEqual(record.zf_type, LookupText(2890)))
                        {
                            fields[(string)LookupText(29652)] = DivideDecimal(ParseDecimal(record.zf), 10000m);
                        }
                        else if (IsEqual(record.zf_type, LookupText(4828)))
                        {
                            fields[(string)LookupText(29652)] = DivideDecimal(ParseDecimal(record.zf), 100m);
                        }

                        fields.Add((string)LookupText(11724), record.cm_name);
                        // The outer key is formatted from the row id and the declaration key.
                        // Dictionary.Add throws on a repeated key, which the catch turns into
                        // cancelRequested = true.
                        result.Add((string)FormatWithArgs(LookupText(29722), rowId, declarationKey), fields);
                    }

                    // The result is filled before this wait. The method then blocks, checking
                    // every 500 ms, until codesLoaded is set elsewhere. If the flag never turns
                    // true, the loop never ends.
                    while (!codesLoaded)
                    {
                        Pause(500);
                    }
                    cancelRequested = false;
                }
                else
                {
                    cancelRequested = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one raised while the deferred joins run, marks the run as
                // cancelled and logs the exception under the LookupText(29740) message. Entries
                // already added to the result dictionary stay there.
                cancelRequested = true;
                LogException(ex, LookupText(29740));
            }
        }
    }
}
