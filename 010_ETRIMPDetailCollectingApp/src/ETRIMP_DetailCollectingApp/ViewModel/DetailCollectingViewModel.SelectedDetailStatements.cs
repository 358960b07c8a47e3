/*
 * Queues database statements in the shared _sqlStatements list for the entries in SelectedDC,
 * choosing what to queue from each entry's runtime type name and from whether
 * GlobalSystemParam.CurrentSBVersionType is SC or WM. A first pass over SelectedDC finds where the
 * last HiddenString(460) record sits, so the main pass knows where to flush its final key batch.
 * The main pass builds each statement through _dataBizLogic, and in the WM branch it calls
 * DeleteCkmxDataSetBgdFlag for two record types. After the loop, the final entry's type name and
 * _isDeclare decide which follow-up flag and invoice statements are added, using
 * _declareExportIds, _declareNonExportIds, _exportIds or _nonExportIds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 明细采集业务逻辑类 
    /// </summary>
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Builds the pending statement list _sqlStatements from the selected detail records. Nothing
        /// is run against the database here; statements are only queued, and their order in the
        /// list is the order they were added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectSelectedDetailStatements()
        {
            // Set on every pass of the main loop before any branch or continue, so after the loop
            // it holds the type name of the final entry in SelectedDC; it stays empty when
            // SelectedDC has no entries.
            string lastTypeName = "";
            // Comma-separated keys from declaration records, split by the hGVVkZYLagJoYltP9Ze test
            // below; each builder gets a new instance only after its non-empty text has been
            // flushed.
            StringBuilder plainKeys = new StringBuilder();
            StringBuilder linkedKeys = new StringBuilder();
            // One-based count of entries seen by the main loop; it advances before any continue,
            // so entries with a null type name still count toward the 5000 boundary.
            int index = 0;
            // Position of the last declaration record in the selection, counted the same way as
            // index, so the final batch is flushed on that record.
            int lastDeclarationIndex = 0;
            // Counts entries the same way index does in the main loop, so a position found here
            // can be compared with index there.
            int position = 0;
            // Scans every entry whatever the version type; if no entry matches,
            // lastDeclarationIndex stays 0, and because index starts at 1 the last-record flush
            // test never fires.
            foreach (var entry in SelectedDC)
            {
                position++;
                if ((string)TypeNameOf(((object)entry.Value).GetType()) == (string)HiddenString(460))
                {
                    lastDeclarationIndex = position;
                }
            }

            foreach (var item in SelectedDC)
            {
                index++;
                lastTypeName = (string)TypeNameOf(((object)item.Value).GetType());

                // The branch is picked per entry from a global setting; an entry whose type is not
                // named in the active branch queues nothing.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    string typeName = (string)TypeNameOf(((object)item.Value).GetType());
                    // A null type name skips the entry, but index has already been incremented.
                    if (typeName == null)
                    {
                        continue;
                    }

                    if (typeName == (string)HiddenString(460))
                    {
                        DetailEntities.SC.hwcksb_info declaration = (DetailEntities.SC.hwcksb_info)(object)item.Value;
                        // When hGVVkZYLagJoYltP9Ze returns true for the ULf1gDY5mTRqa4Hvlqm value,
                        // the YB3iokY0YxKpp2aZZTH value goes to plainKeys; otherwise the
                        // ULf1gDY5mTRqa4Hvlqm value itself goes to linkedKeys.
                        if (hGVVkZYLagJoYltP9Ze(ULf1gDY5mTRqa4Hvlqm(declaration)))
                        {
                            gZPU8wrE2ITPdKQ0ri8(plainKeys, HiddenString(8222), YB3iokY0YxKpp2aZZTH(declaration));
                        }
                        else
                        {
                            gZPU8wrE2ITPdKQ0ri8(linkedKeys, HiddenString(8222), ULf1gDY5mTRqa4Hvlqm(declaration));
                        }

                        // Each declaration record's own statement is queued before the batch
                        // check, so on a flushing record it comes ahead of that batch's
                        // statements.
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(460), BMxF6lrv34stJexkUNe(declaration)));

                        // Flushes a batch every 5000 records, or at the last declaration record
                        // in the selection, so keys gathered since the last multiple of 5000 are
                        // flushed as well. The index != 0 test is always true after the increment.
                        if ((index != 0 && index % 5000 == 0) || index == lastDeclarationIndex)
                        {
                            // Example: with 12000 declaration records only, the last at position
                            // 12000, flushes happen at 5000, 10000 and 12000, covering 5000, 5000
                            // and 2000 records. The check sits inside the declaration branch, so a
                            // multiple of 5000 that lands on another record type flushes nothing,
                            // and its keys wait for the next qualifying declaration.
                            string plainKeyText = (string)amkUn2YR0HA39tudyX9(plainKeys.ToString(), new char[] { ',' });
                            string linkedKeyText = (string)amkUn2YR0HA39tudyX9(linkedKeys.ToString(), new char[] { ',' });

                            // A text for which vGd6w8rbteyHdBKYDOX returns true skips its group,
                            // and that builder is kept as it is.
                            if (!vGd6w8rbteyHdBKYDOX(plainKeyText))
                            {
                                // The three plain-key statements are queued in this order. The
                                // last one takes rwUKmYkr33OqLv24Kgv of the record on which the
                                // flush happens, not of each record whose key is in the batch.
                                _sqlStatements.Add((string)WnxtilkfCJwmrte4m2c(_dataBizLogic, plainKeyText, false));
                                _sqlStatements.Add((string)tQ9DYjkgc9vOnk4wiu1(_dataBizLogic, plainKeyText));
                                _sqlStatements.Add((string)aA61EvkY1ROdDPKQRBC(_dataBizLogic, plainKeyText, rwUKmYkr33OqLv24Kgv(declaration)));
                                plainKeys = new StringBuilder();
                            }

                            if (!vGd6w8rbteyHdBKYDOX(linkedKeyText))
                            {
                                // The linked-key group queues two statements, the second also
                                // using the flushing record's rwUKmYkr33OqLv24Kgv value.
                                _sqlStatements.Add((string)NtodgJkkXrSOj3i5Sjd(_dataBizLogic, linkedKeyText));
                                _sqlStatements.Add((string)vjTNJGkCK8ct2cHeZS1(_dataBizLogic, linkedKeyText, rwUKmYkr33OqLv24Kgv(declaration)));
                                linkedKeys = new StringBuilder();
                            }
                        }
                    }
                    else if (typeName == (string)HiddenString(486))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(486), qhtROLrstQy9HA1CN5f((DetailEntities.SC.cysm_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4242))
                    {
                        DetailEntities.SC.cmdy_info commodity = (DetailEntities.SC.cmdy_info)(object)item.Value;
                        // A commodity record queues its own statement and then one of two
                        // follow-ups. When hGVVkZYLagJoYltP9Ze is true for AQg6q7kQF8GvKjsecYX,
                        // HiddenString(13010) is combined with llG8gukcsmWQ4h2nGCG for
                        // a6AAVbk3KnESG6u4hPm; otherwise it is combined with AQg6q7kQF8GvKjsecYX
                        // for UEZC3UkKAdw9HvQ7jIl.
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(4242), JxubohYggVk6pWjWMoi(commodity)));
                        if (hGVVkZYLagJoYltP9Ze(AQg6q7kQF8GvKjsecYX(commodity)))
                        {
                            _sqlStatements.Add((string)a6AAVbk3KnESG6u4hPm(_dataBizLogic, ucJbgXgUFFLfQpIhYMs(HiddenString(13010), llG8gukcsmWQ4h2nGCG(commodity))));
                        }
                        else
                        {
                            _sqlStatements.Add((string)UEZC3UkKAdw9HvQ7jIl(_dataBizLogic, ucJbgXgUFFLfQpIhYMs(HiddenString(13010), AQg6q7kQF8GvKjsecYX(commodity))));
                        }
                    }
                    else if (typeName == (string)HiddenString(508))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(508), q6jCB3r08I7X9bZ0uUJ((DetailEntities.SC.cksh_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(530))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(530), PEGUZ0r5PACaAmd2Yyn((DetailEntities.SC.bnsh_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4418))
                    {
                        // These two record types are built through XnWspKkTa2xKviBRcqP and
                        // XS5EdHkq6FdGpbKLBgm rather than fwS89DYz0qZrnweHxhv.
                        _sqlStatements.Add((string)XnWspKkTa2xKviBRcqP(_dataBizLogic, HiddenString(4418), t43hJIkVfiu9SrXaqFV((DetailEntities.SC.hwck_ba)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4212))
                    {
                        _sqlStatements.Add((string)XS5EdHkq6FdGpbKLBgm(_dataBizLogic, HiddenString(4212), ObrmfjkJGTJDOU1nNOW((DetailEntities.SC.shyd_fk)(object)item.Value)));
                    }
                }
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WM)
                {
                    string typeName = (string)TypeNameOf(((object)item.Value).GetType());
                    if (typeName == null)
                    {
                        continue;
                    }

                    // These two WM types queue nothing in the loop. DeleteCkmxDataSetBgdFlag gets
                    // the entry key and a flag saying which of the two types it is, and the same
                    // type names pick the post-loop branch.
                    if (typeName == (string)HiddenString(1850))
                    {
                        DeleteCkmxDataSetBgdFlag(item.Key, true);
                    }
                    else if (typeName == (string)HiddenString(1912))
                    {
                        DeleteCkmxDataSetBgdFlag(item.Key, false);
                    }
                    else if (typeName == (string)HiddenString(4242))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(4242), peEAwKYJMul24U66D6N((DetailEntities.WM.cmdy_info)(object)item.Value)));
                    }
                    //新增商品信息表
                    else if (typeName == (string)HiddenString(4524))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(4524), P8NQP8YQFqxlA3hFpZG((DetailEntities.WM.qksm_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(508))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(508), otR2juYGuG5ZkHNCnV4((DetailEntities.WM.cksh_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(530))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(530), uAlBd0YjTGje76jTV8A((DetailEntities.WM.bnsh_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4558))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(4558), qCYQvGYkCv3ORVXlm7Y((DetailEntities.WM.cjsb_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4592))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(4592), BybypNkGUWWA6DlOh7o((DetailEntities.WM.ckba_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4490))
                    {
                        _sqlStatements.Add((string)fwS89DYz0qZrnweHxhv(_dataBizLogic, HiddenString(4490), IyF5rFYy906l7WPQUDM((DetailEntities.WM.hdqk_info)(object)item.Value)));
                    }
                    else if (typeName == (string)HiddenString(4212))
                    {
                        _sqlStatements.Add((string)XS5EdHkq6FdGpbKLBgm(_dataBizLogic, HiddenString(4464), ObrmfjkJGTJDOU1nNOW((DetailEntities.SC.shyd_fk)(object)item.Value)));
                    }
                }
            }

            // The post-loop work depends only on the final entry's type name, so in a selection
            // that mixes the two WM types, the type that comes last decides the branch. _isDeclare
            // chooses the declare id sets over the plain ones.
            if (_isDeclare)
            {
                if (TextEquals(lastTypeName, HiddenString(1850)))
                {
                    // The data set is disposed after use. A statement is queued only when the set
                    // has at least one table and its first table has at least one row, and
                    // SetBgdFlag receives one value per row, mapped by BnehZ6eSmg.
                    using (DataSet flagSet = (DataSet)GN4l3Qk7k8gLHfbpIiI(_dataBizLogic, _declareExportIds))
                    {
                        if (flagSet != null && oIhxnWYdt38kVouG7QS(W8ieDNYxpdT41TG08tG(flagSet)) > 0
                            && oIhxnWYdt38kVouG7QS(PqqiDiYliowuat4U2D9(Xm8MYhYnkFAfVEE4kOg(W8ieDNYxpdT41TG08tG(flagSet), 0))) > 0)
                        {
                            DataTable flagTable = (DataTable)Xm8MYhYnkFAfVEE4kOg(W8ieDNYxpdT41TG08tG(flagSet), 0);
                            _sqlStatements.Add(_dataBizLogic.SetBgdFlag(flagTable.AsEnumerable().Select(BnehZ6eSmg).ToList()));
                        }
                    }
                }
                else if (TextEquals(lastTypeName, HiddenString(1912)))
                {
                    // The order invoices are loaded once for all rows. The paired list is loaded
                    // only when IsHaveDZPDFunction is set; otherwise it stays null and is read
                    // only under that same flag.
                    IList<Invoice> orderInvoices = _dataBizLogic.QueryData<Invoice>((string)ucJbgXgUFFLfQpIhYMs(HiddenString(13976), _declareNonExportIds));
                    IList<Invoice> pairedInvoices = null;
                    if (GlobalSystemParam.IsHaveDZPDFunction)
                    {
                        pairedInvoices = _dataBizLogic.QueryData<Invoice>((string)ucJbgXgUFFLfQpIhYMs(HiddenString(14366), _declareNonExportIds));
                    }

                    // Xm8MYhYnkFAfVEE4kOg with 0 takes the first table of the returned set, and
                    // the using disposes it after the row loop.
                    using (DataTable detailTable = (DataTable)Xm8MYhYnkFAfVEE4kOg(W8ieDNYxpdT41TG08tG(cvk9UFkhT6Cf25foxED(_dataBizLogic, _declareNonExportIds)), 0))
                    {
                        if (detailTable != null)
                        {
                            // One matcher object is reused for every row. Its row field is set
                            // before each Where, and because Where is lazy, the predicate runs
                            // during Count, First or Any while the field still holds the current
                            // row.
                            KD0iaZX8aZ6xhx6rko rowMatch = new KD0iaZX8aZ6xhx6rko();
                            foreach (DataRow row in (IEnumerable)PqqiDiYliowuat4U2D9(detailTable))
                            {
                                rowMatch.z525jlFa63 = row;
                                IEnumerable<Invoice> rowInvoices = orderInvoices.Where(rowMatch.HFO5gAjODQ);
                                // Only the first matching invoice is used, and only when its
                                // FJXOOVkRx5uJLyssIeT value equals HiddenString(13970) under
                                // SameText; with FENTALIXCompanyUsing set, a second statement is
                                // queued for the same two values.
                                if (rowInvoices.Count() > 0 && SameText(FJXOOVkRx5uJLyssIeT(rowInvoices.First()), HiddenString(13970)))
                                {
                                    _sqlStatements.Add((string)fcBA8wkF0KghVjyAEXR(_dataBizLogic, hpMdgZkbtd8SY2KI2bp(rowInvoices.First()), RpX32ykNUPJSf9OXq4e(rowInvoices.First()), false));
                                    if (GlobalSystemParam.FENTALIXCompanyUsing)
                                    {
                                        _sqlStatements.Add((string)aahPWkkUQqr1rvssYhx(_dataBizLogic, hpMdgZkbtd8SY2KI2bp(rowInvoices.First()), RpX32ykNUPJSf9OXq4e(rowInvoices.First()), false));
                                    }
                                }

                                if (GlobalSystemParam.IsHaveDZPDFunction)
                                {
                                    // The paired invoice for the row is tested the same way, and a
                                    // match queues one fl1LE3kd8dYvP1mwuoY statement keyed by
                                    // ne8u0Yk265WaPc2R0XH.
                                    IEnumerable<Invoice> rowPaired = pairedInvoices.Where(rowMatch.IPH58Z0sMh);
                                    if (rowPaired.Any() && TextEquals(FJXOOVkRx5uJLyssIeT(rowPaired.First()), HiddenString(13970)))
                                    {
                                        _sqlStatements.Add((string)fl1LE3kd8dYvP1mwuoY(_dataBizLogic, ne8u0Yk265WaPc2R0XH(rowPaired.First()), false));
                                    }
                                }
                            }
                        }
                    }

                    if (GlobalSystemParam.IsHaveDZPDFunction)
                    {
                        // The ids are passed as one string through ToString, and a null result or
                        // one with no entries adds nothing.
                        List<string> list1 = new PlatformProcessing().GetDzfpUpdateAddForJH(false, false, "", "", "", true, _declareNonExportIds.ToString(), "");
                        if (list1 != null && vXtamjrJLWKUYR6cSPh(list1) > 0)
                        {
                            _sqlStatements.AddRange(list1);
                        }
                    }

                    // EQZ22BkOCVOH4FX0pu3 runs on each loaded list after its statements are
                    // queued; the null checks cover the paired list when it was never loaded.
                    if (orderInvoices != null)
                    {
                        EQZ22BkOCVOH4FX0pu3(orderInvoices);
                    }
                    if (pairedInvoices != null)
                    {
                        EQZ22BkOCVOH4FX0pu3(pairedInvoices);
                    }
                }
            }
            else
            {
                if (TextEquals(lastTypeName, HiddenString(1850)))
                {
                    // In the non-declare path, SetBgdFlag is queued whenever the table is
                    // non-null, even if it has no rows, since only null is checked here.
                    using (DataTable flagTable = (DataTable)ijXMIWkDd8YsmV2igA3(_dataBizLogic, HiddenString(6722), HiddenString(6554), "", _exportIds, HiddenString(7430), "", "", ""))
                    {
                        if (flagTable != null)
                        {
                            _sqlStatements.Add(_dataBizLogic.SetBgdFlag(flagTable.AsEnumerable().Select(N5bhLA2NA0).ToList()));
                        }
                    }
                }
                else if (TextEquals(lastTypeName, HiddenString(1912)))
                {
                    // Invoices for _nonExportIds are loaded once. The amount updates below change
                    // this list in memory, so each row sees what earlier rows left in it.
                    IList<Invoice> matchedInvoices = _dataBizLogic.QueryData<Invoice>((string)ucJbgXgUFFLfQpIhYMs(HiddenString(13024), _nonExportIds));
                    IList<Invoice> pairedInvoices = null;
                    if (GlobalSystemParam.IsHaveDZPDFunction)
                    {
                        pairedInvoices = _dataBizLogic.QueryData<Invoice>((string)ucJbgXgUFFLfQpIhYMs(HiddenString(13312), _nonExportIds));
                    }

                    using (DataTable detailTable = (DataTable)ijXMIWkDd8YsmV2igA3(_dataBizLogic, HiddenString(6838), HiddenString(6588), HiddenString(2190), _nonExportIds, HiddenString(7462), HiddenString(13686), HiddenString(628), ""))
                    {
                        if (detailTable != null)
                        {
                            // The matcher is reused across rows here too; its row field must be
                            // set before any of its predicates are evaluated.
                            pVG1BCnHYwHS1y1OeK rowMatch = new pVG1BCnHYwHS1y1OeK();
                            IList<ConsumptionTaxInvoice> consumptionInvoices = null;
                            foreach (DataRow row in (IEnumerable)PqqiDiYliowuat4U2D9(detailTable))
                            {
                                rowMatch.HTe56IQEtl = row;
                                IEnumerable<Invoice> rowInvoices = matchedInvoices.Where(rowMatch.IsY5djcSyA);
                                // In this path the consumption-tax list is queried once, on the
                                // first row. Changes made by the helper further down therefore
                                // carry over to the next row.
                                if (GlobalSystemParam.FENTALIXCompanyUsing && consumptionInvoices == null)
                                {
                                    consumptionInvoices = _dataBizLogic.QueryData<ConsumptionTaxInvoice>((string)ucJbgXgUFFLfQpIhYMs(HiddenString(13704), _nonExportIds));
                                }

                                if (rowInvoices.Any())
                                {
                                    // The first matched invoice's V0srw3kj2mTPedtvjol value is
                                    // combined by sg5ocwkyEmYnI2OcQDH with the row's
                                    // HiddenString(2190) column, which is rounded to two places; a
                                    // result that wYco6akEJnLo3R1M75C flags against 0 is replaced
                                    // by 0 both in the statement and in the write-back.
                                    decimal amount = sg5ocwkyEmYnI2OcQDH(V0srw3kj2mTPedtvjol(rowInvoices.First()), w8jCIOresPMdEsVlmTU(uNahYmkW6J5urpLmqud(JILUjbYPj0useRaxL4B(row, HiddenString(2190)).ToString()), 2));
                                    _sqlStatements.Add((string)QL3yrvkAGWAw51wxCFc(_dataBizLogic, wYco6akEJnLo3R1M75C(amount, 0m) ? 0m : amount, RpX32ykNUPJSf9OXq4e(rowInvoices.First()), hpMdgZkbtd8SY2KI2bp(rowInvoices.First())));
                                    // The same clamped value is handed to nd7fR5kSYA05c4ojvB0 for
                                    // the invoice matched by PfO5OYV9u7, so later rows that match
                                    // that invoice start from the value queued here.
                                    nd7fR5kSYA05c4ojvB0(matchedInvoices.First(rowMatch.PfO5OYV9u7), wYco6akEJnLo3R1M75C(amount, 0m) ? 0m : amount);

                                    if (SameText(FJXOOVkRx5uJLyssIeT(rowInvoices.First()), HiddenString(13970)))
                                    {
                                        _sqlStatements.Add((string)fcBA8wkF0KghVjyAEXR(_dataBizLogic, hpMdgZkbtd8SY2KI2bp(rowInvoices.First()), RpX32ykNUPJSf9OXq4e(rowInvoices.First()), false));
                                        if (GlobalSystemParam.FENTALIXCompanyUsing)
                                        {
                                            _sqlStatements.Add((string)aahPWkkUQqr1rvssYhx(_dataBizLogic, hpMdgZkbtd8SY2KI2bp(rowInvoices.First()), RpX32ykNUPJSf9OXq4e(rowInvoices.First()), false));
                                        }
                                    }

                                    // The paired update needs a non-empty HiddenString(13686)
                                    // column and a non-empty paired list. It is nested inside the
                                    // rowInvoices check, so a row with no matched invoice gets no
                                    // paired update.
                                    if (GlobalSystemParam.IsHaveDZPDFunction
                                        && !vGd6w8rbteyHdBKYDOX(JILUjbYPj0useRaxL4B(row, HiddenString(13686)).ToString())
                                        && pairedInvoices.Any())
                                    {
                                        IEnumerable<Invoice> rowPaired = pairedInvoices.Where(rowMatch.wxs5uVE3Yb);
                                        if (rowPaired.Any())
                                        {
                                            // Two clamped values come from the paired invoice and
                                            // the row: an amount using the HiddenString(2190)
                                            // column and a tax using the HiddenString(628) column,
                                            // each column rounded to two places. Both are queued
                                            // and written back to the paired invoice, and then the
                                            // HiddenString(13970) test adds one more statement.
                                            Invoice paired = pairedInvoices.First(rowMatch.TrT5Xfhydu);
                                            decimal pairedAmount = sg5ocwkyEmYnI2OcQDH(V0srw3kj2mTPedtvjol(paired), w8jCIOresPMdEsVlmTU(uNahYmkW6J5urpLmqud(JILUjbYPj0useRaxL4B(row, HiddenString(2190)).ToString()), 2));
                                            decimal pairedTax = sg5ocwkyEmYnI2OcQDH(UaL1hRk1HnigNlSSc3F(paired), w8jCIOresPMdEsVlmTU(uNahYmkW6J5urpLmqud(JILUjbYPj0useRaxL4B(row, HiddenString(628)).ToString()), 2));
                                            _sqlStatements.Add((string)HDOFHnkiJE0PR3i0dt7(_dataBizLogic, wYco6akEJnLo3R1M75C(pairedAmount, 0m) ? 0m : pairedAmount, ne8u0Yk265WaPc2R0XH(paired)));
                                            _sqlStatements.Add((string)eUhOvakuJMrWUljA0k2(_dataBizLogic, wYco6akEJnLo3R1M75C(pairedTax, 0m) ? 0m : pairedTax, ne8u0Yk265WaPc2R0XH(paired)));
                                            nd7fR5kSYA05c4ojvB0(paired, wYco6akEJnLo3R1M75C(pairedAmount, 0m) ? 0m : pairedAmount);
                                            rUvYOnkxrFPwTuqdSs4(paired, wYco6akEJnLo3R1M75C(pairedTax, 0m) ? 0m : pairedTax);
                                            if (SameText(FJXOOVkRx5uJLyssIeT(paired), HiddenString(13970)))
                                            {
                                                _sqlStatements.Add((string)fl1LE3kd8dYvP1mwuoY(_dataBizLogic, ne8u0Yk265WaPc2R0XH(paired), false));
                                            }
                                        }
                                    }
                                }

                                // Consumption-tax handling sits outside the rowInvoices check, so
                                // it also runs for rows with no matched invoice, and its column
                                // value is not rounded, unlike the amounts above.
                                if (GlobalSystemParam.FENTALIXCompanyUsing && consumptionInvoices != null)
                                {
                                    IEnumerable<ConsumptionTaxInvoice> rowConsumption = consumptionInvoices.Where(rowMatch.wIT5S7OPwp);
                                    if (rowConsumption.Any())
                                    {
                                        decimal consumptionAmount = sg5ocwkyEmYnI2OcQDH(KUfqcuknHUldMFkfoDG(rowConsumption.First()), uNahYmkW6J5urpLmqud(JILUjbYPj0useRaxL4B(row, HiddenString(2190)).ToString()));
                                        _sqlStatements.Add((string)BCkayukah15pcfgKJHv(_dataBizLogic, wYco6akEJnLo3R1M75C(consumptionAmount, 0m) ? 0m : consumptionAmount, aJQUGwklqapqfslMDee(rowConsumption.First())));
                                        // The clamped value is written back to the first matching
                                        // consumption-tax invoice, so a later row matching the
                                        // same invoice starts from it.
                                        XgJUYOk97EmLEn0sMa3(consumptionInvoices.Where(rowMatch.J9Z54Pd4mN).First(), wYco6akEJnLo3R1M75C(consumptionAmount, 0m) ? 0m : consumptionAmount);
                                    }
                                }
                            }
                        }

                        // Although it sits inside the using, this runs once after the row loop,
                        // passing the ids as one string; a null result or one with no entries adds
                        // nothing.
                        if (GlobalSystemParam.IsHaveDZPDFunction)
                        {
                            List<string> list1 = new PlatformProcessing().GetDzfpUpdateAddForJH(true, false, (string)HiddenString(6722), (string)HiddenString(6838), "", true, _nonExportIds.ToString(), "");
                            if (list1 != null && vXtamjrJLWKUYR6cSPh(list1) > 0)
                            {
                                _sqlStatements.AddRange(list1);
                            }
                        }

                        // Cleanup runs on each loaded list only after every row has been
                        // processed, since the rows read and update these lists.
                        if (matchedInvoices != null)
                        {
                            EQZ22BkOCVOH4FX0pu3(matchedInvoices);
                        }
                        if (pairedInvoices != null)
                        {
                            EQZ22BkOCVOH4FX0pu3(pairedInvoices);
                        }
                    }
                }
            }
        }
    }
}
