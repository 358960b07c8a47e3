/*
 * Backs a WPF dialog that lists ParentClass rows with check boxes, remembers the selected rows by
 * primary key, and shows wait and progress indicators while background work runs. Selection is
 * held in two places, each item's Selected flag and the SelectedDC dictionary. The check box
 * handler, SelectedCustomsCollection and IfAllSelectMethod keep the two in step, and IfAllSelect
 * derives the select-all state from them. Slow work runs through Task.Factory.StartNew, and the
 * collection copy and the closing of the wait flag are sent back through
 * Application.Current.Dispatcher. OKCommand loads rows, CalCommand runs the timed calculation and
 * then reveals the complete button and calculated column, and Cancel and Complete close the dialog
 * with a DialogResult.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class RCDisclaimerViewModel : ObservableObject
    {
        #region 字段
        /// <summary>
        /// Selected rows keyed by GetPrimaryKeyValue(). The dictionary outlives reloads of
        /// DataCollection, so Calculate can re-tick rows that were chosen before.
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>();
        bool _IsCalDataLayoutShow;
        ObservableCollection<ParentClass> _DataCollection = new ObservableCollection<ParentClass>();
        bool _WaitImg;

        bool _IsWatingTextVisible;
        /// <summary>
        /// Starts collapsed, so the progress bar stays hidden until CalCommand shows it.
        /// </summary>
        Visibility _ProgressBarVisibility = Visibility.Collapsed;
        bool _IsBtnCompleteVisible;
        bool _IsCalColVisible;
        bool _IsAllSelected;
        #endregion
        #region 属性
        public bool IsCalDataLayoutShow
        {
            get { return _IsCalDataLayoutShow; }
            set
            {
                _IsCalDataLayoutShow = value;
                RaisePropertyChanged("IsCalDataLayoutShow");
            }
        }

        public ObservableCollection<ParentClass> DataCollection
        {
            get { return _DataCollection; }
            set
            {
                _DataCollection = value;
                RaisePropertyChanged("DataCollection");
            }
        }
        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        public bool IsWatingTextVisible
        {
            get { return _IsWatingTextVisible; }
            set { _IsWatingTextVisible = value; RaisePropertyChanged("IsWatingTextVisible"); }
        }
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        public bool IsBtnCompleteVisible
        {
            get { return _IsBtnCompleteVisible; }
            set { _IsBtnCompleteVisible = value; RaisePropertyChanged("IsBtnCompleteVisible"); }
        }
        public bool IsCalColVisible
        {
            get { return _IsCalColVisible; }
            set { _IsCalColVisible = value; RaisePropertyChanged("IsCalColVisible"); }
        }

        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set { _IsAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }
        #endregion

        #region 方法
        private void Calculate()
        {
            //更新集合
            Task.Factory.StartNew(
            () =>
            {
                // Waiting on the BeginInvoke operation makes the wait indicator's flag be set on
                // the UI thread before the slow load begins.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                Thread.Sleep(80);
                ObservableCollection<ParentClass> CalList = GetDataAction();
                // Re-applies earlier selections: a loaded row is ticked when its primary key is
                // already in SelectedDC. When the dictionary is empty, rows keep the Selected
                // value they were created with.
                if (SelectedDC.Count > 0)
                {
                    foreach (var item in CalList)
                    {
                        if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                        {
                            item.Selected = true;
                        }
                    }
                }
                IfAllSelect();
                // DataCollection is an ObservableCollection exposed for binding, so it is changed
                // only on the dispatcher thread, and WaitImg is cleared once that change is done.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DataGridQuickUpdate.CopyCollection(DataCollection, CalList);

                    //计算完毕
                    WaitImg = false;
                }));
            });
        }

        /// <summary>
        /// Runs on the caller's thread and blocks it for 7000 ms, then returns a one-item
        /// collection holding a ghs that is already marked Selected. Callers must run it off the UI
        /// thread, as Calculate and IfAllSelectMethod do.
        /// </summary>
        private ObservableCollection<ParentClass> GetDataAction()
        {
            ObservableCollection<ParentClass> CalList = new ObservableCollection<ParentClass>();
            Thread.Sleep(7000);

            ghs gHS = new ghs();
            gHS.ghs_id = "16216";
            gHS.shxy_no = "110000000000000000";
            gHS.nsrmc = "示例酒店管理有限公司";
            gHS.Selected = true;
            CalList.Add(gHS);
            return CalList;
        }
        /// <summary>
        /// Blocks the calling thread for one second. CalCommand calls it inside a background task.
        /// </summary>
        private void SimulateCalculation()
        {
            Thread.Sleep(1000);
        }
        /// <summary>
        /// Replaces the dictionary instead of clearing it and leaves each item's Selected flag
        /// unchanged, so only the remembered keys and the select-all box are reset.
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, ParentClass>();
        }
        /// <summary>
        /// Sets IsAllSelected to true only when the collection is non-empty and holds no unselected
        /// item, and to false when at least one item is unselected. With three rows all ticked it
        /// becomes true. With one of them unticked it becomes false. An empty collection leaves the
        /// value unchanged.
        /// </summary>
        private void IfAllSelect()
        {
            if (DataCollection.Count(b => b.Selected == false) <= 0 && DataCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DataCollection.Count(b => b.Selected == false) > 0)
            {
                IsAllSelected = false;
            }
        }
        /// <summary>
        /// Handles the select-all box: bl is the new state applied to every row, and the work runs
        /// on a background task.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            Task.Factory.StartNew(
            () =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    // Iterates a ToList snapshot, so setting Selected does not enumerate the live
                    // collection while the view may be reading it.
                    this.DataCollection.ToList().ForEach(item => item.Selected = bl);//这里一定要用Selected这个带INotifyPropertyChanged的属性
                    ObservableCollection<ParentClass> CalList = new ObservableCollection<ParentClass>();
                    // For true, SelectedDC is rebuilt from a fresh GetDataAction load (7 s) rather
                    // than from DataCollection. Add throws on a repeated key, and the catch below
                    // then logs the error and still clears WaitImg.
                    if (bl)
                    {
                        CalList = GetDataAction();
                        SelectedDC.Clear();
                        foreach (var item in CalList)
                        {
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    CommonFunctions.WriteExceptionLog(ex, "RCDisclaimerViewModel页面的IfAllSelectMethod方法");
                }
            }
            );

        }

        /// <summary>
        /// Reconciles SelectedDC with the current Selected flags. A remembered row that is still
        /// ticked has its entry replaced by the current instance, a remembered row that is unticked
        /// is removed, and a ticked row that is not yet remembered is added. For example, with keys
        /// {A} remembered and rows A unticked and B ticked, the dictionary becomes {B}. Keys whose
        /// rows are not in DataCollection are left as they are.
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                if (DataCollection.Count > 0)
                {
                    foreach (var item in DataCollection)
                    {
                        #region 更新或者移除
                        if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                        {
                            if (item.Selected)
                            {
                                SelectedDC[item.GetPrimaryKeyValue()] = item;
                            }
                            else
                            {
                                SelectedDC.Remove(item.GetPrimaryKeyValue());
                            }
                            continue;
                        }
                        #endregion
                        #region 添加
                        if (!item.Selected)
                        {
                            continue;
                        }
                        SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "RCDisclaimerViewModel页面的SelectedCustomsCollection方法");
            }
        }

        #endregion

        #region Command
        /// <summary>
        /// Each read of a command property builds a new RelayCommand. The parameter is expected to
        /// be the dialog window, and any other value does nothing.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<object>(
                        b =>
                        {
                            Window W = b as Window;
                            if (W != null)
                            {
                                // Setting DialogResult closes a window that was opened with
                                // ShowDialog and hands false back to its caller.
                                W.DialogResult = false;
                            }
                        });
            }
        }

        public ICommand OKCommand
        {
            get
            {
                return new RelayCommand<object>(
                        b =>
                        {
                            // Shows the calculated-data layout right away. Calculate returns at
                            // once and fills the grid later from its background task.
                            IsCalDataLayoutShow = true;
                            Calculate();
                        });
            }
        }

        public ICommand CalCommand
        {
            get
            {
                return new RelayCommand<object>(
                        b =>
                        {
                            // The progress bar and waiting text are shown on the UI thread before
                            // the background task starts, and they are hidden again in the
                            // dispatcher callback at the end.
                            ProgressBarVisibility = Visibility.Visible;
                            IsWatingTextVisible = true;
                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(80);
                                //后台计算方法，以后可优化成先后顺序问题
                                SimulateCalculation();

                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    IsWatingTextVisible = false;

                                    // Once the calculation finishes, the complete button and the
                                    // calculated column become visible together.
                                    IsBtnCompleteVisible = true;
                                    IsCalColVisible = true;
                                    ProgressBarVisibility = Visibility.Collapsed;

                                }));
                            });
                        });
            }
        }

        public ICommand CompleteCommand
        {
            get
            {
                return new RelayCommand<object>(
                        b =>
                        {
                            Window W = b as Window;
                            if (W != null)
                            {
                                W.DialogResult = true;
                            }

                        });
            }
        }

        /// <summary>
        /// Bound to the grid's SourceUpdated event. It mirrors a single check box edit into
        /// SelectedDC without rescanning the whole collection.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    ExCommand =>
                    {
                        DataTransferEventArgs e = ExCommand.EventArgs as DataTransferEventArgs;
                        ParentClass SelectedItems;
                        #region 获取选择的项
                        // The comparison is on the exact type, so only a plain CheckBox counts.
                        // For any other source, only the select-all state is recomputed.
                        if (e.OriginalSource.GetType() == typeof(CheckBox))
                        {
                            SelectedItems = ((CheckBox)e.OriginalSource).DataContext as ParentClass;
                            #region 添加或者移除
                            // The ContainsKey guards make both branches idempotent: ticking an
                            // already remembered row or unticking one that is not remembered
                            // leaves SelectedDC unchanged.
                            if (SelectedItems.Selected)
                            {
                                if (!SelectedDC.ContainsKey(SelectedItems.GetPrimaryKeyValue()))
                                {
                                    SelectedDC.Add(SelectedItems.GetPrimaryKeyValue(), SelectedItems);
                                }
                            }
                            else if (SelectedDC.ContainsKey(SelectedItems.GetPrimaryKeyValue()))
                            {
                                SelectedDC.Remove(SelectedItems.GetPrimaryKeyValue());
                            }
                            #endregion
                        }
                        #endregion
                        #region  取消全选按钮

                        // Runs for every source update, so unticking one row clears the select-all
                        // box and ticking the last unticked row sets it.
                        IfAllSelect();
                        #endregion
                    });
            }
        }
        #endregion
    }
}
