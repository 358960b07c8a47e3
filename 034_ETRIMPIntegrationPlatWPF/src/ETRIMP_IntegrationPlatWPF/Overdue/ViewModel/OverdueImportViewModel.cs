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
        private void CheckImportData(StringBuilder errorBuilder, Dictionary<string, Dictionary<string, string>> importRows)
        {
            int rowNumber = 1;
            string inputMessage = null;
            DataTable shipperTable = overDueLogic.QueryAllShData();
            if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73210).Equals(importType))
            {
                IEnumerable<string> duplicateKeys = from item in importRows.Values
                                                    group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168692)) into grouped
                                                    where grouped.Count() > 1
                                                    select grouped.Key;
                if (duplicateKeys.Count() > 0)
                {
                    errorBuilder.AppendLine(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168692));
                    foreach (string duplicateKey in duplicateKeys)
                    {
                        errorBuilder.AppendLine(duplicateKey);
                    }
                }
            }
            if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73198).Equals(importType))
            {
                var duplicateDebts = from item in importRows.Values
                                     group item by new
                                     {
                                         bgd_no = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168756)),
                                         dlzm_no = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168780)),
                                         wtzm_no = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168806)),
                                         zyfp_no = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168832))
                                     } into grouped
                                     where grouped.Count() > 1
                                     select grouped.Key;
                if (duplicateDebts.Count() > 0)
                {
                    errorBuilder.AppendLine(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168724));
                    foreach (var debt in duplicateDebts)
                    {
                        if (!string.IsNullOrEmpty(debt.bgd_no))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168756), debt.bgd_no));
                        }
                        if (!string.IsNullOrEmpty(debt.dlzm_no))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168780), debt.dlzm_no));
                        }
                        if (!string.IsNullOrEmpty(debt.wtzm_no))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168806), debt.wtzm_no));
                        }
                        if (!string.IsNullOrEmpty(debt.zyfp_no))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168832), debt.zyfp_no));
                        }
                    }
                }
            }
            else if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73222).Equals(importType))
            {
                Dictionary<string, int> firstCounts = (from item in importRows.Values
                                                       where item.Any()
                                                       group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(37478)) into grouped
                                                       select grouped).ToDictionary((IGrouping<string, Dictionary<string, string>> keyGroup) => keyGroup.Key, (IGrouping<string, Dictionary<string, string>> countGroup) => countGroup.Count());
                Dictionary<string, int> secondCounts = (from item in importRows.Values
                                                        where item.Any()
                                                        group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(37458)) into grouped
                                                        select grouped).ToDictionary((IGrouping<string, Dictionary<string, string>> keyGroup) => keyGroup.Key, (IGrouping<string, Dictionary<string, string>> countGroup) => countGroup.Count());
                Dictionary<string, string> problems = new Dictionary<string, string>();
                StringBuilder firstKeys = new StringBuilder();
                StringBuilder secondKeys = new StringBuilder();
                foreach (KeyValuePair<string, int> firstCount in firstCounts)
                {
                    firstKeys.AppendFormat(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(17552), firstCount.Key.Replace("'", "''"));
                    if (firstCount.Value > 1)
                    {
                        problems.Add(firstCount.Key, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168858));
                    }
                }
                foreach (KeyValuePair<string, int> secondCount in secondCounts)
                {
                    secondKeys.AppendFormat(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(17552), secondCount.Key.Replace("'", "''"));
                    if (secondCount.Value > 1)
                    {
                        problems.Add(secondCount.Key, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168858));
                    }
                }
                using (DataSet existingData = overDueLogic.Sel_DataSet(dbName, string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168872), firstKeys.ToString().TrimEnd(','), secondKeys.ToString().TrimEnd(','))))
                {
                    if (existingData.Tables[0].Rows.Count > 0)
                    {
                        DataTable existingTable = existingData.Tables[0];
                        IEnumerable<string> existingFirstKeys = from key in firstCounts.Keys
                                                                join dataRow in existingTable.AsEnumerable()
                                                                on key equals dataRow.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946)) into matches
                                                                from match in matches.DefaultIfEmpty()
                                                                select match.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946)) into found
                                                                where found != null
                                                                select found;
                        foreach (string existingKey in existingFirstKeys)
                        {
                            problems[existingKey] = odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946);
                        }
                        IEnumerable<string> existingSecondKeys = from key in secondCounts.Keys
                                                                 join dataRow in existingTable.AsEnumerable()
                                                                 on key equals dataRow.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946)) into matches
                                                                 from match in matches.DefaultIfEmpty()
                                                                 select match.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946)) into found
                                                                 where found != null
                                                                 select found;
                        foreach (string existingKey in existingSecondKeys)
                        {
                            problems[existingKey] = odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946);
                        }
                    }
                }
                if (problems.Count > 0)
                {
                    DuplicateShipperPrompt shipperPrompt = new DuplicateShipperPrompt();
                    shipperPrompt.Result = false;
                    Application.Current.Dispatcher.Invoke(new Action(shipperPrompt.Show), new object[0]);
                    if (!shipperPrompt.Result.GetValueOrDefault() || !shipperPrompt.Result.HasValue)
                    {
                        errorBuilder.AppendLine(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168968));
                        foreach (KeyValuePair<string, string> problem in problems)
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(129968), problem.Key, problem.Value));
                        }
                    }
                }
            }
            else if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168414).Equals(importType) || odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168430).Equals(importType))
            {
                StringBuilder cardKeys = new StringBuilder();
                List<string> duplicateCards = new List<string>();
                Dictionary<string, string> existingCards = new Dictionary<string, string>();
                Dictionary<string, int> cardCounts = (from item in importRows.Values
                                                      group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)) into grouped
                                                      select grouped).ToDictionary((IGrouping<string, Dictionary<string, string>> keyGroup) => keyGroup.Key, (IGrouping<string, Dictionary<string, string>> countGroup) => countGroup.Count());
                foreach (KeyValuePair<string, int> cardCount in cardCounts)
                {
                    cardKeys.AppendFormat(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(17552), cardCount.Key.Replace("'", "''"));
                    if (cardCount.Value > 1)
                    {
                        duplicateCards.Add(cardCount.Key);
                    }
                }
                if (duplicateCards.Count > 0)
                {
                    errorBuilder.AppendLine(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169000));
                    foreach (string duplicateCard in duplicateCards)
                    {
                        errorBuilder.AppendLine(duplicateCard);
                    }
                }
                else
                {
                    using (DataSet existingData = overDueLogic.Sel_DataSet(dbName, string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169030), cardKeys.ToString().TrimEnd(','))))
                    {
                        if (existingData.Tables[0].Rows.Count > 0)
                        {
                            DataTable existingTable = existingData.Tables[0];
                            IEnumerable<string> existingKeys = from key in cardCounts.Keys
                                                               join dataRow in existingTable.AsEnumerable()
                                                               on key equals dataRow.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946)) into matches
                                                               from match in matches.DefaultIfEmpty()
                                                               select match.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946)) into found
                                                               where found != null
                                                               select found;
                            foreach (string existingKey in existingKeys)
                            {
                                existingCards[existingKey] = odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168946);
                            }
                        }
                    }
                    if (existingCards.Count > 0)
                    {
                        DuplicateCardPrompt cardPrompt = new DuplicateCardPrompt();
                        cardPrompt.Result = false;
                        Application.Current.Dispatcher.Invoke(new Action(cardPrompt.Show), new object[0]);
                        if (!cardPrompt.Result.GetValueOrDefault() || !cardPrompt.Result.HasValue)
                        {
                            errorBuilder.AppendLine(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169062));
                            foreach (KeyValuePair<string, string> existingCard in existingCards)
                            {
                                errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(129968), existingCard.Key, existingCard.Value));
                            }
                        }
                    }
                }
            }
            else if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168446).Equals(importType))
            {
                var duplicateInvoices = from item in importRows.Values
                                        group item by new
                                        {
                                            card_no = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56462)),
                                            fp_dm = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56530)),
                                            fp_no = item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56550))
                                        } into grouped
                                        where grouped.Count() > 1
                                        select grouped.Key;
                if (duplicateInvoices.Count() > 0)
                {
                    errorBuilder.AppendLine(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169078));
                    foreach (var invoice in duplicateInvoices)
                    {
                        if (!string.IsNullOrEmpty(invoice.fp_dm))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169110), invoice.fp_dm));
                        }
                        if (!string.IsNullOrEmpty(invoice.fp_no))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169134), invoice.fp_no));
                        }
                    }
                }
            }
            foreach (Dictionary<string, string> rowData in importRows.Values)
            {
                rowNumber++;
                string error;
                if (!CheckAnalyzeCardImportType(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)], out error))
                {
                    errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169158), rowNumber, error));
                }
                if (!odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168414).Equals(importType) && !odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168430).Equals(importType) && !odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168446).Equals(importType))
                {
                    string invoiceCode;
                    if (!IsInvoiceCoded(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(37458)], out invoiceCode, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169194), rowNumber, error));
                    }
                    else
                    {
                        rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(37458)] = invoiceCode;
                    }
                }
                if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73198).Equals(importType) || odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73210).Equals(importType))
                {
                    rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(19586)] = FormateXML(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(19586)]);
                    if (string.IsNullOrWhiteSpace(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(19586)]))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169228), rowNumber));
                    }
                    else if (!CheckYmSh(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(19586)], shipperTable, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169158), rowNumber, error));
                    }
                    if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73210).Equals(importType))
                    {
                        if (!xxcx_dzxx_no_fv(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56248)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56204)], out error))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169260), rowNumber, error));
                        }
                        if (!string.IsNullOrEmpty(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56204)]))
                        {
                            if (!codeNameMap.ContainsKey(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56204)]))
                            {
                                errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169296), rowNumber, error));
                            }
                            else
                            {
                                rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56226)] = codeNameMap[rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56204)]];
                            }
                        }
                    }
                }
                else if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73222).Equals(importType))
                {
                    if (!string.IsNullOrEmpty(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(72740)]))
                    {
                        if (!cardTypeMap.ContainsKey(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(72740)]))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169336), rowNumber, error));
                        }
                        else if (rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(72740)].Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74200)) && string.IsNullOrEmpty(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(31610)]))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169376), rowNumber, error));
                        }
                    }
                    if (string.IsNullOrEmpty(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)]) && string.IsNullOrEmpty(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36898)]) && string.IsNullOrEmpty(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56402)]))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169460), rowNumber));
                    }
                }
                if (importType.Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(110076)))
                {
                    string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169532), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)]);
                    if (isSingleSource)
                    {
                        if (!groupTableCache.ContainsKey(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)))
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)) into grouped
                                                   select grouped.Key).ToList();
                            groupTableCache[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)] = overDueLogic.SelectGroupTableByNoList(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(8304), noList, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218), new string[2]
                            {
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218),
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)
                            });
                        }
                        if (groupTableCache[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)].Select(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169592), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169652)));
                        }
                    }
                    else
                    {
                        if (mergedGroupTable == null)
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)) into grouped
                                                   select grouped.Key).ToList();
                            mergedGroupTable = overDueLogic.SelectGroupTableByNoList(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(17270), noList, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218), new string[2]
                            {
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218),
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)
                            });
                            DataTable extraTable = overDueLogic.SelectGroupTableByNoList(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(13672), noList, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218), new string[2]
                            {
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218),
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)
                            });
                            mergedGroupTable.Merge(extraTable);
                        }
                        if (mergedGroupTable.Select(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169592), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169652)));
                        }
                    }
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74912), new string[1]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56460)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55578), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55578)], rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55578)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74912), new string[1]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56530)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41876), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41876)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41876)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(118542), new string[2]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41898),
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41916)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56022), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56022)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56022)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                }
                if (importType.Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74850)))
                {
                    string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169532), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)]);
                    if (isSingleSource)
                    {
                        if (!groupTableCache.ContainsKey(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)))
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)) into grouped
                                                   select grouped.Key).ToList();
                            groupTableCache[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)] = overDueLogic.SelectGroupTableByNoList(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(8304), noList, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218), new string[2]
                            {
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218),
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)
                            });
                        }
                        if (groupTableCache[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)].Select(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169592), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169652)));
                        }
                    }
                    else
                    {
                        if (mergedGroupTable == null)
                        {
                            List<string> noList = (from item in importRows.Values
                                                   group item by item.TryGet(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)) into grouped
                                                   select grouped.Key).ToList();
                            mergedGroupTable = overDueLogic.SelectGroupTableByNoList(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(17270), noList, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218), new string[2]
                            {
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218),
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)
                            });
                            DataTable extraTable = overDueLogic.SelectGroupTableByNoList(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(13672), noList, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218), new string[2]
                            {
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218),
                    odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)
                            });
                            mergedGroupTable.Merge(extraTable);
                        }
                        if (mergedGroupTable.Select(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169592), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)], rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(16866)])).Length == 0)
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169652)));
                        }
                    }
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74912), new string[1]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56530)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41876), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41876)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41876)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74942), new string[1]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55630)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(33102), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(33102)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(33102)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74912), new string[1]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56460)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55578), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55578)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55578)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                }
                else if (importType.Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73234)))
                {
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(74942), new string[1]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(55630)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(33102), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(33102)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(33102)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                }
                else if (importType.Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73248)))
                {
                    matchFieldDic = importHelper.GetMatchFiledDic()[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(8792)];
                    if (!CheckCustomRegex(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(118542), new string[2]
                    {
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41898),
                odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(41916)
                    }, odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56022), rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56022)].ToString(), rowData, isContains: true, out error))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(83710), rowNumber, fieldConfig[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56022)][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], error));
                    }
                }
                else if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(168446).Equals(importType))
                {
                    rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(19586)] = FormateXML(rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(19586)]);
                }
                if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73198).Equals(importType))
                {
                    if (rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56380)].Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73262)))
                    {
                        rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56380)] = odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(5310);
                    }
                    else if (rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56380)].Equals(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(70418)))
                    {
                        rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56380)] = odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(2580);
                    }
                    else
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169678), rowNumber));
                    }
                    string baseNo = rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56344)].Trim();
                    string firstNo = rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(26218)].Trim();
                    string secondNo = rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36898)].Trim();
                    string thirdNo = rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56362)].Trim();
                    string relatedNo = rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56402)].Trim();
                    if (string.IsNullOrEmpty(firstNo) && string.IsNullOrEmpty(secondNo) && string.IsNullOrEmpty(thirdNo) && string.IsNullOrEmpty(relatedNo))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169730), rowNumber));
                    }
                    else if (!string.IsNullOrEmpty(firstNo) && !string.IsNullOrEmpty(secondNo) || (!string.IsNullOrEmpty(secondNo) && !string.IsNullOrEmpty(thirdNo) || !string.IsNullOrEmpty(thirdNo) && !string.IsNullOrEmpty(firstNo)))
                    {
                        if (!string.IsNullOrEmpty(firstNo))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169816), rowNumber));
                            return;
                        }
                        if (!string.IsNullOrEmpty(secondNo))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169816), rowNumber));
                            return;
                        }
                        if (!string.IsNullOrEmpty(thirdNo))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169816), rowNumber));
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(baseNo) && string.IsNullOrEmpty(firstNo) && string.IsNullOrEmpty(secondNo))
                    {
                        errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169892), rowNumber));
                    }
                    if (!string.IsNullOrEmpty(baseNo) || !string.IsNullOrEmpty(thirdNo))
                    {
                        if (!string.IsNullOrEmpty(thirdNo) && !string.IsNullOrEmpty(relatedNo))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(169958), rowNumber));
                        }
                        else if (!string.IsNullOrEmpty(baseNo) && string.IsNullOrEmpty(relatedNo))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(170016), rowNumber));
                        }
                    }
                }
                if (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(73210).Equals(importType))
                {
                    rowData[odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(56288)] = odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(5310);
                }
                if (errorBuilder.Length == 0 && !CheckRowData(importType, rowData))
                {
                    errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(170068), rowNumber));
                    foreach (string column in checkColumns)
                    {
                        if (rowData.ContainsKey(column) && !importHelper.CheckInputData(fieldConfig, column, rowData[column].ToString(), ref inputMessage, true, dbName))
                        {
                            errorBuilder.AppendLine(string.Format(odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(170126), rowNumber, fieldConfig[column][odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(36660)], inputMessage));
                        }
                    }
                }
            }
        }
    }
}
