/*
 * Validates parsed import rows before they are saved and appends every problem as a line to the
 * caller's StringBuilder instead of throwing. It first runs checks that need the whole batch.
 * These are in-file duplicate detection keyed on columns chosen by importType, and database
 * lookups for keys already stored, which may raise a prompt through the WPF dispatcher. It then
 * walks each row for field-level checks. Several steps rewrite row values in place, so the
 * caller's dictionaries come back changed, and some lookup tables are cached in fields and loaded
 * only on first need.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueImportViewModel : ObservableObject
    {
        /// <summary>
        /// Batch checks run first, then one pass over importRows.Values. The caller treats a
        /// non-empty errorBuilder as failure, and the final CheckRowData step itself only runs
        /// while errorBuilder is still empty.
        /// </summary>
        private void CheckImportData(StringBuilder errorBuilder, Dictionary<string, Dictionary<string, string>> importRows)
        {
            // Starts at 1 and is incremented before each row is checked, so the first row is
            // reported as 2, the second as 3, and so on.
            int rowNumber = 1;
            // Shared by reference across every CheckInputData call in the final loop, so it holds
            // whatever message the most recent failing call wrote.
            string inputMessage = null;
            // Loaded once up front so CheckYmSh can test every row of the 73198 and 73210 import
            // types against the same table, with no query per row.
            DataTable shipperTable = overDueLogic.QueryAllShData();
            // This is a standalone if, not part of the else-if chain below, so a 73210 import also
            // falls through the chain, where no later branch matches it.
            if (StringResources.HiddenStrings.Get(73210).Equals(importType))
            {
                // Groups rows by the column Get(168692) and keeps only values seen more than once.
                // For example, three rows sharing value X yield X once.
                IEnumerable<string> duplicateKeys = from item in importRows.Values
                                                    group item by item.TryGet(StringResources.HiddenStrings.Get(168692)) into grouped
                                                    where grouped.Count() > 1
                                                    select grouped.Key;
                // Count() enumerates the deferred query, and the foreach below enumerates it
                // again, so the grouping runs twice.
                if (duplicateKeys.Count() > 0)
                {
                    errorBuilder.AppendLine(StringResources.HiddenStrings.Get(168692));
                    foreach (string duplicateKey in duplicateKeys)
                    {
                        errorBuilder.AppendLine(duplicateKey);
                    }
                }
            }
            if (StringResources.HiddenStrings.Get(73198).Equals(importType))
            {
                // Rows count as duplicates only when all four of bgd_no, dlzm_no, wtzm_no and
                // zyfp_no match together. Two rows that differ in any one of them are not grouped.
                var duplicateDebts = from item in importRows.Values
                                     group item by new
                                     {
                                         bgd_no = item.TryGet(StringResources.HiddenStrings.Get(168756)),
                                         dlzm_no = item.TryGet(StringResources.HiddenStrings.Get(168780)),
                                         wtzm_no = item.TryGet(StringResources.HiddenStrings.Get(168806)),
                                         zyfp_no = item.TryGet(StringResources.HiddenStrings.Get(168832))
                                     } into grouped
                                     where grouped.Count() > 1
                                     select grouped.Key;
                if (duplicateDebts.Count() > 0)
                {
                    errorBuilder.AppendLine(StringResources.HiddenStrings.Get(168724));
                    // Each duplicated combination prints only its non-empty parts, each through
                    // its own format string, so a key with only dlzm_no set produces a single
                    // line.
                    foreach (var debt in duplicateDebts)
                    {
                        if (!string.IsNullOrEmpty(debt.bgd_no))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(168756), debt.bgd_no));
                        }
                        if (!string.IsNullOrEmpty(debt.dlzm_no))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(168780), debt.dlzm_no));
                        }
                        if (!string.IsNullOrEmpty(debt.wtzm_no))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(168806), debt.wtzm_no));
                        }
                        if (!string.IsNullOrEmpty(debt.zyfp_no))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(168832), debt.zyfp_no));
                        }
                    }
                }
            }
            else if (StringResources.HiddenStrings.Get(73222).Equals(importType))
            {
                // Rows whose dictionary is empty are skipped by the Any() filter. The resulting
                // map holds each distinct value of column Get(37478) with how many rows carry it,
                // and a later step uses it to build a query list and to flag in-file repeats.
                Dictionary<string, int> firstCounts = (from item in importRows.Values
                                                       where item.Any()
                                                       group item by item.TryGet(StringResources.HiddenStrings.Get(37478)) into grouped
                                                       select grouped).ToDictionary((IGrouping<string, Dictionary<string, string>> keyGroup) => keyGroup.Key, (IGrouping<string, Dictionary<string, string>> countGroup) => countGroup.Count());
                // Same counting as above, keyed on column Get(37458).
                Dictionary<string, int> secondCounts = (from item in importRows.Values
                                                        where item.Any()
                                                        group item by item.TryGet(StringResources.HiddenStrings.Get(37458)) into grouped
                                                        select grouped).ToDictionary((IGrouping<string, Dictionary<string, string>> keyGroup) => keyGroup.Key, (IGrouping<string, Dictionary<string, string>> countGroup) => countGroup.Count());
                // Maps an offending key to its reason text. In-file repeats are added with Add,
                // while keys already in the database overwrite through the indexer, so the
                // database reason wins for a key flagged both ways.
                Dictionary<string, string> problems = new Dictionary<string, string>();
                StringBuilder firstKeys = new StringBuilder();
                StringBuilder secondKeys = new StringBuilder();
                foreach (KeyValuePair<string, int> firstCount in firstCounts)
                {
                    // Each key has single quotes doubled before it is formatted in, so a quote
                    // inside a value does not end the SQL literal. The format is expected to leave
                    // a trailing comma, which TrimEnd removes when the query is built.
                    firstKeys.AppendFormat(StringResources.HiddenStrings.Get(17552), firstCount.Key.Replace("'", "''"));
                    if (firstCount.Value > 1)
                    {
                        problems.Add(firstCount.Key, StringResources.HiddenStrings.Get(168858));
                    }
                }
                foreach (KeyValuePair<string, int> secondCount in secondCounts)
                {
                    secondKeys.AppendFormat(StringResources.HiddenStrings.Get(17552), secondCount.Key.Replace("'", "''"));
                    if (secondCount.Value > 1)
                    {
                        problems.Add(secondCount.Key, StringResources.HiddenStrings.Get(168858));
                    }
                }
                // One query covers both key lists. The DataSet is disposed at the end of the using
                // block, but the keys collected from it stay in problems.
                using (DataSet existingData = overDueLogic.Sel_DataSet(dbName, string.Format(StringResources.HiddenStrings.Get(168872), firstKeys.ToString().TrimEnd(','), secondKeys.ToString().TrimEnd(','))))
                {
                    if (existingData.Tables[0].Rows.Count > 0)
                    {
                        DataTable existingTable = existingData.Tables[0];
                        // A group join followed by DefaultIfEmpty gives a left join from the
                        // uploaded keys to the returned rows. The null filter then keeps only keys
                        // found in the database, so a key with no matching row drops out.
                        IEnumerable<string> existingFirstKeys = from key in firstCounts.Keys
                                                                join dataRow in existingTable.AsEnumerable()
                                                                on key equals dataRow.TryGet(StringResources.HiddenStrings.Get(168946)) into matches
                                                                from match in matches.DefaultIfEmpty()
                                                                select match.TryGet(StringResources.HiddenStrings.Get(168946)) into found
                                                                where found != null
                                                                select found;
                        foreach (string existingKey in existingFirstKeys)
                        {
                            problems[existingKey] = StringResources.HiddenStrings.Get(168946);
                        }
                        // The second key list is matched against the same returned column
                        // Get(168946) as the first.
                        IEnumerable<string> existingSecondKeys = from key in secondCounts.Keys
                                                                 join dataRow in existingTable.AsEnumerable()
                                                                 on key equals dataRow.TryGet(StringResources.HiddenStrings.Get(168946)) into matches
                                                                 from match in matches.DefaultIfEmpty()
                                                                 select match.TryGet(StringResources.HiddenStrings.Get(168946)) into found
                                                                 where found != null
                                                                 select found;
                        foreach (string existingKey in existingSecondKeys)
                        {
                            problems[existingKey] = StringResources.HiddenStrings.Get(168946);
                        }
                    }
                }
                // The prompt is only built when at least one in-file repeat or stored match was
                // found.
                if (problems.Count > 0)
                {
                    DuplicateShipperPrompt shipperPrompt = new DuplicateShipperPrompt();
                    // Result is set to false first so that, unless the prompt sets it to true, the
                    // check below treats the outcome as a refusal.
                    shipperPrompt.Result = false;
                    // Dispatcher.Invoke runs Show synchronously on the UI thread, because this
                    // method may run off that thread and WPF windows must be created and shown on
                    // their own thread.
                    Application.Current.Dispatcher.Invoke(new Action(shipperPrompt.Show), new object[0]);
                    // For a bool?, the condition is true for both false and null, so the problems
                    // are recorded unless Result is exactly true once Show returns.
                    if (!shipperPrompt.Result.GetValueOrDefault() || !shipperPrompt.Result.HasValue)
                    {
                        errorBuilder.AppendLine(StringResources.HiddenStrings.Get(168968));
                        foreach (KeyValuePair<string, string> problem in problems)
                        {
                            // Each line pairs a key with its reason through format Get(129968).
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(129968), problem.Key, problem.Value));
                        }
                    }
                }
            }
            else if (StringResources.HiddenStrings.Get(168414).Equals(importType) || StringResources.HiddenStrings.Get(168430).Equals(importType))
            {
                // The branch for import types 168414 and 168430 checks the card column Get(16866)
                // first for repeats within the file and then against the database.
                StringBuilder cardKeys = new StringBuilder();
                List<string> duplicateCards = new List<string>();
                Dictionary<string, string> existingCards = new Dictionary<string, string>();
                // Groups on column Get(16866) with no empty-row filter, so every row takes part in
                // the count.
                Dictionary<string, int> cardCounts = (from item in importRows.Values
                                                      group item by item.TryGet(StringResources.HiddenStrings.Get(16866)) into grouped
                                                      select grouped).ToDictionary((IGrouping<string, Dictionary<string, string>> keyGroup) => keyGroup.Key, (IGrouping<string, Dictionary<string, string>> countGroup) => countGroup.Count());
                foreach (KeyValuePair<string, int> cardCount in cardCounts)
                {
                    // Quote doubling as in the earlier branch. The list is built for every key,
                    // but it is only used when no repeats were found.
                    cardKeys.AppendFormat(StringResources.HiddenStrings.Get(17552), cardCount.Key.Replace("'", "''"));
                    if (cardCount.Value > 1)
                    {
                        duplicateCards.Add(cardCount.Key);
                    }
                }
                // In-file repeats short-circuit the database lookup. The query and the
                // confirmation prompt only run when every card key is unique within the upload.
                if (duplicateCards.Count > 0)
                {
                    errorBuilder.AppendLine(StringResources.HiddenStrings.Get(169000));
                    foreach (string duplicateCard in duplicateCards)
                    {
                        errorBuilder.AppendLine(duplicateCard);
                    }
                }
                else
                {
                    // The list of all uploaded keys is sent in one query, and keys present in the
                    // returned rows are gathered the same way as in the earlier branch.
                    using (DataSet existingData = overDueLogic.Sel_DataSet(dbName, string.Format(StringResources.HiddenStrings.Get(169030), cardKeys.ToString().TrimEnd(','))))
                    {
                        if (existingData.Tables[0].Rows.Count > 0)
                        {
                            DataTable existingTable = existingData.Tables[0];
                            // Left join plus null filter, as above, so only keys found in the
                            // database stay.
                            IEnumerable<string> existingKeys = from key in cardCounts.Keys
                                                               join dataRow in existingTable.AsEnumerable()
                                                               on key equals dataRow.TryGet(StringResources.HiddenStrings.Get(168946)) into matches
                                                               from match in matches.DefaultIfEmpty()
                                                               select match.TryGet(StringResources.HiddenStrings.Get(168946)) into found
                                                               where found != null
                                                               select found;
                            foreach (string existingKey in existingKeys)
                            {
                                existingCards[existingKey] = StringResources.HiddenStrings.Get(168946);
                            }
                        }
                    }
                    // The prompt works as before: errors are recorded unless Result is exactly
                    // true after Show returns.
                    if (existingCards.Count > 0)
                    {
                        DuplicateCardPrompt cardPrompt = new DuplicateCardPrompt();
                        cardPrompt.Result = false;
                        Application.Current.Dispatcher.Invoke(new Action(cardPrompt.Show), new object[0]);
                        if (!cardPrompt.Result.GetValueOrDefault() || !cardPrompt.Result.HasValue)
                        {
                            errorBuilder.AppendLine(StringResources.HiddenStrings.Get(169062));
                            foreach (KeyValuePair<string, string> existingCard in existingCards)
                            {
                                errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(129968), existingCard.Key, existingCard.Value));
                            }
                        }
                    }
                }
            }
            else if (StringResources.HiddenStrings.Get(168446).Equals(importType))
            {
                // Rows are grouped on card_no, fp_dm and fp_no together. card_no takes part in the
                // match but is not printed below, so only fp_dm and fp_no identify the repeat.
                var duplicateInvoices = from item in importRows.Values
                                        group item by new
                                        {
                                            card_no = item.TryGet(StringResources.HiddenStrings.Get(56462)),
                                            fp_dm = item.TryGet(StringResources.HiddenStrings.Get(56530)),
                                            fp_no = item.TryGet(StringResources.HiddenStrings.Get(56550))
                                        } into grouped
                                        where grouped.Count() > 1
                                        select grouped.Key;
                if (duplicateInvoices.Count() > 0)
                {
                    errorBuilder.AppendLine(StringResources.HiddenStrings.Get(169078));
                    foreach (var invoice in duplicateInvoices)
                    {
                        if (!string.IsNullOrEmpty(invoice.fp_dm))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169110), invoice.fp_dm));
                        }
                        if (!string.IsNullOrEmpty(invoice.fp_no))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169134), invoice.fp_no));
                        }
                    }
                }
            }
            // Per-row pass. It runs even when the batch checks above already wrote errors, so all
            // row problems are reported together.
            foreach (Dictionary<string, string> rowData in importRows.Values)
            {
                // Incremented first, so the number reported for the very first row is 2.
                rowNumber++;
                string error;
                // The Dictionary indexer throws KeyNotFoundException when the row has no column
                // Get(16866), so every row must carry it, even empty.
                if (!CheckAnalyzeCardImportType(rowData[StringResources.HiddenStrings.Get(16866)], out error))
                {
                    errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169158), rowNumber, error));
                }
                // Invoice-code checking is skipped for import types 168414, 168430 and 168446. All
                // other types require column Get(37458).
                if (!StringResources.HiddenStrings.Get(168414).Equals(importType) && !StringResources.HiddenStrings.Get(168430).Equals(importType) && !StringResources.HiddenStrings.Get(168446).Equals(importType))
                {
                    string invoiceCode;
                    if (!IsInvoiceCoded(rowData[StringResources.HiddenStrings.Get(37458)], out invoiceCode, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169194), rowNumber, error));
                    }
                    else
                    {
                        // On success the cell is replaced with the normalized invoiceCode, so
                        // later steps and the caller see the converted value, not the uploaded
                        // text.
                        rowData[StringResources.HiddenStrings.Get(37458)] = invoiceCode;
                    }
                }
                if (StringResources.HiddenStrings.Get(73198).Equals(importType) || StringResources.HiddenStrings.Get(73210).Equals(importType))
                {
                    // The formatted value is written back before the emptiness test, so a value
                    // that formats to whitespace is reported as missing.
                    rowData[StringResources.HiddenStrings.Get(19586)] = FormateXML(rowData[StringResources.HiddenStrings.Get(19586)]);
                    if (string.IsNullOrWhiteSpace(rowData[StringResources.HiddenStrings.Get(19586)]))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169228), rowNumber));
                    }
                    else if (!CheckYmSh(rowData[StringResources.HiddenStrings.Get(16866)], rowData[StringResources.HiddenStrings.Get(19586)], shipperTable, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169158), rowNumber, error));
                    }
                    if (StringResources.HiddenStrings.Get(73210).Equals(importType))
                    {
                        // xxcx_dzxx_no_fv checks columns Get(56248) and Get(56204) together.
                        if (!xxcx_dzxx_no_fv(rowData[StringResources.HiddenStrings.Get(56248)], rowData[StringResources.HiddenStrings.Get(56204)], out error))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169260), rowNumber, error));
                        }
                        if (!string.IsNullOrEmpty(rowData[StringResources.HiddenStrings.Get(56204)]))
                        {
                            // A non-empty code must be a key of codeNameMap. When it is, its
                            // mapped value is written into column Get(56226), which fills that
                            // column from the code.
                            if (!codeNameMap.ContainsKey(rowData[StringResources.HiddenStrings.Get(56204)]))
                            {
                                errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169296), rowNumber, error));
                            }
                            else
                            {
                                rowData[StringResources.HiddenStrings.Get(56226)] = codeNameMap[rowData[StringResources.HiddenStrings.Get(56204)]];
                            }
                        }
                    }
                }
                else if (StringResources.HiddenStrings.Get(73222).Equals(importType))
                {
                    // An empty value skips the lookup. A non-empty value must be a cardTypeMap
                    // key, and the specific value Get(74200) also requires column Get(31610) to be
                    // filled.
                    if (!string.IsNullOrEmpty(rowData[StringResources.HiddenStrings.Get(72740)]))
                    {
                        if (!cardTypeMap.ContainsKey(rowData[StringResources.HiddenStrings.Get(72740)]))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169336), rowNumber, error));
                        }
                        else if (rowData[StringResources.HiddenStrings.Get(72740)].Equals(StringResources.HiddenStrings.Get(74200)) && string.IsNullOrEmpty(rowData[StringResources.HiddenStrings.Get(31610)]))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169376), rowNumber, error));
                        }
                    }
                    // At least one of the three columns Get(26218), Get(36898) and Get(56402) must
                    // be filled. A row with all three empty is reported.
                    if (string.IsNullOrEmpty(rowData[StringResources.HiddenStrings.Get(26218)]) && string.IsNullOrEmpty(rowData[StringResources.HiddenStrings.Get(36898)]) && string.IsNullOrEmpty(rowData[StringResources.HiddenStrings.Get(56402)]))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169460), rowNumber));
                    }
                }
                if (importType.Equals(StringResources.HiddenStrings.Get(110076)))
                {
                    string.Format(StringResources.HiddenStrings.Get(169532), rowData[StringResources.HiddenStrings.Get(16866)], rowData[StringResources.HiddenStrings.Get(26218)]);
                    // isSingleSource picks between one group table cached in groupTableCache and a
                    // table merged from two sources in mergedGroupTable. In both cases the data is
                    // loaded once, on first use, then reused for every row.
                    if (isSingleSource)
                    {
                        // The cache is keyed by the column name itself, so the first row loads the
                        // table for all rows. The list holds every distinct Get(26218) value in
                        // the upload, not just this row's.
                        if (!groupTableCache.ContainsKey(StringResources.HiddenStrings.Get(26218)))
                        {
                            // Distinct values of column Get(26218) across all rows, passed as the
                            // lookup list for a single batch query.
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(StringResources.HiddenStrings.Get(26218)) into grouped
                                                   select grouped.Key).ToList();
                            groupTableCache[StringResources.HiddenStrings.Get(26218)] = overDueLogic.SelectGroupTableByNoList(StringResources.HiddenStrings.Get(8304), noList, StringResources.HiddenStrings.Get(26218), new string[2]
                            {
                    StringResources.HiddenStrings.Get(26218),
                    StringResources.HiddenStrings.Get(16866)
                            });
                        }
                        // DataTable.Select evaluates the filter built from this row's Get(26218)
                        // and Get(16866) values. An empty result means the pair was not found in
                        // the loaded table.
                        if (groupTableCache[StringResources.HiddenStrings.Get(26218)].Select(string.Format(StringResources.HiddenStrings.Get(169592), rowData[StringResources.HiddenStrings.Get(26218)], rowData[StringResources.HiddenStrings.Get(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(26218)][StringResources.HiddenStrings.Get(36660)], StringResources.HiddenStrings.Get(169652)));
                        }
                    }
                    else
                    {
                        // The field is loaded only while it is null. Once set, it is reused for
                        // every later row and any later call that finds it non-null.
                        if (mergedGroupTable == null)
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(StringResources.HiddenStrings.Get(26218)) into grouped
                                                   select grouped.Key).ToList();
                            mergedGroupTable = overDueLogic.SelectGroupTableByNoList(StringResources.HiddenStrings.Get(17270), noList, StringResources.HiddenStrings.Get(26218), new string[2]
                            {
                    StringResources.HiddenStrings.Get(26218),
                    StringResources.HiddenStrings.Get(16866)
                            });
                            DataTable extraTable = overDueLogic.SelectGroupTableByNoList(StringResources.HiddenStrings.Get(13672), noList, StringResources.HiddenStrings.Get(26218), new string[2]
                            {
                    StringResources.HiddenStrings.Get(26218),
                    StringResources.HiddenStrings.Get(16866)
                            });
                            // DataTable.Merge adds the second query's rows into the first table,
                            // so one Select below can find a pair in either source.
                            mergedGroupTable.Merge(extraTable);
                        }
                        if (mergedGroupTable.Select(string.Format(StringResources.HiddenStrings.Get(169592), rowData[StringResources.HiddenStrings.Get(26218)], rowData[StringResources.HiddenStrings.Get(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(26218)][StringResources.HiddenStrings.Get(36660)], StringResources.HiddenStrings.Get(169652)));
                        }
                    }
                    // Each CheckCustomRegex call gets a pattern key, the related column names, the
                    // column being checked, its value and the whole row. A failure is reported
                    // with the field's display text from fieldConfig.
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(74912), new string[1]
                    {
                StringResources.HiddenStrings.Get(56460)
                    }, StringResources.HiddenStrings.Get(55578), rowData[StringResources.HiddenStrings.Get(55578)], rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(55578)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                    // Same validation applied to column Get(41876), with related column
                    // Get(56530).
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(74912), new string[1]
                    {
                StringResources.HiddenStrings.Get(56530)
                    }, StringResources.HiddenStrings.Get(41876), rowData[StringResources.HiddenStrings.Get(41876)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(41876)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                    // This check passes two related columns, Get(41898) and Get(41916), for column
                    // Get(56022).
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(118542), new string[2]
                    {
                StringResources.HiddenStrings.Get(41898),
                StringResources.HiddenStrings.Get(41916)
                    }, StringResources.HiddenStrings.Get(56022), rowData[StringResources.HiddenStrings.Get(56022)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(56022)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                }
                // This branch repeats the group-table membership check of the 110076 branch, using
                // the same caches, but applies a different set of field checks.
                if (importType.Equals(StringResources.HiddenStrings.Get(74850)))
                {
                    string.Format(StringResources.HiddenStrings.Get(169532), rowData[StringResources.HiddenStrings.Get(16866)], rowData[StringResources.HiddenStrings.Get(26218)]);
                    // Shares groupTableCache and mergedGroupTable with the branch above, so
                    // whichever branch loads them first serves both.
                    if (isSingleSource)
                    {
                        if (!groupTableCache.ContainsKey(StringResources.HiddenStrings.Get(26218)))
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(StringResources.HiddenStrings.Get(26218)) into grouped
                                                   select grouped.Key).ToList();
                            groupTableCache[StringResources.HiddenStrings.Get(26218)] = overDueLogic.SelectGroupTableByNoList(StringResources.HiddenStrings.Get(8304), noList, StringResources.HiddenStrings.Get(26218), new string[2]
                            {
                    StringResources.HiddenStrings.Get(26218),
                    StringResources.HiddenStrings.Get(16866)
                            });
                        }
                        if (groupTableCache[StringResources.HiddenStrings.Get(26218)].Select(string.Format(StringResources.HiddenStrings.Get(169592), rowData[StringResources.HiddenStrings.Get(26218)], rowData[StringResources.HiddenStrings.Get(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(26218)][StringResources.HiddenStrings.Get(36660)], StringResources.HiddenStrings.Get(169652)));
                        }
                    }
                    else
                    {
                        // Loaded only while null, as in the other branch.
                        if (mergedGroupTable == null)
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(StringResources.HiddenStrings.Get(26218)) into grouped
                                                   select grouped.Key).ToList();
                            mergedGroupTable = overDueLogic.SelectGroupTableByNoList(StringResources.HiddenStrings.Get(17270), noList, StringResources.HiddenStrings.Get(26218), new string[2]
                            {
                    StringResources.HiddenStrings.Get(26218),
                    StringResources.HiddenStrings.Get(16866)
                            });
                            DataTable extraTable = overDueLogic.SelectGroupTableByNoList(StringResources.HiddenStrings.Get(13672), noList, StringResources.HiddenStrings.Get(26218), new string[2]
                            {
                    StringResources.HiddenStrings.Get(26218),
                    StringResources.HiddenStrings.Get(16866)
                            });
                            mergedGroupTable.Merge(extraTable);
                        }
                        if (mergedGroupTable.Select(string.Format(StringResources.HiddenStrings.Get(169592), rowData[StringResources.HiddenStrings.Get(26218)], rowData[StringResources.HiddenStrings.Get(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(26218)][StringResources.HiddenStrings.Get(36660)], StringResources.HiddenStrings.Get(169652)));
                        }
                    }
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(74912), new string[1]
                    {
                StringResources.HiddenStrings.Get(56530)
                    }, StringResources.HiddenStrings.Get(41876), rowData[StringResources.HiddenStrings.Get(41876)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(41876)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                    // Column Get(33102) is checked with pattern Get(74942) and related column
                    // Get(55630).
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(74942), new string[1]
                    {
                StringResources.HiddenStrings.Get(55630)
                    }, StringResources.HiddenStrings.Get(33102), rowData[StringResources.HiddenStrings.Get(33102)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(33102)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                    // Column Get(55578) is checked with related column Get(56460), as in the
                    // 110076 branch.
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(74912), new string[1]
                    {
                StringResources.HiddenStrings.Get(56460)
                    }, StringResources.HiddenStrings.Get(55578), rowData[StringResources.HiddenStrings.Get(55578)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(55578)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                }
                else if (importType.Equals(StringResources.HiddenStrings.Get(73234)))
                {
                    // For import type 73234, only column Get(33102) is checked here.
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(74942), new string[1]
                    {
                StringResources.HiddenStrings.Get(55630)
                    }, StringResources.HiddenStrings.Get(33102), rowData[StringResources.HiddenStrings.Get(33102)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(33102)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                }
                else if (importType.Equals(StringResources.HiddenStrings.Get(73248)))
                {
                    // Assigned again for every row of this type, so the field always holds the
                    // Get(8792) entry from the helper's current map.
                    matchFieldDic = importHelper.GetMatchFiledDic()[StringResources.HiddenStrings.Get(8792)];
                    // Column Get(56022) is checked with related columns Get(41898) and Get(41916).
                    if (!CheckCustomRegex(StringResources.HiddenStrings.Get(118542), new string[2]
                    {
                StringResources.HiddenStrings.Get(41898),
                StringResources.HiddenStrings.Get(41916)
                    }, StringResources.HiddenStrings.Get(56022), rowData[StringResources.HiddenStrings.Get(56022)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(83710), rowNumber, fieldConfig[StringResources.HiddenStrings.Get(56022)][StringResources.HiddenStrings.Get(36660)], error));
                    }
                }
                else if (StringResources.HiddenStrings.Get(168446).Equals(importType))
                {
                    // For import type 168446, column Get(19586) is only reformatted in place, with
                    // no emptiness check.
                    rowData[StringResources.HiddenStrings.Get(19586)] = FormateXML(rowData[StringResources.HiddenStrings.Get(19586)]);
                }
                if (StringResources.HiddenStrings.Get(73198).Equals(importType))
                {
                    // Maps the two accepted inputs Get(73262) and Get(70418) to the stored values
                    // Get(5310) and Get(2580). Any other value, including empty, is reported as an
                    // error.
                    if (rowData[StringResources.HiddenStrings.Get(56380)].Equals(StringResources.HiddenStrings.Get(73262)))
                    {
                        rowData[StringResources.HiddenStrings.Get(56380)] = StringResources.HiddenStrings.Get(5310);
                    }
                    else if (rowData[StringResources.HiddenStrings.Get(56380)].Equals(StringResources.HiddenStrings.Get(70418)))
                    {
                        rowData[StringResources.HiddenStrings.Get(56380)] = StringResources.HiddenStrings.Get(2580);
                    }
                    else
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169678), rowNumber));
                    }
                    // Trim() runs on all five values, so each of these columns must be present and
                    // non-null in every row of this type.
                    string baseNo = rowData[StringResources.HiddenStrings.Get(56344)].Trim();
                    string firstNo = rowData[StringResources.HiddenStrings.Get(26218)].Trim();
                    string secondNo = rowData[StringResources.HiddenStrings.Get(36898)].Trim();
                    string thirdNo = rowData[StringResources.HiddenStrings.Get(56362)].Trim();
                    string relatedNo = rowData[StringResources.HiddenStrings.Get(56402)].Trim();
                    // All four of firstNo, secondNo, thirdNo and relatedNo empty is an error.
                    // baseNo alone does not satisfy this rule.
                    if (string.IsNullOrEmpty(firstNo) && string.IsNullOrEmpty(secondNo) && string.IsNullOrEmpty(thirdNo) && string.IsNullOrEmpty(relatedNo))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169730), rowNumber));
                    }
                    else if (!string.IsNullOrEmpty(firstNo) && !string.IsNullOrEmpty(secondNo) || (!string.IsNullOrEmpty(secondNo) && !string.IsNullOrEmpty(thirdNo) || !string.IsNullOrEmpty(thirdNo) && !string.IsNullOrEmpty(firstNo)))
                    {
                        if (!string.IsNullOrEmpty(firstNo))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169816), rowNumber));
                            // return leaves CheckImportData entirely, so no later row is examined
                            // and the CheckRowData step does not run for this row. The same
                            // applies to the two returns below.
                            return;
                        }
                        if (!string.IsNullOrEmpty(secondNo))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169816), rowNumber));
                            return;
                        }
                        if (!string.IsNullOrEmpty(thirdNo))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169816), rowNumber));
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(baseNo) && string.IsNullOrEmpty(firstNo) && string.IsNullOrEmpty(secondNo))
                    {
                        errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169892), rowNumber));
                    }
                    // Checked separately from the chain above. A set thirdNo must not be paired
                    // with relatedNo, and a set baseNo requires relatedNo unless thirdNo and
                    // relatedNo were both set.
                    if (!string.IsNullOrEmpty(baseNo) || !string.IsNullOrEmpty(thirdNo))
                    {
                        if (!string.IsNullOrEmpty(thirdNo) && !string.IsNullOrEmpty(relatedNo))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(169958), rowNumber));
                        }
                        else if (!string.IsNullOrEmpty(baseNo) && string.IsNullOrEmpty(relatedNo))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(170016), rowNumber));
                        }
                    }
                }
                if (StringResources.HiddenStrings.Get(73210).Equals(importType))
                {
                    // Every row of the 73210 type gets column Get(56288) set to Get(5310),
                    // whatever was uploaded.
                    rowData[StringResources.HiddenStrings.Get(56288)] = StringResources.HiddenStrings.Get(5310);
                }
                // Per-column checks only run while errorBuilder is still empty. Once any earlier
                // error exists, from the batch checks or a previous row, this step is skipped for
                // every remaining row.
                if (errorBuilder.Length == 0 && !CheckRowData(importType, rowData))
                {
                    errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(170068), rowNumber));
                    // Only columns in checkColumns that the row contains are checked. Each failure
                    // names the field's display text from fieldConfig and the message
                    // CheckInputData wrote into inputMessage.
                    foreach (string column in checkColumns)
                    {
                        if (rowData.ContainsKey(column) && !importHelper.CheckInputData(fieldConfig, column, rowData[column].ToString(), ref inputMessage, true, dbName))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(170126), rowNumber, fieldConfig[column][StringResources.HiddenStrings.Get(36660)], inputMessage));
                        }
                    }
                }
            }
        }
    }
}
