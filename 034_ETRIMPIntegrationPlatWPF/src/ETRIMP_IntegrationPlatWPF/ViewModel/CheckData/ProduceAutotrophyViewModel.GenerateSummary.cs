/*
 * Runs one step of the production self-check. It gathers cumulative sales, cumulative deducted
 * input tax and the period-end carried-forward credit, shows them on the UI thread, runs a
 * follow-up check on a worker task, then compares report figures and collects the results as
 * messages for BallEntity6. The ball starts green and running, and _ballColorEnum holds the colour
 * it finishes with, raised by warnings and errors. The cancellation token is polled between
 * stages, and once it is set the method returns and the finally block leaves the ball and progress
 * untouched. Otherwise the finally block publishes the messages and either cancels the shared
 * CheckDataBase token or picks the next-step message for the integration view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Model;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        #region Method

        /// <summary>
        /// 生成摘要的方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GenerateSummary(CancellationTokenSource CancellationTokenNew)
        {
            // Holds every message for BallEntity6. It is assigned to the ball only in the finally
            // block, so messages added before an early error return are still shown.
            ObservableCollection<BallInformationDataBase> ballInformation = new ObservableCollection<BallInformationDataBase>();
            IEnumerable<NsbVatModel> nsbVatList;
            // Becomes true only when the 10026 rate check below passes. The finally block treats
            // false as a failure only when C_Zgsbb10026 is set.
            bool conditions = false;

            try {

                // The ball is started and the thread pauses a second before any data access, so
                // the step shows as running first.
                ChangeBallActionAndColor(BallEntity6, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Green);
                ThreadSleep(1000);

                //嘉兴项目增加参数
                decimal d_BB701Row1Col2 = 0m;
                decimal d_BB701Row1Col4 = 0m;
                decimal d_BB701Row3Col2 = 0m;
                decimal d_BB701Row3Col4 = 0m;
                decimal d_BB701Row3Col5 = 0m;
                // This is the first cancellation poll. Returning here skips all queries, and the
                // finally block shows nothing because cancellation is set.
                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }
                // The gspz value for DateOfIssue keys the NSB detail lookup, the JGS31 re-read in
                // demo mode and DisplayResult.
                string gspz = reportCheckLogic.GetGspz(UIConstant.Tzzssr, UIConstant.TzzssrXgspz, "SSQ='" + DateOfIssue + "'");
                bool showErrorBB = false;
                decimal zzsxselj = 0m;
                decimal zzsbddklj = 0m;
                decimal qmldse = 0m;
                string note = "";
                bool yesTaxFee = false;
                bool hasDataBB = true;// 是否有问题资料
                // The false-flag dataset is read first and the true-flag dataset second. When both
                // return a row, the second overwrites the three amounts, so it takes precedence,
                // and only it supplies note. yesTaxFee records that either one produced a row.
                using (System.Data.DataSet ds_yb = reportCheckLogic.GetJD(DateOfIssue, false))
                {
                    if (ds_yb != null && ds_yb.Tables.Count > 0)
                    {
                        if (ds_yb.Tables[0].Rows.Count > 0)
                        {
                            // Convert.ToDecimal throws on empty or non-numeric text, and the outer
                            // catch turns that into a red ball.
                            zzsxselj = Convert.ToDecimal(ds_yb.Tables[0].Rows[0]["JGS5"].ToString());         //累计销项(应税劳务)销售额
                            zzsbddklj = Convert.ToDecimal(ds_yb.Tables[0].Rows[0]["JGS24"].ToString());        //累计已抵扣进项税额
                            qmldse = Convert.ToDecimal(ds_yb.Tables[0].Rows[0]["JGS31"].ToString());           //期末留抵税额
                            yesTaxFee = true;
                        }
                    }
                }
                using (System.Data.DataSet ds_nb = reportCheckLogic.GetJD(DateOfIssue, true))
                {
                    if (ds_nb != null && ds_nb.Tables.Count > 0)
                    {
                        if (ds_nb.Tables[0].Rows.Count > 0)
                        {
                            zzsxselj = Convert.ToDecimal(ds_nb.Tables[0].Rows[0]["JGS5"].ToString()); //累计销项(应税劳务)销售额
                            note = ds_nb.Tables[0].Rows[0]["BZ"].ToString();
                            zzsbddklj = Convert.ToDecimal(ds_nb.Tables[0].Rows[0]["JGS24"].ToString());        //累计已抵扣进项税额
                            qmldse = Convert.ToDecimal(ds_nb.Tables[0].Rows[0]["JGS31"].ToString());           //期末留抵税额
                            yesTaxFee = true;
                        }
                    }
                }
                //没有财税核算软件时不检查
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.TwoWay
                    && !yesTaxFee   
                    && (GlobalSystemParam.CheckParamInstance.CurrentSelectedItemYear == GlobalSystemParam.CheckParamInstance.BeginYear
                        && GlobalSystemParam.CheckParamInstance.CurrentSelectedItemMonth == GlobalSystemParam.CheckParamInstance.BeginMonth))
                {
                    // This fallback runs only in two-way declaration mode, when neither dataset
                    // gave a row and the selected period is the begin year and month. Any
                    // exception here is logged and swallowed, so the check continues with the
                    // values it already has.
                    try
                    {
                        nsbVatList = new List<NsbVatModel>();
                        NsbVatDetail(gspz, nsbVatList as List<NsbVatModel>, CancellationTokenNew);
                        if (nsbVatList != null && nsbVatList.Count() > 0)
                        {
                            // Both cumulative amounts sum Si24 and Lj55B over every returned
                            // month. qmldse comes from the first row whose Month equals characters
                            // 4 and 5 of DateOfIssue, and is 0 when no row matches. A DateOfIssue
                            // shorter than six characters makes Substring throw, which the catch
                            // above logs.
                            zzsbddklj = nsbVatList.Sum((m) => { return m.Si24; }); //累计已抵扣进项税额
                            zzsxselj = nsbVatList.Sum((m) => { return m.Lj55B; }); //累计销项(应税劳务)销售额
                            IEnumerable<NsbVatModel> jt = nsbVatList.Where(m => { return m.Month == DateOfIssue.Substring(4, 2); });
                            qmldse = jt.Any() ? jt.First().Si31 : 0m;
                            // The period and the three amounts are logged by wrapping them in an
                            // Exception under the TaxInfo_NSBVAT category.
                            LogHelper.SaveLog(new Exception(string.Format("根据当月金税查表_销售额：{0},{1},{2},{3}", DateOfIssue, zzsxselj, zzsbddklj, qmldse)), "TaxInfo_NSBVAT");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.SaveLog(ex, "TaxInfo_NSBVAT");
                    }
                }

                #region 判断演示环境参数表
                // When the extension parameter list has ID 91 with answer "0", hasDataBB is
                // cleared and the deducted input is reset to zero. qmldse is then re-read from
                // JGS31 only if gspz is non-empty; otherwise it keeps the value found above.
                if (ETRIMP_Common.GlobalSystemParam.SysinfKZList != null)
                {
                    var temps = ETRIMP_Common.GlobalSystemParam.SysinfKZList.Where(m => m.ID == 91);
                    if (temps != null && temps.Any())
                    {
                        var temp2 = temps.Where(m => m.CANSWERVALUE == "0");
                        if (temp2.Any())
                        {
                            //示例企业不检查
                            hasDataBB = false;
                            if (!string.IsNullOrEmpty(gspz))
                            {
                                qmldse = Convert.ToDecimal(new IntelligentReportDataCheckLogic().GetFieldValue("JGS31", UIConstant.TzzssrXgspz, "GSPZ='" + gspz + "'"));
                            }
                            zzsbddklj = 0m;
                        }
                    }
                }
                #endregion

                //将检查的结果在页面显示出来
                Action action1 = new Action(() =>
                {
                    // DisplayResult runs through the dispatcher because it updates the view.
                    // Invoke is synchronous, so showErrorBB is set before it is read just below.
                    showErrorBB = DisplayResult(gspz, zzsxselj, zzsbddklj, qmldse, note, hasDataBB);
                });
                Application.Current.Dispatcher.Invoke(action1, new object[] { });
                //此错误需在子线程先判断，传递给主线程，然后返回主线程判断错误提示

                if (showErrorBB)
                {
                    // Returning here skips every later stage, but the finally block still
                    // publishes this red message and then cancels the shared token.
                    ballInformation.Add(CreateBallInformation("销项税额和应抵扣税额资料错误(科目名称填写错误)！", "", BallColorEnum.Red));
                    _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Red);
                    return;
                }

                if (CancellationTokenNew.IsCancellationRequested)   //检查是否引发异常：若是则抛出传出
                {
                    return;
                }
                //若没有异常则继续执行下面的代码
                Action act = new Action(() =>
                {
                    // StartNew followed by Wait runs the follow-up on the thread pool while
                    // blocking this thread until it ends. An exception arrives wrapped in an
                    // AggregateException and is caught by the outer catch.
                    Thread_swap_doing_One_ProduceAutotrophy(CancellationTokenNew, ballInformation);
                });
                //移交线程,调用方法
                Task.Factory.StartNew(act).Wait();
                if (CancellationTokenNew.IsCancellationRequested)   //检查是否引发异常：若是则抛出传出
                {
                    return;
                }
                // Progress is held at 99 until the finally block resets it to 0.
                IntegrationPlatViewModel.instance.ProgressValue = 99;

                // Thread_swap_doing_Two gets the view-model singleton and runs synchronously on
                // the UI thread.
                Action action = new Action(() =>
                {
                    //调用方法控制界面
                    Thread_swap_doing_Two(IntegrationPlatViewModel.instance);
                });
                //移交线程,方法执行
                Application.Current.Dispatcher.Invoke(action, new object[] { });

                if (CancellationTokenNew.IsCancellationRequested)   //检查是否引发异常：若是则抛出传出
                {
                    return;
                }
                ////////嘉兴检查  增值税申报表附列资料(一)/增值税纳税申报表附列资料(四)/防重复申报/科目余额表/上期累计额
                Dictionary<string, decimal> values = reportCheckLogic.GetTshzbShowCol(DateOfIssue, d_BB701Row1Col2, d_BB701Row1Col4, d_BB701Row3Col2, d_BB701Row3Col4, d_BB701Row3Col5);
                // The five zeros passed in are replaced by the returned values. A missing key
                // throws KeyNotFoundException, which the outer catch turns into a red ball.
                d_BB701Row1Col2 = values[UIConstant.BB701Row1Col2Str];
                d_BB701Row1Col4 = values[UIConstant.BB701Row1Col4Str];
                d_BB701Row3Col2 = values[UIConstant.BB701Row3Col2Str];
                d_BB701Row3Col4 = values[UIConstant.BB701Row3Col4Str];
                d_BB701Row3Col5 = values[UIConstant.BB701Row3Col5Str];

                if (CancellationTokenNew.IsCancellationRequested)   //检查是否引发异常：若是则抛出传出
                {
                    return;
                }
                // Only the Row3Col5 difference can turn the ball orange; for example, 12.5 is
                // listed as "12.50" in orange. The input and transfer-out differences are always
                // listed green, whatever their value.
                if (d_BB701Row3Col5 != 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Orange);
                    ballInformation.Add(CreateBallInformation("当月销项税额与填表数据有", d_BB701Row3Col5.ToString("0.00"), BallColorEnum.Orange));
                }
                else
                {
                    ballInformation.Add(CreateBallInformation("当月销项税额与填表数据有", d_BB701Row3Col5.ToString("0.00"), BallColorEnum.Green));
                }

                ballInformation.Add(CreateBallInformation("当月进项税额与填表数据有", d_BB701Row1Col4.ToString("0.00"), BallColorEnum.Green));
                ballInformation.Add(CreateBallInformation("当月进项税额转出额与填表数据有", d_BB701Row3Col4.ToString("0.00"), BallColorEnum.Green));
                
                //加载完数据后再获取滚动条相对于底部的高度
                SelectSCData();

                // If the ProductRate option text contains the current declaration number, the
                // check passes when txtNo is at least 1. Otherwise it also requires GetZeroTaxRate
                // to return 0; for example, txtNo 2 with txtNoNo 1 fails, and the message is
                // formatted with 2 and 1.
                if (UIConstant.C_Zgsbb10026)
                {
                    //云南10026单独检查
                    Action actCheck = null;
                    int txtNo = reportCheckLogic.GetPlumberTaxRate(DateOfIssue, DeclareImport.c_YYZZS10026);
                    bool isCheckFailed = false;
                    string stringMessage = string.Empty;
                    string checkMark = (string)new OptionXmlCommon().GetValue(UIConstant.ProductRate);
                    if (checkMark != null && checkMark.Contains(IntegrationPlatViewModel.instance.textBlock_SBDH.Text))
                    {
                        if (txtNo < 1)
                        {
                            isCheckFailed = true;
                            stringMessage = UIConstant.ZzsSbbHaveNoSwitch;
                        }
                        else
                        {
                            conditions = true;
                        }
                    }
                    else
                    {
                        int txtNoNo = reportCheckLogic.GetZeroTaxRate();
                        if (txtNo < 1 || txtNoNo > 0)
                        {
                            isCheckFailed = true;
                            stringMessage = string.Format(UIConstant.ZzsSbbHaveNoSwitchNo, txtNo, txtNoNo);
                        }
                        else
                        {
                            conditions = true;
                        }
                    }

                    if (isCheckFailed)
                    {
                        // A failure is shown through the dispatcher but does not change the ball
                        // colour. Instead, conditions stays false, which makes the finally block
                        // cancel.
                        actCheck = new Action(() => DisplayNon(stringMessage));
                        Application.Current.Dispatcher.Invoke(actCheck, new object[] { });
                    }
                }
            }
            catch (Exception blue)
            {
                // Any exception discards the messages collected so far and leaves one red
                // CatchErrorMsg entry.
                _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Red);
                LogHelper.SaveLog(blue, "GenerateSummary");
                ballInformation.Clear();
                ballInformation.Add(CreateBallInformation(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // After cancellation this whole block is skipped, so the ball keeps its running
                // state and progress is not reset here.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    //划上句号
                    BallEntity6.ItemsSource = ballInformation;
                    ChangeBallActionAndColor(BallEntity6, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The colour is read back from the ball itself. A red result, or a failed
                    // 10026 check, cancels the static shared token, which stops later steps, and
                    // sets the restart message.
                    if (GetBallInformationByBallEntity(BallEntity6) == BallColorEnum.Red.ToString()
                        || (UIConstant.C_Zgsbb10026 && !conditions))
                    {
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据1";
                    }
                    else if (Iu46483fmy9 == 0 && laa64amvk1l == 0)
                    {
                        if (isHaveZeroTaxRate)
                        {
                            if (reportCheckLogic.CheckTaxBookAllMonthsExits(DateOfIssue) == 0)
                            {
                                //征期首月
                                if (UIConstant.C_Zgsbb10026)
                                {
                                    IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据2";         //可能会误报(交叉稽核表1不存在)
                                }
                                else
                                {
                                    IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据";             
                                }
                            }
                            else
                            {
                                if (UIConstant.C_Zgsbb10026)
                                {
                                    IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据2";         //可能会误报(交叉稽核表1不存在)
                                }
                                else
                                {                                 
                                    IntegrationPlatViewModel.instance.telSwitchMessage2010 = "记账后重新申报";             
                                }
                            }
                        }
                        else
                        {
                            if (UIConstant.C_Zgsbb10026)
                            {
                                IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据2";         //可能会误报(交叉稽核表1不存在)
                            }
                            else
                            {                            
                                IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据";             
                            }
                        }
                    }
                    else
                    {
                        // This is reached when either field is non-zero. Without C_Zgsbb10026 it
                        // asks for re-declaration after bookkeeping.
                        if (UIConstant.C_Zgsbb10026)
                        {
                            IntegrationPlatViewModel.instance.telSwitchMessage2010 = "导入税软数据2";         //可能会误报(交叉稽核表1不存在)
                        }
                        else
                        {                        
                            IntegrationPlatViewModel.instance.telSwitchMessage2010 = "记账后重新申报";             
                        }
                    }

                    // Progress goes back to 0 after every run that was not cancelled.
                    IntegrationPlatViewModel.instance.ProgressValue = 0;
                }
            }
        }
    }
    #endregion
}
