/*
 * Rebuilds and checks the customs-declaration data for the period in DateOfIssue, then fills
 * BallEntity1 with the resulting counts. SQL from ipircDataBll and commonDataBll clears and
 * reloads the staging rows, runs tax-category cleanup per record, and inserts confirmed
 * declarations and cross-border records. State shared with the class's other members drives the
 * flow: isZeroDeclaration, isHaveZeroTaxRate, IsQqxxbq, IsBgdNotSb, CheckMessage, sb_error_number
 * and _ballColorEnum. Cancellation is polled between phases, and every return still passes through
 * the finally block, which publishes results only when the run was not cancelled.
 */
#region NameSpace

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using WelveLio;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.PlatFormEntities;
#endregion

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Runs one whole check stage on the calling thread. Cancellation comes through the passed
        /// token source, polled by CommonVeriables.GetCancellationStatusByCustomOperation. An
        /// exception marks the ball red and, in finally, cancels the class-level CancellationToken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CustomsDeclarationCheck(CancellationTokenSource CancellationTokenNew)
        {
            // Built locally and assigned to BallEntity1.ItemsSource only in finally, so the ball
            // receives the full set of items at once; the catch block replaces the items with a
            // single error entry.
            ObservableCollection<BallInformationDataBase> ballInformationDataBases = new ObservableCollection<BallInformationDataBase>();
            try
            {
                try
                {
                    // Blocks the calling thread for one second before the ball is set green.
                    Thread.Sleep(1000);
                    // Green is the starting color; the serial-number section may change it to
                    // orange and the catch block to red, and the final value is published in
                    // finally.
                    _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Green);
                    // Returning here or at any later poll still runs finally, which skips the UI
                    // update because the token is cancelled and resets IsQqxxbq and IsBgdNotSb.
                    if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                    {
                        return;
                    }

                    // sqlScrap collects statements that run together as one batch; the other two
                    // builders collect comma-prefixed bgd_sysj keys.
                    StringBuilder sqlScrap = new StringBuilder();
                    StringBuilder resultPrimaryKey = new StringBuilder();
                    StringBuilder sqlOpration = new StringBuilder();
                    // Loads this period's records; the two filters below select rows from this
                    // same list.
                    var hwcksbs = ipircDataBll.QueryBgd<hwcksb_info>(this.DateOfIssue);
                    if (hwcksbs != null && hwcksbs.Any())
                    {
                        var vibrationSort = hwcksbs.Where(con => con.bgd_xh.Trim() == "0");//有和境外表头同时申报境内状态的情况
                        if (vibrationSort.Any())
                        {
                            vibrationSort.ToList().ForEach(item =>
                            {
                                // Each key is prefixed with a comma, so keys 11 and 12 give
                                // ",11,12", and Remove(0, 1) at the next step leaves "11,12".
                                sqlOpration.Append("," + item.bgd_sysj);
                            });
                            // The key list becomes one update statement for the matching head and
                            // detail rows, added ahead of any delete.
                            sqlScrap.AppendLine(ipircDataBll.GetUpdateHeadandDetailSql(sqlOpration.Remove(0, 1).ToString()));
                        }
                        // Records whose bgd_xh starts with "C39" get their head and detail rows
                        // deleted in the same batch.
                        var result = hwcksbs.Where(con => con.bgd_xh.ToString().StartsWith("C39"));
                        if (result.Any())
                        {
                            result.ToList().ForEach(item =>
                            resultPrimaryKey.Append("," + item.bgd_sysj));
                            sqlScrap.AppendLine(ipircDataBll.GetDeleteHeadandDetailSql(resultPrimaryKey.Remove(0, 1).ToString()));
                        }
                        // Receives the full loaded list after both statements are queued but
                        // before the batch runs.
                        ipircDataBll.SelDataTableByLevel(hwcksbs);
                    }
                    if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                    {
                        return;
                    }
                    // The period-wide delete is appended last, so it runs after the key-based
                    // update and delete within the single ExecuteDataBySql call.
                    sqlScrap.AppendLine(ipircDataBll.GetDeleteDataTableBySql(this.DateOfIssue));
                    if (sqlScrap.Length > 0)
                    {
                        ipircDataBll.ExecuteDataBySql(sqlScrap.ToString());
                    }
                    if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                    {
                        return;
                    }

                    // Normal mode rebuilds the head, body and relation data for the period;
                    // zero-declaration mode instead blanks fixed columns of the existing head
                    // table.
                    if (!isZeroDeclaration)
                    {
                        ipircDataBll.SelBgdInfoByLevel(this.DateOfIssue);//表头 
                        ipircDataBll.SelBgdGoodInfoByLevel(this.DateOfIssue);//表体 
                        ipircDataBll.SelBgdRelImportAndReserveInfoByLevel(this.DateOfIssue);//关联账册、 进出口标志替换 
                    }
                    else
                    {
                        // Zeroing runs only when the period already has records; with a count of
                        // zero nothing is changed.
                        if (ipircDataBll.GetRecordCountByLevel(this.DateOfIssue) > 0)
                        {
                            const string customBuildparmLine = "境内表头";
                            StringBuilder sqlZeroDeclaration = new StringBuilder();
                            // Fourteen column names follow, and each produces one statement of the
                            // form "update <table> set <column>='0'", with no where clause.
                            List<string> bgdCosts = new List<string>();
                            bgdCosts.Add("bgd_ywlxbh");
                            bgdCosts.Add("bgd_gdslx");
                            bgdCosts.Add("bgd_gdslxr");
                            bgdCosts.Add("bgd_btbj");
                            bgdCosts.Add("bgd_zbbj");
                            bgdCosts.Add("bgd_xnlx");
                            bgdCosts.Add("bgd_gljglx");
                            bgdCosts.Add("bgd_ysyslx");
                            bgdCosts.Add("bgd_cylx");
                            bgdCosts.Add("bgd_jyckfs");
                            bgdCosts.Add("bgd_jyjkfs");
                            bgdCosts.Add("bgd_tzfs");
                            bgdCosts.Add("bgd_fhbz");
                            bgdCosts.Add("bgd_ysbz");
                            bgdCosts.ForEach(item =>
                            {
                                sqlZeroDeclaration.AppendLine(string.Format("update {0} set {1}='0'", customBuildparmLine, item));
                            });
                            // Checked after the statements are built but before they run, so a
                            // cancel here leaves the table untouched.
                            if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                            {
                                return;
                            }
                            ipircDataBll.ExecuteDataBySql(sqlZeroDeclaration.ToString());
                        }
                    }
                    // 海关表体 
                    int hwcksbgoodsnumber = 0;
                    // Cleared on every run so errors from a previous run never carry over.
                    bgdErrorCollections.Clear();
                    if (!isZeroDeclaration)
                    {
                        var hwcksbsList = ipircDataBll.QueryHwcksbPreInspection<hwcksb_info>();
                        // Reset before the per-record cleanup and recounted from the database
                        // after bill-of-lading rematching.
                        sb_error_number = 0;
                        hwcksbsList.ToList().ForEach(hwcksb =>
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                if (i == 0)
                                {
                                    // For each record that passes this check, the zero-tax cleanup
                                    // runs only when ValZeroTaxNoTaxRebate also passes. The
                                    // non-zero-tax, exempt and rebate steps then run in that
                                    // order, all keyed by bgd_sysj.
                                    if (ipircDataBll.ValTradeModeNot9610AndDetailsNo02(hwcksb.bgd_sysj))
                                    {
                                        if (ipircDataBll.ValZeroTaxNoTaxRebate(hwcksb.bgd_sysj))
                                        {
                                            ipircDataBll.DeleteAndUpdateZeroTaxOrExemptTax(hwcksb.bgd_sysj);
                                        }
                                        ipircDataBll.DeleteAndUpdateNoZeroTax(hwcksb.bgd_sysj);
                                        ipircDataBll.DeleteAndUpdateExemptTax(hwcksb.bgd_sysj);
                                        ipircDataBll.DeleteAndUpdateTaxRebate(hwcksb.bgd_sysj);
                                    }
                                }
                            }
                        });
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                        {
                            return;
                        }
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                        {
                            return;
                        }
                        // One message with the record's bgd_xh is appended for each record
                        // returned here.
                        var NoTaxRefundIsNotDeclaredStatehworts = ipircDataBll.NoTaxRefundIsNotDeclaredState<hwcksb_info>();
                        StringBuilder hworts = new StringBuilder();
                        foreach (var NoTaxRefundIsNotDeclaredStatehwort in NoTaxRefundIsNotDeclaredStatehworts)
                        {
                            hworts.AppendFormat(@"序号为{0},是为免退税状态，但未在报关单【关联报关单表头】中体现。故需要删掉表体数据。", NoTaxRefundIsNotDeclaredStatehwort.bgd_xh);
                        }
                        // CheckMessage is then passed to SelectCkbgdList, RematchBillOfLading,
                        // QueryHwckBgd and the two final SQL builders; it is empty when no record
                        // was flagged, which also skips those two builders. TrimEnd(',') strips
                        // trailing commas only.
                        this.CheckMessage = hworts.ToString().TrimEnd(',');
                        // Defaults to true when the option is missing or empty. bool.TryParse sets
                        // the result to false on failure, so any non-empty value other than "true"
                        // (any case) yields false.
                        bool cbgd_wsfysbDeclarationSpecialStatus = true;
                        string cbgd_wsfyDeclarationSpecialStatus = new ElraDor.Model.OptionXmlCommon().ReadOptionSetInfo("cbgd_wsfytyDeclarationSpecialStatus");
                        if (!string.IsNullOrEmpty(cbgd_wsfyDeclarationSpecialStatus))
                        {
                            bool.TryParse(cbgd_wsfyDeclarationSpecialStatus, out cbgd_wsfysbDeclarationSpecialStatus);
                        }
                        // Loads the confirmed declaration rows, which feed both the counting
                        // section and the insert section.
                        var ConfirmHwortsDatas = ipircDataBll.SelectCkbgdList<CustomsDeclarationForExportDataConfirm>(this.CheckMessage, cbgd_wsfysbDeclarationSpecialStatus);
                        #region 归类状态为否剔除 当前备案号下不为否的不剔除
                        // Only when the special-status mode is on and the option equals the
                        // literal "ckbgdnotytcwei" are rows kept by IsClassifyStatusRetained;
                        // otherwise the list is used as loaded.
                        if (CommonVeriables.IsDeclarationSpecialStatus())
                        {
                            string declarationSpecialStatus = new ElraDor.Model.OptionXmlCommon().ReadOptionSetInfo("DeclarationSpecialStatus");
                            if (declarationSpecialStatus != null && declarationSpecialStatus.Equals("ckbgdnotytcwei"))
                            {
                                ConfirmHwortsDatas = ConfirmHwortsDatas.Where(IsClassifyStatusRetained).ToList();
                            }
                        }
                        #endregion 归类状态为否剔除 当前备案号下不为否的不剔除
                        // Read once here and passed to InsertHwckInfo for every inserted row.
                        bool getcustombuildparmlineNotDeclSpecialStatus = ipircDataBll.GetCustomBuildparmlineNotDeclSpecialStatus();
                        // Applied to every confirmed row here; rows that are later inserted go
                        // through ModifySimplifyMergeTax again just before their insert.
                        ConfirmHwortsDatas.ToList().ForEach(ckHworts =>
                        {
                            ModifySimplifyMergeTax(ckHworts);
                        });
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                        {
                            return;
                        }
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                        {
                            return;
                        }
                        // Each cross-border record loaded by CommonSqls.GetDlzmDataDeclare passes
                        // through ModifyKjdlInfo before any counting.
                        var kjdlInfohworts = commonDataBll.QueryDataSqlIList<kjdl_info>(CommonSqls.GetDlzmDataDeclare);
                        kjdlInfohworts.ToList().ForEach(ModifyKjdlInfo);
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                        {
                            return;
                        }
                        // Runs again after the cross-border insert, so bills of lading are
                        // rematched against the newly written rows too.
                        ipircDataBll.RematchBillOfLading(this.CheckMessage, this.DateOfIssue);
                        sb_error_number = ipircDataBll.GetCountSbErrorNumberByClaValHwcksb(this.DateOfIssue);
                        #region 右侧计数
                        // When all three lists are empty, neither save method runs and IsBgdNotSb
                        // stays false, so both insert blocks below are skipped.
                        if (ConfirmHwortsDatas.Any() || hwcksbsList.Any() || kjdlInfohworts.Any())
                        {
                            // Inside this block isZeroDeclaration is always false, so this is
                            // always a fresh count from the database.
                            sb_error_number = isZeroDeclaration ? 0 : ipircDataBll.GetCountSbErrorNumberByClaValHwcksb(this.DateOfIssue);
                            bool isORsb_error_number = true;

                            // Outcome table: zero errors with zero-tax rates is clean only if no
                            // non-zero-tax items remain; zero errors without zero-tax rates is
                            // clean; one or more errors is not clean. For example, 0 errors,
                            // zero-tax present and 2 non-zero-tax items gives false, so the
                            // illegal-result save runs.
                            if (sb_error_number < 1 && isHaveZeroTaxRate)
                            {
                                isORsb_error_number = ipircDataBll.GetNumberOfNoZeroTaxClaVal(DateOfIssue) < 1;

                            }
                            else if (sb_error_number < 1 && (!isHaveZeroTaxRate))
                            {
                                isORsb_error_number = true;
                            }
                            else
                            {
                                isORsb_error_number = false;
                            }

                            if (isORsb_error_number)
                            {
                                // With no pre-inspection records but confirmed or cross-border
                                // rows, only IsBgdNotSb is set, and no results are saved.
                                if ((!hwcksbsList.Any()) && (ConfirmHwortsDatas.Any() || kjdlInfohworts.Any()))
                                {
                                    IsBgdNotSb = true;
                                }
                                else
                                {
                                    // The save runs synchronously on the UI thread through
                                    // Dispatcher.Invoke, and only after it returns is IsBgdNotSb
                                    // set for pending rows.
                                    Action ITpublicwrite = () =>
                                    {
                                        SaveIntelligentCheckResultsByCheckValue(this.DateOfIssue);
                                    };
                                    Application.Current.Dispatcher.Invoke(ITpublicwrite, new object[0]);

                                    if (ConfirmHwortsDatas.Any() || kjdlInfohworts.Any())
                                    {
                                        IsBgdNotSb = true;
                                    }
                                }
                            }
                            else
                            {
                                // On this branch IsBgdNotSb stays false, so neither insert block
                                // runs.
                                Action ITpublicwrite = () =>
                                {
                                    SaveIntelligentCheckResultsByCheckValueIlegal(this.DateOfIssue);
                                };
                                Application.Current.Dispatcher.Invoke(ITpublicwrite, new object[0]);
                            }
                        }
                        #endregion 右侧计数

                        // IsQqxxbq takes the partial exception update; otherwise MatchOrderCode
                        // runs only when OptionCommonReport parses as true, so a missing or
                        // unparseable option skips it. IsQqxxbq is reset in finally.
                        if (IsQqxxbq)
                        {
                            ipircDataBll.PartialUpdateSbExceptionInformation(this.DateOfIssue);
                        }
                        else
                        {
                            bool cbgdOptionParam = false;
                            bool.TryParse(new ElraDor.Model.OptionXmlCommon().ReadOptionSetInfo("OptionCommonReport"), out cbgdOptionParam);
                            if (cbgdOptionParam)
                            {
                                ipircDataBll.MatchOrderCode(this.DateOfIssue);
                            }
                        }
                        ipircDataBll.GetTextReportInformationByLevel(this.DateOfIssue);
                        // Collects SQL fragments that are joined without separators and run as one
                        // call at the end of the insert block.
                        var LineHWL = new List<string>();
                        // Starts from the current maximum serial for the bgd_gdskd + DateOfIssue
                        // key, left-padded to four digits, so 7 becomes "0007". Each inserted row
                        // advances it through ModifyPadLeft.
                        string serial_number = ipircDataBll.SelMaxSerialNumberByCbgdBH("cbgd_djtgdxx", CommonVeriables.bgd_gdskd + DateOfIssue).ToString().PadLeft(4, '0');
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                        {
                            return;
                        }

                        if (IsBgdNotSb && ConfirmHwortsDatas.Any())
                        {
                            #region 处理 hl
                            // deal_hl runs only when the wsfy special-status mode is off.
                            if (!CommonVeriables.IsWsfyDeclarationSpecialStatus())
                                deal_hl(ConfirmHwortsDatas);
                            #endregion 处理 hl                    
                            if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                            {
                                return;
                            }
                            dtbgddatetohwckadd_sc(ConfirmHwortsDatas);
                            if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))
                            {
                                return;
                            }
                            // Expects DateOfIssue to begin with yyyyMM. The first of that month
                            // plus one month minus one day gives the month's last day, so a
                            // leap-year February yields the 29th.
                            DateTime lastday = ETRIMPConvert.ToDateTime($"{DateOfIssue.Substring(0, 4)}-{ DateOfIssue.Substring(4, 2)}").AddMonths(1).AddDays(-1);
                            // Rows whose cbgd_bgd_ts is already present are skipped, so they are
                            // not inserted twice and do not use up a serial number.
                            var haveHworts = ipircDataBll.QueryHwckBgd(CheckMessage);
                            foreach (var ckHworts in ConfirmHwortsDatas)
                            {
                                if (haveHworts.Contains(ckHworts.cbgd_bgd_ts))
                                {
                                    continue;
                                }
                                serial_number = ipircDataBll.ModifyPadLeft(serial_number);
                                ModifySimplifyMergeTax(ckHworts);
                                LineHWL.Add(InsertHwckInfo(getcustombuildparmlineNotDeclSpecialStatus, ckHworts, lastday, serial_number));
                            }
                            // These two statements are added after all row inserts and only when
                            // CheckMessage is non-empty.
                            if (CheckMessage.Length > 0)
                            {
                                LineHWL.Add(ipircDataBll.ModifyExecuteReturnNumber(CheckMessage));
                                LineHWL.Add(ipircDataBll.CbgdParameterPaletteDeleted(CheckMessage));
                            }
                            if (LineHWL.Count > 0)
                            {
                                // The whole collection runs in one call, so nothing is written
                                // when no fragment was added.
                                ipircDataBll.ModifyExecuteData(string.Concat(LineHWL));
                            }
                        }
                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))//检查是否是取消了操作
                        {
                            return;
                        }
                        if (IsBgdNotSb && kjdlInfohworts.Any())
                        {
                            // Max and Min below are evaluated only after the Any check above, so
                            // the list is never empty here.
                            DataTable dt1 = kjdlInfohworts.ToDataTable();
                            string maxDeclareDate = kjdlInfohworts.Max(con => GetKjdlDeclareDate(con)).ToString("yyyy-MM-dd HH:mm:ss");
                            // Commodity codes for the span between the earliest and latest declare
                            // dates are stored in the commodityCodeList field and passed to
                            // qr_hwck_sb_kjdl with the table.
                            commodityCodeList = ipircDataBll.GetTableCmcodeInfo<CommodityCode>(maxDeclareDate, kjdlInfohworts.Min(con => GetKjdlDeclareDate(con)).ToString("yyyy-MM-dd HH:mm:ss"));
                            _yyTransProHelper.qr_hwck_sb_kjdl(dt1, DateOfIssue, commodityCodeList);
                            ipircDataBll.RematchBillOfLading(this.CheckMessage, this.DateOfIssue);
                        }

                        if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew))//检查是否是取消了操作
                        {
                            return;
                        }

                        // Remains 0 in zero-declaration mode, since this assignment lies inside
                        // the normal-mode block.
                        hwcksbgoodsnumber = hwcksbsList.Count;
                    }

                    //报关单
                    sb_error_number = !isZeroDeclaration ? ipircDataBll.GetCountSbErrorNumberByClaValHwcksb(this.DateOfIssue) : 0;//报关单主表数量 
                    int hwcksbnumber = ipircDataBll.GetCountBgdHhourleErrorNumberByClaVal(this.DateOfIssue);//货物申报单主单数量 
                    int kjdl_ZBnumber = ipircDataBll.GetDefaultParameterKjdl();//ZB归类错误 
                    // The ZB count is the sum of the Kjdl default-parameter count and the
                    // qr_default result for the two default SQL strings.
                    kjdl_ZBnumber = kjdl_ZBnumber + commonDataBll.qr_default(CommonSqls.GetDefaultDlBBAll, CommonSqls.GetDefaultDlBBZD);
                    // These four items are always added, green and in this order, before any
                    // orange items from the serial-number section.
                    ballInformationDataBases.Add(CreateBallInformation("报关单", CommonVeriables.ConversionSee(sb_error_number), BallColorEnum.Green));
                    ballInformationDataBases.Add(CreateBallInformation("货物申报单", CommonVeriables.ConversionSee(hwcksbnumber), BallColorEnum.Green));
                    ballInformationDataBases.Add(CreateBallInformation("三单归类", CommonVeriables.ConversionSee(hwcksbgoodsnumber), BallColorEnum.Green));
                    ballInformationDataBases.Add(CreateBallInformation("账册核对", CommonVeriables.ConversionSee(kjdl_ZBnumber), BallColorEnum.Green));
                    #region 右侧序列号数量差错计数
                    int serialNumberOfDifferences = 0;
                    bool IsHwckSbWrongTime = false;
                    // The null-conditional yields null when SysinfKZList is null, which skips the
                    // section. Only the first entry's kzxx_kzzfl1 and kzxx_kzzfl2 are used, as the
                    // start and end of the time window.
                    var EnterpriseKZEntitys = GlobalSystemParam.SysinfKZList?.Where(con => con.kzxx_pzlx == "SBXLHHZSLCC");
                    if (EnterpriseKZEntitys != null && EnterpriseKZEntitys.Count() > 0)
                    {
                        List<SerialNumberToRepeatEntity> serialNumberToRepeatEntitys = new List<SerialNumberToRepeatEntity>();
                        var EnterpriseKZEntityTimes = EnterpriseKZEntitys.First().kzxx_kzzfl1.ConvertDateTime();
                        var EnterpriseKZEntityTimee = EnterpriseKZEntitys.First().kzxx_kzzfl2.ConvertDateTime();
                        // Groups this period's rows by hw_mc within the window, ordered by count
                        // descending; the number of groups becomes serialNumberOfDifferences.
                        serialNumberToRepeatEntitys = new List<SerialNumberToRepeatEntity>(ipircDataBll.QueryFieldTable<SerialNumberToRepeatEntity>("cbgd_djtgdxx", "hw_mc,count(hw_mc) as number,max(dlz_cbgd_djtgdj_hw.create_time) as time_create", "  where cbgd_bgdlx ='B' and cbgd_bgdzt = 2 and (cbgd_djtgdxx_cbgd_bj = 0 or cbgd_djtgdxx_cbgd_bj is null) and cbgd_djtgdxx_cbgd_bh not in (select cbgd_djtgdxx_cbgd_bh from cbgd_djtgdxx where cbgd_bgdlx ='B' and (cbgd_djtgdxx_cbgd_bj = '1' or cbgd_djtgdxx_cbgd_bj = '2')) and cbgd_djtgdxx_cbgd_bh = '" + this.DateOfIssue + "' and YYDEC_CKHWB_sb.icunload_time > '" + EnterpriseKZEntityTimes.ToString("yyyy-MM-dd HH:mm:ss") + "' and YYDEC_CKHWB_sb.icunload_time <'" + EnterpriseKZEntityTimee.ToString("yyyy-MM-dd HH:mm:ss") + "' GROUP BY hw_mc order by count(hw_mc) desc"));
                        if (serialNumberToRepeatEntitys != null && serialNumberToRepeatEntitys.Count() > 0)
                        {
                            serialNumberOfDifferences = serialNumberToRepeatEntitys.Count();
                        }
                        if (serialNumberOfDifferences > 0)
                        {
                            // Setting this flag keeps the standalone correction query below from
                            // running, so correction rows are never counted twice.
                            IsHwckSbWrongTime = true;
                            _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Orange);
                            ballInformationDataBases.Add(CreateBallInformation("报关单税号", CommonVeriables.ConversionSee(serialNumberOfDifferences), BallColorEnum.Orange));
                            // Correction rows are appended to the grouped list, so the details
                            // command shows both kinds together.
                            List<SerialNumberToRepeatEntity> correctResultEntitys = new List<SerialNumberToRepeatEntity>(ipircDataBll.QueryFieldTable<SerialNumberToRepeatEntity>("cbgd_djtgdxx", "cbgd_xhdlswh as Correctresult ", "  where cbgd_bgdlx ='B' and cbgd_bgdzt = 2 and (cbgd_djtgdxx_cbgd_bj = 0 or cbgd_djtgdxx_cbgd_bj is null) and cbgd_djtgdxx_cbgd_bh not in (select cbgd_djtgdxx_cbgd_bh from cbgd_djtgdxx where cbgd_bgdlx ='B' and (cbgd_djtgdxx_cbgd_bj = '1' or cbgd_djtgdxx_cbgd_bj = '2')) and cbgd_djtgdxx_cbgd_bh = '" + DateOfIssue + "'  and CorrectResult is not null"));
                            if (correctResultEntitys != null && correctResultEntitys.Count() > 0)
                            {
                                ballInformationDataBases.Add(CreateBallInformation("序列号差错", CommonVeriables.ConversionSee(correctResultEntitys.Count()), BallColorEnum.Orange));
                                serialNumberToRepeatEntitys.AddRange(correctResultEntitys);
                            }
                            // The ball shows "!", and clicking it opens the details for the list
                            // captured by the lambda.
                            BallEntity1.Visibility = Visibility.Visible;
                            BallEntity1.TextBlock1.Text = "!";
                            BallEntity1.RectangleSelected1.Command = new RelayCommand(() => ShowSerialNumberToRepeatDetails(serialNumberToRepeatEntitys));
                        }
                    }
                    // Reached when no window is configured or the grouped query found nothing, so
                    // only correction rows are checked.
                    if (!IsHwckSbWrongTime)
                    {
                        List<SerialNumberToRepeatEntity> correctResultEntitys = new List<SerialNumberToRepeatEntity>();
                        correctResultEntitys = new List<SerialNumberToRepeatEntity>(ipircDataBll.QueryFieldTable<SerialNumberToRepeatEntity>("cbgd_djtgdxx", "cbgd_xhdlswh as Correctresult ", "  where cbgd_bgdlx ='B' and cbgd_bgdzt = 2 and (cbgd_djtgdxx_cbgd_bj = 0 or cbgd_djtgdxx_cbgd_bj is null) and cbgd_djtgdxx_cbgd_bh not in (select cbgd_djtgdxx_cbgd_bh from cbgd_djtgdxx where cbgd_bgdlx ='B' and (cbgd_djtgdxx_cbgd_bj = '1' or cbgd_djtgdxx_cbgd_bj = '2')) and cbgd_djtgdxx_cbgd_bh = '" + DateOfIssue + "'  and CorrectResult is not null"));
                        if (correctResultEntitys != null && correctResultEntitys.Count() > 0)
                        {
                            _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Orange);
                            ballInformationDataBases.Add(CreateBallInformation("序列号差错", CommonVeriables.ConversionSee(correctResultEntitys.Count()), BallColorEnum.Orange));
                            BallEntity1.Visibility = Visibility.Visible;
                            BallEntity1.TextBlock1.Text = "!";
                            BallEntity1.RectangleSelected1.Command = new RelayCommand(() => ShowSerialNumberToRepeatDetails(correctResultEntitys));
                        }
                    }
                    #endregion 右侧序列号数量差错计数
                }
                catch (Exception ex)
                {
                    // Any failure turns the ball red, is logged, and replaces all collected items
                    // with one CatchErrorMsg entry.
                    this._ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Red);
                    LogHelper.WriteErrorLog("智能校验：", ex);
                    ballInformationDataBases.Clear();
                    ballInformationDataBases.Add(CreateBallInformation(CatchErrorMsg, "", BallColorEnum.Red));
                }
            }
            finally
            {
                // Runs on every exit, including early returns; the ball and caption change only
                // when the run was not cancelled.
                if (CommonVeriables.GetCancellationStatusByCustomOperation(CancellationTokenNew) == false)
                {
                    BallEntity1.ItemsSource = ballInformationDataBases;
                    ChangeBallActionAndColor(BallEntity1, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString());
                    // Tag is compared by its string form, so only a tag reading "Red" stops the
                    // later checks.
                    if (BallEntity1.Tag.ToString() == BallColorEnum.Red.ToString())
                    {//如果BallEntity为红色（错误状态） 
                        CancellationToken.Cancel();//退出所有后续检查
                        // The shared platform view model's counter is reset and its status bar
                        // shows the fixed message.
                        IntegrationPlatViewModel.instance.TextBlockBindingValue = 0;
                        IntegrationPlatViewModel.instance.StatusBarContent = "此单无法检查";
                    }
                }
                // Both flags are reset on every exit so the next run starts with false.
                IsQqxxbq = false;
                IsBgdNotSb = false;
            }
        }
    }
}
