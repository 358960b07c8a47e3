using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.Helper;
using Entities;
using ElraDor.WPFWindow;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.Interactivity;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 外部条件搜索
        /// </summary>
        private void SearchCommand()
        {
            RefreshNewDataGrid();//刷新数据
        }

        /// <summary>
        /// 重置选中项并刷新各构成数据
        /// </summary>
        private void ResetCommand()
        {
            IsAllSelectedLeftShow = false;
            // The left-side selection is cleared before the list reloads, so no stale entries
            // survive the reset.
            SelectedDCLeftShow.Clear();//清空发票间选中项
            RefreshLeftShowList(true);

            //清除checkbox
            ClearCheckBox();
            //刷新数据
            GetDacalreList(IsDeclare);

            //应税劳务构成
            TaxableServicesViewModel.ClearCheckBox();
            // Each sub-view model is cleared and reloaded with the same declaration flag so all
            // three sections stay consistent.
            TaxableServicesViewModel.GetDacalreList(IsDeclare);

            //电信与通信构成
            DBTSViewModel.ClearCheckBox();
            DBTSViewModel.GetDacalreList(IsDeclare);
        }


        #region 左侧发票间选择窗列表操作

        /// <summary>
        /// 鼠标点击
        /// </summary>
        /// <param name="e"></param>
        private void PreviewMouseDown(ExCommandParameter e)
        {
            // Assumes the bound event is a mouse-button event; any other argument type makes p
            // null.
            var p = e.EventArgs as MouseButtonEventArgs;
            if (p.ChangedButton == MouseButton.Left)//鼠标左键
            {
                DependencyObject source = p.OriginalSource as DependencyObject;
                // Walks up the visual tree from the clicked element until it reaches a checkbox or
                // a row, or runs out of parents.
                while (source != null)
                {
                    // A click inside a checkbox is left to the checkbox binding, so the row
                    // selection is not changed twice.
                    if (source is CheckBox)//点击复选框不处理
                    {
                        return;
                    }
                    if (source is DataGridRow)
                    {
                        ChangeDCLeftShowSelect(true);//修改发票间选中构成
                        return;
                    }
                    source = VisualTreeHelper.GetParent(source);
                }
            }
        }

        /// <summary>
        /// 修改构成弹框
        /// </summary>
        private void ModifyCom()
        {
            SelectedCustomsCollection();
            string entityName = AsEntity.GetType().Name;

            // The edit dialog opens for a multi-row selection, or always for the
            // LnrmTaxableServices and DFossilFuelConstitute entities; a single selection of any
            // other entity only updates the left-hand list selection.
            if ((SelectedDC != null && SelectedDC.Count > 1)
                || entityName == "LnrmTaxableServices"
                || entityName == "DFossilFuelConstitute")
            {
                // Reachable only through the entity-name branches, since a selection count above
                // one is never empty.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "未选择构成要素值，请先选择构成要素值！",
                        ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Only the first selected value is checked, so the remaining rows are assumed to
                // share its constraints.
                if (!CheckSelectedDC(SelectedDC.Values.First()))
                {
                    return;
                }

                ModifyViewModel modifyViewModel = new ModifyViewModel(SelectedDC.Values.ToList(), IsDeclare, _gridColumnsCollection,
                    entityName.ToXtHelperString(CommonEnum.XtHelperType.TableName), ShowPartType.SBModify);
                Modify m = new Modify();
                m.DataContext = modifyViewModel;
                m.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);

                // A false or null result means the dialog was cancelled; nothing was saved, so the
                // lists are not refreshed.
                if (m.ShowDialog() == false)
                {
                    return;
                }

                WaitImg = true;//打开等待窗体
                Task.Factory.StartNew(() =>
                {
                    // The short pause lets the busy indicator set by WaitImg render before the
                    // refresh takes over the UI thread.
                    Thread.Sleep(50);
                    // The refresh touches bound collections, so it must run on the dispatcher
                    // rather than the background task.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //刷新数据
                        GetDacalreList(IsDeclare);

                        //清除checkbox
                        ClearCheckBox();
                    }));
                });
            }
            else
            {
                ChangeDCLeftShowSelect(false);
            }
        }
        #endregion


        /// <summary>
        /// 生成发票间选中构成的申报数据
        /// </summary>
        private void BuildCommand()
        {
            SelectedDCLeftShowCollection();
            if (SelectedDCLeftShow == null || SelectedDCLeftShow.Count <= 0)
            {
                NoSelectedLeftShow();
                return;
            }

            List<ColumnTemp> list = SelectedDCLeftShow.Select(x => x.Value).ToList();
            // The content check is applied only while _isDeclare is false; when it is true the
            // selection goes straight to confirmation.
            if (!_isDeclare && CheckLeftShowList(list))
            {
                ETRIMP_MessageBoxWPF.Show(null, "所选构成数据不符合要求，请检查！",
                    ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // Both branches ask the same confirmation and reset the screen identically; only the
            // generation routine differs with the configured declaration-system version.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.NewSystem)
            {
                bool? result = ETRIMP_MessageBoxWPF.Show(null, string.Format("确定要生成{0}申报数据吗？", tduYZQcmIU),
                    ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                if (result == true)
                {
                    WaitImg = true;//打开等待窗体
                    Task.Factory.StartNew(() =>
                    {
                        // Generation runs on the background task so the window stays responsive;
                        // the reset below runs only after it returns.
                        BuildDeclareNewSystem();
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            IsAllSelectedLeftShow = false;
                            ClearCheckBox();
                            // ColumnsDecalre is cleared before reloading so the regenerated list
                            // does not keep stale rows.
                            ColumnsDecalre.Clear();
                            GetDacalreList(IsDeclare);
                        }));
                    });
                }
            }
            else
            {
                bool? result = ETRIMP_MessageBoxWPF.Show(null, string.Format("确定要生成{0}申报数据吗？", tduYZQcmIU),
                    ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                if (result == true)
                {
                    WaitImg = true;//打开等待窗体
                    Task.Factory.StartNew(() =>
                    {
                        BuildDeclare();
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            IsAllSelectedLeftShow = false;
                            ClearCheckBox();
                            ColumnsDecalre.Clear();
                            GetDacalreList(IsDeclare);
                        }));
                    });
                }
            }
        }
    }
}
