/*
 * View model for a dialog that lists shyd_fk rows with checkboxes and submits the ticked rows'
 * err_msg feedback. The ticked rows are tracked in a dictionary keyed by GetPrimaryKeyValue, which
 * three paths keep in step with each row's Selected flag: the checkbox event, select-all, and
 * SelectedCustomsCollection. On submit, the messages are grouped by ydcode, each group is turned
 * into a string by SimplifyMergeTax.FeedBackDispose, and the list goes to the shared checker in
 * one call. Work runs on background tasks, and property changes and windows are routed through
 * Application.Current.Dispatcher.
 */
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using ElraDor.Interactivity;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Threading;


// 报关单疑问问题处理

namespace ZaltaVik.ViewModel
{
    public class WinDoubtHandingViewModel : ObservableObject
    {

        /// <summary>
        /// Also acts as a busy flag: DataExportCommand does nothing while this is Visible.
        /// </summary>
        private System.Windows.Visibility _ProgressBarVisibility;
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility");}
        }


        /// <summary>
        /// Rows bound to the grid; each row's Selected flag is its checkbox state, and
        /// _SelectedShfkList mirrors the ticked ones.
        /// </summary>
        private ObservableCollection<shyd_fk> _shfkList;
        public ObservableCollection<shyd_fk> shfkList
        {
            get { return _shfkList; }
            set { _shfkList = value; RaisePropertyChanged("shfkList");}
        }

        private ObservableCollection<string> _ViSource;
        public ObservableCollection<string> ViSource
        {
            get { return _ViSource; }
            set { _ViSource = value; RaisePropertyChanged("ViSource"); }
        }
        /// <summary>
        /// Header checkbox state; ifMarkMethod sets it from the rows, and CheckAll reads it to tick
        /// or untick every row.
        /// </summary>
        private bool _IsAllSelected;
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set { _IsAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// True while IfAllSelectMethod is changing the rows' Selected flags.
        /// </summary>
        private bool _WaitImg;
        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>
        /// Static, so one instance is shared by every dialog; DataExportCommand uses it to submit
        /// results.
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore he = new IntelligentBussinessInformationCheckScore();

        public WinDoubtHandingViewModel()
        {
            this.ViSource = new ObservableCollection<string>() { "啦啦啦" };
            _ProgressBarVisibility = Visibility.Collapsed;
            this._shfkList = new ObservableCollection<shyd_fk>();
            this._SelectedShfkList = new Dictionary<string, shyd_fk>(); //点击新修改时赋空值，防止之前选中存储也被导出
        }


        /// <summary>
        //  LoadData资料导入
        /// </summary>
        public void LoadData()
        {
            try
            {
                // IfAllSelectMethod starts a task, so LoadData returns before the rows are
                // actually unticked.
                ClearCheckBox();

                // 因为在清空，所以这里要赋值为false
                IfAllSelectMethod(false);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导入资料");
            }
        }


        /// <summary>
        /// 清空勾选
        /// </summary>
        public void ClearCheckBox()
        {
            this.IsAllSelected = false;
            // Swaps in a new dictionary instead of clearing it; the rows' own Selected flags are
            // not changed here.
            this._SelectedShfkList = new Dictionary<string, shyd_fk>();
        }



        private void ifMarkMethod()
        {
            // Example: 3 rows all ticked gives true, and 2 of 3 ticked gives false; with an empty
            // list neither branch runs, so IsAllSelected keeps its value.
            if (this.shfkList.Count(p => !p.Selected) == 0 && shfkList.Count > 0) // 全部选中时自动全选
            {
                this.IsAllSelected = true;
            }
            else if (this.shfkList.Count(p => !p.Selected) > 0)
            {
                this.IsAllSelected = false;
            }
        }




        /// <summary>
        /// Each read builds a new command instance.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    // Uses an exact GetType match, so only a plain CheckBox yields a row, taken
                    // from its DataContext; any other source gives null and only ifMarkMethod
                    // runs.
                    shyd_fk tempModel = (e.EventArgs as System.Windows.Data.DataTransferEventArgs).OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox) ? (((System.Windows.Controls.CheckBox)(e.EventArgs as System.Windows.Data.DataTransferEventArgs).OriginalSource)).DataContext as shyd_fk : null;


