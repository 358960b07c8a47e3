// The produce page's check run as the hub starts it (GetDataAsync), and the helpers its check steps call
// (ProduceAutotrophyViewModel.ExportInvoiceCheck/.ConsistencyCheck and their siblings) and no piece declares: the cancel test, the log, the
// ball's colour, its result button and the findings window.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// The hub's check start (CheckDataBase.LoadData, from IntegrationPlatViewModel.QuickDeclarationAndPorts/.Commands/.RapidDeclareAndPrint): the steps of the
        /// page's chain (piece .CheckChain ProduceAutotrophyCheck) in its order and at its progress values, each after the one
        /// before, as .CheckChain's ContinueWith chain runs them: 30 the export invoices (ball 2, .ExportInvoiceCheck), 60 the consistency check
        /// (ball 4, .ConsistencyCheck), then 0. The chain's other steps (.CustomsDeclarationCheck ball 1 at 18, .ZeroTaxRateCheck ball 7 at 35, .ExemptionAndVatCheck ball 3 at 40 twice,
        /// MilaVik .GenerateSummary ball 6 at 80) are not built yet, so they are not chained. The first step waits for what an
        /// earlier run left in WaitTaskingList, as .CheckChain does; the task ends with the chain, so the page stays busy
        /// until then.
        /// </summary>
        protected override Task<Tuple<bool, List<BallInformationDataBase>>> GetDataAsync()
        {
            CancellationTokenSource cts = CancellationToken ?? (CancellationToken = new CancellationTokenSource());
            ResetBallColor();
            foreach (BallSpinEntity ball in new[] { BallEntity1, BallEntity2, BallEntity3, BallEntity4, BallEntity6, BallEntity7 })
            {
                ball.LinkVisibility = Visibility.Collapsed;
                ball.ButtonVisibility = Visibility.Collapsed;
            }
            // Ball 2's link (shown by .ExportInvoiceCheck when issued invoices lack their declaration) opens the invoice details
            // (开具情况, WinExportViewDetails) over the list .ExportInvoiceCheck leaves in WinCauseDescriptionList.
            BallEntity2.LinkCommand = new ElraDor.Helper.RelayCommand(InvoicePageFunc);
            // Taken now, before LoadData lists this run's own task, so the first step waits only for earlier runs.
            Task[] earlier = WaitTaskingList.ToArray();
            WaitTaskingList.Clear();
            Task exportInvoiceTask = null;
            Task consistencyTask = null;
            exportInvoiceTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    if (earlier.Length > 0)
                        Task.WaitAll(earlier);
                }
                catch (Exception)
                {
                }
                // The hub's re-check (IntegrationPlatViewModel.Commands) clears the month first: the check then runs on the
                // latest month, as the hub's other starts hand it (GetSbym).
                if (string.IsNullOrEmpty(DateOfIssue))
                {
                    try
                    {
                        IntegrationPlatViewModel.instance.Sbym = DateOfIssue = GetSbym();
                    }
                    catch (Exception ex)
                    {
                        WriteLog(ex, "GetSbym");
                    }
                }
                RunStep(exportInvoiceTask, 30, () => ExportInvoiceCheck(cts));
            });
            consistencyTask = exportInvoiceTask.ContinueWith(task => RunStep(consistencyTask, 60, () => ConsistencyCheck(cts)));
            return consistencyTask.ContinueWith(task =>
            {
                IntegrationPlatViewModel.instance.ProgressBarTag = 0;
                return Tuple.Create(!TaskIsCancel(cts), new List<BallInformationDataBase>());
            });
        }

        /// <summary>One step as .CheckChain runs it: listed as the task a later run waits for, progress set, then the step.</summary>
        private void RunStep(Task stepTask, double progress, Action step)
        {
            /*清空列表，为下次做准备*/
            WaitTaskingList.Clear();
            if (stepTask != null)
                WaitTaskingList.Add(stepTask);
            IntegrationPlatViewModel.instance.ProgressBarTag = progress;
            step();
        }

        /// <summary>True once this run's token (or, without one, the page's shared token) is cancelled.</summary>
        private bool TaskIsCancel(CancellationTokenSource cancellationTokenNew)
        {
            CancellationTokenSource cts = cancellationTokenNew ?? CancellationToken;
            return cts != null && cts.IsCancellationRequested;
        }

        private void WriteLog(Exception ex, string source)
        {
            LogHelper.WriteLog(ex, source);
        }

        /// <summary>The ball's current colour (a BallColorEnum name).</summary>
        private string GetBallColor(BallSpinEntity ballEntity)
        {
            return ballEntity.BallColor;
        }

        /// <summary>Shows or hides the ball's result button.</summary>
        private void ShowButton(BallSpinEntity ballEntity, Visibility visibility)
        {
            ballEntity.ButtonVisibility = visibility;
        }

        /// <summary>The caption of the ball's result button.</summary>
        private void GetButtonContent(BallSpinEntity ballEntity, string content)
        {
            ballEntity.ButtonContent = content;
        }

        /// <summary>
        /// The consistency findings (rule, field, value, share) in a read-only list over the main window; modal.
        /// </summary>
        private void ShowWindow(List<Entities.ColumnTemp> rows)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DataGrid grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = false, ItemsSource = rows };
                grid.Columns.Add(new DataGridTextColumn { Header = "序号", Binding = new System.Windows.Data.Binding("RuleID") });
                grid.Columns.Add(new DataGridTextColumn { Header = "业务类型", Binding = new System.Windows.Data.Binding("TableName") });
                grid.Columns.Add(new DataGridTextColumn { Header = "数据", Binding = new System.Windows.Data.Binding("ColumnName") });
                grid.Columns.Add(new DataGridTextColumn { Header = "一致性", Binding = new System.Windows.Data.Binding("Proportion") });
                Window window = new Window
                {
                    Content = grid,
                    Width = 600,
                    Height = 400,
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                window.ShowDialog();
            }));
        }
    }
}
