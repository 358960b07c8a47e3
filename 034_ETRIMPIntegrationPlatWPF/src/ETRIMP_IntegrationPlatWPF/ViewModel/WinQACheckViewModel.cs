/*
 * View model for a dialog that lists reactor batch numbers with their origin and exports them to
 * an Excel file in the background. SelectData fills the observable list from two DataTables in
 * hhList. BtnOkFlow resolves and creates the export directory, then starts a BackgroundWorker
 * whose DoWork builds a two-column DataTable and hands it to ExcelHelper. On completion a
 * lower-right message window reports success or failure and the dialog is closed. _btnOkIsClick
 * and ProgressBarVisibility together keep a second export from starting, and keep the dialog from
 * being cancelled, while one is running.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using ElraDor;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinQACheckViewModel : ObservableObject
    {
        /// <summary>
        /// Set from outside before SelectData runs; only the entries at index 2 and 3 are read,
        /// each as a DataTable with "pch" and "hhcb" columns.
        /// </summary>
        public IList<object> hhList;
        private ObservableCollection<HhcbEntity> _WinCauseDescriptionList;

        public ObservableCollection<HhcbEntity> WinCauseDescriptionList
        {
            get { return _WinCauseDescriptionList; }
            set
            {
                _WinCauseDescriptionList = value;
                RaisePropertyChanged("WinCauseDescriptionList");
            }
        }
        private Visibility _ProgressBarVisibility;

        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        private string _ExportDriectoryText;

        public string ExportDriectoryText
        {
            get { return _ExportDriectoryText; }
            set
            {
                _ExportDriectoryText = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }
        private BackgroundWorker _backgroundExport;
        /// <summary>
        /// Set when an export starts and cleared in the completion handler, so repeated OK clicks
        /// start only one worker at a time.
        /// </summary>
        private bool _btnOkIsClick;
        /// <summary>
        /// Maps export column names to their Excel captions; the keys must match the column names
        /// ExportData writes into each row.
        /// </summary>
        Dictionary<string, string> _dict;
        /// <summary>
        /// Starts as the success text and is switched to the failure text only in DataExport's
        /// catch; ExpLowerRightMsg picks the message style by whether it contains "成功".
        /// </summary>
        private string _showErrMsg;

        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(b => CancelFlow(b)); }
        }
        public ICommand BtnOkCommand
        {
            get { return new RelayCommand<Window>(b => BtnOkFlow(b)); }
        }
        private ExcelHelper _excelHelper;
        /// <summary>
        /// Created lazily from ExportDriectoryText on first access and then cached, so it keeps the
        /// directory that was current at that moment.
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(ExportDriectoryText);
                }
                return _excelHelper;
            }
            set
            {
                _excelHelper = value;
            }
        }
        private Window win;


        public void SelectData()
        {
            WinCauseDescriptionList.Clear();
            // Rows from table 2 are marked isHigh = true and rows from table 3 isHigh = false; if
            // hhList is null the list is only cleared.
            if (hhList != null && (hhList[2] as DataTable).Rows.Count > 0)
            {
                foreach (DataRow dr in (hhList[2] as DataTable).Rows)
                {
                    WinCauseDescriptionList.Add(new HhcbEntity { ldlp_no = dr["pch"].ToString(), hhcb = dr["hhcb"].ToString(), isHigh = true });
                }
            }
            if (hhList != null && (hhList[3] as DataTable).Rows.Count > 0)
            {
                foreach (DataRow dr in (hhList[3] as DataTable).Rows)
                {
                    WinCauseDescriptionList.Add(new HhcbEntity { ldlp_no = dr["pch"].ToString(), hhcb = dr["hhcb"].ToString(), isHigh = false });
                }
            }
        }
        /// <summary>
        /// 数据后台导出
        /// </summary>
        private void _backgroundWorkerExport()
        {
            // A new worker is built for every export, so the handlers are attached to a fresh
            // instance each time.
            _backgroundExport = new BackgroundWorker();
            _backgroundExport.WorkerReportsProgress = true;
            _backgroundExport.WorkerSupportsCancellation = true;
            _backgroundExport.DoWork += new DoWorkEventHandler(new_DoWork);
            _backgroundExport.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            _backgroundExport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            _backgroundExport.RunWorkerAsync();
        }
        /// <summary>
        /// 后台操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void new_DoWork(object sender, DoWorkEventArgs e)
        {
            ExportData();
        }
        /// <summary>
        /// 获取后台操作进度事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
        /// <summary>
        /// 后台操作完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows the result message before the progress bar is hidden and the click flag is
            // reset.
            Application.Current.Dispatcher.Invoke(new Action(ExpLowerRightMsg));
            ProgressBarVisibility = Visibility.Collapsed;
            _btnOkIsClick = false;
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        private void ExportData()
        {
            // Rebuilds the column map so the DataTable below always has exactly the pch and hhcb
            // columns.
            NewDictionary();
            string sheetName=null;
            DataTable newdt = new DataTable();
            foreach (var dr in _dict)
            {
                DataColumn col = new DataColumn();
                col.ColumnName = dr.Key;
                col.Caption = dr.Value;
                newdt.Columns.Add(col);
            }

            // isHigh is not exported; rows from both source tables end up in one table in list
            // order.
            foreach (var dr in WinCauseDescriptionList)
            {
                DataRow newdr = newdt.NewRow();
                newdr["pch"] = dr.ldlp_no;
                newdr["hhcb"] = dr.hhcb;
                newdt.Rows.Add(newdr);
            }

            // Checked only after the table is built, so a cancel request skips just the file
            // write.
            if (_backgroundExport.CancellationPending)
            {
                _backgroundExport.Dispose();
                return;
            }

            // The returned value replaces the directory text and is later shown in the message
            // window and opened on success.
            ExportDriectoryText = this.DataExport(newdt, sheetName);
        }

        /// <summary>
        /// 导出数据列表
        /// </summary>
        /// <param name="exporTable"></param>
        /// <param name="sheetName"></param>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {
                // sheetName arrives as null from ExportData, so the sheet name is left to
                // ExcelHelper.
                return ExcelHelper.DataOutput(exporTable, sheetName);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex);
                _showErrMsg = "导出失败";
                // On failure the returned error tip text takes the place of the file path in
                // ExportDriectoryText.
                return GlobalSystemParam.ErrTipsText;
            }
           
        }
        private void NewDictionary()
        {
            _dict.Clear();
            // Keys are the DataTable column names; values are the Chinese captions "reactor batch
            // number" and "reactor origin".
            _dict.Add("pch", "反应器批次号"); _dict.Add("hhcb", "反应器产地");
        }

        public string GetDataExportPath()
        {
            try
            {
                // An empty configured path returns "", which makes BtnOkFlow abort; an exception
                // returns null with the same effect.
                string path = new CommonXmlManager().GetExportPath();
                string newPath;
                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }
                else if (path.EndsWith("\\Import\\Reactor_1\\Report"))
                {
                    ExportDriectoryText = path;
                    return path;
                }
                else if(path.EndsWith("\\"))
                {
                    // The report subfolder is appended and created if missing, and
                    // ExportDriectoryText is set before ExcelHelper is first used.
                    newPath = (path + "\\Import\\Reactor_1\\Report");
                    if(!Directory.Exists(newPath))
                    {
                        DirectoryInfo Folder = new DirectoryInfo(newPath);
                        Folder.Create();
                    }
                    ExportDriectoryText = newPath;
                }
                else
                {
                    newPath =(path+"\\Import\\Reactor_1\\Report");
                    if(!Directory.Exists(newPath))
                    {
                        DirectoryInfo Folder = new DirectoryInfo(newPath);
                        Folder.Create();
                    }
                    ExportDriectoryText = newPath;
                }
                // Both appending branches return the newly built path; a path already ending in
                // the report folder returns earlier without a directory check.
                return newPath;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }
        public WinQACheckViewModel()
        {

            _WinCauseDescriptionList = new ObservableCollection<HhcbEntity>();
            ProgressBarVisibility = Visibility.Hidden;
            ExportDriectoryText = "";
            _dict = new Dictionary<string, string>();
            // The dictionary and list must exist before NewDictionary or SelectData run, since
            // both call Clear on them.
            _showErrMsg = "导出成功";
        }


        private void ExpLowerRightMsg()
        {
            WinLowerRightMsg msgWin = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
            msgViewModel.Text = _showErrMsg;
            msgViewModel.Title = "提示";
            msgViewModel.ExplainText = ExportDriectoryText;
            // Only a success message gets a clickable explanation that opens the exported file at
            // ExportDriectoryText.
            if (_showErrMsg.Contains("成功"))
            {
                msgViewModel.ShowState = ShowState.Success;
                msgViewModel.IsEnableClick = true;
                msgViewModel.ExplainCommand = new RelayCommand(() => ExcelHelper.OpenExcelFiles(ExportDriectoryText));
            }
            else
            {
                msgViewModel.ShowState = ShowState.Error;
                msgViewModel.IsEnableClick = false;
            }
            msgWin.DataContext = msgViewModel;
            msgWin.Show();
            // Closes the dialog that BtnOkFlow stored, so the message window outlives it.
            if (win != null)
            {
                win.Close();
            }
        }

        private void CancelFlow(Window win)
        {
            // The progress bar is Visible only while an export is in progress, so cancel is
            // ignored during an export.
            if (ProgressBarVisibility != Visibility.Visible && win != null)
            {
                win.Close();
            }
        }
        private void BtnOkFlow(Window win)
        {
            ProgressBarVisibility = Visibility.Visible;
            // GetDataExportPath also sets ExportDriectoryText; an empty or null result hides the
            // bar again and no export starts.
            if (string.IsNullOrEmpty(this.GetDataExportPath()))
            {
                ProgressBarVisibility = Visibility.Hidden;
                return;
            }
            // A click while an export is running returns without starting another worker.
            if (_btnOkIsClick == false)
            {
                _btnOkIsClick = true;
                _backgroundWorkerExport();
                // The window is kept so the completion message can close it after the export.
                this.win = win;
            }
            else
            {
                return;
            }
        }
    }


}
