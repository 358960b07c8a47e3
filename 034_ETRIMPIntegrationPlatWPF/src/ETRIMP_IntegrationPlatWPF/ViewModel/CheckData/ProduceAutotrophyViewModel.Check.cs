// Helpers the produce page's check steps call (ProduceAutotrophyViewModel .10 ConsistencyCheck and its siblings)
// and no piece declares: the cancel test, the log, the ball's colour, its result button and the findings window.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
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
