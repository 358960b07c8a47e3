/*
 * Runs two foreign-exchange check steps, each of which drives a status ball, and assigns generated
 * organization codes to matching rows. Each check sets its ball to Go and green, queries
 * reportCheckLogic for the current DateOfIssue and Batch, and collects result items. In finally,
 * unless the run was cancelled, it publishes those items and finishes the ball. A red ball cancels
 * the shared CheckDataBase.CancellationToken. SetMatchingTempFillData produces sequential codes,
 * and SetOrgId stamps each one onto rows and onto their related declarations.
 */
using System;
using ETRIMP_IntegrationPlatWPF.Model;
using DetailEntities.WM;
using System.Collections.ObjectModel;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Entities.MatchingDocuments;
using DradaZo;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 设置ME51N刷单的数据
        /// </summary>
        private void SetMatchingTempFillData(List<MatchingTemp> data,string bgdno,int startCode, int pedStri)
        {
            // copyData is a new list over the same MatchingTemp objects, so fields that SetOrgId
            // sets through it are visible to items later in this loop, and an item filled earlier
            // is then skipped.
            List<MatchingTemp> copyData = new List<MatchingTemp>(data);        
            string orgId = string.Empty;
            foreach (MatchingTemp forTemp in data)
            {
                if (string.IsNullOrEmpty(forTemp.ldlp_no))
                {
                    if (copyData.Count == 0)
                    {
                        return;
                    }
                    // The code is "0000", then bgdno, then startCode left-padded with '0' to
                    // pedStri characters; e.g. bgdno "X1", startCode 7, pedStri 3 gives
                    // "0000X1007". A startCode with more digits than pedStri is left unpadded.
                    orgId = string.Format("0000{0}{1}", bgdno, startCode.ToString().PadLeft(pedStri, '0'));//生成组织机构代码
                    SetOrgId(copyData, forTemp.bgd_no, orgId);
                    // startCode is a by-value parameter, so the increment only numbers later codes
                    // within this call.
                    startCode++;
                }
            }
        }

        /// <summary>
        /// 针对匹配到组织机构运保费的，将bgdno相同的都设为同一个组织机构代码
        /// </summary>
        private void SetOrgId(List<MatchingTemp> data, string bgdno, string orgId)
        {
            // Selection depends only on fl and ldlp_no, and the bgdno argument takes no part in
            // it, so every fl "1" row still without ldlp_no gets this orgId in one pass.
            List<MatchingTemp> datas =  data.Where(q => q.fl == "1" && string.IsNullOrEmpty(q.ldlp_no)).ToList();//提取分隔标志到下一个分隔标志之间的数据
            // The same code goes into ldlp_no, ldd_no and lhd_no, ly_code is cleared and
            // ExportState is set to 3.
            datas.ForEach(q => { q.ldlp_no = orgId; q.ldd_no = orgId; q.lhd_no = orgId; q.ly_code = string.Empty; q.ExportState = 3; });//修改datas中每条数据的一些字段的值

            //找到关联的报关单
            var bgds = datas.Select(q => q.bgd_no).Distinct();
            // Every row sharing a declaration number with a stamped row also has ly_code cleared
            // and ExportState set to 3, even when its fl is not "1".
            foreach (string i in bgds)
            {
                var bgdDatas = data.Where(j => j.bgd_no == i).ToList();//取出数据
                bgdDatas.ForEach(j => { j.ly_code = string.Empty; j.ExportState = 3; });//关联的报关单需要进行组织机构对应设置
                var xxbgds = bgdDatas.Select(j => j.tjd_no).Distinct();//暂时叫做商业发票
                foreach (string s in xxbgds)
                {
                    // The nested call finds nothing to stamp, because the pass above already
                    // filled every fl "1" row with empty ldlp_no and a code built in
                    // SetMatchingTempFillData is never empty, so the recursion returns at once.
                    SetOrgId(data, s, orgId);//找到关联的信息报关单
                }
            }  
        }
        #region  外汇-核查单证相符性
        /// <summary>
        /// 外汇-核查单证相符性
        /// </summary>
        public void QuantitativeAssociationCheck(System.Threading.CancellationTokenSource CancellationTokenNew)
        {
            // Items are collected here and only assigned to ball 6 in finally, so items from try
            // or catch appear together.
            ObservableCollection<BallInformationDataBase> data = new ObservableCollection<BallInformationDataBase>();
            try
            {
                //第一步：重新初始化数据
                if (!hasPurchaseInvoices)
                {
                    // PurchaseInvoiceCheck_Part2 is called only when hasPurchaseInvoices is false.
                    PurchaseInvoiceCheck_Part2();//重新加载数据
                }

                //第二步：执行核对过程
                ChangeBallActionAndColor(BallEntity6, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Green);
                // Blocks the calling thread for one second after the ball is switched to Go.
                System.Threading.Thread.Sleep(1000);

                // Old summary and comparison rows for this date and batch are removed before
                // GenerateSummaryData writes new ones.
                reportCheckLogic.DelSummaryAndComparisonTable(DateOfIssue, Batch);//删除之前的汇总数据和对比数据

                decimal calculatedTotalWithTaxValue = 0; decimal calculatedTotalTaxation = 0; decimal calculatedTotalValue = 0; bool wbbal = false;
                // The four ref values are filled by the call but not read later in this method.
                reportCheckLogic.GenerateSummaryData(DateOfIssue, Batch, ref calculatedTotalWithTaxValue, ref calculatedTotalTaxation, ref calculatedTotalValue, ref wbbal);//加载汇总不含税，税款，报关单价格

                // An early return still runs finally, whose cancellation check then leaves ball 6
                // unchanged.
                if (CancellationTokenNew.Token.IsCancellationRequested) return;//外汇异常报告，有反射的都需要加上

                // FillFlags runs after summary generation and before GLJC reads the association
                // results for the same date and batch.
                reportCheckLogic.FillFlags(DateOfIssue,Batch);//接着更新填充需要的标志， ldd_no组织机构存放的是标志

                List<SLGLJC> datas = reportCheckLogic.GLJC(DateOfIssue, Batch);//关联集合

                // Any returned row turns the ball orange, even when no row falls into the three
                // counted categories, in which case data stays empty.
                if (datas.Any())//匹配出现问题
                {
                    if (CancellationTokenNew.Token.IsCancellationRequested) return;//外汇异常报告，有反射的都需要加上

                    _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Orange);//设置程序的背景色为橙色

                    BallEntity6.ButtonVisibility = Visibility.Visible;//显示匹配不对的数据
                    BallEntity6.ButtonContent = "Exception Info";

                    // The command captures datas, so the modal dialog, owned by the main window,
                    // shows the rows from this run.
                    BallEntity6.ButtonCommand = new ElraDor.Helper.RelayCommand(() =>
                    {                
                        OrgIdViewModel orgIdModel = new OrgIdViewModel();
                        orgIdModel.DateOfIssue = this.DateOfIssue;
                        orgIdModel.Batch = this.Batch;
                        orgIdModel.QueryDatasPlat(datas);
                        OrgIdTaskView orgIdView = new OrgIdTaskView();
                        orgIdView.DataContext = orgIdModel;
                        orgIdView.ShowInTaskbar = false;
                        orgIdView.Owner = Application.Current.MainWindow;
                        orgIdView.ShowDialog();
                    });

                    // Only rows with GameFlag "0" are counted; e.g. two unmatched foreign-currency
                    // declarations flagged "0" and one flagged "1" give wbbgd 2 and the item "2个".
                    int wbbgd = datas.Count(q => q.GameResult == "外币报关单未匹配到原币进口信息表" && q.GameFlag == "0");
                    int yyyf = datas.Count(q => q.GameResult == "运保费未匹配到合同运保费" && q.GameFlag == "0");
                    int yyyf2 = datas.Count(q => q.GameResult == "运保费未匹配到进口付汇明细" && q.GameFlag == "0");

                    if (wbbgd > 0) data.Add(CreateBallItem("Foreign Trade—0.3", wbbgd + "个", BallColorEnum.Orange));
                    if (yyyf > 0) data.Add(CreateBallItem("Foreign Trade—0.4", yyyf + "个", BallColorEnum.Orange));
                    if (yyyf2 > 0) data.Add(CreateBallItem("Foreign Trade—0.5", yyyf2 + "个", BallColorEnum.Orange));
                }
                else
                {
                    data.Add(CreateBallItem(ProgramSettings.DataCheckLogicResult, "", BallColorEnum.Green));//都没有问题  
                }
            }
            catch (Exception ex)
            {
                // Any exception, including from reportCheckLogic, turns the ball red; ErrorItems
                // receives data before the catch message is appended.
                _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Red);
                LogicalErrorMsg(ex, ProgramSettings.DeBugLog);
                ErrorItems(data);
                data.Add(CreateBallItem(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                if (!CancellationTokenNew.Token.IsCancellationRequested)
                {
                    BallEntity6.ItemsSource = data;
                    ChangeBallActionAndColor(BallEntity6, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);

                    // The ball color is compared by its enum name.
                    if (BallEntity6.BallColor.ToString() == BallColorEnum.Red.ToString())
                    {
                        // This cancels the shared CheckDataBase.CancellationToken, a separate
                        // source from the CancellationTokenNew parameter, and resets the progress
                        // bar to 0 with its status text.
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressBarTag = 0;
                        IntegrationPlatViewModel.instance.ProgressText = "起重机检查状态";
                    }
                }
            }
        }
        #endregion

        #region 汇核验外汇成本与运费
        /// <summary>
        /// 汇核验外汇成本与运费
        /// </summary>
        public void CostsInTermsOfForeignExchangeCheck(System.Threading.CancellationTokenSource CancellationTokenNew)
        {
            // c is reassigned to a new entity for each row kept in the loop below.
            DetailEntities.WM.ExportDetailDeclarationEntity c = null;
            ObservableCollection<BallInformationDataBase> data = new ObservableCollection<BallInformationDataBase>();

            try
            {
                //第二步：执行核对过程
                ChangeBallActionAndColor(BallEntity7, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);

                if (CancellationTokenNew.Token.IsCancellationRequested) return;//外汇异常报告，有反射的都需要加上

                // The result is read by index: elements 0 and 1 are shown as text, elements 2 and
                // 3 are cast to DataTable, so fewer than four elements or other types there throw
                // and end in catch.
                hhcbjcResult = reportCheckLogic.HHCBJC(DateOfIssue, Batch);//汇核验

                if (hhcbjcResult.Any())//匹配出现问题
                {
                    if (CancellationTokenNew.Token.IsCancellationRequested) return;//外汇异常报告，有反射的都需要加上

                    // YPxqavXQixg receives table 2 itself when it has rows, otherwise a fresh
                    // empty table, so it is not null after this step.
                    if (((DataTable)hhcbjcResult[2]).Rows.Count > 0)
                    {
                        YPxqavXQixg = (DataTable)hhcbjcResult[2];
                    }
                    else
                    {
                        YPxqavXQixg = new DataTable();
                    }

                    int HGZBQKS = ((DataTable)hhcbjcResult[2]).Rows.Count;
                    int HGZBYFC = ((DataTable)hhcbjcResult[3]).Rows.Count;
                    var bgddatas = reportCheckLogic.GetQksmTableData<ExportDetailDeclarationEntity>(DateOfIssue, Batch);
                    var r = new List<ExportDetailDeclarationEntity>();
                    // Rows whose HGBGDHM already appears as a BGDHM in the GetQksmTableData result
                    // are skipped; e.g. 3 rows with 1 already present leave 2 entities in r.
                    foreach (System.Data.DataRow item in ((DataTable)hhcbjcResult[2]).Rows)
                    {
                        if (bgddatas != null && bgddatas.Count != 0)
                        {
                            if (bgddatas.Where(q => q.BGDHM == item["HGBGDHM"].ToString()).Any())
                            {
                                continue;
                            }
                        }
                        c = new DetailEntities.WM.ExportDetailDeclarationEntity();
                        c.BGDHM = item["HGBGDHM"].ToString();  //报关单号码
                        r.Add(c);
                    }
                    if (r != null && r.Count != 0)
                    {
                        // WPF windows must be created on the UI thread, hence Dispatcher.Invoke;
                        // Show is non-modal, so this method continues at once, and this branch
                        // adds no items, leaving ball 7 with an empty list.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            HHCBClass HHCBJCView = new HHCBClass();
                            HHCBJCView.DataContext = this;
                            HHCBJCView.QueryDatasPlat(r);
                            HHCBJCView.Show();
                        }));

                    }
                    else
                    {
                        // Reached when table 2 is empty or all its declarations are already
                        // recorded; the four items then show elements 0 and 1 and both table row
                        // counts.
                        BallEntity7.ButtonVisibility = Visibility.Collapsed;
                        data.Add(CreateBallItem("关键指标已匹配", Convert.ToString(hhcbjcResult[0]), BallColorEnum.Green));

                        data.Add(CreateBallItem("List Size", Convert.ToString(hhcbjcResult[1]), BallColorEnum.Green));

                        data.Add(CreateBallItem("HGZBQK", Convert.ToString(HGZBQKS), BallColorEnum.Green));
                        data.Add(CreateBallItem("HGZBYF", Convert.ToString(HGZBYFC), BallColorEnum.Green));
                    }

                    // Visibility uses the raw row counts of tables 2 and 3, not r, so it is set
                    // even when every table 2 row was skipped.
                    if (HGZBQKS + HGZBYFC > 0)//出现异常的话
                    {
                        HhcbReadDetailsVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    data.Add(CreateBallItem(ProgramSettings.DataCheckLogicResult, "", BallColorEnum.Green));//都没有问题  
                }
            }
            catch (Exception ex)
            {
                // In no path outside this catch does ball 7 leave green; only an exception sets it
                // red.
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Red);
                LogicalErrorMsg(ex, ProgramSettings.DeBugLog);
                ErrorItems(data);
                data.Add(CreateBallItem(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                if (!CancellationTokenNew.Token.IsCancellationRequested)
                {
                    BallEntity7.ItemsSource = data;
                    ChangeBallActionAndColor(BallEntity7, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // As for ball 6, a red result cancels the shared token and resets the progress
                    // display.
                    if (BallEntity7.BallColor.ToString() == BallColorEnum.Red.ToString())
                    {
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressBarTag = 0;
                        IntegrationPlatViewModel.instance.ProgressText = "起重机检查状态";
                    }
                }
            }
        }
        #endregion
    }
}
