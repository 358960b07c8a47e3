/*
 * Implements four year-end settlement check steps on CheckSteps. Each step pauses for 500 ms,
 * calls a query on page.xpvwVaSZUY and compares the result code with string-table entry 83064 to
 * decide whether the call succeeded. On success, the steps write formatted counts, amounts or
 * flags into page.ParamterDictionary and into the titles of the checked item's child rows, which
 * they reach by fixed index. On failure, they put the code and message into page.Lu7wjvKtuK and
 * return Error. Findings that need attention increment
 * IntegrationPlatViewModel.instance.YearEndSettlementErrorCount and wire view-detail handlers
 * through small holder objects, and the two write-off checks add new rows to the item through the
 * application dispatcher.
 */
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;
using ElraDor.ResourceDic.Helper;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Entities;
using StringTable = StringResources.HiddenStrings;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel : ElraDor.ViewModel.ViewModelBase
    {
        private sealed partial class CheckSteps
        {
            /// <summary>
            /// Runs two queries over periodStart to periodEnd, one after the other. The second
            /// query runs even when the first fails, and its failure message then replaces the
            /// first one in page.Lu7wjvKtuK. The item must be a CheckYearEndSettlementExpanderModel
            /// with at least three children, and children 1 and 2 must be header models with
            /// children of their own; otherwise the casts or indexing throw.
            /// </summary>
            public ItemState CheckDeclarationCounts(CheckYearEndSettlementModelBase item, IEnumerable<CheckYearEndSettlementModelBase> items)
            {
                // Blocks the calling thread for half a second before the first query.
                Thread.Sleep(500);
                bool succeeded = true;
                var expander = (CheckYearEndSettlementExpanderModel)item;

                InterfaceResultEntity countResult = page.xpvwVaSZUY.QueryDLZMCount(periodStart, periodEnd, "");
                if (countResult.code == StringTable.Get(83064))
                {
                    var countBody = (QueryDLZMCountResultEntity)countResult.body;
                    // Both counts use the same format entry 261948, so the row title and the
                    // stored parameters show the counts in one format.
                    string sheetCount = string.Format(StringTable.Get(261948), countBody.sheetCount);
                    string dataCount = string.Format(StringTable.Get(261948), countBody.dataCount);
                    expander.Children[0].Title = string.Format(StringTable.Get(262680), sheetCount, dataCount);
                    // Indexer assignment replaces any value already stored under the key, so
                    // running this step again does not fail on existing keys.
                    page.ParamterDictionary[StringTable.Get(261932)] = sheetCount;
                    page.ParamterDictionary[StringTable.Get(261964)] = dataCount;
                }
                else
                {
                    succeeded = false;
                    page.Lu7wjvKtuK = StringTable.Get(262146) + countResult.code + StringTable.Get(262158) + countResult.msg;
                }

                InterfaceResultEntity queryResult = page.xpvwVaSZUY.DLZMQuery(periodStart, periodEnd, "");
                if (queryResult.code == StringTable.Get(83064))
                {
                    // The holder keeps this CheckSteps and the two undeclared rows, so the detail
                    // handlers wired below can still reach them after this method returns.
                    var details = new DeclarationCountDetails();
                    details.steps = this;

                    var queryBody = (UndeclareDLZMQueryResultEntity)queryResult.body;
                    int refundCount = queryBody.notDeclareRefundTaxCount;
                    int noRebateCount = queryBody.notDeclareNoTaxRebateCount;
                    int taxRefundCount = queryBody.taxRefundCount;

                    page.ParamterDictionary[StringTable.Get(261980)] = string.Format(StringTable.Get(261948), refundCount);
                    page.ParamterDictionary[StringTable.Get(261998)] = string.Format(StringTable.Get(261948), noRebateCount);
                    // This key gets a fixed string-table value rather than a count taken from the
                    // response.
                    page.ParamterDictionary[StringTable.Get(262016)] = StringTable.Get(2580);
                    page.ParamterDictionary[StringTable.Get(262038)] = string.Format(StringTable.Get(261948), taxRefundCount);

                    var undeclaredHeader = (CheckYearEndSettlementHeaderModel)expander.Children[1];

                    var refundItem = (CheckYearEndSettlementSubModel)undeclaredHeader.Children[0];
                    details.refundItem = refundItem;
                    refundItem.Title = string.Format(StringTable.Get(262226), string.Format(StringTable.Get(261948), refundCount));
                    refundItem.Name = StringTable.Get(262736);
                    // Only a positive undeclared refund count is treated as an error. It adds one
                    // to the global error count, marks the row Error and enables its detail view.
                    // For example, refundCount 3 adds exactly one, while 0 leaves the row with
                    // only its new title and name.
                    if (refundCount > 0)
                    {
                        IntegrationPlatViewModel.instance.YearEndSettlementErrorCount += 1;
                        refundItem.IsViewDetailVisible = true;
                        refundItem.CheckState = ItemState.Error;
                        refundItem.OnViewDetail = details.ShowRefundItemDetail;
                    }

                    var noRebateItem = (CheckYearEndSettlementSubModel)undeclaredHeader.Children[1];
                    details.noRebateItem = noRebateItem;
                    noRebateItem.Title = string.Format(StringTable.Get(262316), string.Format(StringTable.Get(261948), noRebateCount));
                    noRebateItem.Name = StringTable.Get(262760);
                    // A positive no-rebate count only enables the detail view; it changes neither
                    // CheckState nor the global error count.
                    if (noRebateCount > 0)
                    {
                        noRebateItem.IsViewDetailVisible = true;
                        noRebateItem.OnViewDetail = details.ShowNoRebateItemDetail;
                    }

                    var refundHeader = (CheckYearEndSettlementHeaderModel)expander.Children[2];
                    var taxRefundItem = (CheckYearEndSettlementSubModel)refundHeader.Children[0];
                    taxRefundItem.Title = string.Format(StringTable.Get(262430), string.Format(StringTable.Get(261948), taxRefundCount));

                    // The parent item is marked Error from the refund count alone, and the final
                    // return reads this state.
                    if (refundCount > 0)
                    {
                        item.CheckState = ItemState.Error;
                    }
                }
                else
                {
                    succeeded = false;
                    page.Lu7wjvKtuK = StringTable.Get(262146) + queryResult.code + StringTable.Get(262158) + queryResult.msg;
                }

                // Returns Error if either query failed. Otherwise it follows item.CheckState,
                // which is Error when refundCount was positive or when the item was already Error
                // on entry.
                if (!succeeded)
                {
                    return ItemState.Error;
                }
                return item.CheckState == ItemState.Error ? ItemState.Error : ItemState.Success;
            }

            public ItemState CheckTaxRefundAmounts(CheckYearEndSettlementModelBase item, IEnumerable<CheckYearEndSettlementModelBase> items)
            {
                Thread.Sleep(500);
                bool succeeded = true;

                // Only the first four characters of periodStart are passed. The string must be at
                // least four characters long, or Substring throws ArgumentOutOfRangeException.
                InterfaceResultEntity result = page.xpvwVaSZUY.TaxRefundAmtQuery(page.qhjwXyCpVh, periodStart.Substring(0, 4), "");
                if (result.code == StringTable.Get(83064))
                {
                    var amounts = (TaxRefundAmtResultEntity)result.body;
                    var expander = (CheckYearEndSettlementExpanderModel)item;
                    var parameters = page.ParamterDictionary;

                    // This year comes from the local clock as the previous calendar year. It does
                    // not come from periodStart, so the two can differ.
                    parameters.Add(StringTable.Get(227496), (DateTime.Now.Year - 1).ToString());
                    // The flag selects the layout. False fills four children from ckAmt, tsAmt,
                    // zhAmt and byAmt, and true fills six, so the expander needs at least that
                    // many children. Keys 262784, 227558 and 227572 are written in both branches.
                    if (!page.qhjwXyCpVh)
                    {
                        string exportAmount = FormatTenThousands(amounts.ckAmt);
                        string tsAmount = FormatTenThousands(amounts.tsAmt);
                        string zhAmount = FormatTenThousands(amounts.zhAmt);
                        string byAmount = FormatTenThousands(amounts.byAmt);

                        parameters.Add(StringTable.Get(262784), exportAmount);
                        parameters.Add(StringTable.Get(262800), tsAmount);
                        parameters.Add(StringTable.Get(227558), zhAmount);
                        parameters.Add(StringTable.Get(227572), byAmount);

                        expander.Children[0].Title = string.Format(StringTable.Get(262816), exportAmount);
                        expander.Children[1].Title = string.Format(StringTable.Get(262854), tsAmount);
                        expander.Children[2].Title = string.Format(StringTable.Get(262894), zhAmount);
                        expander.Children[3].Title = string.Format(StringTable.Get(262930), byAmount);
                    }
                    else
                    {
                        // In this layout the amounts go to children 0 through 5 in the order
                        // ckAmt, jsAmt, zzsAmt, xfsAmt, zhAmt, byAmt, as shown by the title
                        // assignments below.
                        string jsAmount = FormatTenThousands(amounts.jsAmt);
                        string vatAmount = FormatTenThousands(amounts.zzsAmt);
                        string consumptionAmount = FormatTenThousands(amounts.xfsAmt);
                        string exportAmount = FormatTenThousands(amounts.ckAmt);
                        string zhAmount = FormatTenThousands(amounts.zhAmt);
                        string byAmount = FormatTenThousands(amounts.byAmt);

                        parameters.Add(StringTable.Get(262784), exportAmount);
                        parameters.Add(StringTable.Get(262966), jsAmount);
                        parameters.Add(StringTable.Get(262984), vatAmount);
                        parameters.Add(StringTable.Get(263000), consumptionAmount);
                        parameters.Add(StringTable.Get(227558), zhAmount);
                        parameters.Add(StringTable.Get(227572), byAmount);

                        expander.Children[0].Title = string.Format(StringTable.Get(262816), exportAmount);
                        expander.Children[1].Title = string.Format(StringTable.Get(263016), jsAmount);
                        expander.Children[2].Title = string.Format(StringTable.Get(263054), vatAmount);
                        expander.Children[3].Title = string.Format(StringTable.Get(263090), consumptionAmount);
                        expander.Children[4].Title = string.Format(StringTable.Get(262894), zhAmount);
                        expander.Children[5].Title = string.Format(StringTable.Get(262930), byAmount);
                    }
                }
                else
                {
                    succeeded = false;
                    page.Lu7wjvKtuK = StringTable.Get(262146) + result.code + StringTable.Get(262158) + result.msg;
                }

                // A failed query gives Error; a successful one gives Success whatever the amounts
                // are.
                return succeeded ? ItemState.Success : ItemState.Error;
            }

            public ItemState CheckNeedsWriteOff(CheckYearEndSettlementModelBase item, IEnumerable<CheckYearEndSettlementModelBase> items)
            {
                // The owner holder carries the checked item, so AddRowsToOwner can append rows to
                // it later.
                var owner = new WriteOffOwner();
                owner.item = item;
                Thread.Sleep(500);
                bool succeeded = true;
                bool needsWriteOff = false;

                // Only the first four characters of periodStart are sent, so it must be at least
                // four characters long.
                InterfaceResultEntity result = page.xpvwVaSZUY.IsNeedLLHXBySbym(page.qhjwXyCpVh, periodStart.Substring(0, 4));
                if (result.code == StringTable.Get(83064))
                {
                    // Write-off is needed only when the string form of the body equals entry 2580.
                    // A null body would throw at ToString.
                    needsWriteOff = result.body.ToString() == StringTable.Get(2580);
                }
                else
                {
                    succeeded = false;
                    page.Lu7wjvKtuK = StringTable.Get(262146) + result.code + StringTable.Get(262158) + result.msg;
                }

                // A positive answer is reported as Error even though the query itself succeeded.
                // It adds one to the global error count, builds a result row and a detail row with
                // a view-detail handler, and hands both to the holder.
                if (succeeded && needsWriteOff)
                {
                    var pending = new WriteOffPending();
                    pending.owner = owner;
                    pending.steps = this;
                    IntegrationPlatViewModel.instance.YearEndSettlementErrorCount += 1;
                    pending.resultItem = new CheckYearEndSettlementSubModel(StringTable.Get(142100));

                    var detailItem = new CheckYearEndSettlementSubModel(StringTable.Get(263126));
                    detailItem.IsViewDetailVisible = true;
                    detailItem.Name = StringTable.Get(263180);
                    pending.detailItem = detailItem;
                    detailItem.OnViewDetail = pending.ShowResultItemDetail;

                    // Dispatcher.Invoke runs AddRowsToOwner on the dispatcher's thread and waits
                    // for it to finish, so the rows are in place before Error is returned.
                    Application.Current.Dispatcher.Invoke(new Action(pending.AddRowsToOwner));
                    return ItemState.Error;
                }

                return succeeded ? ItemState.Success : ItemState.Error;
            }

            /// <summary>
            /// Follows the same pattern as CheckNeedsWriteOff, but the query is sent without the
            /// page.qhjwXyCpVh flag, and the step reports Error when the answer matches entry 2580.
            /// </summary>
            public ItemState CheckIsWrittenOff(CheckYearEndSettlementModelBase item, IEnumerable<CheckYearEndSettlementModelBase> items)
            {
                var owner = new WrittenOffOwner();
                owner.item = item;
                Thread.Sleep(500);
                bool succeeded = true;
                bool writtenOff = false;

                InterfaceResultEntity result = page.xpvwVaSZUY.IsHXBySbym(periodStart.Substring(0, 4));
                if (result.code == StringTable.Get(83064))
                {
                    writtenOff = result.body.ToString() == StringTable.Get(2580);
                }
                else
                {
                    succeeded = false;
                    page.Lu7wjvKtuK = StringTable.Get(262146) + result.code + StringTable.Get(262158) + result.msg;
                }

                // A matching answer gets its own result row and detail row, built with the same
                // holder pattern as the write-off step above.
                if (succeeded && writtenOff)
                {
                    var pending = new WrittenOffPending();
                    pending.owner = owner;
                    pending.steps = this;
                    IntegrationPlatViewModel.instance.YearEndSettlementErrorCount += 1;
                    pending.resultItem = new CheckYearEndSettlementSubModel(StringTable.Get(263192));

                    var detailItem = new CheckYearEndSettlementSubModel(StringTable.Get(263606));
                    detailItem.IsViewDetailVisible = true;
                    detailItem.Name = StringTable.Get(263648);
                    pending.detailItem = detailItem;
                    detailItem.OnViewDetail = pending.ShowResultItemDetail;

                    Application.Current.Dispatcher.Invoke(new Action(pending.AddRowsToOwner));
                    return ItemState.Error;
                }

                return succeeded ? ItemState.Success : ItemState.Error;
            }

            /// <summary>
            /// Converts the amount to units of ten thousand, rounds to two decimals with halves
            /// going away from zero, then applies format entry 222074. For example, 123456 becomes
            /// 12.3456 and rounds to 12.35; 50 becomes 0.005 and rounds to 0.01; -50 gives -0.01.
            /// </summary>
            private static string FormatTenThousands(decimal amount)
            {
                return string.Format(StringTable.Get(222074), Math.Round(amount / 10000m, 2, MidpointRounding.AwayFromZero));
            }

            private sealed partial class vvCE3fnl4MervtOGLTp
            {
                public object Value;
            }
        }
    }
}
