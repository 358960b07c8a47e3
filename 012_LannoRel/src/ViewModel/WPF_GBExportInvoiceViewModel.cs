/*
 * Runs the export of customs-declaration invoice data for a WPF window, reporting progress through
 * change-notified properties that the view binds to. ExportWay picks the route: when true,
 * FilePrint produces the output and the count shown is WxNum from the data logic; when false, the
 * guidance invoice table is written through ExcelHelper and the count shown is the DataCollection
 * rows whose CkFpChkJyjg is "1". InitBackgroundWorker starts a worker that runs DataExport off the
 * UI thread. The shared _isSuccess flag then decides which completion callback runs back on the UI
 * thread. GetDataExportPath works out the folder to use, preferring a shared "Sheet" folder over a
 * per-user folder.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using System.Threading;
using Entities;
using ElraDor.Helper;
using WelveLio;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace LannoRel.ViewModel
{
    public partial class WPF_GBExportInvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// Data source for the pending count, the guidance invoice DataSet and for recording the
        /// export path once an export finishes.
        /// </summary>
        private readonly InvoiceDataLogic _invoiceDataLogic;
        /// <summary>
        /// Replaced by a new instance on every InitBackgroundWorker call, so each export run has
        /// its own worker and handlers.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// 报关单导出状态
        /// </summary>
        private bool _isSuccess;
        public List<GuidanceInvoiceCkbgdFpModel> DataCollection
        {
            get { return _dataCollection; }
            set
            {
                _dataCollection = value;
                RaisePropertyChanged("DataCollection");
            }
        }
        public List<string> BgdNoCollection;
        public List<string> NxdNoCollection;
        private List<GuidanceInvoiceCkbgdFpModel> _dataCollection;
        private bool _exportWay;

        /// <summary>
        /// Switching the route rebuilds the count text and clears any error text. The true branch
        /// only reads WxNum, so WxNum holds whatever SetWxNum last fetched and is 0 until then.
        /// </summary>
        public bool ExportWay
        {
            get { return _exportWay; }
            set
            {
                _exportWay = value;
                if (!_exportWay)
                {
                    ExportCountText = "导出报关单数：" + _dataCollection.Where(m => m.CkFpChkJyjg == "1").Count() + "条";
                }
                else
                {
                    ExportCountText = "导出报关单数：" + WxNum + "条";
                }
                ShowErrorText = "";
                RaisePropertyChanged("ExportWay");
            }
        }

        public string ShowErrorText
        {
            get { return _showErrorText; }
            set
            {
                _showErrorText = value;
                RaisePropertyChanged("ShowErrorText");
            }
        }

        /// <summary>
        /// Filled by SetWxNum only while ExportWay is true; read back by the ExportWay setter.
        /// </summary>
        public int WxNum;
        private string _showErrorText;

        /// <summary>
        /// Excel操作
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            // Created lazily from the ExportPath current at first access; later changes to
            // ExportPath do not reach an existing helper unless the setter replaces it.
            get
            {
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(ExportPath);
                }

                return _excelHelper;
            }
            set { _excelHelper = value; }
        }

        private ExcelHelper _excelHelper;

        public string ExportStatus
        {
            get { return _exportStatus; }
            set
            {
                _exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// Refreshes the count text for the current route, querying the data logic only on the true
        /// route and counting rows flagged "1" locally otherwise.
        /// </summary>
        public void SetWxNum()
        {
            if (ExportWay)
            {
                WxNum = _invoiceDataLogic.GetCkdendWxdShuju();
                ExportCountText = "导出报关单数：" + WxNum + "条";
            }
            else
            {
                ExportCountText = "导出报关单数：" + _dataCollection.Where(a => a.CkFpChkJyjg == "1").Count() + "条";
            }
        }
        
        public bool IsCloseWindow
        {
            get { return _isCloseWindow; }
            set
            {
                _isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        public bool FlyoutIsOpen
        {
            get { return _flyoutIsOpen; }
            set
            {
                _flyoutIsOpen = value;
                RaisePropertyChanged("FlyoutIsOpen");
            }
        }

        private string _exportStatus;

        private bool _isCloseWindow;

        private Window _windows;

        private string _exportCountText;

        public string ExportCountText
        {
            get { return _exportCountText; }
            set
            {
                _exportCountText = value;
                RaisePropertyChanged("ExportCountText");
            }
        }

        public bool IsOpenPath
        {
            get { return _isOpenPath; }
            set
            {
                _isOpenPath = value;
                RaisePropertyChanged("IsOpenPath");
            }
        }

        public string ExportPath
        {
            get { return _exportPath; }
            set
            {
                _exportPath = value;
                RaisePropertyChanged("ExportPath");
            }
        }

        private bool _isOpenPath;
        private bool _flyoutIsOpen;

        private string _exportPath;

        private string _dataPath;

        /// <summary>
        /// Returns "" when no path is configured and null after showing a message if anything
        /// throws; otherwise the chosen folder, which is also stored in _dataPath.
        /// </summary>
        public string GetDataExportPath()
        {
            try
            {
                var xmlBLL = new CommonXmlManager();
                string path = xmlBLL.GetDataPath(); // 获取系统配置文件地址
                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }
                string tempPathPerson = ""; //个人
                string sheetPath = ""; //单位

                // Example with user 42 and configured path D:\Data: the per-user path becomes
                // D:\Data\42. If the configured path already contains 42 it is used as is.
                if (string.IsNullOrEmpty(path) || !path.Contains(Login.CurrentUser.ToString()))
                {
                    tempPathPerson = Path.Combine(path, Login.CurrentUser.ToString());
                }
                else
                {
                    tempPathPerson = path;
                }

                // Strips the user segment back off, so D:\Data\42 becomes D:\Data before the Sheet
                // folder is derived.
                if (path.Contains(Login.CurrentUser.ToString())) //个人
                {
                    path = path.Replace("\\" + Login.CurrentUser.ToString(), "");
                }
                // D:\Data gives D:\Data\Sheet; a path already containing "Sheet" is kept
                // unchanged.
                if (path.Contains("Sheet")) //公司
                {
                    sheetPath = path;
                }
                else
                {
                    sheetPath = Path.Combine(path, "Sheet");
                }
                DirectoryInfo cDrictoryInfo = new DirectoryInfo(sheetPath);
                DirectoryInfo pDrictoryInfo = new DirectoryInfo(tempPathPerson);


                // The shared Sheet folder wins only if it already exists; otherwise the per-user
                // folder is the result.
                if (!cDrictoryInfo.Exists)
                {
                    _dataPath = tempPathPerson;
                }
                else
                {
                    CreateDir(cDrictoryInfo);

                    _dataPath = sheetPath;
                }


                // The per-user folder is created when missing, whichever folder was chosen.
                if (!pDrictoryInfo.Exists)
                {
                    CreateDir(pDrictoryInfo);
                }
                return _dataPath;
            }
            catch (Exception eee)
            {
                DialogCoordinator.Instance.ShowMessageAsync(this, "提示", eee.Message);
                return null;
            }
        }


        /// <summary>
        /// Wires the handlers before RunWorkerAsync, so DoWork and completion are both observed for
        /// this run.
        /// </summary>
        private void InitBackgroundWorker()
        {
            _worker = new BackgroundWorker();
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            //定义背景作业要执行的方法，触发worker.RunWorkerAsync时会调用Worker_DoWork方法
            _worker.DoWork += Worker_DoWork;
            _worker.ProgressChanged += Worker_ReportProgress;
            //当background operation结束时触发，包括成功或者被取消
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            _worker.RunWorkerAsync();
        }


        /// <summary>
        /// Runs on a pool thread; FlyoutIsOpen is raised from here and the export follows a
        /// one-second wait.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            FlyoutIsOpen = true;
            Thread.Sleep(1000);
            DataExport();
            _worker.CancelAsync();
        }

        private void Worker_ReportProgress(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Dispatcher.Invoke runs the chosen callback on the UI thread and blocks until it returns;
        /// _isSuccess, written by DataExport, selects which one.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_worker.IsBusy)
            {
                _worker.Dispose();
            }

            if (_isSuccess)
            {
                Application.Current.Dispatcher.Invoke(new Action(OnExportFinished), new object[0]);
                return;
            }

            Application.Current.Dispatcher.Invoke(new Action(OnNothingExported), new object[0]);
        }

        /// <summary>
        /// 报关单数据导出
        /// </summary>
        public void DataExport()
        {
            try
            {
                // Reset first so a failure, or the false route finding no rows, reports nothing
                // exported rather than a previous run's result.
                _isSuccess = false;
                ExportStatus = "";
                if (ExportWay)
                {
                    _isSuccess = FilePrint();
                }
                else
                {
                    using (DataSet ds = _invoiceDataLogic.GetGuidanceInvoiceData())
                    {
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                _isSuccess = true;
                                // The written file's location replaces _dataPath; an empty first
                                // table leaves both _dataPath and _isSuccess unchanged.
                                _dataPath = ExcelHelper.DataOutput(ds.Tables[0], "", true, null, null, null, null);
                            }
                        }
                    }
                }

                // Runs for both routes, including when nothing was exported, but is skipped if an
                // exception occurred earlier.
                _invoiceDataLogic.UpdateFpExportPath(ExportPath);

            }
            catch (Exception e)
            {
                // Any exception from either route, the data query or the path update ends here
                // with the failure status text set.
                _isSuccess = false;
                ExportStatus = "导出失败";
                Console.WriteLine(e);
            }
        }
    }
}
