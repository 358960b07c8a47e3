/*
 * Runs invoice queries for the display view model on a background task and turns the service rows
 * into selection totals. Query hands off to the paged QueryData or to QueryDataAllDtPages
 * depending on IsPages. The all-rows path reads from one of two services, chosen by BaseDanType,
 * and then either groups the rows by a composite key or fills SelectedDC with them, depending on
 * ConsistOfInvoice. Both branches mark every item in Giddtm as selected and refresh the summary
 * text through ALLGIDopenGIC, then push the totals to AllNumCountSet. WaitImg is raised while a
 * query runs and reset in finally blocks, and dtStatus is cleared through DispatcherHelper because
 * the work runs off the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using LannoRel.Model;
using ETRIMP_Common;
using GalviLor;
using SolriRix;
using Entities.InvoiceEntities;
using Entities;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Entities.MatchingDocuments;
using rzlsGlb=ETRIMP_Helper.Glb;
using WelveLio;
using DataTable = System.Data.DataTable;
using ExchangeRateEntities;
using System.Collections.Concurrent;

namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        /// <summary>
        /// 查询所有
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="queryControl"></param>
        public void Query(string condition, bool queryControl)
        {
            // The query runs on a thread-pool task so the caller returns at once; condition is
            // passed as the task state, though the lambda also captures it directly.
            Task.Factory.StartNew((f) =>
            {
                // IsPages set sends the call to the paged query, otherwise every row matching the
                // condition is loaded.
                if (IsPages)
                {
                    this.QueryData(condition, queryControl);
                }
                else
                {
                    this.QueryDataAllDtPages(condition, queryControl);
                }
            }, condition);
        }
        /// <summary>
        /// 查询所有
        /// </summary>
        /// <param name="condition"></param>
        public void QueryDataAllDtPages(string condition, bool queryControl)
        {
            // The three totals start at zero and are only filled by CountValue in the detail
            // branch; nMax is passed as an out argument to the service.
            int nMax = 0, allValue = 0, allCount = 0, allCkpage = 0;
            try
            {
                // Raised before any work so the wait indicator shows; the finally block lowers it
                // even when the query throws.
                this.WaitImg = true;
                // An empty or null condition falls back to the stored WhereStr filter.
                if (string.IsNullOrEmpty(condition))
                {
                    condition = WhereStr;
                }
                // dtStatus is cleared on the dispatcher thread because this method runs on a
                // worker task started by Query.
                DispatcherHelper.Invoke(() =>
                {
                    this.dtStatus.Rows.Clear();
                });
                if (ConsistOfInvoice == StaticConstant.csConsistOfCkrqAndDk)//查询所有
                {
                    // Groups rows by a composite key; each Selected entry accumulates the row
                    // count, the number of flagged rows and the summed Invoice amount.
                    Dictionary<string, Selected> dicValue = new Dictionary<string, Selected>();
                    if (BaseDanType == BaseDantype.Dkfp)
                    {
                        // Fetches with this.NMax and page 1 from the Dkfp service.
                        var _guidanceInvoiceCkbgd = GuidanceOfInvoiceViewModel.instance.CkbgdService.QueryAll(condition, this.NMax, 1, out nMax);
                        _guidanceInvoiceCkbgd.ForEach(f =>
                        {
                            int tmpVal = 0;
                            // A row is flagged (tmpVal 1) only when csUnSelectGdFpStatus is not
                            // "3" and its trimmed KprStatusShow is in csSignGdFpStatus exactly
                            // when csUnSelectGdFpStatus contains "1". For example, with "1" a
                            // signed status flags and an unsigned one does not; with "2" it is
                            // reversed; with "3" no row is flagged.
                            if (StaticConstant.csUnSelectGdFpStatus != "3"
                                && ((StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim()) && StaticConstant.csUnSelectGdFpStatus.Contains("1"))
                                || (!StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim())
                                && !StaticConstant.csUnSelectGdFpStatus.Contains("1"))))
                            {
                                tmpVal = 1;
                            }
                            // The key joins BgdNoShow, NxdNoShow and CfNoShow with csUnderline, so
                            // values B1, N1 and C1 give "B1_N1_C1" if the constant is an
                            // underscore; rows sharing all three values fall into one entry.
                            if (dicValue.ContainsKey(string.Concat(f.BgdNoShow, StaticConstant.csUnderline, f.NxdNoShow, StaticConstant.csUnderline, f.CfNoShow)))
                            {
                                Selected dk = dicValue[string.Concat(f.BgdNoShow, StaticConstant.csUnderline, f.NxdNoShow, StaticConstant.csUnderline, f.CfNoShow)];
                                // An existing key is updated in place: two rows with Invoice 10
                                // and 15, one flagged, end as AllNum 2, AllValue 1, AllGdVal 25.
                                dk.AllNum++;
                                dk.AllValue += tmpVal;
                                dk.AllGdVal += f.Invoice;
                            }
                            else
                            {
                                Selected dk = new Selected();
                                dk.AllNum = 1;
                                dk.AllValue = tmpVal;
                                dk.AllGdVal = f.Invoice;
                                dicValue.Add(string.Concat(f.BgdNoShow, StaticConstant.csUnderline, f.NxdNoShow, StaticConstant.csUnderline, f.CfNoShow), dk);
                            }
                        });
                        // Every item in every Giddtm group is marked selected before the summary
                        // is rebuilt, so the GID counts reflect a full selection.
                        foreach (Selected p in Giddtm.SelectMany(b=>b.Value))
                        {
                            p.Selected = true;
                        }
                        // "0" is not "1", so both the per-group text and the selected invoice
                        // total are refreshed.
                        ALLGIDopenGIC(Giddtm, "0");
                    }
                    else
                    {
                        // The instance is cast to GuidanceOfInvoiceViewModel to reach the ZZ
                        // service, whose rows are grouped by BgdNoShow and RelatedInvoiceNo
                        // instead of three fields.
                        var _guidanceInvoiceCkbgdFpZz = ((GuidanceOfInvoiceViewModel)GuidanceOfInvoiceViewModel.instance).GuindanceOfInvoiceCkbgdFpZzService.QueryAllZZ(condition, this.NMax, 1, out nMax);
                        _guidanceInvoiceCkbgdFpZz.ForEach(f =>
                        {
                            int tmpVal = 0;
                            if (StaticConstant.csUnSelectGdFpStatus != "3"
                                && ((StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim()) && StaticConstant.csUnSelectGdFpStatus.Contains("1"))
                                || (!StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim())
                                && !StaticConstant.csUnSelectGdFpStatus.Contains("1"))))
                            {
                                tmpVal = 1;
                            }
                            if (dicValue.ContainsKey(string.Concat(f.BgdNoShow, StaticConstant.csUnderline, f.RelatedInvoiceNo)))
                            {
                                Selected dk = dicValue[string.Concat(f.BgdNoShow, StaticConstant.csUnderline, f.RelatedInvoiceNo)];
                                dk.AllNum++;
                                dk.AllValue += tmpVal;
                                dk.AllGdVal += f.Invoice;
                            }
                            else
                            {
                                Selected dk = new Selected();
                                dk.AllNum = 1;
                                dk.AllValue = tmpVal;
                                dk.AllGdVal = f.Invoice;
                                dicValue.Add(string.Concat(f.BgdNoShow, StaticConstant.csUnderline, f.RelatedInvoiceNo), dk);
                            }
                        });
                        foreach (Selected p in Giddtm.SelectMany(b => b.Value))
                        {
                            p.Selected = true;
                        }
                        ALLGIDopenGIC(Giddtm, "0");
                    }
                    AllNumCountSet(allValue, allCount, allCkpage);
                }
                else//明细分开查询
                {
                    // SelectedDC is emptied first so keys from a previous query neither remain nor
                    // collide with the new rows.
                    this.SelectedDC.Clear();
                    if (BaseDanType == BaseDantype.Dkfp)
                    {
                        var _guidanceInvoiceCkbgd = GuidanceOfInvoiceViewModel.instance.CkbgdService.QueryAll(condition, this.NMax, 1, out nMax);
                        _guidanceInvoiceCkbgd.ForEach(f =>
                       {
                           {
                               // Each Dkfp row is stored under the same underline-joined
                               // three-part key used for grouping above.
                               this.SelectedDC.Add(f.BgdNoShow + StaticConstant.csUnderline + f.NxdNoShow + StaticConstant.csUnderline + f.CfNoShow
                                    , f);
                           }
                       });
                        // CountValue works over the collected rows and writes the value, count and
                        // page totals that are then passed to AllNumCountSet.
                        GuidanceOfInvoiceViewModel.instance.CkbgdService.CountValue(this.SelectedDC.Values, out allValue, out allCount, out allCkpage);
                    }
                    else
                    {
                        var _guidanceInvoiceCkbgdFpZz = ((GuidanceOfInvoiceViewModel)GuidanceOfInvoiceViewModel.instance).GuindanceOfInvoiceCkbgdFpZzService.QueryAllZZ(condition, this.NMax, 1, out nMax);
                        _guidanceInvoiceCkbgdFpZz.ForEach(f =>
                        {
                            {
                                // ZZ rows are keyed with csSlash between BgdNoShow and
                                // RelatedInvoiceNo, unlike the underline key used in the grouping
                                // branch.
                                this.SelectedDC.Add(f.BgdNoShow + StaticConstant.csSlash + f.RelatedInvoiceNo, f);
                            }
                        });
                        ((GuidanceOfInvoiceViewModel)GuidanceOfInvoiceViewModel.instance).GuindanceOfInvoiceCkbgdFpZzService.CountValue(this.SelectedDC.Values, out allValue, out allCount, out allCkpage);
                    }
                    AllNumCountSet(allValue, allCount, allCkpage);
                }
            }
            catch (Exception ex)
            {
                // Any failure in either branch is logged with the method tag and swallowed, so the
                // task ends normally and the finally block still lowers WaitImg.
                ElraDor.LoggerHelper.Error("DkfpDisplayDataViewModel-QueryDataAll-" + ex.ToString());
            }
            finally
            {
                this.WaitImg = false;
            }
        }

        /// <summary>
        /// Rebuilds the selection summary from a map of group key to items; isSearch "1" leaves
        /// GIDcheckedNum unchanged and only recomputes the total.
        /// </summary>
        private void ALLGIDopenGIC(Dictionary<string, List<Selected>> value, string isSearch)
        {
            // Each group becomes "prefix:count", where prefix is the key text before the first '_'
            // and count is its selected items; groups are joined by spaces and one fixed label is
            // replaced by another. Keys "A_x" with 2 selected and "B_y" with 1 give "A:2 B:1".
            if(isSearch!="1")
            this.GIDcheckedNum = this.GIDcheckedNum = string.Join(" ", value.Select(b => $"{b.Key.Split('_')[0]}:{b.Value.Count(c => c.Selected)}".Replace("数电发票预留", "未归集数电发票")));
            // Sums Invoice over selected items in all groups; with no selected items the sum is 0.
            this.AllcheckedValue = value.SelectMany(b => b.Value.Where(c => c.Selected)).Sum(g => g.Invoice);
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="condition"></param>
        public void QueryData(string condition, bool queryControl)
        {
            try
            {
                // When IsOpenBusy is set and IsSame(condition) holds, the method returns before
                // touching WaitImg, dtStatus or SelectedDC.
                if (IsOpenBusy && IsSame(condition)) return;
                this.WaitImg = true;
                // The current IsAllSelect value is kept in the isAllSelect field before the
                // property is reset to rzlsGlb.T_Bz0.
                isAllSelect = IsAllSelect;
                IsAllSelect = rzlsGlb.T_Bz0;
                int nMax = 0;
                if (string.IsNullOrEmpty(condition))
                {
                    condition = WhereStr;
                }
                DispatcherHelper.Invoke(() =>
                {
                    this.dtStatus.Rows.Clear();
                });
                this.SelectedDC.Clear();
                // The service returns the totals as a tuple of amount, count and page values and
                // updates nMax through ref, using VmModeId.
                Tuple<decimal, int, int> value = fetchGuindanceOfInvoiceCkbgdFpZzService.DzDataListValue(condition, ref nMax, VmModeId);
                var allValue = value.Item1; var allCount = value.Item2; var allCkpage = value.Item3;
                WaitImg = false;
            }
            catch (Exception ex)
            {
                ElraDor.LoggerHelper.Error("DkfpDisplayDataViewModel-QueryData：" + ex.ToString());
            }
            finally
            {
                this.WaitImg = false;
            }
        }


        /// <summary>
        /// 查询所有的组成
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="queryControl"></param>
        private void QueryAllConsistOf(string condition, bool queryControl)
        {
            int nMax = 0;
            int allValue = 0, allCount = 0, allCkpage = 0;
            List<GuidanceInvoiceCkbgd> _guidanceInvoiceCkbgd = new List<GuidanceInvoiceCkbgd>();
            List<GuindanceInvoiceCkbgdFpZzModel> _guidanceInvoiceCkbgdFpZz = new List<GuindanceInvoiceCkbgdFpZzModel>();
            // Only the list matching BaseDanType is filled; the other stays an empty list, so the
            // later ForEach calls never see null.
            if (BaseDanType == BaseDantype.Dkfp)
                _guidanceInvoiceCkbgd = GuidanceOfInvoiceViewModel.instance.CkbgdService.QueryAll(condition, this.NMax, 1, out nMax);
            else
                _guidanceInvoiceCkbgdFpZz = ((GuidanceOfInvoiceViewModel)GuidanceOfInvoiceViewModel.instance).GuindanceOfInvoiceCkbgdFpZzService.QueryAllZZ(condition, this.NMax, 1, out nMax);
            // The grouping here matches QueryDataAllDtPages, except that keys are built with +
            // rather than string.Concat.
            if (ConsistOfInvoice == StaticConstant.csConsistOfCkrqAndDk)//查询所有
            {
                Dictionary<string, Selected> dicValue = new Dictionary<string, Selected>();
                if (BaseDanType == BaseDantype.Dkfp)
                {
                    _guidanceInvoiceCkbgd.ForEach(f =>
                   {
                       int tmpVal = 0;
                       if (StaticConstant.csUnSelectGdFpStatus != "3"
                            && ((StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim()) && StaticConstant.csUnSelectGdFpStatus.Contains("1"))
                            || (!StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim())
                            && !StaticConstant.csUnSelectGdFpStatus.Contains("1"))))
                       {
                           tmpVal = 1;
                       }
                       if (dicValue.ContainsKey(f.BgdNoShow + StaticConstant.csUnderline + f.NxdNoShow + StaticConstant.csUnderline + f.CfNoShow))
                       {
                           Selected dk = dicValue[f.BgdNoShow + StaticConstant.csUnderline + f.NxdNoShow + StaticConstant.csUnderline + f.CfNoShow];
                           dk.AllNum++;
                           dk.AllValue += tmpVal;
                           dk.AllGdVal += f.Invoice;
                       }
                       else
                       {
                           Selected dk = new Selected();
                           dk.AllNum = 1;
                           dk.AllValue = tmpVal;
                           dk.AllGdVal = f.Invoice;
                           dicValue.Add(f.BgdNoShow + StaticConstant.csUnderline + f.NxdNoShow + StaticConstant.csUnderline + f.CfNoShow, dk);
                       }
                   });
                    // SelectedDC is emptied in the grouping branch too, so detail rows from an
                    // earlier query do not linger.
                    SelectedDC.Clear();
                    foreach (Selected p in Giddtm.SelectMany(b => b.Value))
                    {
                        p.Selected = true;
                    }
                    ALLGIDopenGIC(Giddtm, "0");
                }
                else
                {
                    _guidanceInvoiceCkbgdFpZz.ForEach(f =>
                    {
                        int tmpVal = 0;

                        if (StaticConstant.csUnSelectGdFpStatus != "3"
                             && ((StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim()) && StaticConstant.csUnSelectGdFpStatus.Contains("1"))
                             || (!StaticConstant.csSignGdFpStatus.Contains(f.KprStatusShow.ToString().Trim())
                             && !StaticConstant.csUnSelectGdFpStatus.Contains("1"))))
                        {
                            tmpVal = 1;
                        }
                        if (dicValue.ContainsKey(f.BgdNoShow + StaticConstant.csUnderline + f.RelatedInvoiceNo))
                        {
                            Selected dk = dicValue[f.BgdNoShow + StaticConstant.csUnderline + f.RelatedInvoiceNo];
                            dk.AllNum++;
                            dk.AllValue += tmpVal;
                            dk.AllGdVal += f.Invoice;
                        }
                        else
                        {
                            Selected dk = new Selected();
                            dk.AllNum = 1;
                            dk.AllValue = tmpVal;
                            dk.AllGdVal = f.Invoice;
                            dicValue.Add(f.BgdNoShow + StaticConstant.csUnderline + f.RelatedInvoiceNo, dk);
                        }
                    });
                    SelectedDC.Clear();
                    foreach (Selected p in  Giddtm.SelectMany(b=>b.Value))
                    {
                        p.Selected = true;
                    }
                    ALLGIDopenGIC(Giddtm, "0");
                }
                AllNumCountSet(allValue, allCount, allCkpage);

            }
            else//明细分开查询
            {
                // The detail branch fills SelectedDC but does not call CountValue, so
                // AllNumCountSet receives the zero-initialised totals.
                SelectedDC.Clear();
                if (BaseDanType == BaseDantype.Dkfp)
                {
                    _guidanceInvoiceCkbgd.ForEach(f =>
                    {
                        {
                            this.SelectedDC.Add(f.BgdNoShow + StaticConstant.csUnderline + f.NxdNoShow + StaticConstant.csUnderline + f.CfNoShow
                                , f);
                        }
                    });
                    foreach (Selected p in Giddtm.SelectMany(b => b.Value))
                    {
                        p.Selected = true;
                    }
                    ALLGIDopenGIC(Giddtm, "0");
                }
                else
                {
                    _guidanceInvoiceCkbgdFpZz.ForEach(f =>
                    {
                        {
                            this.SelectedDC.Add(f.BgdNoShow + StaticConstant.csSlash + f.RelatedInvoiceNo, f);
                        }
                    });
                    foreach (Selected p in Giddtm.SelectMany(b => b.Value))
                    {
                        p.Selected = true;
                    }
                    ALLGIDopenGIC(Giddtm, "0");
                }
                AllNumCountSet(allValue, allCount, allCkpage);
            }
        }

        /// <summary>
        /// 取得查询所有的状态总和
        /// </summary>
        private void GetStatusAll()
        {
            try
            {
                // Sums the csCount column over the status rows whose csFieldNum equals csAllCount;
                // rows with counts 3 and 5 give nAll 8, and no matching rows give 0.
                int count = dtStatus.AsEnumerable().Where(f => f.Field<string>(StaticConstant.csFieldNum).Equals(StaticConstant.csAllCount)).Sum(f => f.Field<int>(StaticConstant.csCount));
                nAll = count;
                // Setting CsAllAndNoIsreadingStatus to 1 and WaiteShowVal to false ends the
                // waiting state after the sum.
                CsAllAndNoIsreadingStatus = 1;
                WaiteShowVal = false;

            }
            catch (Exception ex)
            {
                // The same flags are set on failure so the waiting state still ends when a field
                // read throws, for example on a null csFieldNum value.
                CsAllAndNoIsreadingStatus = 1;
                WaiteShowVal = false;
                ElraDor.LoggerHelper.Error("DkfpDisplayDataViewModel-GetStatusAll：" + ex.ToString());
            }
        }
    }
}
