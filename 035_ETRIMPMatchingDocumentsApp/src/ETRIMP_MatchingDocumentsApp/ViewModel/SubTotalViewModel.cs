/*
 * Backs a view that lists change-difference subtotals for a year-month and a number entered by the
 * user, and exports that list. Initial and the confirm command both run LoadMainDataAsync. It
 * clears the bound list, queries MatchingDocumentBizLogic on a BackgroundWorker into
 * allEntityList, and on completion publishes that collection as ListItemSource. The export command
 * uses whatever allEntityList holds from the latest load. It writes that list out through
 * ExportLogic on another worker while a progress bar is visible, then shows a lower-right message
 * window on the UI thread with the resulting file name.
 */
namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using static ETRIMP_Common.CommonEnum;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using ETRIMP_MatchingDocumentsApp.Model;
    using ZalraRel;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;

    /// <summary>
    ///   变更差额合计的视图模型
    /// </summary>
    public class SubTotalViewModel : ObservableObject
    {
        /// <summary>
        /// 检索当年
        /// </summary>
        private string qurreySubmitYearMonth;

        /// <summary>
        /// 检索合同年月
        /// </summary>
        private string qurreySubmitNo;

        /// <summary>
        ///  数据List
        /// </summary>
        private ObservableCollection<SubTotolEntity> allEntityList;

        /// <summary>
        /// Collection bound to the view. Within this class it is set only in RunWorkerCompleted and
        /// cleared to null at the start of each load, while allEntityList is the working copy
        /// filled on the worker thread.
        /// </summary>
        private ObservableCollection<SubTotolEntity> allListItemSource;

        /// <summary>
        /// 执行中进度条 
        /// </summary>
        private Visibility progressBarVisibility;

        /// <summary>
        /// Starts with the progress bar hidden; no data is loaded until Initial or the confirm
        /// command runs.
        /// </summary>
        public  SubTotalViewModel()
        {
            // 进度条隐藏
            this.progressBarVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Gets or sets 检索年
        /// </summary>
        public string QurreySBYM
        {
            get
            {
                return this.qurreySubmitYearMonth;
            }

            set
            {
                this.qurreySubmitYearMonth = value;
                this.RaisePropertyChanged("QurreySBYM");
            }
        }

        /// <summary>
        /// Gets or sets 检索合同年月
        /// </summary>
        public string QurreySBNO
        {
            get
            {
                return this.qurreySubmitNo;
            }

            set
            {
                this.qurreySubmitNo = value;
                this.RaisePropertyChanged("QurreySBNO");
            }
        }

        /// <summary>
        /// Gets a value indicating whether confirmCommand
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand around ConfirmCommandMethod.
                return new RelayCommand(this.ConfirmCommandMethod);
            }
        }

        /// <summary>
        /// Gets a value indicating whether 导出
        /// </summary>
        public RelayCommand ExportSunTolCommand
        {
            get
            {
                return new RelayCommand(this.ExportCommandMethod);
            }
        }

        /// <summary>
        /// Gets or sets listItemSource
        /// </summary>
        public ObservableCollection<SubTotolEntity> ListItemSource
        {
            get
            {
                return this.allListItemSource;
            }

            set
            {
                this.allListItemSource = value;
                this.RaisePropertyChanged("ListItemSource");
            }
        }

        /// <summary>
        /// Gets or sets  执行中进度条
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return this.progressBarVisibility;
            }

            set
            {
                this.progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 变更差额合计初始画面表示表示
        /// </summary>
        public void Initial()
        {
            this.LoadMainDataAsync();
        }

        #region 画面加载

        /// <summary>
        /// 确定按钮点kk更新
        /// </summary>
        private void ConfirmCommandMethod()
        {
            this.LoadMainDataAsync();
        }

        /// <summary>
        /// 导出按钮点击方法
        /// </summary>
        private void ExportCommandMethod()
        {
            this.ExportCheckSumAsync();
        }

        #endregion

        #region 异步进程
        /// <summary>
        /// 初始画面表示异步线程
        /// </summary>
        private void LoadMainDataAsync()
        {
            try
            {
                // Clearing the bound list first empties the view while the query runs; it is
                // filled again only when RunWorkerCompleted fires.
                this.ListItemSource = null;

                BackgroundWorker worker;
                worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(this.BackgroundWorkerGetData);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
                // The query runs on a thread-pool thread. Both handlers are attached before
                // RunWorkerAsync, so the completion handler is in place when the work ends.
                worker.RunWorkerAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 导出按钮异步线程
        /// </summary>
        private void ExportCheckSumAsync()
        {
            try
            {
                // 合计有数据
                if (this.allEntityList.Count >= 1)
                {
                    // Export starts only when the last load produced at least one row; with an
                    // empty list no worker runs and no message is shown.
                    BackgroundWorker worker;
                    worker = new BackgroundWorker();
                    worker.WorkerReportsProgress = true;
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += new DoWorkEventHandler(this.ExportBackgroundWorkerGetData);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ExportRunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SubTotal.SubTotalExport");
            }
        }

        /// <summary>
        /// 异步方法执行中
        /// </summary>
        /// <param name="sender">pram1</param>
        /// <param name="e">pram2</param>
        private void BackgroundWorkerGetData(object sender,
            DoWorkEventArgs e)
        {
            try
            {
                // Reset to an empty collection before querying, so a null result or a thrown
                // exception leaves no rows from the previous search.
                this.allEntityList = new ObservableCollection<SubTotolEntity>();
                var bLogic = new MatchingDocumentBizLogic();
                // The search fields are read on the worker thread, so the query uses the values
                // they hold when the worker runs.
                DataTable dataTable = bLogic.GetSubTotoal(this.qurreySubmitYearMonth, this.qurreySubmitNo);

                //检索结果copy到entity
                if (dataTable != null)
                {
                    // DataTableToList maps each row into a SubTotolEntity, and the filled
                    // collection replaces the empty one in a single assignment.
                    this.allEntityList = new ObservableCollection<SubTotolEntity>(
                                                bLogic.DataTableToList<SubTotolEntity>(dataTable));
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SubTotol.LoadMainData");
            }
        }

        #region 绑定List
        /// <summary>
        /// 绑定List
        /// </summary>
        /// <param name="sender">pram1</param>
        /// <param name="e">pram2</param>
        private void RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the thread that started it, the UI thread, so the
            // bound list is replaced here. If the query returned null or threw, allEntityList
            // is an empty list, and no rows are shown.
            this.ListItemSource = this.allEntityList;
        }
        #endregion

        /// <summary>
        /// 导出数据异步方法执行中
        /// </summary>
        /// <param name="sender">pram1</param>
        /// <param name="e">pram2</param>
        private void ExportBackgroundWorkerGetData(object sender,
            DoWorkEventArgs e)
        {
            try
            {
                // The progress bar is shown from the worker thread at the start of the export;
                // ExportRunWorkerCompleted hides it again.
                this.ProgressBarVisibility = Visibility.Visible;

                // 导出数据
                this.SubTotalExport();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SubTotal.SubTotalExport");
            }
        }

        /// <summary>
        /// 异步方法执行完成
        /// </summary>
        /// <param name="sender">pram1</param>
        /// <param name="e">pram2</param>
        private void ExportRunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // Runs after ExportBackgroundWorkerGetData even when the export threw, because that
            // handler catches and logs every exception, so the progress bar is hidden in both
            // cases.
            this.ProgressBarVisibility = Visibility.Hidden;
        }

        #endregion

        /// <summary>
        /// 导出数据
        /// </summary>
        private void SubTotalExport()
        {
            // 数据导出用
            var exportLogic = new ExportLogic();

            // fileName stays empty unless DataExport succeeds; ShowExportMessage later reads an
            // empty name as failure.
            string fileName = string.Empty;

            DataSet dataSet = null;

            try
            {
                // Copies allEntityList into a DataSet shaped by the SubTotalTemp template table,
                // passing the same "名称" argument that DataExport receives below.
                dataSet = exportLogic.ToDesignateTable<SubTotolEntity>(this.allEntityList, exportLogic.GetTempTable(DataExportTempTableEnum.SubTotalTemp), "名称");

                if (!exportLogic.DataExport(dataSet, "名称", out fileName))
                {
                    // Clears any name written through the out parameter when DataExport reports
                    // failure, so the failure message is shown instead of a file link.
                    fileName = string.Empty;
                }
            }
            finally
            {
                // The DataSet is disposed whether or not the export succeeded. If ToDesignateTable
                // or DataExport throws, the exception passes out to ExportBackgroundWorkerGetData,
                // which logs it, and no completion message appears. Otherwise the message window
                // is created through Application.Current.Dispatcher.Invoke, because this method
                // runs on the worker thread and WPF windows must be created on the UI thread.
                if (dataSet != null)
                {
                    dataSet.Dispose();
                }
            }

            // 完成信息
            Application.Current.Dispatcher.Invoke(new Action(() => this.ShowExportMessage(exportLogic, fileName)), new object[0]);
        }

        /// <summary>
        /// 完成窗口显示
        /// </summary>
        private void ShowExportMessage(ExportLogic exportLogic, string fileName)
        {
            // Runs on the UI thread by way of the dispatcher call in SubTotalExport; the message
            // settings are applied through the window's LowerRightMsgViewModel DataContext.
            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);

            LowerRightMsgViewModel msgModel = winLowerRightMsg.DataContext as LowerRightMsgViewModel;

            msgModel.Title = "Prompt";

            // A non-empty name, as set by DataExport's out parameter, selects the success text; an
            // empty name selects the failure branch.
            if (!string.IsNullOrEmpty(fileName))
            {
                msgModel.Text = "CompolEstimateNo";
            }
            else
            {
                msgModel.Text = "ExportFail";

                // LowerRightMsg显示上下浮动
                msgModel.ShowState = ShowState.ShowUp;
                // On failure the message uses the ShowUp state and has clicking turned off.
                msgModel.IsEnableClick = false;
            }

            msgModel.ExplainText = fileName;
            // The lambda captures this exportLogic instance and fileName, so clicking the
            // explanation text can open the exported file after this method has returned.
            msgModel.ExplainCommand = new RelayCommand(() => exportLogic.OpenFiles(fileName));

            // 显示 LowerRightMsg
            winLowerRightMsg.Show();
        }
    }
}
