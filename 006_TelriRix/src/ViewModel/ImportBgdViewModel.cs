/*
 * Imports BGD numbers from a chosen .xlsx file and keeps track of which rows in the export grid
 * are ticked. The user picks a file with OpenFileClick. DataImportClick then runs Import on a
 * worker task, closes the window and passes the distinct 18-character numbers to
 * CustomsDeclarationVM.instance. Grid checkbox edits come in through GridSourceUpdated, and the
 * select-all command goes through IfAllSelectMethod. Both keep exportDic, a dictionary keyed by
 * bgd_no, in step with each row's Selected flag, and both adjust IsAllSelected. Busy indicators
 * (ProgressBarVisibility, WaitImg) are always set through the application dispatcher, because the
 * long work runs off the UI thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using Entities.CustomsDeclaration;
using System.Collections.Generic;
using WelveLio;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// BGD 导入VM
    /// </summary>
    public class ImportBgdViewModel : ObservableObject
    {
        /// <summary>
        /// 表格显示集合
        /// </summary>
        private ObservableCollection<CustomsDeclarationForExport> bgdExportCollection = new ObservableCollection<CustomsDeclarationForExport>();
        /// <summary>
        /// Replacing the whole collection raises a change notification, while edits to the existing
        /// collection rely on ObservableCollection's own events; exportDic is not rebuilt when the
        /// collection is swapped.
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> BgdExportCollection
        {
            get
            {
                return bgdExportCollection;
            }
            set
            {
                bgdExportCollection = value;
                // The property name passed here is not a literal; it is produced at run time by
                // the decrypt helper from a numeric key.
                RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(59648));
            }
        }


        #region 属性

        /// <summary>
        /// 声明
        /// </summary>
        private Dictionary<string, CustomsDeclarationForExport> exportDic = new Dictionary<string, CustomsDeclarationForExport>();

        /// <summary>
        /// excel实例
        /// </summary>
        private ExcelHelper excelHelper;
        public ExcelHelper ExcelHelpers
        {
            get
            {
                // Every read builds a fresh ExcelHelper from the current FilePath, so FilePath
                // must be set before Import runs, and later reads never reuse an earlier instance.
                excelHelper = new ExcelHelper(this.FilePath);
                return excelHelper;
            }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        private string filePath = string.Empty;
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// 是否全选checkbox
        /// </summary>
        private bool isAllSelected = true;
        /// <summary>
        /// Starts as true, so the select-all box shows as ticked before any rows are loaded.
        /// </summary>
        public bool IsAllSelected
        {
            get { return isAllSelected; }
            set { isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        } 

        /// <summary>
        /// 是否正在获取中(WaitImg)
        /// </summary>
        private bool waitImg=false;
        /// <summary>
        /// Set to true during select-all processing and back to false at its end, including the
        /// error path.
        /// </summary>
        public bool WaitImg
        {
            get
            {
                return waitImg;
            }

            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// ProgressBar隐藏和显示
        /// </summary>
        private Visibility progressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility
        {
            get
            {
                return progressBarVisibility;
            }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 错误信息lbl
        /// </summary>
        private string errowText;
        public string ErrowText
        {
            get
            {
                return errowText;
            }

            set
            {
                errowText = value;
                RaisePropertyChanged("ErrowText");
            }
        }
        /// <summary>
        /// 错误框隐藏和显示
        /// </summary>
        private Visibility importErrowVisibility = Visibility.Collapsed;
        public Visibility ImportErrowVisibility
        {
            get
            {
                return importErrowVisibility;
            }
            set
            {
                importErrowVisibility = value;
                RaisePropertyChanged("ImportErrowVisibility");
            }
        }

        /// <summary>
        /// 是否已暂存窗口打开
        /// </summary>
        private bool isFlyoutOpen = false;
        public bool IsFlyoutOpen
        {
            get { return isFlyoutOpen; }
            set { isFlyoutOpen = value; RaisePropertyChanged("IsFlyoutOpen"); }
        }
        #endregion
        #region 绑定事件

        /// <summary>
        /// excel导入事件
        /// </summary>
        public ICommand DataImportCommand
        {
            // Each access returns a new command instance; the bound Window is passed through so
            // the import can close it when done.
            get
            {
                return new RelayCommand<Window>(DataImportClick);
            }
        }
        /// <summary>
        /// 选文件点事件
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(OpenFileClick);
            }
        }

        /// <summary>
        /// 右上角X号点事件
        /// </summary>
        public ICommand BtnCloseCommand
        {
            get
            {
                // A null window parameter is ignored rather than closed.
                return new RelayCommand<Window>(Window =>
                {
                    if (Window != null)
                        Window.Close();
                });
            }
        }
        /// <summary>
        /// 取消Btn点事件
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Behaves the same as the close button: it only closes the window that is passed
                // in.
                return new RelayCommand<Window>(Window =>
                {
                    if (Window != null)
                        Window.Close();
                });
            }
        }

        /// <summary>
        /// 选择
        /// </summary>
        /// <value>
        /// The check all.
        /// </value>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(CheckAllClick);
            }
        }

        /// <summary>
        /// 选择选项事件
        /// </summary>
        private void CheckAllClick()
        {
            // Passes the current IsAllSelected value, so the rows are set to whatever state the
            // checkbox holds when the command fires.
            IfAllSelectMethod(IsAllSelected);
        }


        /// <summary>
        /// DataGrid Checkbox更改事件
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // The command parameter wraps the event args of the grid's SourceUpdated event;
                // GridSourceUpdated unpacks them.
                return new RelayCommand<ExCommandParameter>(GridSourceUpdated);
            }
        }
        #endregion
        #region 功能函数

        /// <summary>
        /// 选文件
        /// </summary>
        private void OpenFileClick()
        {
            try
            {
                // Clears any previous error text before a new pick.
                this.ErrowText = "";
                Microsoft.Win32.OpenFileDialog fileDlg = new Microsoft.Win32.OpenFileDialog();
                fileDlg.Filter = "*.xlsx|*.xlsx";
                fileDlg.Multiselect = false;


                // The path is cleared before the dialog opens, so a cancelled dialog leaves
                // FilePath empty and the method returns without showing an error.
                this.FilePath = "";

                // ShowDialog returns a nullable bool, so it is compared with true to treat both
                // false and null as a cancel.
                if (fileDlg.ShowDialog() == true)
                {
                    this.FilePath = fileDlg.FileName;
                }
                else if(string.IsNullOrWhiteSpace(this.FilePath))
                    return;
                else
                {
                    this.ErrowText = Resources2.CryptoHelper.DecryptPayloadText(19688);
                    ImportErrowVisibility = System.Windows.Visibility.Visible;
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, @"选择文件事件");
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <returns>
        /// Import
        /// </returns>
        public List<String> Import()
        {
            // Any row whose bgd_no is null, empty or not exactly 18 characters long is skipped.
            // For example, a 17-character value is dropped, and duplicates are kept at this stage.
            List<String> headNoList = new List<String>();
            try
            {
                // Only the first table of the data set is read, and it must have a bgd_no column;
                // a missing column throws and falls to the catch, which returns an empty list.
                using (System.Data.DataSet dataSet = ExcelHelpers.ExcelImport(""))
                {
                    foreach (System.Data.DataRow item in dataSet.Tables[0].Rows)
                    {
                        if (item["bgd_no"] != null && !String.IsNullOrEmpty(item["bgd_no"].ToString()) && item["bgd_no"].ToString().Length == 18)
                        {
                            headNoList.Add(item["bgd_no"].ToString());
                        }
                    }
                }
                // Import runs on a worker task, so the progress bar is changed through the
                // dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.ProgressBarVisibility = Visibility.Collapsed;
                }));

                return headNoList;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex,"导入BGD");
                // On failure the exception is logged and an empty list comes back, which the
                // caller treats as no valid numbers.
                return new List<String>();
            }
        }

        /// <summary>
        /// 导入按钮
        /// </summary>
        /// <param name="window">
        /// The window.
        /// </param>
        private void DataImportClick(Window window)
        {
            // Shown on the UI thread before the worker starts, and hidden again inside the worker
            // once it finishes.
            this.ProgressBarVisibility = Visibility.Visible;
            Action action = () =>
            {
                try
                {
                    List<string> headNo = this.Import();
                    // The window is closed before the numbers are handed on, whether or not any
                    // valid number was found.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        window.Close();
                    }));
                    // The lower-right message is shown only when valid numbers were read. The
                    // progress bar is also hidden here, because Import hid it already only on
                    // success.
                    if (headNo.Count > 0)
                    {
                        // Duplicates are removed before the hand-off; for example, ["A","A","B"]
                        // becomes ["A","B"].
                        CustomsDeclarationVM.instance.IfAllSelect_List(headNo.Distinct().ToList());
                    }
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => {
                            this.ProgressBarVisibility = Visibility.Collapsed;
                            if (headNo.Count == 0)
                                return;

                            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);

                            LowerRightMsgViewModel vm = winLowerRightMsg.DataContext as LowerRightMsgViewModel;
                            vm.Title = "BGD清单导入成功";
                            vm.Text = "";
                            vm.ExplainText = "";
                            vm.IsEnableClick = false;
                            vm.ShowState = ShowState.ByTimeStayOpen;
                            winLowerRightMsg.Show();
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ProgressBarVisibility = Visibility.Collapsed;
                    }));
                    CommonFunctions.WriteExceptionLog(ex,"导入失败!");
                }

            };

            // Fire-and-forget: the task is not awaited, so errors surface only through the catch
            // inside the action.
            Task.Factory.StartNew(action);
        }

        /// <summary>
        /// 清除选择
        /// </summary>
        public void ClearCheckBox()
        {
            // Only the select-all flag and the dictionary are reset; the Selected flags of the
            // rows themselves are left unchanged.
            IsAllSelected = false;
            // Assigns a new dictionary instead of clearing the old one, so any code still holding
            // the old instance is not affected.
            exportDic = new Dictionary<string, CustomsDeclarationForExport>();
        }
        

        /// <summary>
        /// 根据列表勾选状态更新全选状态
        /// </summary>
        private void updateCheckBoxStatusInGridList()
        {
            // Example: three rows all ticked gives true. An empty grid matches neither branch, so
            // IsAllSelected keeps its current value.
            if (this.BgdExportCollection.Count(p=>p.Selected==false)== 0 && this.BgdExportCollection.Count>0)
            {
                this.IsAllSelected = true;
                return;
            }
            // A single unticked row is enough to clear the select-all box.
            if (this.BgdExportCollection.Count(p => p.Selected == false) > 0)
            {
                this.IsAllSelected = false;
            }
           
        }


        /// <summary>
        /// 全部选择
        /// </summary>
        /// <param name="bl">
        /// The BL.
        /// </param>
        public void IfAllSelectMethod(bool bl)
        {
            // Runs off the UI thread. exportDic and the row flags are changed from this worker
            // task, while WaitImg is toggled through the dispatcher.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Waiting on the BeginInvoke operation means the busy image is set before the
                    // work continues.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.WaitImg = true;
                    })).Wait();
                    // Gives the UI a short 80 ms pause to render the busy image before the loop
                    // starts.
                    System.Threading.Thread.Sleep(80);
                    // The dictionary is rebuilt from scratch, so on deselect it ends up empty and
                    // on select it holds every row.
                    exportDic.Clear();
                    if (bl == true)
                    {
                        foreach (var item in BgdExportCollection)
                        {
                            exportDic.Add(item.bgd_no, item);
                        }
                    }
                    // ToList takes a snapshot, so the loop does not enumerate the
                    // ObservableCollection while its items are being modified.
                    BgdExportCollection.ToList().ForEach(o => o.Selected = bl);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    // The busy image is cleared on failure too; the exception is only written to
                    // the console, not to the log.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                    Console.WriteLine(ex);
                }
            });
        }

        /// <summary>
        /// 构造函数 初始化
        /// </summary>
        public ImportBgdViewModel()
        {
        }

        /// <summary>
        /// 列表勾选更改事件
        /// </summary>
        /// <param name="param1">
        /// The param 1.
        /// </param>
        private void GridSourceUpdated(ExCommandParameter param1)
        {
            // Only SourceUpdated events whose source is a CheckBox change the dictionary; other
            // cells still trigger the select-all refresh at the end.
            System.Windows.Data.DataTransferEventArgs args = param1.EventArgs as System.Windows.Data.DataTransferEventArgs;
            // This is an exact type check, so a control derived from CheckBox would not match.
            if (args.OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox))
            {
                CustomsDeclarationForExport item = (args.OriginalSource as System.Windows.Controls.CheckBox).DataContext as CustomsDeclarationForExport;
                // Reads the row's Selected value after the binding has already written it.
                // ContainsKey keeps adds and removes safe when the same row repeats its state.
                if (item.Selected == true)
                {
                    if (!exportDic.ContainsKey(item.bgd_no))
                    {
                        exportDic.Add(item.bgd_no, item);
                    }
                }
                else
                {
                    if (exportDic.ContainsKey(item.bgd_no))
                    {
                        exportDic.Remove(item.bgd_no);
                    }
                }
            }
            // Runs for every update, so the header checkbox follows the row flags after each edit.
            updateCheckBoxStatusInGridList();
        }
        #endregion
    }
}
