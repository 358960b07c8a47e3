/*
 * Links the day's export declaration rows (HWCKSB, issue date DateOfIssue) that still lack their
 * link numbers to the same day's customs declarations (CKBGD) and ledger rows (CKKJDL), then
 * reports the day's unmatched outward invoices on BallEntity2. Both source tables are read once
 * and searched in memory. Each HWCKSB row yields generated update statements, which are collected
 * in batches of 50 and run together in one ExcuteSql call. A second query then fills what is still
 * blank by grouping rows that are already linked. Cancellation is checked between phases, and the
 * ball's color is built up in _ballColorEnum and applied only in the finally block of an
 * uncancelled run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.CustomsDeclaration;
using DetailEntities.SC;
using Entities.InvoiceEntities;
using System.Windows;
using Newtonsoft.Json;
using System.Xml.Serialization;
using CaldaNia;
using Newtonsoft.Json.Linq;
using ElraDor;
using System.Web;

#pragma warning disable 168   // 屏蔽 “从未使用过的变量 ex” 
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 出口核注清单
    /// </summary>
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string DecryptString(int id)
        {
            // Every format string and label text in this partial comes through this lookup by
            // number, so the numbers act as keys: changing one number changes which text is used,
            // and no text is held in this file.
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// 生成出口核注清单回执关联关系表
        /// </summary>
        public void ExportInvoiceCheck(CancellationTokenSource CancellationTokenNew)
        {
            // Rows are gathered locally and handed to BallEntity2.ItemsSource only in the finally
            // block, so a cancelled run leaves the ball's previous rows in place, and the catch
            // block can replace everything with a single error row.
            var ballInformationDataBases = new ObservableCollection<BallInformationDataBase>();
            try
            {
                #region 清单部分
                // The ball starts its Go action in green before any work; the calling thread then
                // blocks for one second before _ballColorEnum is seeded with green, the color kept
                // unless the invoice count or an exception changes it.
                ChangeBallActionAndColor(BallEntity2, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Green);

                if (!isZeroDeclaration)
                {
                    // Only rows of the issue date with ZCBH, YDNO and BGDNO all blank are taken,
                    // so rows linked on an earlier run are not touched again.
                    var ckbghzgxlbList = _baseTool.QueryDetailsTable<hwcksb_info>("HWCKSB",
                        string.Format("SELECT * FROM HWCKSB WHERE KJDATE = '{0}' AND ZCBH = '' AND YDNO = '' AND BGDNO = ''", DateOfIssue));
                    if (ckbghzgxlbList.Count > 0)
                    {
                        // Both lists match KJDATE by calendar day (DATEDIFF in days equals 0), so
                        // the time part of KJDATE does not matter; they are loaded once here and
                        // then searched for every row of the loop.
                        var ckrkgd = (List<CustomsDeclarationForExport>)_baseTool.SelectAllCkbgdData<CustomsDeclarationForExport>("CKBGD",
                                                                          string.Format("WHERE DATEDIFF(DAY,KJDATE,'{0}') = 0",
                                                                              DateOfIssue));

                        var kjdlList = (List<kjdl_info>)_baseTool.SelectAllCkbgdDataDlzm<kjdl_info>("CKKJDL",
                            string.Format("WHERE DATEDIFF(DAY,KJDATE,'{0}') = 0",
                                DateOfIssue));

                        // j, num and num2 are raised together on every row, so they always hold
                        // the same value and all three builders flush on the same rows: with 120
                        // rows, after rows 50 and 100, and the last 20 are added after the loop.
                        var j = 0;
                        var num = 0;
                        var num2 = 0;
                        StringBuilder stringBuilder = new StringBuilder();
                        StringBuilder stringBuilderToal = new StringBuilder();
                        StringBuilder stringBuilderToal_KJ = new StringBuilder();
                        var updateSableList = new List<string>();
                        var updateSableList_Toal = new List<string>();
                        var updateSableList_Toal_KJ = new List<string>();
                        foreach (var ckbgdHZGXLB in ckbghzgxlbList)
                        {
                            num++;
                            j++;
                            num2++;

                            // A row with FCDNO is linked by its declaration number when CM_NO is
                            // blank, and otherwise by its ledger number. Both of these updates go
                            // to the Toal and KJ batches, not to the YD batch.
                            if (!string.IsNullOrEmpty(ckbgdHZGXLB.FCDNO))
                            {
                                if (string.IsNullOrEmpty(ckbgdHZGXLB.CM_NO))
                                {
                                    // BGDBH is compared on its first 18 characters only: a
                                    // 20-character value matches a CKBGD BGDNO equal to its first
                                    // 18, while a value of 18 or fewer characters is compared
                                    // whole.
                                    var bgdNo = ckbgdHZGXLB.BGDBH.Length > 18 ? ckbgdHZGXLB.BGDBH.Substring(0, 18) : ckbgdHZGXLB.BGDBH;
                                    var zcbh = ckrkgd.Where(cust => cust.BGDNO == bgdNo); //报关单
                                    if (zcbh.Any())
                                    {
                                        stringBuilderToal.Append(_baseTool.UpdateHwckTableToal(ckbgdHZGXLB.FCDNO, bgdNo));
                                    }
                                }
                                else if (kjdlList.Count(ledger => ledger.LEDGER_NO == ckbgdHZGXLB.CM_NO) > 0)
                                {
                                    stringBuilderToal_KJ.Append(_baseTool.UpdateHwckTableFcdNoKJNO(ckbgdHZGXLB.FCDNO, ckbgdHZGXLB.CM_NO));
                                }
                            }
                            else if (!string.IsNullOrEmpty(ckbgdHZGXLB.CM_NO))
                            {
                                // Without FCDNO but with CM_NO, the BGDNO of the first ledger row
                                // whose LEDGER_NO equals CM_NO is written to the row by its ID; a
                                // CM_NO with no ledger row produces no statement.
                                var ledgerList = kjdlList.Where(ledger => ledger.LEDGER_NO == ckbgdHZGXLB.CM_NO);
                                if (ledgerList.Any())
                                {
                                    stringBuilder.Append(_baseTool.UpdateHwckTableYD(ledgerList.First().BGDNO, ckbgdHZGXLB.ID));
                                }
                            }
                            else
                            {
                                // With neither FCDNO nor CM_NO, BGDBH is compared untruncated, so
                                // a BGDBH longer than 18 characters matches here only if CKBGD
                                // holds the full value.
                                var customsList = ckrkgd.Where(cust => cust.BGDNO == ckbgdHZGXLB.BGDBH);
                                if (customsList.Any())
                                {
                                    stringBuilder.Append(_baseTool.UpdateHwckTableYD(customsList.First().BGDNO, ckbgdHZGXLB.ID));
                                }
                            }

                            // This runs for every row whatever branch was taken above.
                            // Convert.ToDateTime on kp_date's string form throws for a value it
                            // cannot parse, which sends the whole run to the catch block and turns
                            // the ball red.
                            if (NeedUpdateKpDate())
                            {
                                var invoiceList = ckrkgd.Where(cust => cust.BGDNO == ckbgdHZGXLB.BGDBH);
                                if (invoiceList.Any())
                                {
                                    stringBuilder.Append(_baseTool.UpdateHwckTableKpDate(
                                        Convert.ToDateTime(invoiceList.First().kp_date.ToString()).ToString(DecryptString(18836)),
                                        ckbgdHZGXLB.ID));
                                }
                            }

                            // A flush on a row that added nothing to a builder still adds an empty
                            // string to that batch list.
                            if (j % 50 == 0)
                            {
                                updateSableList.Add(stringBuilder.ToString());
                                stringBuilder.Clear();
                            }
                            if (num % 50 == 0)
                            {
                                updateSableList_Toal.Add(stringBuilderToal.ToString());
                                stringBuilderToal.Clear();
                            }
                            if (num2 % 50 == 0)
                            {
                                updateSableList_Toal_KJ.Add(stringBuilderToal_KJ.ToString());
                                stringBuilderToal_KJ.Clear();
                            }
                        }
                        if (stringBuilder.Length > 0)
                        {
                            updateSableList.Add(stringBuilder.ToString());
                        }
                        if (stringBuilderToal.Length > 0)
                        {
                            updateSableList_Toal.Add(stringBuilderToal.ToString());
                        }
                        if (stringBuilderToal_KJ.Length > 0)
                        {
                            updateSableList_Toal_KJ.Add(stringBuilderToal_KJ.ToString());
                        }

                        // Statements run in this order: YD and kp-date batches first, then the
                        // Toal batch, then the KJ batch, all in the single ExcuteSql call below.
                        updateSableList.AddRange(updateSableList_Toal);
                        updateSableList.AddRange(updateSableList_Toal_KJ);
                        
                        if (updateSableList.Count > 0)
                        {
                            _baseTool.ExcuteSql(updateSableList);
                        }
                    }

                    // The re-read comes after the updates above and, unlike the first query, does
                    // not require YDNO to be blank, so rows given a YDNO in the first pass are
                    // included if ZCBH and BGDNO are still blank.
                    ckbghzgxlbList = _baseTool.QueryDetailsTable<hwcksb_info>("HWCKSB", string.Format("SELECT * FROM HWCKSB WHERE KJDATE = '{0}' AND ZCBH = '' AND BGDNO = ''", DateOfIssue));
                    if (ckbghzgxlbList.Any())
                    {
                        StringBuilder sbBgdNo = new StringBuilder();
                        StringBuilder sbCuscod = new StringBuilder();
                        Dictionary<string, string> dicBgdNo = new Dictionary<string, string>();
                        Dictionary<string, string> dicCuscod = new Dictionary<string, string>();
                        List<string> updateByCm = new List<string>();

                        // The query already requires BGDNO to be blank, so this keeps every row.
                        // Each row's CM_NO is gathered by row ID; a repeated ID makes
                        // Dictionary.Add throw and ends the run in the catch block.
                        var ckbghzgxlbBgdNoList = ckbghzgxlbList.Where(bgdno => String.IsNullOrEmpty(bgdno.BGDNO));
                        var hwckbBgdNoList = ckbghzgxlbBgdNoList as IList<hwcksb_info> ?? ckbghzgxlbBgdNoList.ToList();
                        if (hwckbBgdNoList.Any())
                        {
                            foreach (var hwcksbInfo in hwckbBgdNoList)
                            {
                                sbCuscod.Append(string.Format(DecryptString(187602), hwcksbInfo.CM_NO));
                                dicCuscod.Add(hwcksbInfo.ID, hwcksbInfo.CM_NO);
                            }
                        }

                        // Rows with a blank CUSCOD give their BGDBH, cut to 18 characters as in
                        // the first pass, keyed by row ID in dicBgdNo.
                        var ckbghzgxlbCuscodNoList = ckbghzgxlbList.Where(cuscod => string.IsNullOrEmpty(cuscod.CUSCOD));
                        var hwckbCuscodNoList = ckbghzgxlbCuscodNoList as IList<hwcksb_info> ?? ckbghzgxlbCuscodNoList.ToList();
                        if (hwckbCuscodNoList.Any())
                        {
                            foreach (var hwcksbInfo in hwckbCuscodNoList)
                            {
                                var bgdNo = hwcksbInfo.BGDBH.Length > 18 ? hwcksbInfo.BGDBH.Substring(0, 18) : hwcksbInfo.BGDBH;
                                sbBgdNo.Append(string.Format(DecryptString(187602), bgdNo));
                                dicBgdNo.Add(hwcksbInfo.ID, bgdNo);
                            }
                        }
                        
                        // The where clause is chosen by which list has entries (both, only
                        // declaration numbers, or only CM_NO values) and then used in a query of
                        // the same issue date.
                        if (sbBgdNo.Length >= 1 || sbCuscod.Length >= 1)
                        {
                            string whereStr = string.Empty;
                            if (sbBgdNo.Length > 0 && sbCuscod.Length > 0)
                            {
                                whereStr = string.Format(DecryptString(219362),
                                    sbCuscod.ToString().Substring(0, 1), sbBgdNo.ToString().Substring(0, 1));
                            }
                            else if (sbBgdNo.Length > 0)
                            {
                                whereStr = string.Format(DecryptString(219470),
                                    sbBgdNo.ToString().Substring(0, 1), DecryptString(17720));
                            }
                            else if (sbCuscod.Length > 0)
                            {
                                whereStr = string.Format(DecryptString(219524),
                                    sbCuscod.ToString().Substring(0, 1), DecryptString(17720));
                            }

                            ckbghzgxlbList = _baseTool.QueryDetailsTable<hwcksb_info>("HWCKSB",
                                string.Format(DecryptString(219554), DateOfIssue,
                                    whereStr));
                            if (ckbghzgxlbList.Any())
                            {
                                // Rows that already have a BGDNO are grouped by it. Each group
                                // collects the IDs of pending rows whose CM_NO equals that BGDNO,
                                // and adds one statement carrying the FCDNO of the group's first
                                // row. For example, pending IDs 7 and 9 with CM_NO A, against a
                                // group with BGDNO A, give one statement naming both IDs.
                                var ckbghzgxlbBgdNoGrpList =
                                    ckbghzgxlbList.Where(bgdno =>
                                        !String.IsNullOrEmpty(bgdno.BGDNO)).GroupBy(bgdno => bgdno.BGDNO);
                                if (ckbghzgxlbBgdNoGrpList.Any())
                                {
                                    foreach (var grpInfo in ckbghzgxlbBgdNoGrpList)
                                    {
                                        StringBuilder stringBuilder12 = new StringBuilder();
                                        foreach (var dicInfo in dicCuscod)
                                        {
                                            if (dicInfo.Value == grpInfo.Key)
                                            {
                                                stringBuilder12.Append(string.Format(DecryptString(187602), dicInfo.Key));
                                            }
                                        }

                                        updateByCm.Add(string.Format(DecryptString(219652),
                                            grpInfo.First().FCDNO,
                                            stringBuilder12.ToString().Substring(0, 1)));
                                    }
                                }

                                // This mirrors the grouping above: groups are keyed by CUSCOD and
                                // matched against the cut declaration numbers kept in dicBgdNo.
                                var ckbghzgxlbCuscodNoGrpList =
                                    ckbghzgxlbList.Where(cuscod =>
                                        !String.IsNullOrEmpty(cuscod.CUSCOD)).GroupBy(bgdno => bgdno.CUSCOD);
                                if (ckbghzgxlbCuscodNoGrpList.Any())
                                {
                                    foreach (var grpInfo in ckbghzgxlbCuscodNoGrpList)
                                    {
                                        StringBuilder stringBuilder12 = new StringBuilder();
                                        foreach (var dicInfo in dicBgdNo)
                                        {
                                            if (dicInfo.Value == grpInfo.Key)
                                            {
                                                stringBuilder12.Append(string.Format(DecryptString(187602), dicInfo.Key));
                                            }
                                        }

                                        updateByCm.Add(string.Format(DecryptString(219652),
                                            grpInfo.First().FCDNO,
                                            stringBuilder12.ToString().Substring(0, 1)));
                                    }
                                }

                                if (updateByCm.Count > 0)
                                {
                                    _baseTool.ExcuteSql(updateByCm);
                                }
                            }
                        }
                    }
                }
                #endregion

                // A return inside the try still runs the finally block, which publishes nothing
                // once cancellation has been requested.
                if (CancellationTokenNew.IsCancellationRequested) return;

                if (!isZeroDeclaration)
                {
                    // WinCauseDescriptionCount is refreshed from the list right after it is
                    // replaced, so both hold the same count whichever branch ran.
                    WinCauseDescriptionList = new ObservableCollection<OutwardInvoice>(
                        _baseTool.SelectHwckXxbqCount<OutwardInvoice>(DateOfIssue));
                }
                else
                {
                    WinCauseDescriptionList = new ObservableCollection<OutwardInvoice>();
                }
                WinCauseDescriptionCount = WinCauseDescriptionList.Count;

                if (CancellationTokenNew.IsCancellationRequested) return;

                // The first row shows TotalInvoiceCount in green. The second row turns orange, and
                // shows the count and the link, only when unmatched invoices exist.
                ballInformationDataBases.Add(NewBallInformation(DecryptString(187402),
                    string.Concat(TotalInvoiceCount, DecryptString(5228)), BallColorEnum.Green, null));
                if (WinCauseDescriptionList.Count > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Orange);
                    ballInformationDataBases.Add(NewBallInformation(DecryptString(187418),
                        string.Concat(WinCauseDescriptionList.Count, DecryptString(5228)), BallColorEnum.Orange, null));
                    // The link is only switched on here; the green branch does not hide a link
                    // shown by an earlier run.
                    BallEntity2.LinkVisibility = System.Windows.Visibility.Visible;
                    BallEntity2.LinkText = DecryptString(76734);
                }
                else
                {
                    ballInformationDataBases.Add(NewBallInformation(DecryptString(187418), DecryptString(219782), BallColorEnum.Green, null));
                }
            }
            catch (Exception ex)
            {
                // Any exception in either phase lands here: the color becomes red, the error is
                // logged, and the collected rows are replaced by one row holding CatchErrorMsg.
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);
                WriteErrorLog(ex, DecryptString(36706));

                ballInformationDataBases.Clear();
                ballInformationDataBases.Add(NewBallInformation(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity2.ItemsSource = ballInformationDataBases;
                    ChangeBallActionAndColor(BallEntity2, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // BallColor is held as a string, so red is tested by name. A red finish
                    // cancels the class's own CancellationToken, not the one passed in, and resets
                    // the main window's progress value to 0.
                    if (BallEntity2.BallColor == BallColorEnum.Red.ToString())
                    {
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0d;
                        IntegrationPlatViewModel.instance.ProgressText = DecryptString(184532);
                    }
                }
            }
        }
    }
}
