/*
 * Runs three check steps of the foreign-trade inventory workflow, each driving one ball indicator
 * (BallEntity9, 10 and 11) from the Go state to Finish. Each step fills a local list of result
 * entries, and its finally block shows that list on the ball unless the step's token is cancelled.
 * When the ball finishes red, the step also cancels the shared CheckDataBase token and resets the
 * progress display. Tsqt rewrites cmdy_info rows through escaped SQL, gathers problems in
 * infoCollections and runs the quantity updates only when nothing was reported. Tshz builds
 * summary totals using the JHf6ohluIxM flag that Tsqt sets, and ZeroTaxRateSb compares two detail
 * counts.
 */
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Helper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using DetailEntities.WM;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using System.Windows.Media;
using ElraDor;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using LiveCharts;
using CylaVio;
using System.Security.Cryptography;
using System.Xml.Serialization;
using DDIT.OnlineDeclare;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 外贸企业进销存视图模型层
    /// </summary>  
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// 外贸企业进销存
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void Tsqt(CancellationTokenSource CancellationTokenNew)
        {
            // Built locally and attached to BallEntity9.ItemsSource only in the finally block, so
            // the ball shows no entries until the step ends.
            ObservableCollection<BallInformationDataBase> errorInformation = new ObservableCollection<BallInformationDataBase>();
            try
            {
                //修改工程状态
                ChangeBallActionAndColor(BallEntity9, ActionEnum.Go, BallColorEnum.Green);
                // _ballColorEnum holds the step's current color, which starts green and is raised
                // to yellow or red below; finally hands it to the Finish state.
                _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                //判断是否存在库存数据
                JHf6ohluIxM = reportCheckLogic.ExistCksh_WZF();
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                //清空收集信息
                infoCollections.Clear();
                //获取所有申报清单
                List<cmdy_info> cmdyList = reportCheckLogic.QueryCmdyListWM_WZF<cmdy_info>(DateOfIssue, Batch).ToList();
                // The code string is padded on the left with zeros to at least four characters, so
                // "7" becomes "0007"; a longer value is kept as it is.
                string cmds = reportCheckLogic.QueryStrData("0000", string.Format("{0:D4}", DateOfIssue, Batch)).PadLeft(4, '0');
                List<string> listSQLWM = new List<string>();
                // The return inside this lambda only skips the current item, so after cancellation
                // every remaining item is skipped but the loop still finishes. No SQL is run
                // inside the loop; statements are queued in listSQLWM.
                cmdyList.ForEach(WM_cmdy =>
                {
                    //判断是否取消
                    if (CancellationTokenNew.Token.IsCancellationRequested)
                        return;

                    // Takes everything after the sixth character; a shorter cmdy_ent_no throws,
                    // and the catch block turns that into the red error entry.
                    var str = WM_cmdy.cmdy_ent_no.Substring(6);
                    // Example: "ABCDEF012" gives str "012" and num 12, which is found again as
                    // "012" at index 6; 9 − 6 = 3 is under 4, so the number is accepted.
                    // "ABCDEF1234" gives index 6 and 10 − 6 = 4, which adds the S0063 warning
                    // instead. IndexOf returns the first match, which may lie earlier in the
                    // string.
                    if (int.TryParse(str, out int num))
                    {
                        var indx = WM_cmdy.cmdy_ent_no.IndexOf(num.ToString().PadLeft(3, '0'));
                        if ((WM_cmdy.cmdy_ent_no.Length - indx) < 4)
                        {
                            SqlAdvanceWm(WM_cmdy, cmds, out bool isNotAutoCreate);
                        }
                        else
                        {
                            errorInformation.Add(new BallInformationDataBase()
                            {
                                Caption = string.Format(String.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, BasicState.TempGetLanguageCodeWithKey("S0063")),
                                WM_cmdy.order_no)
                            });
                            // Only a yellow warning is added here, so the step can still finish,
                            // but any entry in the list later blocks the quantity updates.
                            if (_ballColorEnum != BallColorEnum.Yellow) _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Yellow);
                        }
                    }
                    else
                    {
                        // A tail that is not numeric gets a rebuilt number: the first three
                        // characters of scmStr, then cmds, then the old tail. The row is still
                        // processed, and an S0049 warning is recorded.
                        WM_cmdy.cmdy_ent_no = scmStr.Substring(0, 3) + cmds + str;
                        SqlAdvanceWm(WM_cmdy, cmds, out bool isNotAutoCreate);

                        errorInformation.Add(new BallInformationDataBase()
                        {
                            Caption = string.Format(String.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, BasicState.TempGetLanguageCodeWithKey("S0049")),
                                WM_cmdy.order_no)
                        });
                        if (_ballColorEnum != BallColorEnum.Yellow) _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Yellow);
                    }


                    WM_cmdy.legalunitcode = UnitCode;
                    // noStr rebuilds the value matched against declpassentno from scmStr, cmds and
                    // the characters after position nine of the possibly rebuilt cmdy_ent_no; a
                    // number shorter than nine characters throws here.
                    var noStr = scmStr + cmds + WM_cmdy.cmdy_ent_no.Substring(9);
                    //申报前所有表头数据清空
                    var sqlStr = @"UPDATE dbo.cmdy_info
                                    SET total_qty = null ,
                                    cmdy_ent_qty = null ,
                                    legalqty = null ,
                                    firstqty = null ,
                                    net_wt = null  ,
                                    decl_price = null,
                                    workshop = null,
                                    warranty_code = null,
                                    mark = null,
                                    standard = null,
                                    trade_country = null,
                                    distn_country = null,
                                    invt_ent_no = null,
                                    decl_ent_no = null,
                                    master_no = null,
                                    i_e_date = null,
                                    warehouse = null,
                                    entry_code = null,
                                    invt_qty = null,
                                    upper_qty  = null,
                                    tableno = null,
                                    legal_exp_dt = null,
                                    first_exp_dt = null,
                                    cost_code = null,
                                    tax_code = null,
                                    genre = null,
                                    sd_no= null,
                                    trade_curr = null
                                    WHERE   cmdy_ent_no_show = " + "'" + SqlText(WM_cmdy.cmdy_ent_no_show) + "'" + "" +
                                                " AND rtrim(ent_order_no)+'-'+rtrim(gds_order) = " + "'" +
                                                SqlText(WM_cmdy.ent_order_no) + "'" + "" +
                                                " AND declpassentno = " + "'" + SqlText(noStr) + "'";
                    // This statement nulls the header quantity and declaration columns of the
                    // matching row. The WHERE clause compares WM_cmdy.ent_order_no with trimmed
                    // ent_order_no joined to gds_order by "-", so that property is expected in
                    // "order-item" form.
                    listSQLWM.Add(sqlStr);

                    // Queued after the clearing statement, with the same WHERE keys; it writes the
                    // unit code and the number that was accepted or rebuilt above. Every value
                    // goes through SqlText so quotes cannot end the literal.
                    listSQLWM.Add(@"UPDATE dbo.cmdy_info " +
                                        "SET    legalunitcode = " + "'" + SqlText(WM_cmdy.legalunitcode) + "'" + "" +
                                                 ", cmdy_ent_no = " + "'" + SqlText(WM_cmdy.cmdy_ent_no) + "'" + "" +
                                        "    WHERE   cmdy_ent_no_show = " + "'" + SqlText(WM_cmdy.cmdy_ent_no_show) + "'" + "" +
                                                " AND rtrim(ent_order_no)+'-'+rtrim(gds_order) = " + "'" + SqlText(WM_cmdy.ent_order_no) + "'" + "" +
                                                " AND declpassentno = " + "'" + SqlText(noStr) + "'");

                }
                );
                // All queued statements for every item are sent in one call, and only when the
                // loop produced at least one statement.
                if (listSQLWM.Count > 0)
                {
                    reportCheckLogic.ExcuteSql(listSQLWM);
                }

                // Both refresh calls receive JHf6ohluIxM, the inventory-existence flag read at the
                // start of the step; the legal-unit variant runs first.
                reportCheckLogic.GettingDataWMLegal(DateOfIssue, Batch, JHf6ohluIxM);
                reportCheckLogic.GettingDataWM(DateOfIssue, Batch, JHf6ohluIxM);
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                //判断是否存在库存表
                if (JHf6ohluIxM)
                {
                    // This check runs only when inventory data exists. Its Inventory_CmdyCode
                    // entries are not counted anywhere in this method, so they reach the user only
                    // through the exported log.
                    List<ExportDetailDeclarationEntity> CmdyCodeIncmdlist = reportCheckLogic.IsExistCksh_WmInfo_WZF(
                        DateOfIssue, Batch).ToList();
                    CmdyCodeIncmdlist.ForEach(p =>
                    {
                        // Adds at most one entry per CmdyRecordNumber for this error type; the
                        // value stores DeclarationCode and Gnum joined by a comma.
                        if (!infoCollections.Any(t => t.keyword == p.CmdyRecordNumber &&
                        t.errortype == "Inventory_CmdyCode"))
                        {
                            var value = p.DeclarationCode +","+ p.Gnum;
                            infoCollections.Add(new SerialNumberToRepeatEntity
                            {
                                errortype = "Inventory_CmdyCode",
                                keyword = p.CmdyRecordNumber,
                                value = value
                            });
                        }
                    });
                }
                else
                {
                    // Without inventory data, the enterprise summary check replaces the inventory
                    // comparison.
                    reportCheckLogic.CheckEnterprisesSummary_CmdyWM(DateOfIssue);
                }

                //看看有没有重复数据
                int RecordNum = infoCollections.Count(c => c.errortype == "CmdyRecordRepeat");
                // infoCollections was cleared before the loop, so any CmdyRecordRepeat entries
                // counted here were added by the calls made after that point. The Hyperlink value
                // repeats the errortype so the entry can be tied to that category.
                if (RecordNum > 0)
                {
                    if (_ballColorEnum != BallColorEnum.Red)
                        _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);

                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0051"),
                        Content = $"{RecordNum}" + BasicState.TempGetLanguageCodeWithKey("S0014"),
                        BallColorEnum_Ext = BallColorEnum.Red,
                        Hyperlink = "CmdyRecordRepeat"
                    });
                }

                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                // The unmatched-code check only runs when _exportFenjiebiaoCount is positive.
                if (_exportFenjiebiaoCount > 0)
                {
                    // Records whose code was not found, again added at most once per
                    // CmdyRecordNumber under the CmdyCode type.
                    List<ExportDetailDeclarationEntity> allplist = reportCheckLogic.SelectNotInCmdyCmcode_WM_WZF(
                        DateOfIssue, Batch);
                    allplist.ForEach(p =>
                    {
                        if (!infoCollections.Any(t => t.keyword == p.CmdyRecordNumber && t.errortype == "CmdyCode"))
                        {
                            infoCollections.Add(new SerialNumberToRepeatEntity
                            {
                                errortype = "CmdyCode",
                                keyword = p.CmdyRecordNumber,
                                value = p.DeclarationCode
                            });
                        }
                    });
                    //看看有没有未在ccd中找到的信息
                    var noFoundNum = infoCollections.Count(c => c.errortype == "CmdyCode");
                    // A nonzero count turns the ball red and adds an entry showing the count
                    // followed by the S0014 text.
                    if (noFoundNum > 0)
                    {
                        if (_ballColorEnum != BallColorEnum.Red)
                            _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);

                        errorInformation.Add(new BallInformationDataBase()
                        {
                            Caption = BasicState.TempGetLanguageCodeWithKey("S0050"),
                            Content = $"{noFoundNum}" + BasicState.TempGetLanguageCodeWithKey("S0014"),
                            BallColorEnum_Ext = BallColorEnum.Red,
                            Hyperlink = "CmdyCode"
                        });
                    }
                }
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                // Unless unit-conversion coefficients are ignored, this block adds a red entry
                // and turns the indicator red when any of the three counts is above zero.
                if (!OptionSettings.IgnoreTheCoefficientOfUnitConversion)
                {
                    // countNum includes the CmdyCode entries added just above, so unmatched codes
                    // can appear in two red entries, this one and the earlier S0050 one.
                    int countNum = infoCollections.Count(c => c.errortype == "CmdyCode");
                    int countNum2 = infoCollections.Count(c => c.errortype == "UnitCode");
                    int countNumGcode = infoCollections.Count(c => c.errortype == "GcodeCode");
                    string caption = string.Empty;
                    //看看有没有未在ccd中找到的信息
                    if (countNum > 0 && countNum2 > 0)
                        caption = BasicState.TempGetLanguageCodeWithKey("S0052");
                    else if (countNum > 0 && countNum2 < 1)
                        caption = BasicState.TempGetLanguageCodeWithKey("S0053"); 
                    else caption = CatchErrorMsg;
                    // Example: countNum 2, countNum2 0 and countNumGcode 1 give "S0053 text&S0054
                    // text". With only Gcode entries the caption becomes the S0054 text alone.
                    // With only UnitCode entries the caption stays CatchErrorMsg.
                    if (countNumGcode > 0)
                    {
                        if (caption == CatchErrorMsg) caption = BasicState.TempGetLanguageCodeWithKey("S0054");
                        else caption = caption + "&" + BasicState.TempGetLanguageCodeWithKey("S0054");
                    }
                    // One combined red entry with an empty Content is added if any of the three
                    // categories has entries.
                    if (countNum > 0 || countNum2 > 0 || countNumGcode > 0)
                    {
                        errorInformation.Add(new BallInformationDataBase()
                        {
                            Caption = caption,
                            Content = "",
                            BallColorEnum_Ext = BallColorEnum.Red
                        });
                        if (_ballColorEnum != BallColorEnum.Red) 
                            _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                    }
                }
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                // Any entry at all, including the yellow warnings from the number loop, takes this
                // branch, so the quantity updates and the header change in the else branch are
                // skipped.
                if (errorInformation.Count > 0)
                {
                    //界面
                    BallEntity9.Visibility = Visibility.Visible;
                    // The command reads the infoCollections field when it is clicked, so the
                    // export contains whatever that collection holds at that moment.
                    BallEntity9.Caption = BasicState.TempGetLanguageCodeWithKey("S0033");
                    //按钮
                    BallEntity9.RelayCommand = new RelayCommand(() =>
                    {
                        //生成excel
                        ExportLog(infoCollections);
                    });
                }
                else
                {
                    //判断是否取消
                    if (CancellationTokenNew.Token.IsCancellationRequested)
                    {
                        return;
                    }
                    //表体数据修改
                    int count6 = reportCheckLogic.UpdateInvtAndTotalQty(DateOfIssue, Batch);
                    // Like UpdateInvtAndTotalQty above, these updates return counts that are shown
                    // as green entries followed by the S0005 text.
                    int count5 = reportCheckLogic.UpdateInputAndTotalQty(DateOfIssue, Batch, true);
                    int count7 = reportCheckLogic.UpdateOutAndTotalQty(DateOfIssue, Batch, true);

                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0055"),
                        Content = $"{count6}" + BasicState.TempGetLanguageCodeWithKey("S0005"),
                        BallColorEnum_Ext = BallColorEnum.Green
                    });
                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0056"),
                        Content = $"{count5}" + BasicState.TempGetLanguageCodeWithKey("S0005"),
                        BallColorEnum_Ext = BallColorEnum.Green
                    });
                    // After the third green entry, ModifyApprovalNumberWm updates the header data;
                    // this happens only when the checks found nothing.
                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0057"),
                        Content = $"{count7}" + BasicState.TempGetLanguageCodeWithKey("S0005"),
                        BallColorEnum_Ext = BallColorEnum.Green
                    });
                    //将数据表的表头
                    reportCheckLogic.ModifyApprovalNumberWm(JHf6ohluIxM, DateOfIssue, Batch);
                }
            }
            catch (Exception ex)
            {
                //编辑故障UI信息
                _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                AddExceptionInformation(ex, "Tsqt");
                // Partial warnings are discarded, so an exception leaves only the generic red
                // CatchErrorMsg entry on the ball.
                errorInformation.Clear();
                errorInformation.Add(new BallInformationDataBase()
                {
                    Caption = CatchErrorMsg,
                    Content = "",
                    BallColorEnum_Ext = BallColorEnum.Red
                });
            }
            finally
            {
                // A return after cancellation inside try still reaches this block, but the ball is
                // then left in its Go state with no entries.
                if (!CancellationTokenNew.Token.IsCancellationRequested)
                {
                    //修改工程状态
                    BallEntity9.ItemsSource = errorInformation;
                    ChangeBallActionAndColor(BallEntity9, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The color is compared through its string form. A red finish cancels the
                    // shared CheckDataBase token, which reaches steps that run on that token, not
                    // only this one.
                    if (BallEntity9.Color.ToString() == BallColorEnum.Red.ToString())
                    {
                        //存在错误时，全局取消操作
                        CheckDataBase.CancellationToken.Cancel();
                        //重置进度
                        IntegrationPlatViewModel.instance.ProgressPercent = 0;
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0021");     //检查数据发现故障
                    }
                    else if (IsAllATOCheck())
                    {
                        // For a non-red finish the status is S0025 when IsAllATOCheck returns
                        // true, otherwise S0005.
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0025");
                    }
                    else
                    {
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0005");
                    }
                }
            }
        }

        /// <summary>
        /// 直接申报生成进销存
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void Tshz(CancellationTokenSource CancellationTokenNew)
        {
            // Tshz reports red only through the catch block; the green summary entries are its
            // normal result.
            ObservableCollection<BallInformationDataBase> errorInformation = new ObservableCollection<BallInformationDataBase>();

            try
            {
                //修改工程状态
                ChangeBallActionAndColor(BallEntity10, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                // Unlike Tsqt, the color is reset to green only after the first cancellation
                // check.
                _ballColorEnum = SetBallColor(BallEntity10, BallColorEnum.Green);

                // Uses the JHf6ohluIxM value that the latest Tsqt run stored, so the two steps
                // share that flag through the instance.
                reportCheckLogic.GenerateSummaryData_WZF(JHf6ohluIxM, DateOfIssue, Batch);

                decimal TotalDeclaredValue = 0;	//总成交价
                decimal TotalDeclaredWeight = 0;	//总申报重量
                decimal TotalDeclaredTax = 0;		//总申报税额
                //查询申报信息
                bool isInvt = true;
                // The three totals start at zero and are filled through ref parameters; isInvt is
                // also passed by ref.
                reportCheckLogic.GenerateSummaryData(DateOfIssue, Batch, ref TotalDeclaredValue, ref TotalDeclaredWeight, ref TotalDeclaredTax, ref isInvt);

                ////指南弹窗
                var dispatcher = Applicationguide.Guide.instance.Dispatcher;
                // Dispatcher.Invoke runs the guide on the thread that owns the Guide instance and
                // blocks this step until it returns.
                dispatcher.Invoke(new Action(() => { Applicationguide.Guide.guide(); }));

                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                //添加汇总信息
                errorInformation.Add(new BallInformationDataBase()
                {
                    Caption = BasicState.TempGetLanguageCodeWithKey("S0058"),
                    Content = $"{TotalDeclaredValue}",
                    BallColorEnum_Ext = BallColorEnum.Green
                });
                // The totals are shown with default decimal formatting, so the current culture
                // decides the decimal separator.
                errorInformation.Add(new BallInformationDataBase()
                {
                    Caption = BasicState.TempGetLanguageCodeWithKey("S0059"),
                    Content = $"{TotalDeclaredTax}",
                    BallColorEnum_Ext = BallColorEnum.Green
                });
                errorInformation.Add(new BallInformationDataBase()
                {
                    Caption = BasicState.TempGetLanguageCodeWithKey("S0060"),
                    Content = $"{TotalDeclaredWeight}",
                    BallColorEnum_Ext = BallColorEnum.Green
                });
            }
            catch (Exception ex)
            {
                //编辑故障UI信息
                _ballColorEnum = SetBallColor(BallEntity10, BallColorEnum.Red);
                AddExceptionInformation(ex, "Tshz");
                errorInformation.Clear();
                errorInformation.Add(new BallInformationDataBase()
                {
                    Caption = CatchErrorMsg,
                    Content = "",
                    BallColorEnum_Ext = BallColorEnum.Red
                });
            }
            finally
            {
                // Same finishing logic as Tsqt, but applied to BallEntity10.
                if (!CancellationTokenNew.Token.IsCancellationRequested)
                {
                    //修改工程状态
                    BallEntity10.ItemsSource = errorInformation;
                    ChangeBallActionAndColor(BallEntity10, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    if (BallEntity10.Color.ToString() == BallColorEnum.Red.ToString())
                    {
                        //存在错误时，全局取消操作
                        CheckDataBase.CancellationToken.Cancel();
                        //重置进度
                        IntegrationPlatViewModel.instance.ProgressPercent = 0;
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0021");     //检查数据发现故障
                    }
                    else if (IsAllATOCheck())
                    {
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0025");
                    }
                    else
                    {
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0005");
                    }
                }
            }
        }

        /// <summary>
        /// 零税率数据检查
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void ZeroTaxRateSb(CancellationTokenSource CancellationTokenNew)
        {
            // Reports red when exactly one of the two detail counts is zero and green in every
            // other case, including when both are zero.
            ObservableCollection<BallInformationDataBase> errorInformation = new ObservableCollection<BallInformationDataBase>();
            try
            {
                //修改工程状态
                ChangeBallActionAndColor(BallEntity11, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Green);
                //判断是否取消
                if (CancellationTokenNew.Token.IsCancellationRequested) return;
                //区分上传的类型，以入/出仓单为主
                MVt6K64dExQ = HHH6K9A67ry.GetDetailCountWm(BasicState.TempGetLanguageCodeWithKey("S0064"), DateOfIssue, Batch);
                // Each count is looked up under a category name taken from a language key, S0064
                // for the first and S0002 for the second.
                Xoy6KqXDC8M = HHH6K9A67ry.GetDetailCountWm(BasicState.TempGetLanguageCodeWithKey("S0002"), DateOfIssue, Batch);
                //检查数据
                if (MVt6K64dExQ < 1 && Xoy6KqXDC8M > 0)
                {
                    //编辑故障UI信息
                    _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Red);
                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0013"),
                        Content = "",
                        BallColorEnum_Ext = BallColorEnum.Red
                    });
                    // Returning here still runs finally, which shows the single red entry and
                    // cancels the shared token.
                    return;
                }
                else if (MVt6K64dExQ > 0 && Xoy6KqXDC8M < 1)
                {
                    //编辑故障UI信息
                    _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Red);
                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0014"),
                        Content = "",
                        BallColorEnum_Ext = BallColorEnum.Red
                    });
                    // The mirror case, where the first count is positive and the second is zero,
                    // gets the S0014 caption.
                    return;
                }
                else
                {
                    // Reached when both counts are positive or both are zero; in the second case
                    // two green entries show 0.
                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0015"),
                        Content = $"{MVt6K64dExQ}" + BasicState.TempGetLanguageCodeWithKey("S0005"),
                        BallColorEnum_Ext = BallColorEnum.Green
                    });
                    errorInformation.Add(new BallInformationDataBase()
                    {
                        Caption = BasicState.TempGetLanguageCodeWithKey("S0016"),
                        Content = $"{Xoy6KqXDC8M}" + BasicState.TempGetLanguageCodeWithKey("S0005"),
                        BallColorEnum_Ext = BallColorEnum.Green
                    });
                }
            }
            catch(Exception ex)
            {
                //编辑故障UI信息
                _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Red);
                AddExceptionInformation(ex, "ZeroTaxRateSb");
                errorInformation.Clear();
                errorInformation.Add(new BallInformationDataBase()
                {
                    Caption = CatchErrorMsg,
                    Content = "",
                    BallColorEnum_Ext = BallColorEnum.Red
                });
            }
            finally
            {
                // Unlike the other two steps, a non-red finish here leaves StatusDisplay
                // unchanged.
                if (!CancellationTokenNew.Token.IsCancellationRequested)
                {
                    //修改工程状态
                    BallEntity11.ItemsSource = errorInformation;
                    ChangeBallActionAndColor(BallEntity11, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // A red ball after a count mismatch or an exception cancels the shared token
                    // and resets progress to 0.
                    if (BallEntity11.Color.ToString() == BallColorEnum.Red.ToString())
                    {
                        //存在错误时，全局取消操作
                        CheckDataBase.CancellationToken.Cancel();
                        //重置进度
                        IntegrationPlatViewModel.instance.ProgressPercent = 0;
                        IntegrationPlatViewModel.instance.StatusDisplay = CheckDataSingleton.TempGetLanguageCodeWithKey("S0021");     //检查数据发现故障
                    }
                }
            }
        }

        /// <summary>
        /// SQL文本转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // null becomes an empty string, and each single quote is doubled so the value stays
            // inside a quoted SQL literal; for example a'b becomes a''b.
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
