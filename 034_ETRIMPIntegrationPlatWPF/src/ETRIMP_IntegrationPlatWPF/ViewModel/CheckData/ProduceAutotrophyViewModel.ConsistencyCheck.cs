/*
 * Runs the consistency stage of a data check and shows its outcome on the fourth status ball.
 * ConsistencyCheck asks IntelligentReportDataCheckLogic which tables and columns apply to
 * DateOfIssue, then gets a percentage string for each table. If any percentage is below 100 the
 * ball turns red, if rows exist but none is below 100 it turns orange, and if there are no rows it
 * stays green. Cancellation is tested between steps. The finally block finishes the ball and, on
 * red, cancels the shared CancellationToken and stops the progress display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Threading;
using DradaZo;
using ElraDor.Helper;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {

        /// <summary>
        /// One logic instance per view model, used for both the column lookup and the per-table
        /// percentage.
        /// </summary>
        readonly IntelligentReportDataCheckLogic iDataCheckLogic = new IntelligentReportDataCheckLogic();



        /// <summary>
        /// 一致性检查
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ConsistencyCheck(CancellationTokenSource CancellationTokenNew)
        {
            // Declared outside the try so the catch block can replace its contents with the error
            // message.
            ObservableCollection<BallInformationDataBase> list = new ObservableCollection<BallInformationDataBase>();
            try
            {
                //状态：检查中
                ChangeBallActionAndColor(BallEntity4, ActionEnum.Go, BallColorEnum.Green);
                // Blocks the calling thread for one second while the ball shows its Go state.
                System.Threading.Thread.Sleep(1000);
                StringBuilder stringBuilder = new StringBuilder();
                // Starts as green; only the red and orange branches below change it.
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Green);
                #region 校验元素对应完整性
                if (TaskIsCancel(CancellationTokenNew))
                {
                    return;
                }
                List<ColumnTemp> ConsistenceAssociated = new List<ColumnTemp>();
                List<ColumnTemp> ConsistenceValue = new List<Entities.ColumnTemp>();
                int i = 0;

                // Fills ConsistenceAssociated in place with the table and column pairs for the
                // issue date; it is empty if nothing applies.
                iDataCheckLogic.CheckYWLX(DateOfIssue, ConsistenceAssociated);
                if (ConsistenceAssociated.Count > 0)
                {
                    // Sorting first makes RuleID follow table order: tables B then A become A as 1
                    // and B as 2.
                    ConsistenceAssociated = ConsistenceAssociated.OrderBy(t => t.TableName).ToList();
                    foreach (var item in ConsistenceAssociated)
                    {
                        // CheckYWLXValue is called once per row, so a table listed with several
                        // columns is queried once for each of them.
                        ConsistenceValue.Add(new ColumnTemp()
                        {
                            RuleID = (++i).ToString(),
                            TableName = item.TableName,
                            ColumnName = item.ColumnName,
                            Proportion = iDataCheckLogic.CheckYWLXValue(item.TableName)
                        });
                    }
                }
                if (TaskIsCancel(CancellationTokenNew))
                {
                    return;
                }
                // Strips "%" before parsing, so "87.5%" becomes 87.5, which is below 100 and turns
                // the ball red. An unparsable or null proportion throws, and the catch block
                // handles it.
                if (ConsistenceValue.Count(t => Convert.ToDecimal(t.Proportion.Replace("%", "")) < 100) > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append("，");
                    }
                    stringBuilder.Append("任务单中各业务类型特有数据与电子运单的一致性不达标（列表中红色）。");
                    list.Add(new BallInformationDataBase(stringBuilder.ToString(), "", BallColorEnum.Red, null));
                    //显示告警信息
                    ShowButton(BallEntity4, Visibility.Visible);
                    GetButtonContent(BallEntity4, "查看告警信息");
                    // The command captures ConsistenceValue, so the alert window shows every row,
                    // not only the failing ones.
                    BallEntity4.ButtonCommand = new RelayCommand(() => ShowWindow(ConsistenceValue));
                }
                else if (ConsistenceValue.Count > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Orange);
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append("，");
                    }
                    stringBuilder.Append("任务单中部分项目空缺（列表中橙色）。");
                    list.Add(new BallInformationDataBase(stringBuilder.ToString(), "", BallColorEnum.Orange, null));
                    //显示告警信息
                    ShowButton(BallEntity4, Visibility.Visible);
                    GetButtonContent(BallEntity4, "项目空缺");
                    BallEntity4.ButtonCommand = new RelayCommand(() => ShowWindow(ConsistenceValue));
                }
                else if (_ballColorEnum == Model.BallColorEnum.Green)
                {
                    list.Add(new BallInformationDataBase("任务单中各业务类型特有数据与电子运单的一致性符合度达标。", "", BallColorEnum.Green, null));
                }
                else
                {
                    list.Add(new BallInformationDataBase(stringBuilder.ToString(), "", BallColorEnum.Red, null));
                }
                #endregion
                if (TaskIsCancel(CancellationTokenNew))
                {
                    return;
                }
                // Results are published only if the run was not cancelled during the checks.
                BallEntity4.ItemsSource = list;
            }
            catch (Exception ex)
            {
                // Any failure marks the stage red and shows CatchErrorMsg in place of partial
                // results.
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                WriteLog(ex, "校验失败");
                list.Clear();
                list.Add(new BallInformationDataBase(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // Runs after the early returns too; a cancelled run leaves the ball unfinished.
                if (!TaskIsCancel(CancellationTokenNew))
                {
                    //状态：完成
                    ChangeBallActionAndColor(BallEntity4, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The colour is read back from the ball itself before deciding to abort.
                    if (GetBallColor(BallEntity4) == BallColorEnum.Red.ToString())
                    {
                        // A red result cancels the shared token, resets progress to zero and
                        // titles it as aborted.
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.SetRates(0.0);
                        IntegrationPlatViewModel.instance.ProgressTitle = "中止校验！";
                    }
                }
            }
        }

    }
}
