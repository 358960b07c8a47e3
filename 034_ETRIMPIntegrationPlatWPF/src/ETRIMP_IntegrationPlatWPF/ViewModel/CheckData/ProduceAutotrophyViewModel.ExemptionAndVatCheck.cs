/*
 * Runs two check steps, each driving one status ball. ExemptionAndRefundOtherCheck drives
 * BallEntity3 and VatCheck drives BallEntity5. Each step marks its ball as running and green, then
 * runs a series of queries and updates through intelligentReportDataCheck for DateOfIssue,
 * building result rows in a local collection. Rows and the final color reach the ball only in the
 * finally block, and only when cancellation was not requested. The shared _ballColorEnum field
 * holds the worst color reached so far, and once set to red it is not set back. If the ball's
 * Content matches the red color name, the shared CheckDataBase.CancellationToken is cancelled and
 * the progress display is reset.
 */
using CertificationEntities.SC;
using DetailEntities;
using DetailEntities.SC;
using ElraDor.Helper;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Works in stages, most of them skipped for a zero declaration. The token is checked
        /// between stages; an early return still passes through finally, which then writes nothing
        /// to BallEntity3, so a cancelled run leaves no partial results on screen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExemptionAndRefundOtherCheck(CancellationTokenSource CancellationTokenNew)
        {
            // Rows gather here and reach BallEntity3.ItemsSource only in finally. The catch block
            // clears the collection so an error shows a single row.
            ObservableCollection<BallInformationDataBase> ItemsSourceData = new ObservableCollection<BallInformationDataBase>();
            try
            {
                // The ball is started as running green, and the call blocks the thread for one
                // second. SetBallColor's result seeds _ballColorEnum, and the red checks below
                // compare against that field.
                ChangeBallActionAndColor(BallEntity3, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Green);
                int count1 = 0;
                int count = 0;
                // ExecuteFlag1 is set only when check-list data exists and the count comparison
                // passes, or when the declaration is zero. It gates the check-list summary row
                // near the end.
                bool ExecuteFlag1 = false;
                bool ExemptionFlag = false;
                StepCaptionCaT = new StringBuilder();

                //定义进度条
                int isCheckJumpProgress = 0;
                // This block covers serial-number marking, the duplicate checks and the CMCODE
                // lookup, and runs only for a non-zero declaration. isCheckJumpProgress, declared
                // just above, starts at 0 and is passed through NoNormalDeclarantInfo and
                // BgdbsData, which each return the updated value.
                if (!isZeroDeclaration)
                {
                    ExemptionFlag = intelligentReportDataCheck.GetExemptionFlag();
                    List<cmdy_info> data_source = intelligentReportDataCheck.QueryCmdyListSC<cmdy_info>(DateOfIssue).ToList();
                    // The scalar is converted to text and left-padded with '0' to four characters.
                    // For example, "7" becomes "0007", while a value already four or more
                    // characters long is kept as is.
                    string lsh = intelligentReportDataCheck.ExecteScalar("SC_SEL_CMCODE", string.Format("{0}", DateOfIssue)).ToString().PadLeft(4, '0');
                    List<string> strsql = new List<string>();
                    data_source.ForEach(d =>
                    {
                        // Rows whose FYGBBZ1 is already "1" are skipped, so rerunning the check
                        // does not rewrite them. For the others, ftlsh joins "MME", the first
                        // three characters of djxh, lsh, "-" and TXXH padded to six digits. With
                        // djxh starting "123", lsh "0007" and TXXH "45", that gives
                        // "MME1230007-000045". A djxh shorter than three characters makes
                        // Substring throw, which ends in the catch block.
                        if (d.FYGBBZ1 != "1")
                        {
                            string ftlsh = "MME" + DateOfIssue.djxh.Substring(0, 3) + lsh + "-" + (d.TXXH ?? "").PadLeft(6, '0');
                            // Single quotes are doubled so each value fits inside an SQL string
                            // literal, and a null DJXH or CMCODE becomes an empty literal. The
                            // statements are collected and sent together below.
                            strsql.Add("update  ABP_DAN_CMDYUSER set FYGBBZ1='1',FYGBBZ3='" + ftlsh.Replace("'", "''") + "' where DJXH='" + (DateOfIssue.djxh ?? "").Replace("'", "''") + "' and CMCODE = '" + (d.CMCODE ?? "").Replace("'", "''") + "'");
                        }
                    });
                    // ExcuteSql is called only when at least one row needed marking.
                    if (strsql.Count > 0)
                    {
                        intelligentReportDataCheck.ExcuteSql(strsql);
                    }
                    intelligentReportDataCheck.CheckSerialNumberRepeat(DateOfIssue, ExemptionFlag);
                    intelligentReportDataCheck.CheckRepeatEnterprise(DateOfIssue, ExemptionFlag);
                    // The shared infoCollections is cleared here, so the counts that follow
                    // reflect only this run.
                    infoCollections.Clear();
                    if (ExemptionFlag)
                    {
                        // One marker with SC_LSH "1" and SC_CMCODE "0" is added per returned row.
                        // Only the number of rows matters; for example, three rows make count1
                        // equal 3.
                        List<hwcksb_info> ckBnshInfo = intelligentReportDataCheck.IsExistCkBnshInfo(DateOfIssue).ToList();
                        ckBnshInfo.ForEach(p =>
                        {
                            infoCollections.Add(new SerialNumberToRepeatEntity { SC_LSH = "1", SC_CMCODE = "0" });
                        });
                    }
                    else
                    {
                        // When the flag is false, the records are deleted instead and no markers
                        // are added.
                        intelligentReportDataCheck.DeleteCkBnshInfo(DateOfIssue);
                    }
                    count1 = infoCollections.Count(t => t.SC_LSH == "1");
                    if (count1 > 0)
                    {
                        // Red is set only once. The same guard recurs below.
                        if (_ballColorEnum != BallColorEnum.Red)
                        {
                            _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                        }
                        ItemsSourceData.Add(AddNewRowsToDataGridView("流水号重复的数量：", count1 + " 项", BallColorEnum.Red, "项"));
                    }
                    if (CancellationTokenNew.IsCancellationRequested)
                    {
                        return;
                    }
                    // Each tgbs_info row passes through NoNormalDeclarantInfo, which accumulates
                    // into isCheckJumpProgress.
                    if (intelligentReportDataCheck.CheckingCount(DateOfIssue) > 0)
                    {
                        var Sc_tgbs_info_list = intelligentReportDataCheck.SelectTgbsCJData<tgbs_info>(DateOfIssue);
                        foreach (var item in Sc_tgbs_info_list)
                        {
                            isCheckJumpProgress = intelligentReportDataCheck.NoNormalDeclarantInfo(item, DateOfIssue, isCheckJumpProgress);
                        }
                    }
                    isCheckJumpProgress = intelligentReportDataCheck.BgdbsData(DateOfIssue, isCheckJumpProgress);
                    if (CancellationTokenNew.IsCancellationRequested)
                    {
                        return;
                    }
                    //CMCODE是否在报关单中查询到
                    if (checkFxViewableCountSum > 0)
                    {
                        // Runs only when checkFxViewableCountSum is positive, and adds one marker
                        // with SC_CMCODE "1" per returned row.
                        List<hwcksb_info> inBadzCmcode = intelligentReportDataCheck.SelectNotInCmdyCmcodeInfo(DateOfIssue);
                        inBadzCmcode.ForEach(p =>
                        {
                            infoCollections.Add(new SerialNumberToRepeatEntity { SC_LSH = "0", SC_CMCODE = "1" });
                        });
                        // The earlier markers carry SC_CMCODE "0", so they are not included in
                        // this count.
                        int notInCount = infoCollections.Count(t => t.SC_CMCODE == "1");
                        if (notInCount > 0)
                        {
                            if (_ballColorEnum != BallColorEnum.Red)
                            {
                                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                            }
                            ItemsSourceData.Add(AddNewRowsToDataGridView("报关单中未查询到的数据：", notInCount + " 项", BallColorEnum.Red, ""));
                        }
                    }
                    if (CancellationTokenNew.IsCancellationRequested)
                    {
                        return;
                    }
                }
                #region  出口货物核注清单
                bool ExecuteFlag2 = false;
                // Unlike the block above, this check-list section also runs for a zero
                // declaration. ExecuteFlag2 records that check-list data exists and is tested
                // after this region.
                if (intelligentReportDataCheck.IsExistCheckListData())
                {
                    ExecuteFlag2 = true;
                    if (!isZeroDeclaration)
                    {
                        List<hwcksb_info> Bgds = intelligentReportDataCheck.SelectSCOutBadzDataRowsInfo(DateOfIssue) as List<hwcksb_info>;//报关单数据
                        List<hwcksb_info> Cks = intelligentReportDataCheck.SelectSCCkmxDataRowsInfo(DateOfIssue) as List<hwcksb_info>;
                        // Only the row counts are compared. With 10 Cks rows and 7 Bgds rows,
                        // cyCount is 3 and the ball turns red. When Cks has no more rows than
                        // Bgds, the comparison report runs instead and ExecuteFlag1 is set.
                        if (Cks.Count > Bgds.Count)
                        {
                            if (_ballColorEnum != BallColorEnum.Red)
                            {
                                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                            }
                            int cyCount = (Cks.Count - Bgds.Count);

                            // Except yields the distinct CMCODE values in Cks that are absent from
                            // Bgds. The number of messages can therefore differ from cyCount when
                            // codes repeat.
                            var dataArray = Cks.Select(ck => ck.CMCODE).Except(Bgds.Select(bgd => bgd.CMCODE)).ToList();
                            dataArray.ForEach(d =>
                            {
                                // One line is appended to lblMsgStrAppend per missing code. The
                                // field is not reset in this method, so the text accumulates
                                // across runs.
                                lblMsgStrAppend += "\r\n 【校验】 出口申报表内版本为：" + d.ToString() + "，找不到报关单！";
                            });
                            ItemsSourceData.Add(AddNewRowsToDataGridView("出口申报表未在报关单中查询到", cyCount + " 项", BallColorEnum.Red, "项"));
                        }
                        else
                        {
                            intelligentReportDataCheck.ApplicationForExportCertificateOfConformityContrastReportForm(DateOfIssue);
                            ExecuteFlag1 = true;
                        }
                    }
                    else
                    {
                        // With a zero declaration, the check-list data counts as passed without
                        // any comparison.
                        ExecuteFlag1 = true;
                    }
                }
                #endregion
                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }

                if (!isZeroDeclaration)
                {
                    // When IsExecuteFlag rejects ExecuteFlag2, a single red message row is built
                    // from the marker combinations. Otherwise ExecuteProcAsync runs for
                    // DateOfIssue.
                    if (!IsExecuteFlag(ExecuteFlag2))
                    {
                        int Count1 = infoCollections.Count(t => t.SC_LSH == "1" && t.SC_CMCODE == "1");//企业的备案表流水号和出口申报表cmcode重复
                        int Count2 = infoCollections.Count(t => t.SC_LSH == "1" && t.SC_CMCODE == "0");//企业的备案表流水号和出口明细申报表cmcode没有重复
                        int Count3 = infoCollections.Count(t => t.SC_LSH == "0" && t.SC_CMCODE == "1");//企业的备案表流水号没有和出口明细申报表cmcode重复
                        string QYMC = string.Empty;
                        // For example, with Count1=0, Count2=2 and Count3=1, QYMC starts as
                        // CatchErrorMsg and is then replaced by the matching-serial message. With
                        // Count1=1, Count2=0 and Count3=1, the second message gets the extra
                        // clause appended.
                        if (Count1 > 0 && Count2 > 0)
                        {
                            QYMC = "在备案表、申报表中没有查询到您输入的产品信息！";
                        }
                        else if (Count1 > 0 && Count2 < 1)
                        {
                            QYMC = "在备案表、出口明细中没有查询到您输入的产品信息！";
                        }
                        else
                        {
                            QYMC = CatchErrorMsg;
                        }

                        if (Count3 > 0)
                        {
                            if (QYMC == CatchErrorMsg)
                            {
                                QYMC = "企业的流水号与您提交的产品信息一致！";
                            }
                            else
                            {
                                QYMC = QYMC + "并且企业的流水号";
                            }
                        }
                        ItemsSourceData.Add(AddNewRowsToDataGridView(QYMC, "", BallColorEnum.Red));
                        if (_ballColorEnum != BallColorEnum.Red)
                        {
                            _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                        }
                    }
                    else
                    {
                        intelligentReportDataCheck.ExecuteProcAsync(DateOfIssue);
                    }
                }
                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }

                #region 校验结果展示wpf
                // The totals appear only when no error row was added earlier, so any red row
                // suppresses them and also skips the VAT import below. For a zero declaration, the
                // label "空报" replaces each scalar query.
                if (ItemsSourceData.Count() < 1)
                {
                    ItemsSourceData.Add(AddNewRowsToDataGridView("重证数量", isCheckJumpProgress + " 项", BallColorEnum.Green));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("累计金额", (!isZeroDeclaration ? intelligentReportDataCheck.ExecteScalar(DateOfIssue, "SC_SEL_CMCODE").ToString() + " 项" : "空报"), BallColorEnum.Green, ""));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("累计毛重", (!isZeroDeclaration ? intelligentReportDataCheck.ExecteScalar(DateOfIssue, "SC_SEL_TOTALRATE").ToString() + " 项" : "空报"), BallColorEnum.Green, ""));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("累计数量", (!isZeroDeclaration ? intelligentReportDataCheck.ExecteScalar(DateOfIssue, "SC_SEL_QXMLCODE").ToString() + " 项" : "空报"), BallColorEnum.Green, "项"));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("累计净重", (!isZeroDeclaration ? intelligentReportDataCheck.ExecteScalar(DateOfIssue, "SC_SEL_PQ").ToString() + " 项" : "空报"), BallColorEnum.Green, ""));
                    // The count is queried only for a non-zero declaration and shows 0 otherwise.
                    if (ExecuteFlag1)
                    {
                        count = !isZeroDeclaration ? intelligentReportDataCheck.Sc_Check_FxViewableCount(DateOfIssue) : 0;
                        ItemsSourceData.Add(AddNewRowsToDataGridView("核注清单（检验通过数据）", count + " 项", BallColorEnum.Green));
                    }
                    // The VAT import runs here only on the clean path. VatCheck also runs the
                    // import, unconditionally, at its own start.
                    intelligentReportDataCheck.ImportEnterpriseVatExamineEveryday(DateOfIssue);
                }
                else
                {
                    // On the failure path, the ball is made visible with "!" as its content, and
                    // its menu gets a command that does nothing.
                    BallEntity3.Visibility = Visibility.Visible;
                    BallEntity3.Content = "!";
                    BallEntity3.MenuVisibility = new RelayCommand(() =>
                    {

                    });
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception turns the ball red, is logged, and replaces all gathered rows with
                // the single CatchErrorMsg row.
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                ETRIMP_BusinessLogic.Common.NLogHelper.ImportErrorInfo(ex, "自动判断异常！！！！");
                ItemsSourceData.Clear();
                ItemsSourceData.Add(AddNewRowsToDataGridView(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // A cancelled run skips this block, so the gathered rows are discarded and the
                // ball is not marked finished.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity3.ItemsSource = ItemsSourceData;
                    ChangeBallActionAndColor(BallEntity3, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The cascade runs only when the ball's Content equals the text of
                    // BallColorEnum.Red. It cancels the shared CheckDataBase token, sets the
                    // progress bar to 0 and calls IsMoveProcessChart.
                    if (BallEntity3.Content == BallColorEnum.Red.ToString())
                    {
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.UpdateProgressBar(0.0);
                        IntegrationPlatViewModel.instance.IsMoveProcessChart("主动"); //注释--移动页面的顺序
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as above on BallEntity5. It imports the VAT data, refreshes the stored
        /// limit when no received data exists, then shows the first nsb_info row's amounts, or a
        /// red row when none exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void VatCheck(CancellationTokenSource CancellationTokenNew)
        {
            ObservableCollection<BallInformationDataBase> ItemsSourceData = new ObservableCollection<BallInformationDataBase>();
            try
            {
                ChangeBallActionAndColor(BallEntity5, ActionEnum.Go, BallColorEnum.Green);
                // Here the color is seeded before the one-second sleep, the reverse of the order
                // used for BallEntity3.
                _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                intelligentReportDataCheck.ImportEnterpriseVatExamineEveryday(DateOfIssue);
                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }

                // When received data exists, the nsb rows are only loaded. Otherwise the stored
                // first-import value is recomputed in the else branch.
                if (intelligentReportDataCheck.HK_IsHaveReceiveDataInfo(DateOfIssue) > 0)
                {
                    ObservableCollection<nsb_info> nsb_data = new ObservableCollection<nsb_info>(intelligentReportDataCheck.SelectNsbData<nsb_info>(DateOfIssue));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                    }), new object[0]);
                }
                else
                {
                    nsb_info nsb_Info = new nsb_info();
                    nsb_Info.syrq = DateOfIssue;
                    nsb_Info = intelligentReportDataCheck.SelectNsbData(nsb_Info);
                    // downage is the value from NsbFIRSTIMP minus the free-and-taxes total, with
                    // negative results stored as 0. For example, 1000 − 1200 stores 0, while 1000
                    // − 300 stores 700.
                    decimal downage = HsTax_PP.NsbFIRSTIMP(nsb_Info) - intelligentReportDataCheck.HK_GetFreeAndTaxes(DateOfIssue);
                    HsTax_PP.UpdateNsbFIRSTIMPAndFDYLX(nsb_Info, downage > 0 ? downage : 0.0M);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                    }), new object[0]);
                }

                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }
                // The rows are queried again after the possible update, so the displayed amounts
                // include it.
                IList<nsb_info> Nsb = intelligentReportDataCheck.SelectNsbData<nsb_info>(DateOfIssue);

                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }

                // Only the first row is shown. The format "#,0.00" groups thousands and keeps two
                // decimals, so 1234567.5 shows as "1,234,567.50".
                if (Nsb.Any())
                {
                    _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Green);
                    ItemsSourceData.Add(AddNewRowsToDataGridView("本期允许退(免)税", Nsb.First().ljtdssl.ToString("#,0.00"), BallColorEnum.Green));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("企业已享受的免税额", Nsb.First().ljtdssj.ToString("#,0.00"), BallColorEnum.Green));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("企业已享受的退税额", Nsb.First().ljtdse.ToString("#,0.00"), BallColorEnum.Green));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("本期累计数量合计", Nsb.First().bqdssl.ToString("#,0.00"), BallColorEnum.Green));
                    ItemsSourceData.Add(AddNewRowsToDataGridView("本期剩余退(免)税限值", Nsb.First().syjye.ToString("#,0.00"), BallColorEnum.Green));
                }
                else
                {
                    ItemsSourceData.Add(AddNewRowsToDataGridView("查询不到经营单位信息，无法计算退免税限值！", "", BallColorEnum.Red));
                    _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                }
            }
            catch (Exception ex)
            {
                // As in the other check, an exception turns the ball red and replaces the rows
                // with the single CatchErrorMsg row.
                _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                ETRIMP_BusinessLogic.Common.NLogHelper.ImportErrorInfo(ex, "自动判断异常！！！！");
                ItemsSourceData.Clear();
                ItemsSourceData.Add(AddNewRowsToDataGridView(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    // The ball is finished before its rows are assigned. Captions comes from the
                    // ball's Content text rather than from the color value used in the other
                    // check.
                    ChangeBallActionAndColor(BallEntity5, ActionEnum.Finish, _ballColorEnum);
                    BallEntity5.ItemsSource = ItemsSourceData;
                    Captions = SetCaption(BallEntity5.Content.ToString(), 0);
                    if (BallEntity5.Content == BallColorEnum.Red.ToString())
                    {
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.UpdateProgressBar(0.0);
                        IntegrationPlatViewModel.instance.IsMoveProcessChart("主动"); //注释--移动页面的顺序
                    }
                }

            }

        }
    }
}
