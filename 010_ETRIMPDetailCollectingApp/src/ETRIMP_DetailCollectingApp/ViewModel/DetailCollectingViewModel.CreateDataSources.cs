/*
 * Builds the SQL statements that delete the selected detail records and undo their matches,
 * appending each to the shared dataLines list; the delete and update statements are only queued
 * there, not run here. The selected entries in SelectedDCLeftShow give two comma-joined lists:
 * record ids and column ids. IsShowCardFields chooses between two branches. The detail branch
 * removes detail rows and match rows, and queues balance restores computed from the linked
 * agreements, invoices and consumption-tax invoices. The card branch removes card rows, match,
 * message and attachment rows, and queues resets of gas and invoice match states.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using Entities;
using ETRIMP_BusinessLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 生成删除所选记录及恢复发票、协议余额的语句
        /// </summary>
        private void CreateDataSources()
        {
            // Gathers one "value," entry per selected item, built from ColumnId + ColumnRefField;
            // this list is used as the record-id filter in every statement below.
            StringBuilder selectColumnBuilder = new StringBuilder();
            // Holds only the ColumnId values and is used just for the final t_DetailColumnValue
            // delete.
            StringBuilder selectColumnIdBuilder = new StringBuilder();

            foreach (KeyValuePair<string, ColumnTemp> item in SelectedDCLeftShow)
            {
                selectColumnBuilder.Append(string.Format("{0},", item.Value.ColumnId + item.Value.ColumnRefField));
                selectColumnIdBuilder.Append(string.Format("{0},", item.Value.ColumnId));
            }

            // Drops the trailing comma, so entries "a," and "b," give "a,b". The builder itself
            // keeps its comma for now.
            string selectIds = selectColumnBuilder.ToString().TrimEnd(',');

            if (!IsShowCardFields)
            {
                // These deletes are only queued, so the match rows still exist in the database
                // when the queries below read them.
                dataLines.Add(dbAccess.GetDeleteByIdsSql(dtableName, selectIds));
                dataLines.Add(string.Concat("delete from t_InvoiceMatch where DetailID in (", selectIds, ")"));
                dataLines.Add(string.Concat("delete from t_AgreementMatch where DetailID in (", selectIds, ")"));

                // Loads the agreements linked to the selected details through t_AgreementMatch.
                // They are mapped onto the Invoice entity, and the row loop matches them by
                // AgreementID.
                IList<Entities.MatchingDocuments.Invoice> dctMatchingDocuments = dbAccess.QueryData<Entities.MatchingDocuments.Invoice>(
                    string.Format("select * from t_Agreement where ID in (select AgreementID from t_AgreementMatch where DetailID in ({0}))", selectIds));
                IList<Entities.MatchingDocuments.Invoice> dctMatchingDocumentCopys = null;
                // The linked invoices are loaded only under this flag. The invoice restore step
                // inside the loop runs under the same flag, so that list is never read while it is
                // null.
                if (GlobalSystemParam.IsHaveDZPDFunction)
                {
                    dctMatchingDocumentCopys = dbAccess.QueryData<Entities.MatchingDocuments.Invoice>(
                        string.Format("select * from t_Invoice where ID in (select InvoiceID from t_InvoiceMatch where DetailID in ({0}))", selectIds));
                }

                // Remove edits the builder in place to cut the trailing comma. It needs at least
                // one selected item, because on an empty builder Length - 1 is -1 and Remove
                // throws. selectIds was already captured and does not change.
                DataTable customTaxInvoice = dbAccess.GetSumDataTable("t_Invoice", "V10000000", "V7",
                    selectColumnBuilder.Remove(selectColumnBuilder.Length - 1, 1).ToString(), "V16", "V15", "V8", "");
                try
                {
                    if (customTaxInvoice != null)
                    {
                        IList<Entities.InvoiceEntities.ConsumptionTaxInvoice> consumptionTaxInvoices = null;
                        if (GlobalSystemParam.FENTALIXCompanyUsing)
                        {
                            // consumptionTaxInvoices stays null unless FENTALIXCompanyUsing is
                            // set. The restore step below checks for that null.
                            consumptionTaxInvoices = dbAccess.QueryData<Entities.InvoiceEntities.ConsumptionTaxInvoice>(string.Format("select * from t_ConsumptionTaxInvoice where FinanceCode in ({0})", selectIds));
                        }

                        // Each summed row carries an agreement id (V10000000), an invoice
                        // reference (V15) and amounts V7 and V8, and it drives up to three
                        // restores.
                        foreach (DataRow dataRow in customTaxInvoice.Rows)
                        {
                            //恢复协议余额
                            var leftTaxMatchingDocuments = dctMatchingDocuments.Where(x => x.AgreementID == dataRow["V10000000"].ToString());
                            if (leftTaxMatchingDocuments.Any())
                            {
                                // Subtracts the summed V7 from the agreement's
                                // TaxBalanceValueTwenty and floors the result at zero. For
                                // example, 100 - 150 = -50, which is stored as 0.
                                decimal agreementBalance = leftTaxMatchingDocuments.First().TaxBalanceValueTwenty - Convert.ToDecimal(dataRow["V7"].ToString());
                                dataLines.Add(dbAccess.GetUpdateAgreementBalanceSql(agreementBalance < 0 ? 0 : agreementBalance,
                                    leftTaxMatchingDocuments.First().TmpData, leftTaxMatchingDocuments.First().AgreementID));
                                // Records the floored balance on the cached agreement object.
                                dctMatchingDocuments.Where(x => x.AgreementID == dataRow["V10000000"].ToString()).First().PurchaseExcludeTaxInvoiceJh = agreementBalance < 0 ? 0 : agreementBalance;

                                // Agreements whose GasMatchState is "1" also get a reset
                                // statement. The FENTALIXCompanyUsing flag adds a second,
                                // column-level statement.
                                if (leftTaxMatchingDocuments.First().GasMatchState == "1")
                                {
                                    dataLines.Add(dbAccess.GetResetGasMatchSql(leftTaxMatchingDocuments.First().AgreementID, leftTaxMatchingDocuments.First().TmpData, false));
                                    if (GlobalSystemParam.FENTALIXCompanyUsing)
                                    {
                                        dataLines.Add(dbAccess.GetColumnSqlStatementForDc(leftTaxMatchingDocuments.First().AgreementID, leftTaxMatchingDocuments.First().TmpData, false));
                                    }
                                }
                            }

                            //恢复消费税发票可用次数
                            if (GlobalSystemParam.FENTALIXCompanyUsing && consumptionTaxInvoices != null)
                            {
                                var dwConsumptionTaxInvoice = consumptionTaxInvoices.Where(x => x.AgreementID == dataRow["V10000000"].ToString());
                                if (dwConsumptionTaxInvoice.Any())
                                {
                                    // Subtracts V7 from the remaining use count, floored at zero.
                                    decimal surplusUseCount = dwConsumptionTaxInvoice.First().SurplusUseCount - Convert.ToDecimal(dataRow["V7"].ToString());
                                    dataLines.Add(dbAccess.GetUpdateSurplusUseCountSql(surplusUseCount < 0 ? 0 : surplusUseCount, dwConsumptionTaxInvoice.First().AgreementID));
                                    // Writes the new count back to the cached entity, so a later
                                    // row with the same AgreementID subtracts from the reduced
                                    // count. For example, 5 - 2 = 3, and then 3 - 2 = 1.
                                    consumptionTaxInvoices.Where(x => x.AgreementID == dataRow["V10000000"].ToString()).First().SurplusUseCount = surplusUseCount < 0 ? 0 : surplusUseCount;
                                }
                            }

                            //恢复发票余额
                            if (GlobalSystemParam.IsHaveDZPDFunction)
                            {
                                // Each continue here skips only the invoice restore for this row.
                                // The agreement and consumption-tax steps above it have already
                                // run.
                                if (string.IsNullOrEmpty(dataRow["V15"].ToString())) continue;
                                if (!dctMatchingDocumentCopys.Any()) continue;

                                var dctMatchingCopy = dctMatchingDocumentCopys.Where(x => x.AgreementID == dataRow["V15"].ToString());
                                if (!dctMatchingCopy.Any()) continue;

                                var matchingInvoice = dctMatchingDocumentCopys.First(x => x.AgreementID == dataRow["V15"].ToString());
                                // V7 and V8 are rounded to two decimals before subtraction. For
                                // example, 200 - 10.456 becomes 200 - 10.46 = 189.54, and a
                                // negative result is stored as 0.
                                decimal excludeTaxBalance = matchingInvoice.TaxBalanceValueTwenty - Math.Round(Convert.ToDecimal(dataRow["V7"].ToString()), 2);
                                decimal taxBalance = matchingInvoice.TaxBalanceValueTen - Math.Round(Convert.ToDecimal(dataRow["V8"].ToString()), 2);
                                dataLines.Add(dbAccess.GetUpdateExcludeTaxBalanceSql(excludeTaxBalance < 0 ? 0 : excludeTaxBalance, matchingInvoice.ID));
                                dataLines.Add(dbAccess.GetUpdateTaxBalanceSql(taxBalance < 0 ? 0 : taxBalance, matchingInvoice.ID));
                                // Mirrors both floored balances onto the cached invoice entity.
                                matchingInvoice.PurchaseExcludeTaxInvoiceJh = excludeTaxBalance < 0 ? 0 : excludeTaxBalance;
                                matchingInvoice.PurchaseTaxInvoice = taxBalance < 0 ? 0 : taxBalance;

                                // A GasMatchState of "1" also queues a reset of that invoice's
                                // match.
                                if (matchingInvoice.GasMatchState == "1")
                                {
                                    dataLines.Add(dbAccess.GetResetInvoiceMatchSql(matchingInvoice.ID, false));
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Disposes the summed table even when building a statement throws part way
                    // through the loop.
                    if (customTaxInvoice != null)
                    {
                        customTaxInvoice.Dispose();
                    }
                }

                if (GlobalSystemParam.IsHaveDZPDFunction)
                {
                    // Appends whatever statements this helper returns for the current table and
                    // the selected ids. A null or empty result adds nothing.
                    List<string> selectColumnNames = new ETRIMP_BusinessLogic.PlatformProcessing().GetDzfpUpdateAddForJH(true, false, dtableName, "t_Invoice", selectIds, true, "", "");
                    if (selectColumnNames != null && selectColumnNames.Count > 0)
                    {
                        dataLines.AddRange(selectColumnNames);
                    }
                }

                // The cached lists are emptied once every statement that needs them has been
                // queued.
                if (dctMatchingDocuments != null)
                {
                    dctMatchingDocuments.Clear();
                }

                if (dctMatchingDocumentCopys != null)
                {
                    dctMatchingDocumentCopys.Clear();
                }

                // The second Remove cuts the trailing comma from the column-id builder, with the
                // same non-empty requirement as above. Only one branch runs per call, so each
                // builder is trimmed once.
                dataLines.Add(string.Concat("delete from t_DetailColumnValue where ColumnId in (",
                    selectColumnIdBuilder.Remove(selectColumnIdBuilder.Length - 1, 1).ToString(),
                    ") and RecordId in (", selectIds, ")"));
                // The record delete is queued last, after all statements that depend on these
                // records.
                dataLines.Add(dbAccess.GetDeleteDetailSql(selectIds));
                return;
            }
            else
            {
                // The card branch deletes by the same id list across the card, card-item, match,
                // message and attachment tables.
                dataLines.Add(dbAccess.GetDeleteByIdsSql("t_DetailCard", selectIds));
                dataLines.Add(dbAccess.GetDeleteByIdsSql("t_DetailCardItem", selectIds));
                dataLines.Add(string.Concat("delete from t_CardInvoiceMatch where DetailID in (", selectIds, ")"));
                dataLines.Add(string.Concat("delete from t_CardAgreementMatch where DetailID in (", selectIds, ")"));
                dataLines.Add(string.Concat("delete from t_CardProcMsg where DetailID in (", selectIds, ")"));
                dataLines.Add(string.Concat("delete from t_CardAttachment where DetailID in (", selectIds, ")"));

                // These reads also see match rows that still exist, because the deletes above are
                // only queued.
                IList<Entities.MatchingDocuments.Invoice> cardMatchingDocuments = dbAccess.QueryData<Entities.MatchingDocuments.Invoice>(
                    string.Format("select * from t_Agreement where ID in (select AgreementID from t_CardAgreementMatch where DetailID in ({0}))", selectIds));
                IList<Entities.MatchingDocuments.Invoice> cardMatchingDocumentCopys = null;
                if (GlobalSystemParam.IsHaveDZPDFunction)
                {
                    cardMatchingDocumentCopys = dbAccess.QueryData<Entities.MatchingDocuments.Invoice>(
                        string.Format("select * from t_Invoice where ID in (select InvoiceID from t_CardInvoiceMatch where DetailID in ({0}))", selectIds));
                }

                // Collects the ids of the card's agreement-match and invoice-match rows in one
                // union query. Each id is then compared with the AgreementID of the cached
                // documents.
                DataSet customFunnuyDzData = dbAccess.ExecuteDataSet(string.Concat(
                    "select ID from t_CardAgreementMatch where DetailID in (", selectIds,
                    ") union select ID from t_CardInvoiceMatch where DetailID in (", selectIds, ")"));
                try
                {
                    // Guards against a null DataSet or one with no tables before reading the first
                    // table.
                    if (customFunnuyDzData != null && customFunnuyDzData.Tables.Count > 0)
                    {
                        DataTable dataTable = customFunnuyDzData.Tables[0];
                        if (dataTable != null)
                        {
                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                var dcData = cardMatchingDocuments.Where(x => x.AgreementID == dataRow["ID"].ToString());
                                // Only documents with GasMatchState "1" need a reset. The
                                // FENTALIXCompanyUsing flag adds the column-level statement, as in
                                // the detail branch.
                                if (dcData.Count() > 0 && dcData.First().GasMatchState == "1")
                                {
                                    dataLines.Add(dbAccess.GetResetGasMatchSql(dcData.First().AgreementID, dcData.First().TmpData, false));
                                    if (GlobalSystemParam.FENTALIXCompanyUsing)
                                    {
                                        dataLines.Add(dbAccess.GetColumnSqlStatementForDc(dcData.First().AgreementID, dcData.First().TmpData, false));
                                    }
                                }

                                // Without the flag the invoice list was never loaded, so the rest
                                // of the row is skipped.
                                if (!GlobalSystemParam.IsHaveDZPDFunction) continue;

                                var dctData = cardMatchingDocumentCopys.Where(x => x.AgreementID == dataRow["ID"].ToString());
                                if (!dctData.Any()) continue;

                                if (dctData.First().GasMatchState == "1")
                                {
                                    dataLines.Add(dbAccess.GetResetInvoiceMatchSql(dctData.First().ID, false));
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Disposes the DataSet whether or not the loop completed.
                    if (customFunnuyDzData != null)
                    {
                        customFunnuyDzData.Dispose();
                    }
                }

                if (GlobalSystemParam.IsHaveDZPDFunction)
                {
                    // Same helper as in the detail branch, called with the card-side arguments;
                    // its statements are appended only when present.
                    List<string> dwInvoiceSelectColumnNames = new ETRIMP_BusinessLogic.PlatformProcessing().GetDzfpUpdateAddForJH(false, false, "", "", selectIds, true, "", "");
                    if (dwInvoiceSelectColumnNames != null && dwInvoiceSelectColumnNames.Count > 0)
                    {
                        dataLines.AddRange(dwInvoiceSelectColumnNames);
                    }
                }

                if (cardMatchingDocuments != null)
                {
                    cardMatchingDocuments.Clear();
                }

                if (cardMatchingDocumentCopys != null)
                {
                    cardMatchingDocumentCopys.Clear();
                }

                // Card column values can be keyed either by RecordId or by CardId, so both are
                // matched against the id list.
                dataLines.Add(string.Concat("delete from t_DetailColumnValue where ColumnId in (",
                    selectColumnIdBuilder.Remove(selectColumnIdBuilder.Length - 1, 1).ToString(),
                    ") and (RecordId in (", selectIds, ") or CardId in (", selectIds, "))"));
                // The bool passed here is true only while InvoiceMatchVisibility is Visible.
                dataLines.Add(dbAccess.GetDeleteFinanceSql(selectIds, GlobalSystemParam.InvoiceMatchVisibility == Visibility.Visible));
            }
        }
    }
}
