/*
 * Runs the data check behind the eighth ball for one issue date and batch. Several
 * reportCheckLogic queries feed their problem rows into one ColumnTemp list, and the ball's colour
 * and message are then chosen from what that list holds. Results collect in a local items
 * collection and reach BallEntity8 only in the finally block, and only when the run was not
 * cancelled. A red result cancels the token shared through CheckDataBase and resets the main
 * progress display. Cancellation is polled between steps; an early return still passes through
 * finally but publishes nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using CylaVio;
using Entities;
using System.Linq;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 数据检查
        /// </summary>       
        /// <param name="CancellationTokenNew">取消命令</param>
        public void DataCheck(CancellationTokenSource CancellationTokenNew)
        {
            // Built up locally and assigned to BallEntity8 only at the end, so the ball never
            // shows a partial list.
            ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.BallInformationDataBase> items = new ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.BallInformationDataBase>();
            // Every finding from every step lands here, and its count and contents decide the
            // final colour.
            List<ColumnTemp> tempDetailCountList = new List<ColumnTemp>();
            #region try
            try
            {
                // Running row number shared by all steps; it is pre-incremented, so the first
                // finding gets 1, the next 2, and numbering continues across steps.
                int Rowid = 0;
                ChangeBallActionAndColor(BallEntity8, ActionEnum.Go, BallColorEnum.Green);
                Thread.Sleep(1000);
                // Green is the default result and stays unless a later branch or the catch
                // replaces it, which is why the all-clear branch sets no colour.
                this._ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Green);
                // Returning here skips every check; finally then sees the request and leaves the
                // ball untouched.
                if (CancellationTokenNew.Token.IsCancellationRequested)
                {
                    return;
                }

                #region 1.既没有进口也没有出口的数据
                using (System.Data.DataSet DetailCountDs = (DataSet)reportCheckLogic.Db_DataSet(string.Empty, DateOfIssue, Batch))
                {
                    // The extra rows from dr_Ds are fetched only when Db_Int reports a positive
                    // count.
                    if (reportCheckLogic.Db_Int(string.Empty, DateOfIssue, Batch) > 0)
                    {

                        using (System.Data.DataSet drDs = (DataSet)reportCheckLogic.dr_Ds(string.Empty, DateOfIssue, Batch))
                        {
                            if (drDs != null && drDs.Tables.Count > 0)
                            {
                                // Merge with MissingSchemaAction.Ignore appends these rows to
                                // DetailCountDs but drops any columns its schema lacks.
                                if (drDs.Tables[0].Rows.Count > 0)
                                {
                                    //有数据数据加载
                                    DetailCountDs.Merge(drDs, false, MissingSchemaAction.Ignore);

                                }
                            }

                        }


                    }

                    if (DetailCountDs != null && DetailCountDs.Tables.Count > 0 && DetailCountDs.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in DetailCountDs.Tables[0].Rows)
                        {
                            #region 必须存在一条符合贸易方式约束条件的明细数据

                            // Only the first row per contract number (yshtbh) is kept: rows A/1,
                            // A/2 and B/1 give two findings, A/1 and B/1.
                            if (tempDetailCountList.Count(p => p.MainId == dr["yshtbh"].ToString()) > 0)
                            {
                                continue;
                            }

                            tempDetailCountList.Add(
                                    new ColumnTemp
                                    {
                                        rowid = (++Rowid).ToString(),
                                        MainId = dr["yshtbh"].ToString(),
                                        DetailId = dr["jyxh"].ToString(),
                                        CheckProject = "(\"101\", \"103\", \"104\") 无明细数据",
                                    }
                                );
                            #endregion
                        }
                    }


                }



                #endregion             

                #region 检测

                if (CancellationTokenNew.Token.IsCancellationRequested)
                {
                    return;
                }

                #region 2.1进出口数量是否相等

                List<ColumnTemp> detailMultiCountList = new List<ColumnTemp>();
                // The call fills the list passed in rather than returning a new one.
                reportCheckLogic.CheckMultikzlx_Wm(detailMultiCountList, DateOfIssue, Batch);
                if (detailMultiCountList.Count > 0)
                {
                    foreach (ColumnTemp temp in detailMultiCountList)
                    {
                        // Fields change places here: the source CheckProject becomes DetailId, and
                        // the source DetailId is turned into a project name. MainId becomes one of
                        // two fixed messages, chosen by whether the source MainId equals the
                        // marker value.
                        tempDetailCountList.Add(
                            new ColumnTemp
                            {
                                rowid = (++Rowid).ToString(),

                                MainId = temp.MainId == "SBFYSTEST" ? "SBFY测试合同号没有删除，太难了" : "进出口数量不一致",
                                DetailId = temp.CheckProject,
                                CheckProject = reportCheckLogic.GetCheckProjectName(temp.DetailId),
                            }
                        );
                    }
                    detailMultiCountList.Clear();
                }
                #endregion

                if (CancellationTokenNew.Token.IsCancellationRequested)
                {
                    return;
                }                 

                #region 同一加工贸易合同下单项重复数据
                // The duplicate-item check runs only if no earlier step produced a finding, so it
                // can add entries only to an empty list.
                if (tempDetailCountList.Count <= 0)
                {
                    // The SQL template is filled with DateOfIssue and Batch through string.Format.
                    using (System.Data.DataSet ds = (DataSet)reportCheckLogic.AsDataSet(string.Format(ETRIMP_Common.CommonSqls.GetJbsDataWithLdlp_no, DateOfIssue, Batch)))
                    {
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // Same per-contract deduplication as in step 1: one finding per
                                // yshtbh.
                                if (tempDetailCountList.Count(p => p.MainId == dr["yshtbh"].ToString()) > 0)
                                {
                                    continue;
                                }

                                tempDetailCountList.Add(
                                    new ColumnTemp
                                    {
                                        rowid = (++Rowid).ToString(),
                                        MainId = dr["yshtbh"].ToString(),
                                        DetailId = dr["jyxh"].ToString(),
                                        CheckProject = "同一合同下存在重复单项数据",
                                    }
                               );
                            }
                        }
                      
                    }
                }
                #endregion

                if (CancellationTokenNew.Token.IsCancellationRequested)
                {
                    return;
                }

                // Branches are tested in priority order. A multi-order match error turns the ball
                // red and outranks everything else. Next comes any finding whose text contains the
                // missing-data phrase, then any other finding. Only an empty list counts as
                // passed.
                if (tempDetailCountList.Count(IsMultiOrderMatchError) > 0)
                {
                    this._ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Red);
                    items.Add(new BallInformationDataBase("由于多单数据的匹配错误，影响其后续核查结果，请先查看检测结果，解决红球下相关数据的问题" , String.Empty, BallColorEnum.Red));
                    BallEntity8.ButtonVisibility = System.Windows.Visibility.Visible;
                    BallEntity8.ButtonContent = "";
                    BallSpinEntity ballEntity = BallEntity8;
                    // The button's command pops up guidance that each single-item code must map to
                    // one unique material code.
                    ballEntity.ButtonCommand = new ElraDor.Helper.RelayCommand(() => { System.Windows.MessageBox.Show("我群里说过多次：单项编码(比如610001WWGKP16010130001)必须对应唯一物料号编码(即相同的单项编码必须包含唯一的物料编码部分：WWGKP16010130001)"); });
                }
                else if (tempDetailCountList.Count(p => p.CheckProject.Contains("当前进出口类数据比不存在")) > 0)
                {
                    this._ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Orange);
                    items.Add(new BallInformationDataBase("当前进出口类数据与进出口表体不匹配，无法进行下一步检测，请核查...", String.Empty, BallColorEnum.Orange));
                    BallEntity8.ButtonVisibility = System.Windows.Visibility.Visible;
                    BallEntity8.ButtonContent = "";
                    BallSpinEntity ballEntity = BallEntity8;
                    ballEntity.ButtonCommand = new ElraDor.Helper.RelayCommand(() => {  });
                }
                else if (tempDetailCountList.Any())
                {
                    this._ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Orange);
                    items.Add(new BallInformationDataBase("出现部分民航发展基金账不平，请查看检测结果...", String.Empty, BallColorEnum.Orange));
                    BallEntity8.ButtonVisibility = System.Windows.Visibility.Visible;
                    BallEntity8.ButtonContent = "";
                    BallSpinEntity ballEntity = BallEntity8;
                    ballEntity.ButtonCommand = new ElraDor.Helper.RelayCommand(() => {  });
                }
                else
                {
                    // No colour is set here; _ballColorEnum keeps the green assigned before the
                    // checks.
                    items.Add(new BallInformationDataBase("检验通过，无问题数据!", String.Empty, BallColorEnum.Green));
                }
                #endregion
            }
            #endregion
            #region catch
            catch (Exception ex)
            {
                this._ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Red);
                WriteErrorLog(ex, "错误：");
                // Partial results are discarded so the ball shows only the error message.
                items.Clear();
                items.Add(new BallInformationDataBase(CatchErrorMsg, String.Empty, BallColorEnum.Red));
            }
            #endregion
            #region finally
            finally
            {
                // Reached after normal completion, exceptions and the early returns above; a
                // cancelled run publishes nothing.
                if (!CancellationTokenNew.Token.IsCancellationRequested)
                {
                    BallEntity8.ItemsSource = items;
                    ChangeBallActionAndColor(BallEntity8, ActionEnum.Finish, this._ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // BallColor is stored as a string, so the test compares it with the name of
                    // the Red enum value.
                    if (BallEntity8.BallColor == (BallColorEnum.Red).ToString())
                    {
                        // Cancelling the static token on CheckDataBase signals anything observing
                        // it to stop. The main progress bar and its text are reset to show the
                        // failure.
                        ETRIMP_IntegrationPlatWPF.Model.CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0d;
                        IntegrationPlatViewModel.instance.ProgressText = "保税进口料件单证申报表校验：未成功";
                    }

                }
            }
            #endregion

        }
    }
}