                    // Unticked and stored means remove; ticked and not stored means add; any other
                    // mix leaves the dictionary as it is, so Add never meets an existing key here.
                    if (tempModel != null && this._SelectedShfkList.ContainsKey(tempModel.GetPrimaryKeyValue()) && tempModel.Selected == false)
                    {
                        this._SelectedShfkList.Remove(tempModel.GetPrimaryKeyValue());
                    }
                    else if (tempModel != null && tempModel.Selected && !this._SelectedShfkList.ContainsKey(tempModel.GetPrimaryKeyValue()))
                    {
                        this._SelectedShfkList.Add(tempModel.GetPrimaryKeyValue(), tempModel);
                    }

                    this.ifMarkMethod();
                });
            }
        }


        /// <summary>
        /// 全选处理
        /// </summary>
        public void IfAllSelectMethod(bool bl/* 是全选还是全不选 */ )
        {
            // The catch only sees errors raised while starting the task; exceptions inside the
            // task body stay with the task.
            try
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // BeginInvoke(...).Wait() blocks this worker until the dispatcher has set
                    // WaitImg, then it waits 80 ms before changing rows.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);

                    foreach (var item in shfkList)
                    {
                        item.Selected = bl;
                    }

                    // Clearing first keeps earlier entries from clashing with Add below; Add still
                    // throws if two rows return the same primary key value.
                    this._SelectedShfkList.Clear(); // 先清空    再赋值

                    if (bl)
                    {
                        foreach (var e in shfkList)
                        {
                            this._SelectedShfkList.Add(e.GetPrimaryKeyValue(), e);
                        }
                    }
                    else
                    {
                        this._SelectedShfkList.Clear();
                    }
                    // Invoke is synchronous, so WaitImg turns false only after the dictionary is
                    // rebuilt.
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                });


            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导入资料");
            }


        }

        /// <summary>
        /// 勾选的方式删除勾选已删除的单据，数据只有先删除此处存储才能赋值
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                // Walks every row: stored and ticked means the entry is replaced with the current
                // row object; stored and unticked means removed; not stored and ticked means
                // added. Keys whose rows are no longer in shfkList stay in the dictionary.
                bool jiecun = false;
                foreach (shyd_fk item in shfkList)
                {
                    jiecun = this._SelectedShfkList.Keys.Contains(item.GetPrimaryKeyValue());
                    if (jiecun)//没删除时保存的值
                    {
                        if (item.Selected)
                        {
                            this._SelectedShfkList[item.GetPrimaryKeyValue()] = item;
                        }
                        else
                        {
                            this._SelectedShfkList.Remove(item.GetPrimaryKeyValue());
                        }
                    }
                    else
                    {
                        if (item.Selected == false)
                        {
                            continue; // 如果没有选中 则跳出  后续操作不用进行
                        }
                        else
                        {
                            this._SelectedShfkList.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导入资料");
            }
        }



        /// <summary>
        /// The export reads this dictionary, not shfkList, so it decides which rows are submitted.
        /// </summary>
        private Dictionary<string, shyd_fk> _SelectedShfkList;

        /// <summary>
        /// 取消
        /// </summary>
        public RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(e =>
                {
                    if (e != null)
                    {
                        // Setting DialogResult closes a window opened with ShowDialog; WPF throws
                        // InvalidOperationException if the window was not shown as a dialog.
                        e.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// 提交疑点反馈
        /// </summary>
        public RelayCommand<System.Windows.Window> DataExportCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(e =>
                {
                    // Nothing ticked: warn and stop before any task starts.
                    if (this._SelectedShfkList == null || this._SelectedShfkList.Values.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请先选择要导出的数据！", ETRIMP_MessageBoxCaption.None, ETRIMP_MessageBoxIcon.Exclamation);
                        return;
                    }

                    // Ignores a click while an earlier submit still shows the progress bar.
                    if (this.ProgressBarVisibility == Visibility.Visible)
                    {
                        return;
                    }

                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() => { ProgressBarVisibility = Visibility.Visible; }));

                            // Groups messages per ydcode after removing every "mlbm" + digits +
                            // comma fragment. Example: rows A "mlbm12,X;" and A "Y;" give "X;Y;";
                            // the format with string.Empty adds nothing.
                            Dictionary<String, StringBuilder> stringDates = new Dictionary<string, StringBuilder>();
                            foreach (var item in this._SelectedShfkList.Values)
                            {
                                if (!stringDates.Keys.Contains(item.ydcode))
                                {
                                    stringDates.Add(item.ydcode, new StringBuilder().Append(string.Format("{0}{1}", Regex.Replace(item.err_msg, @"mlbm\d+\,", ""), string.Empty)));
                                    continue;
                                }
                                stringDates[item.ydcode].Append(string.Format("{0}{1}", Regex.Replace(item.err_msg, @"mlbm\d+\,", ""), string.Empty));
                            }

                            List<string> listsResult = new List<string>();
                            foreach (var s in stringDates)
                            {
                                // Drops the last character of each group, so "X;Y;" becomes "X;Y".
                                // An empty group makes Remove get -1 and throw, which ends in the
                                // catch below. sb_ym is always taken from the first row of
                                // shfkList, not from the group's rows.
                                listsResult.Add(SimplifyMergeTax.FeedBackDispose(s.Key, s.Value.Remove(s.Value.Length - 1, 1).ToString(), shfkList.First().sb_ym));
                            }

                            // One entry per ydcode, so this is nonzero whenever a selection
                            // existed.
                            if (listsResult.Count() > 0)
                            {
                                // The whole batch goes in one call, and its bool result picks the
                                // success or failure message.
                                bool dataResult = he.Get_Sql_Query(listsResult);
                                if (dataResult)
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        WinLowerRightMsg pStatusMessage = new WinLowerRightMsg(true);
                                        LowerRightMsgViewModel viewModel = new LowerRightMsgViewModel() { Title = "恭喜!!", Text = "数据修改成功，请进行重新汇总!", ShowState = ShowState.Show, IsEnableClick = false, ExplainText = "" };
                                        pStatusMessage.DataContext = viewModel;
                                        pStatusMessage.Show();
                                    }));
                                }
                                else
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        WinLowerRightMsg pStatusMessage = new WinLowerRightMsg(true);
                                        LowerRightMsgViewModel viewModel = new LowerRightMsgViewModel() { Title = "系统提示!!", Text = "数据修改失败!", ShowState = ShowState.Error, IsEnableClick = false };
                                        pStatusMessage.DataContext = viewModel;
                                        pStatusMessage.Show();
                                    }));
                                }
                            }
                            // The window closes after either outcome; the selection dictionary is
                            // left as it was.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ProgressBarVisibility = Visibility.Collapsed;
                                e.Close();
                            }));
                        }
                        catch (Exception ex)
                        {
                            // On any exception the progress bar is hidden and the window closed
                            // first, then the error is logged.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ProgressBarVisibility = Visibility.Collapsed;
                                e.Close();
                            }));
                            CommonFunctions.WriteExceptionLog(ex, "导入资料");
                        }
                    });
                });
            }
        }
  


        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Passes the current IsAllSelected value, so the header checkbox state decides
                    // whether all rows are ticked or unticked.
                    this.IfAllSelectMethod(this.IsAllSelected);

                });
            }
        }
    }
}
