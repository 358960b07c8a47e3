/*
 * Runs the produce-autotrophy data checks as one background chain of tasks: customs declaration,
 * export invoice, zero tax rate, exemption and refund, consistency, then summary generation.
 * Before the first step it waits on whatever tasks WaitTaskingList still holds and ignores any
 * exception they throw. Each step clears WaitTaskingList, puts that step's task in it, sets the
 * shared progress bar value and runs its check with the same cancellation source. The method
 * returns as soon as the chain is started and does not wait for it to finish.
 */
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        #region 校验
        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ProduceAutotrophyCheck(object sender, DoWorkEventArgs e)
        {
            // cts is null when sender is not a CancellationTokenSource, and that same value is
            // passed to every check in the chain.
            CancellationTokenSource cts = sender as CancellationTokenSource;

            Task.Factory.StartNew(() =>
            {
                ChangeBallActionAndColor(BallEntity1, ActionEnum.Go, BallColorEnum.Green);
                // The progress value rises through the steps: 18, 30, 35, 40, 60 and 80.
                IntegrationPlatViewModel.instance.ProgressBarTag = 18;
                try
                {
                    // The empty catch means a failed or cancelled earlier task does not stop this
                    // chain, and the finally clears the list either way.
                    if (WaitTaskingList.Count > 0)
                        Task.WaitAll(WaitTaskingList.ToArray());
                }
                catch (Exception)
                {
                }
                finally
                {
                    /*清空列表，为下次做准备*/
                    WaitTaskingList.Clear();
                }
                WaitTaskingList.Add(CustomsDeclarationTask);
                /*报关单校验*/
                CustomsDeclarationCheck(cts);
            })
            .ContinueWith(task =>
            {
                /*清空列表，为下次做准备*/
                WaitTaskingList.Clear();
                // ContinueWith with default options runs after the previous step whether it
                // completed, faulted or was cancelled, so a failing check does not skip the later
                // ones.
                WaitTaskingList.Add(ExportInvoiceTask);
                IntegrationPlatViewModel.instance.ProgressBarTag = 30;
                /*导出发票校验*/
                ExportInvoiceCheck(cts);
            })
            .ContinueWith(task =>
            {
                /*清空列表，为下次做准备*/
                WaitTaskingList.Clear();
                WaitTaskingList.Add(ZeroTaxRateTask);
                IntegrationPlatViewModel.instance.ProgressBarTag = 35;
                /*零税率校验*/
                ZeroTaxRateCheck(cts);
            })
            .ContinueWith(task =>
            {
                /*清空列表，为下次做准备*/
                WaitTaskingList.Clear();
                WaitTaskingList.Add(ExemptionAndRefundOtherTask);
                IntegrationPlatViewModel.instance.ProgressBarTag = 40;
                /*免抵退（进）与其他项目（出）校验*/
                ExemptionAndRefundOtherCheck(cts);
            })
            .ContinueWith(task =>
            {
                /*清空列表，为下次做准备*/
                WaitTaskingList.Clear();
                WaitTaskingList.Add(ExemptionAndRefundOtherTask);
                IntegrationPlatViewModel.instance.ProgressBarTag = 40;
                /*免抵退（进）与其他项目（出）校验*/
                ExemptionAndRefundOtherCheck(cts);
            })
            .ContinueWith(task =>
            {
                /*清空列表，为下次做准备*/
                WaitTaskingList.Clear();
                WaitTaskingList.Add(ConsistencyTask);
                IntegrationPlatViewModel.instance.ProgressBarTag = 60;
                /*一致性校验*/
                ConsistencyCheck(cts);
            })
            .ContinueWith(task =>
            {
                /*清空列表，为下次做准备*/
                WaitTaskingList.Clear();
                WaitTaskingList.Add(SummaryTask);
                IntegrationPlatViewModel.instance.ProgressBarTag = 80;
                /*生成汇总*/
                GenerateSummary(cts);
                // The progress bar is reset to 0 once the summary has been generated.
                IntegrationPlatViewModel.instance.ProgressBarTag = 0;
            });
        }
        #endregion
    }
}
