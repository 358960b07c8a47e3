/*
 * Runs the sales-record consistency checks for the selected enterprise when the user clicks.
 * Meanwhile a second background task shows a 20-second countdown in SbymContext and keeps the
 * button disabled. Both tasks share one CancellationTokenSource: the check task cancels it when it
 * stops on a failure or finishes, and the countdown cancels it itself when its count runs out. The
 * checks call dataCheckLogic one after another, each keyed by qygsdm, sh and id from
 * Global.SelectEnterpriseInfo. The first check that fails writes a message, usually saves a
 * CheckDataResult through SaveCkResult, and leaves the remaining checks unrun. Once the check task
 * ends, UpdateStatus and DeleteRetail are called for the selected period.
 */
using DetailEntities.SC;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel:CheckDataBase
    {

        /// <summary>
        /// Awaits only the check task, not the countdown, which is left to stop on its own once the
        /// shared token is cancelled. Any exception from the checks or from the status calls after
        /// them lands in the catch, which shows it in SbymContext.
        /// </summary>
        public async Task ClkAndCheckShRecordData()  // 点击时校验售货数据
        {
            // Ends false when a check clears it or an exception is caught; the finally block then
            // cancels the token so the countdown stops. Some stopping paths below do not change
            // it.
            bool flag = true;
            // Shared by both tasks: whichever side cancels first ends the other's loop. It is also
            // passed to StartNew, so a task that has not started by the time it is cancelled never
            // runs.
            CancellationTokenSource cts = new CancellationTokenSource();

            try
            {
                // 倒计时
                var countdownTask = Task.Factory.StartNew(() =>
                {
                    // The outer loop runs its body once in practice, because the body always ends
                    // with cts.Cancel().
                    while (!cts.IsCancellationRequested)
                    {
                        // Stays disabled for the whole countdown. It is re-enabled at the end of
                        // this body, or earlier by the check task when it stops.
                        SbButtonIsEnable = false;
                        // Counts 20 down to 0 inclusive, which is 21 ticks of about one second
                        // each; the label reads 20s, 19s, … 0s before the loop ends.
                        for (int i = 20; i >= 0; i--)
                        {
                            // Polled once a second, so the countdown notices a cancel from the
                            // check task within about a second.
                            if (cts.IsCancellationRequested)
                            {
                                break;
                            }

                            SbymContext = " 系统正在校验售货数据(" + i + "s)";
                            // Blocks a pool thread for the tick; the label update above is the
                            // only work done per tick.
                            Thread.Sleep(1000);
                        }
                        // Skipped when the check task has already cancelled, so the result message
                        // it wrote stays on screen instead of being cleared.
                        if (!cts.IsCancellationRequested)
                        {
                            SbymContext = "";
                        }
                        // When the count runs out, this cancel makes the check task's loop stop at
                        // its next test. If the check task has already cancelled, this call has no
                        // further effect.
                        cts.Cancel();
                        SbButtonIsEnable = true;
                    }
                }, cts.Token);

                // 校验
                await Task.Factory.StartNew(() =>
                {
                    // The body runs at most once, because every path through it ends in break or
                    // return. The condition only guards entry, so a cancel from the countdown
                    // partway through does not interrupt checks already running.
                    while (!cts.IsCancellationRequested)
                    {
                        bool repeatFlag1;
                        // Replaced by the out value of ChkIsRepeatHwck and later by
                        // ChkIsTransverseIllegalTaxRate; only the latter's contents are tested.
                        ObservableCollection<illegalTaxRateEntity> illegalTaxRateEntityList = new ObservableCollection<illegalTaxRateEntity>();
                        // First check: duplicate serial numbers in the sales file, with
                        // repeatFlag1 as the stop signal. Each later PartnerModel call builds the
                        // same enterprise key (qygsdm, sh, id) in the same way.
                        ObservableCollection<SerialNumberToRepeatEntity> chkRepeatHwckList = dataCheckLogic.ChkIsRepeatHwck(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out repeatFlag1, out illegalTaxRateEntityList);
                        // On stop, the first duplicate is shown and the full list is saved under
                        // isRepeatInfo. Most failure blocks follow this pattern: build a
                        // DataConsistency result with one check item, record shOriDataList.Count
                        // as the number checked, save it, cancel the token, re-enable the button,
                        // and leave the loop.
                        if (repeatFlag1)
                        {
                            // Relies on the list holding at least one entry whenever repeatFlag1
                            // is true.
                            SbymContext = "发现售货文件存在重复的海关编号：" + chkRepeatHwckList[0].SerialNumber;
                            flag = false;

                            // 保存校验结果
                            var bgdResult = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            // CheckItems holds the numeric value of the CheckItemNum member as a
                            // string, not the member's name.
                            bgdResult.CheckItems = new List<string>() { ((int)CheckItemNum.isRepeatInfo).ToString() };
                            // shOriDataList is read from the instance, so its count is whatever
                            // was loaded before this method ran.
                            bgdResult.ShCkedCount = shOriDataList.Count;
                            bgdResult.RepeatShEntityList = chkRepeatHwckList;
                            dataCheckLogic.SaveCkResult(bgdResult);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }

                        // Duplicates without the stop flag only produce a notice and checking
                        // continues. A later message replaces it, at the latest the one set before
                        // the commodity-code check.
                        if (chkRepeatHwckList !=null&& chkRepeatHwckList.Count > 0)
                        {
                            SbymContext = "存在重复海关编号，不符合售货总账只记录商品单一销售过程!请检查种子生产企业售货数据完整性!";
                        }

                        bool repeatFlag2;
                        // Second check: repeated information files, with the same stop/notice
                        // split as the first check, driven by repeatFlag2.
                        ObservableCollection<SerialNumberToRepeatEntity> chkRepeatFileInfoList = dataCheckLogic.SelectTableName(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out repeatFlag2);
                        if (repeatFlag2)
                        {
                            SbymContext = "发现售货文件存在重复的信息文件：" + chkRepeatFileInfoList[0].SerialNumber;
                            flag = false;

                            // 保存校验结果
                            var bgdResult = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            bgdResult.CheckItems = new List<string>() { ((int)CheckItemNum.isRepeatInfo).ToString() };
                            bgdResult.ShCkedCount = shOriDataList.Count;
                            bgdResult.RepeatShEntityList = chkRepeatFileInfoList;
                            dataCheckLogic.SaveCkResult(bgdResult);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }

                        if (chkRepeatFileInfoList !=null&&chkRepeatFileInfoList.Count > 0)
                        {
                            SbymContext = "存在重复信息表，不符合售货总账只记录商品单一销售过程!请检查种子生产企业售货数据完整性!";
                        }

                        string infoTableName;
                        // Returns no flag; the case is chosen by infoTableName. A name means the
                        // sales data repeats an information table, while a null or empty name
                        // means repeated serial numbers in the sales file. Count is read directly,
                        // so the list is taken to be non-null.
                        ObservableCollection<SerialNumberToRepeatEntity> repeatEntity = dataCheckLogic.ChkIsRepeatHwckInAllInfo(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out infoTableName);
                        // Saves the same isRepeatInfo item with repeatEntity as the next branch;
                        // the two branches differ in their message and in whether flag is cleared.
                        if (repeatEntity.Count > 0 && !string.IsNullOrEmpty(infoTableName))
                        {
                            SbymContext = "发现种子生产企业存在售货数据与信息数据表重复，不符合种子行业信息表唯一记录数据要求，请后续依法依规调整种子生产企业数据管理！";

                            // 保存校验结果
                            var bgdResult = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            bgdResult.CheckItems = new List<string>() { ((int)CheckItemNum.isRepeatInfo).ToString() };
                            bgdResult.ShCkedCount = shOriDataList.Count;
                            bgdResult.RepeatShEntityList = repeatEntity;
                            dataCheckLogic.SaveCkResult(bgdResult);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }

                        if (repeatEntity.Count > 0 && string.IsNullOrEmpty(infoTableName))
                        {
                            SbymContext = "发现售货文件存在重复的海关编号：" + repeatEntity[0].SerialNumber;
                            flag = false;

                            // 保存校验结果
                            var bgdResult = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            bgdResult.CheckItems = new List<string>() { ((int)CheckItemNum.isRepeatInfo).ToString() };
                            bgdResult.ShCkedCount = shOriDataList.Count;
                            bgdResult.RepeatShEntityList = repeatEntity;
                            dataCheckLogic.SaveCkResult(bgdResult);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }

                        bool hzComparisonErrorFlag = false;
                        // Fourth check: summarised data found in the information table. The flag
                        // decides between stopping and a notice, and the saved item is
                        // isHzInformationComparison.
                        ObservableCollection<SerialNumberToRepeatEntity> chkHzComparisonInfoList = dataCheckLogic.ChkIsHzInformationComparisonError(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out hzComparisonErrorFlag);
                        if (hzComparisonErrorFlag)
                        {
                            SbymContext = "检测到售货数据信息表中含汇总后的数据,请检查数据来源是否为种子生产企业!!";
                            flag = false;
                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.isHzInformationComparison).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = chkHzComparisonInfoList;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }
                        else
                        {
                            // Not a stop: without the flag, a non-empty list only shows a
                            // suspicion message and the checks continue.
                            if (chkHzComparisonInfoList.Count>0)
                            {
                                SbymContext = "数据疑似含汇总后的数据，请核查是否为种子生产企业申报！";
                            }
                           
                        }

                        bool xxbAndHzbFlag = false;
                        // Fifth check: codes that differ between the information file and the
                        // sales records. It stops only on the flag and has no notice case.
                        ObservableCollection<SerialNumberToRepeatEntity> chkxxbAndHzbInfoList = dataCheckLogic.ChkXxbAndHwckb(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out xxbAndHzbFlag);
                        if (xxbAndHzbFlag)
                        {
                            SbymContext = "检测到信息记录文件与售货数据记录存在编码不同，请先行整改！!";
                            flag = false;
                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.xxbAndHzbFlag).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = chkxxbAndHzbInfoList;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }


                        bool tableMccodeFlag = false;//缓存表与售货数据商品编码是否对应
                        // Shown while CheckSHDataInfoTableName runs; it also replaces any notice
                        // left by the earlier checks.
                        SbymContext = "检查缓存表与售货数据商品编码是否一致！";
                        // This list is kept: every later saved result reuses
                        // serialNumberToRepeatEntities as its RepeatShEntityList, whatever that
                        // later check is about.
                        ObservableCollection<SerialNumberToRepeatEntity> serialNumberToRepeatEntities = dataCheckLogic.CheckSHDataInfoTableName(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out tableMccodeFlag);
                        if (tableMccodeFlag)
                        {

                            SbymContext = "售货数据中缓存表商品编码和售货文件商品编码不一致,请检查！";
                            flag = false;
                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.TableCommodityCodeComparison).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = serialNumberToRepeatEntities;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }
                        // Returns an int where -1 is the stop value; any other value lets the
                        // checks continue.
                        var kk1 = dataCheckLogic.Chk_AllTables_YEAR_CODE_No_ReInfo(
                    Global.SelectEnterpriseInfo.qygsdm,
                    Global.SelectEnterpriseInfo.sh,
                    Global.SelectEnterpriseInfo.id + "");
                        if (kk1 == -1)
                        {

                            SbymContext = "周期信息记录不一致！";
                            flag = false;
                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.YearCode).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = serialNumberToRepeatEntities;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;


                        }


                        // Unlike the previous call, this one also takes the period selected on the
                        // main view model (SelectedSbym).
                        var check_Fzgn_flag = dataCheckLogic.Chk_Fzgn_No_ReInfo(Main.mainViewModel.SelectedSbym,
                    Global.SelectEnterpriseInfo.qygsdm,
                    Global.SelectEnterpriseInfo.sh,
                    Global.SelectEnterpriseInfo.id + "");
                        if (check_Fzgn_flag == -1)
                        {
                            SbymContext = "繁殖区域信息不一致！";
                            flag = false;
                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.isFz).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = serialNumberToRepeatEntities;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;


                        }


                        // A null result ends the check task with a message only. flag keeps its
                        // value, nothing is saved, and the token is not cancelled here, so the
                        // countdown runs on to its end.
                        var shhj_info = dataCheckLogic.SelectIsShhj(
                    Global.SelectEnterpriseInfo.qygsdm,
                    Main.mainViewModel.SelectedSbym,
                    Global.SelectEnterpriseInfo.id + "");
                        if (shhj_info == null)
                        {
                            SbymContext = "生产环节信息记录不完整！";
                            SbButtonIsEnable = true;
                            break;
                        }

                        // Returns a bool where false is the stop value. It is handled like the
                        // null case above, without saving or cancelling.
                        var shhj_info_flag = dataCheckLogic.SelectShhjIsReInfo(
                    Global.SelectEnterpriseInfo.qygsdm,
                    Global.SelectEnterpriseInfo.sh,
                    Global.SelectEnterpriseInfo.id + "");
                        if (shhj_info_flag == false)
                        {
                            SbymContext = "生产环节信息记录不一致！";
                            SbButtonIsEnable = true;
                            break;
                        }

                        bool fileReportComparisonFlag;
                        // fileReportComparison supplies the cmcode named in the message and is
                        // read only when the flag is set.
                        var fileReportComparison = dataCheckLogic.SelectFileReportComparison(out fileReportComparisonFlag);
                        // Saves the FHXSLC item but leaves flag unchanged.
                        if (fileReportComparisonFlag)
                        {
                            SbymContext = "商品编码" + fileReportComparison.cmcode + "文档_报表销售量比对异常!";

                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.FHXSLC).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = serialNumberToRepeatEntities;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;

                            break;
                        }

                        // Same null handling as SelectIsShhj: show a message, re-enable the
                        // button, and leave the loop without saving.
                        var hj_info = dataCheckLogic.SelectFzgnAndSelectshhj(
                    Global.SelectEnterpriseInfo.qygsdm,
                    Main.mainViewModel.SelectedSbym,
                    Global.SelectEnterpriseInfo.id + "");
                        if (hj_info == null)
                        {
                            SbymContext = "生产环节信息记录不完整！";
                            SbButtonIsEnable = true;
                            break;
                        }


                        // -1 stops with the same message as SelectShhjIsReInfo, so the two
                        // failures look the same on screen.
                        var check_flag = dataCheckLogic.Chk_Xssldw_No_ReInfo(
                    Global.SelectEnterpriseInfo.qygsdm,
                    Global.SelectEnterpriseInfo.sh,
                    Global.SelectEnterpriseInfo.id + "");
                        if (check_flag == -1)
                        {
                            SbymContext = "生产环节信息记录不一致！";
                            SbButtonIsEnable = true;
                            break;
                        }




                        bool taxRateShOrHzResultFlag;
                        // Stops on the flag and clears flag, but saves no result, unlike most
                        // failure paths.
                        ObservableCollection<SerialNumberToRepeatEntity> taxRateShOrHzResultEnityList = dataCheckLogic.SelectIsTaxRate(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out taxRateShOrHzResultFlag);
                        if (taxRateShOrHzResultFlag)
                        {
                            SbymContext = "检测到售货数据中商品销售数据汇总贷方/销售金额存在非种子增值税税率，请核查种子行业售货数据规范申报数据要求!!!";
                            flag = false;
                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }

                        bool taxRateInfoFlag;
                        // Information-table tax-rate check; on the flag it stops and saves
                        // infoIsTaxRateFlag.
                        ObservableCollection<ball_info> lsTaxRateInfoList = dataCheckLogic.SelectInfoIsTaxRate(out taxRateInfoFlag);
                        if (taxRateInfoFlag)
                        {
                            SbymContext = "检测到售货数据中商品销售数据汇总贷方/销售金额与信息表中存在非种子增值税税率，请核查具体申报数据是否存在商品名称错误采集范围内其他商品信息，需按包括必要销售环节换行汇总！！！";
                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.infoIsTaxRateFlag).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = serialNumberToRepeatEntities;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;

                            break;
                        }




                        // 校验汇总金额和售货数据金额之和
                        ObservableCollection<NsbVatModel> mdvResult = dataCheckLogic.SelectMoveToDangAn(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() });
                        // Each row is compared on its own; the first row whose two amounts differ
                        // by more than the tolerance ends the task.
                        if (mdvResult != null && mdvResult.Count > 0)
                        {
                            foreach (var item in mdvResult)
                            {
                                // Example: bmzdkse 100.00 and mdtbfckxse 99.93 give 0.07, which is
                                // beyond 0.05, so the check stops; 99.96 gives 0.04 and passes. A
                                // difference of exactly 0.05 also passes, because the test is
                                // strictly greater.
                                decimal diffValue = item.bmzdkse - item.mdtbfckxse;
                                if (Math.Abs(diffValue) > 0.05M)
                                {
                                    SbymContext = "审定种子账簿上的贷方金额—合规后备案库出库销售额不在误差范围内！";

                                    // 保存校验结果
                                    var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                                    Result.CheckItems = new List<string>() { ((int)CheckItemNum.SHspbmsjhjze).ToString() };
                                    Result.ShCkedCount = shOriDataList.Count;
                                    Result.RepeatShEntityList = serialNumberToRepeatEntities;
                                    dataCheckLogic.SaveCkResult(Result);

                                    cts.Cancel();
                                    SbButtonIsEnable = true;
                                    // return leaves the lambda, which ends the check task just as
                                    // break would.
                                    return;

                                }
                            }
                        }

                        // 缓存表同责任人商品编码一一对应
                        var entityList = dataCheckLogic.SelectIsCmcodeUnifyReInfo(
                     Global.SelectEnterpriseInfo.sh,
                      Common.BaseData.SelectedBbh); //申报月份
                        // Any returned row counts as a failure. Because of the return inside the
                        // loop, only the first row's NCSBYM, cmcode1 and cmcode2 reach the
                        // message.
                        if (null != entityList && entityList.Count > 0)
                        {
                            foreach (var item in entityList)
                            {
                                SbymContext = string.Format("售货数据信息表{0}中品种权人两个商品编码{1}和{2}不一致！", item.NCSBYM, item.cmcode1, item.cmcode2);
                                flag = false;
                                // 保存校验结果
                                var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                                Result.CheckItems = new List<string>() { ((int)CheckItemNum.tableCmcodeToPerson).ToString() };
                                Result.ShCkedCount = shOriDataList.Count;
                                Result.RepeatShEntityList = serialNumberToRepeatEntities;
                                dataCheckLogic.SaveCkResult(Result);

                                cts.Cancel();
                                SbButtonIsEnable = true;
                                return;


                            }
                        }
                   



                        // 同一表中商品编码和名称一一对应
                        var entityList1 = dataCheckLogic.SelectCmcodeAndCmnameUnifyReInfo(
                     Global.SelectEnterpriseInfo.sh,
                     Global.SelectEnterpriseInfo.id + "",
                      Step12_ClickCommand.SelectedBbh); //申报月份
                        // Here and in the next two checks the period comes from
                        // Step12_ClickCommand.SelectedBbh, whereas the previous check reads
                        // Common.BaseData.SelectedBbh.
                        if (null != entityList1 && entityList1.Count > 0)
                        {
                            foreach (var item in entityList1)
                            {
                                SbymContext = string.Format("信息表{0}中种子名称 {1}和种子编码{2}不是一一对应的情况！", item.NCSBYM, item.cmname, item.cmcode);
                                flag = false;
                                // 保存校验结果
                                var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                                Result.CheckItems = new List<string>() { ((int)CheckItemNum.CmcodeAndCmname).ToString() };
                                Result.ShCkedCount = shOriDataList.Count;
                                Result.RepeatShEntityList = serialNumberToRepeatEntities;
                                dataCheckLogic.SaveCkResult(Result);

                                cts.Cancel();
                                SbButtonIsEnable = true;
                                return;

                            }
                        }

                        // 同一表中商品发证证号和名称一一对应
                        var entityList2 = dataCheckLogic.ChkBallinfoCmnameAndZzzh_info(
                     Global.SelectEnterpriseInfo.sh,
                     Global.SelectEnterpriseInfo.id + "",
                      Step12_ClickCommand.SelectedBbh);     //申报月份
                        // Same shape as above: the first mismatched name and certificate pair is
                        // reported, CmnameAndZzzh is saved, and the task ends.
                        if (null != entityList2 && entityList2.Count > 0)
                        {
                            foreach (var item in entityList2)
                            {
                                SbymContext = string.Format("信息表{0}中种子名称 {1}和种子发证证号{2}不是一一对应的情况！", item.NCSBYM, item.cmname, item.zzzh);
                                flag = false;

                                // 保存校验结果
                                var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                                Result.CheckItems = new List<string>() { ((int)CheckItemNum.CmnameAndZzzh).ToString() };
                                Result.ShCkedCount = shOriDataList.Count;
                                Result.RepeatShEntityList = serialNumberToRepeatEntities;
                                dataCheckLogic.SaveCkResult(Result);

                                cts.Cancel();
                                SbButtonIsEnable = true;
                                return;
                            }
                        }

                        // 同一表中商品发证种名和种子编码一一对应
                        var entityList3 = dataCheckLogic.ChkBallinfoCmcodeAndZm_info(
                     Global.SelectEnterpriseInfo.sh,
                     Global.SelectEnterpriseInfo.id + "",
                      Step12_ClickCommand.SelectedBbh);
                        // Same shape for certificate species name against code, saved as
                        // CmcodeAndZm.
                        if (null != entityList3 && entityList3.Count > 0)
                        {
                            foreach (var item in entityList3)
                            {
                                SbymContext = string.Format("信息表{0}中种子发证种名 {1}和种子发证编码{2}不是一一对应的情况！", item.NCSBYM, item.zzzm, item.cmcode);
                                flag = false;
                                // 保存校验结果
                                var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                                Result.CheckItems = new List<string>() { ((int)CheckItemNum.CmcodeAndZm).ToString() };
                                Result.ShCkedCount = shOriDataList.Count;
                                Result.RepeatShEntityList = serialNumberToRepeatEntities;
                                dataCheckLogic.SaveCkResult(Result);

                                cts.Cancel();
                                SbButtonIsEnable = true;
                                return;
                            }
                        }


                        bool illegalTaxRateFlag;
                        // The stop condition here is the out list being non-empty, not
                        // illegalTaxRateFlag; Count is read directly, so the list is taken to be
                        // non-null.
                        var illegalTaxRateResponse = dataCheckLogic.ChkIsTransverseIllegalTaxRate(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out illegalTaxRateFlag, out illegalTaxRateEntityList);
                        if (illegalTaxRateEntityList.Count > 0)
                        {
                            SbymContext = "检测到售货数据中存在不合规的商品税率!";

                            // 保存校验结果
                            var Result = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                            Result.CheckItems = new List<string>() { ((int)CheckItemNum.isTransverseIllegalTaxRate).ToString() };
                            Result.ShCkedCount = shOriDataList.Count;
                            Result.RepeatShEntityList = serialNumberToRepeatEntities;
                            dataCheckLogic.SaveCkResult(Result);

                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }


                        bool repeatHzFlag;

                        // Last check: repeated goods in the summary table. It stops without saving
                        // a result.
                        ObservableCollection<hwcksb_info> hwcksbInfosHwck = dataCheckLogic.ChkIsRepeatHwckInHzEntity(new PartnerModel { QYGSDM = Global.SelectEnterpriseInfo.qygsdm, SCQY = Global.SelectEnterpriseInfo.sh, ENTERPRISE_ID = Global.SelectEnterpriseInfo.id.ToString() }, out repeatHzFlag);
                        if (repeatHzFlag)
                        {
                            SbymContext = "检测到售货数据中汇总表有重复商品，请核查售货数据!!!";
                            flag = false;
                            cts.Cancel();
                            SbButtonIsEnable = true;
                            break;
                        }


                        // Reached only when every check above has passed. The messages are set
                        // back to back, so the one at the end of this block is what remains.
                        SbymContext = "检测到售货数据不存在重复商品数据!";

                        SbButtonIsEnable = true;
                        flag = true;



                        // Marks the selected enterprise as having passed the check; nowhere else
                        // in this method sets it.
                        Global.SelectEnterpriseInfo.isSbCheck = true;
                        SbymContext = "对种子生产企业申报数据汇总对应性检验全部通过!!!";


                        SbButtonIsEnable = true;


                        // 保存校验结果
                        var checkResult = new CheckDataResult() { GroupName = CheckDataGroupName.DataConsistency };
                        // The success record uses the isRepeatInfo item with an empty list. Only
                        // the empty RepeatShEntityList tells it apart from the failure records for
                        // the same item.
                        checkResult.CheckItems = new List<string>() { ((int)CheckItemNum.isRepeatInfo).ToString() };
                        checkResult.ShCkedCount = shOriDataList.Count;
                        checkResult.RepeatShEntityList = new ObservableCollection<SerialNumberToRepeatEntity>();
                        dataCheckLogic.SaveCkResult(checkResult);

                        // Cancelling here also stops the countdown, which then keeps the success
                        // message because it skips clearing on cancel.
                        cts.Cancel();
                        break;
                    }

                }, cts.Token);
                // Runs once the check task has ended, whether it passed or stopped. int.Parse
                // throws on a non-numeric SelectedSbym, and the catch reports that error.
                dataCheckLogic.UpdateStatus(Global.SelectEnterpriseInfo.qygsdm, Global.SelectEnterpriseInfo.sh, Global.SelectEnterpriseInfo.id.ToString(), int.Parse(Main.mainViewModel.SelectedSbym));
                var response = dataCheckLogic.DeleteRetail(Main.mainViewModel.SelectedSbym, Global.SelectEnterpriseInfo.sh);

                SbymContext = "校验成功";

            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace, all appended
                // to the status text.
                SbymContext = "校验时意外发生错误!" + ex.ToString();
                flag = false;
            }
            finally
            {
                if (!flag)
                {
                    // Stops the countdown after a caught error or a check that cleared flag, so it
                    // no longer rewrites the label each second.
                    cts.Cancel();
                }
            }
        }
    }
}
