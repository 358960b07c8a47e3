/*
 * Backs a WPF window that lists shyd_fk rows with check boxes and sends feedback for the checked
 * ones. Check state lives on each row's Selected flag and is mirrored into a dictionary keyed by
 * the row's primary key value. The row check-box handler, the select-all routine and
 * SelectedCustomsCollection each keep that dictionary in step, and SetIsAllSelectedProperty
 * derives the header check box from the rows. The export command reads only the dictionary, groups
 * messages by ydcode, runs the resulting statements on a background task, and reports the outcome
 * through dispatcher calls before closing the window.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using DetailEntities.SC;
using Newtonsoft.Json;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinDoubtHandingViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Shared by every instance of this view model; the export step hands its statement list to
        /// it and treats a result above zero as success.
        /// </summary>
        private static readonly IntelligentReportDataCheckLogic intelliIntflLogic = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Collapsed until an export starts; while it is Visible, DataExport returns at once, so a
        /// second export request during a run does nothing.
        /// </summary>
        private System.Windows.Visibility progressBarVisibility;
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set { progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        private ObservableCollection<shyd_fk> shfkLists;
        public ObservableCollection<shyd_fk> shfkList
        {
            get { return this.shfkLists; }
            set { this.shfkLists = value; this.RaisePropertyChanged("shfkList"); }
        }
        private ObservableCollection<string> viSource;
        public ObservableCollection<string> ViSource
        {
            get { return this.viSource; }
            set { this.viSource = value; this.RaisePropertyChanged("ViSource"); }
        }
        /// <summary>
        /// Selected rows keyed by GetPrimaryKeyValue(), so a row is held at most once; DataExport
        /// works only from these values, not from shfkList.
        /// </summary>
        private Dictionary<string, shyd_fk> selectedshfkDic;
        private bool isAllSelected;
        public bool IsAllSelected
        {
            get { return isAllSelected; }
            set { isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }
        /// <summary>
        /// Drives the wait indicator while IfAllSelectMethod changes every row; it is set true
        /// before the rows change and false after the dictionary is rebuilt.
        /// </summary>
        private bool waitImgs;
        public bool WaitImg
        {
            get { return this.waitImgs; }
            set { this.waitImgs = value; RaisePropertyChanged("WaitImg"); }
        }

        #region Constructers

        public WinDoubtHandingViewModel()
        {
            shfkList = new ObservableCollection<shyd_fk>();
            ProgressBarVisibility = System.Windows.Visibility.Collapsed;
            // Single-entry source list; nothing else in this class reads or changes it.
            ViSource = new ObservableCollection<string>() { "内网运保单位线下" };
            selectedshfkDic = new Dictionary<string, shyd_fk>();
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// 查询疑问申报
        /// </summary>
        public void LoadData()
        {
            // Resets the header check box and the dictionary first, then has the background
            // routine clear Selected on every loaded row, so the window starts with nothing
            // chosen.
            try
            {
                ClearCheckBox();
                IfAllSelectMethod(false);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "WinDoubtHandingViewModel.LoadData");
            }
        }
        #endregion
        //清空全选框
        public void ClearCheckBox()
        {
            IsAllSelected = false;   //全选框
            selectedshfkDic = new Dictionary<string, shyd_fk>();
        }
        /// <summary>
        /// 当数据行全部被选中时设置全选框为选中状态,反之设置为非选中状态
        /// </summary>
        private void SetIsAllSelectedProperty()
        {
            // Any unselected row clears the header check box; it is set only when rows exist and
            // all of them are selected. With three rows and one unchecked, Count returns 1 and the
            // result is false; with an empty list neither branch runs and the old value stays.
            if (shfkList.Count(b => !b.Selected) > 0)
            {
                IsAllSelected = false;
            }
            else if (shfkList.Count > 0)
            {
                IsAllSelected = true;
            }
        }

        /// <summary>
        /// 疑问申报表datagrid 的SourceUpdated events
        /// </summary>
        public ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // A new command object is built on each read of the property.
                return new ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter>(HandleDataGridPackItemCheckBox_SourceUpdated);
            }
        }

        /// <summary>
        /// 勾选数据行时同步选中集合
        /// </summary>
        private void HandleDataGridPackItemCheckBox_SourceUpdated(ElraDor.Interactivity.ExCommandParameter param)
        {
            var args = param.EventArgs as System.Windows.Data.DataTransferEventArgs;
            // Only updates raised by a row check box touch the dictionary; any other source update
            // still falls through to recompute the header check box.
            if (args.OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox))
            {
                var shfk = ((System.Windows.Controls.CheckBox)args.OriginalSource).DataContext as shyd_fk;
                // Adding is skipped when the key is already present, and removal happens only when
                // it is, so repeated events for the same row leave exactly one entry or none.
                if (shfk.Selected)
                {
                    if (!selectedshfkDic.ContainsKey(shfk.GetPrimaryKeyValue()))
                    {
                        selectedshfkDic.Add(shfk.GetPrimaryKeyValue(), shfk);
                    }
                }
                else if (selectedshfkDic.ContainsKey(shfk.GetPrimaryKeyValue()))
                {
                    selectedshfkDic.Remove(shfk.GetPrimaryKeyValue());
                }
            }
            SetIsAllSelectedProperty();
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="Flag"></param>
        public void IfAllSelectMethod(bool Flag)
        {
            try
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Waits for the dispatcher to show the wait indicator before the rows change,
                    // then pauses 80 ms.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.WaitImg = true;
                    })).Wait();
                    System.Threading.Thread.Sleep(80);
                    // ToList copies the rows into a List so that ForEach can set Flag on each one.
                    shfkList.ToList().ForEach(b =>
                    {
                        b.Selected = Flag;
                    });
                    // Selecting all rebuilds the dictionary from the full list, one entry per
                    // primary key; clearing empties it, matching the flags just written.
                    if (Flag)
                    {
                        selectedshfkDic.Clear();
                        foreach (var shfk in shfkList)
                        {
                            selectedshfkDic.Add(shfk.GetPrimaryKeyValue(), shfk);
                        }
                    }
                    else
                    {
                        selectedshfkDic.Clear();
                    }
                    // Invoke blocks until the wait indicator is hidden on the UI thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                });
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GoodsDecl.SelectedCustomsCollection");
            }
        }

        #region 选中海关表体
        /// <summary>
        /// 选中海关总表数组
        /// </summary>
        public void SelectedCustomsCollection()
        {
            // Rebuilds the dictionary from the rows' current flags: a selected row is added or its
            // entry replaced by this row object, and an unselected row's entry is removed. Entries
            // whose keys match no row in shfkList are left as they are.
            try
            {
                //获取选中的海关总表数据
                foreach (var shfk in shfkList)
                {
                    if (shfk.Selected)
                    {
                        if (!selectedshfkDic.ContainsKey(shfk.GetPrimaryKeyValue()))
                        {
                            selectedshfkDic.Add(shfk.GetPrimaryKeyValue(), shfk);
                        }
                        else
                        {
                            selectedshfkDic[shfk.GetPrimaryKeyValue()] = shfk;
                        }

                    }
                    else
                    {
                        if (selectedshfkDic.Keys.Contains(shfk.GetPrimaryKeyValue()))
                        {
                            selectedshfkDic.Remove(shfk.GetPrimaryKeyValue());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GoodsDecl.SelectedCustomsCollection");
            }
        }
        #endregion

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        public ElraDor.Helper.RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>(new Action<System.Windows.Window>(c =>
                {
                    if (c != null)
                    {
                        // For a window shown with ShowDialog, setting DialogResult closes it and
                        // returns false to the caller.
                        c.DialogResult = false;
                    }
                }));
            }
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        public ElraDor.Helper.RelayCommand<System.Windows.Window> DataExportCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>(DataExport);
            }
        }
        private void DataExport(System.Windows.Window b)
        {
            // With nothing selected, a prompt is shown and the method stops before any background
            // work starts.
            if (selectedshfkDic == null || selectedshfkDic.Values.Count() <= 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("请先选中查询需要处理的记录!");
                return;
            }
            else if (ProgressBarVisibility == System.Windows.Visibility.Visible)
            {
                return;
            }
            // The grouping, statement building and execution run off the UI thread; every change
            // to bound properties or windows goes back through the dispatcher.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var d = System.Windows.Application.Current.Dispatcher;
                try
                {
                    d.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = System.Windows.Visibility.Visible;
                    }));
                    //存放数据
                    Dictionary<string, StringBuilder> DataList = new Dictionary<string, StringBuilder>();
                    foreach (var shfk in this.selectedshfkDic.Values)
                    {
                        if (!DataList.Keys.Contains(shfk.ydcode))
                        {
                            // Messages are grouped per ydcode; each is wrapped in pipes, with CR
                            // LF or a lone CR turned into ##BR##. Two rows with ydcode A and
                            // messages "x\r\ny" and "z" give "|x##BR##y||z|".
                            DataList.Add(shfk.ydcode, new StringBuilder("|" + System.Text.RegularExpressions.Regex.Replace(shfk.err_msg, @"\r\n|\r", "##BR##") + "|"));
                        }
                        else
                        {
                            DataList[shfk.ydcode].Append("|" + System.Text.RegularExpressions.Regex.Replace(shfk.err_msg, @"\r\n|\r", "##BR##") + "|");
                        }
                    }
                    //生成反馈处理语句
                    List<string> listDataSql = new List<string>();
                    foreach (var item in DataList)
                    {
                        // The final pipe is dropped, turning the example into "|x##BR##y||z", and
                        // the sb_ym of the first row in shfkList is used for every statement.
                        listDataSql.Add(SimplifyMergeTax.FeedBackDispose(item.Key, item.Value.Remove(item.Value.Length - 1, 1).ToString(), this.shfkList.First().sb_ym));
                    }

                    if (listDataSql.Count() > 0)
                    {
                        int result = intelliIntflLogic.ExcuteSql(listDataSql);
                        // A positive return shows a success toast; zero or less shows a failure
                        // toast. Either way the window closes afterwards.
                        if (result > 0)
                        {
                            d.Invoke(new Action(() =>
                            {
                                var lowerBox = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                                var clickCookModel = new ElraDor.ViewModel.LowerRightMsgViewModel();
                                clickCookModel.Text = "疑问处理已完成";
                                clickCookModel.Title = "操作成功";
                                clickCookModel.ExplainText = "";
                                clickCookModel.ShowState = ElraDor.ViewModel.ShowState.Succeed;
                                clickCookModel.IsEnableClick = false;
                                lowerBox.DataContext = clickCookModel;
                                lowerBox.Show();
                            }));
                        }
                        else
                        {
                            d.Invoke(new Action(() =>
                            {
                                var lowerBox = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                                var clickCookModel = new ElraDor.ViewModel.LowerRightMsgViewModel();
                                clickCookModel.Text = "疑问处理未完成";
                                clickCookModel.Title = "操作失败";
                                clickCookModel.ShowState = ElraDor.ViewModel.ShowState.Error;
                                clickCookModel.IsEnableClick = false;
                                lowerBox.DataContext = clickCookModel;
                                lowerBox.Show();
                            }));
                        }
                    }
                    // Runs after both outcomes and also when no statement was built: hides the
                    // progress bar and closes the window passed to the command.
                    d.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = System.Windows.Visibility.Collapsed;   //关闭“正在选中数据，请稍后...”
                        b.Close();
                    }));
                }
                catch (Exception ex)
                {
                    // On any exception the progress bar is hidden and the window closed the same
                    // way before the error is logged.
                    d.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = System.Windows.Visibility.Collapsed;  //关闭“正在选中数据，请稍后...”
                        b.Close();
                    }));
                    CommonFunctions.WriteExceptionLog(ex, "WinCookDataMaintanceViewModel.UploadBookingOrder");
                }

            });
        }
        public ElraDor.Helper.RelayCommand CheckAll
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(QuanXan);
            }
        }
        /// <summary>
        /// 全选按钮点击事件
        /// </summary>
        private void QuanXan()
        {
            // Applies the header check box's current value to every row and to the dictionary.
            IfAllSelectMethod(IsAllSelected);
        }
    }
}
