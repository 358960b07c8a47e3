/*
 * Drives the paged grid and the stepwise mode switching of the processing-trade verification view
 * model. LoadPageData fetches one page, hands it to the UI thread through RestoreSelection, then
 * post-processes rows by entity type and by SelectTag; WaitImg is set only through the application
 * dispatcher. FVhOpLlfZf is shared state: CheckBoxIsChecked adds and removes checked rows by
 * primary key, and LoadPageData passes rows whose key is in it to
 * MatchingDocumentHelper.Is_FC_or_DL. ChangeTag and ChangeTagBack move CheckRadioBtn forward or
 * back along a fixed chain of modes, and CheckRadioClick switches table and reloads data.
 */
using ElraDor.Interactivity;
using ElraDor.Helper;
using Entities;
using Entities.SC.PIMVerificationEntities;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 加工贸易料件核销视图模型
    /// </summary>
    public partial class PIMVerificationViewModel : ObservableObject
    {
        /// <summary>
        /// 查询当前页数据，并处理排除合同号对应的数据
        /// </summary>
        private void LoadPageData()
        {
            try
            {
                // Dispatcher.Invoke runs synchronously, so the wait animation is on before the
                // page query starts; the same call pattern turns it off on both the success and
                // the exception path, so a failure also clears it.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //是否显示等待动画
                    WaitImg = true;
                }), new object[0]);
                // The page size is forced to 80 on every load, overwriting any value set
                // elsewhere.
                PageSize = 80;
                int nMax = 0; // 数据总量

                ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                // GetCollectionPage takes the full input set and returns only the rows of page
                // PageCurrent, writing the full total into nMax; the empty collection created on
                // the line above is simply replaced.
                tempCollection = GetCollectionPage(InputCollection(), PageSize, PageCurrent, out nMax);
                // the page goes to the active tab's list and the pager's total (RestoreSelection), on the UI thread
                Application.Current.Dispatcher.Invoke(new Action(() => RestoreSelection(nMax, tempCollection)));

                // 获取类名信息
                if (PIMVerificationModel.VerificationAllocation == AsEntity.GetType().Name)
                {
                    // Runs only when the current entity's type name equals the
                    // VerificationAllocation constant; rows of the page already handed to the UI
                    // are rewritten in place, each of the two known wrong-type codes becoming its
                    // display text while any other value is left as it is.
                    List<ParentClass> list = tempCollection.ToList();
                    list.ForEach((c) =>
                    {
                        // The cast assumes every row on this page is a jltz_info; any other row
                        // type throws InvalidCastException, which the catch below reports in a
                        // message box.
                        jltz_info info = (jltz_info)c;
                        if (info.qy_wrong_type == PIMVerificationModel.WrongTypeCode1)
                        {
                            info.qy_wrong_type = PIMVerificationModel.WrongTypeText1;
                        }
                        else if (info.qy_wrong_type == PIMVerificationModel.WrongTypeCode2)
                        {
                            info.qy_wrong_type = PIMVerificationModel.WrongTypeText2;
                        }
                    });
                }

                // SelectTag picks the collection whose checked rows get marked: HXSB uses
                // DeclarationsCollection, FPL uses RealAllocationFeedBackCollection, and any other
                // tag skips marking entirely.
                if (SelectTag.Equals(VerificationOperation.HXSB.ToString())) // 验证模式被选择
                {
                    List<ParentClass> list1 = DeclarationsCollection.ToList<ParentClass>();
                    if (FVhOpLlfZf.Count > 0)
                    {
                        foreach (var c in list1)
                        {
                            // Rows whose primary key is in the checked set are passed to
                            // Is_FC_or_DL with true; continue only ends this iteration, so every
                            // row is still visited.
                            if (FVhOpLlfZf.Keys.Contains(c.GetPrimaryKeyValue())) //排除合同号中存在的数据
                            {
                                MatchingDocumentHelper.Is_FC_or_DL(c, true);
                                continue;
                            }
                        }
                    }
                }
                else if (SelectTag.Equals(VerificationOperation.FPL.ToString())) // 分配模式
                {
                    List<ParentClass> list = RealAllocationFeedBackCollection.ToList<ParentClass>();
                    if (FVhOpLlfZf.Count > 0)
                    {
                        foreach (var c in list)
                        {
                            if (FVhOpLlfZf.Keys.Contains(c.GetPrimaryKeyValue())) //排除合同号中存在的数据
                            {
                                MatchingDocumentHelper.Is_FC_or_DL(c, true);
                                continue;
                            }
                        }
                    }

                    // Zero figures on real-allocation rows are blanked: rows whose qy_data_type
                    // isn't RealAllocationType are skipped, and on the rest each of the five
                    // numeric fields equal to 0 becomes null, e.g. qy_jk_amt 0 turns into null
                    // while qy_jk_amt 12.5 stays.
                    foreach (var p in RealAllocationFeedBackCollection)
                    {
                        // Each item is cast to jlfk_info, so a row of another type throws and ends
                        // up in the catch.
                        if (((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_data_type != PIMVerificationModel.RealAllocationType)
                        {
                            continue;
                        }
                        if (((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_jk_amt == 0)
                        {
                            ((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_jk_amt = null;
                        }
                        if (((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_ck_amt == 0)
                        {
                            ((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_ck_amt = null;
                        }
                        if (((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_ck_num == 0)
                        {
                            ((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_ck_num = null;
                        }
                        if (((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_jk_num == 0)
                        {
                            ((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_jk_num = null;
                        }
                        if (((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_sjfpl == 0)
                        {
                            ((Entities.SC.PIMVerificationEntities.jlfk_info)p).qy_sjfpl = null;
                        }
                    }
                }

                // 如果是申报表信息
                if (TableClassInfo.M_ImportMasterList_Report.Contains(AsEntity.GetType().Name))//加贸企业申报
                {
                    // Entity types listed as declaration reports are passed by type name to
                    // ModifyDateTimeToNull.
                    ModifyDateTimeToNull(AsEntity.GetType().Name);
                }
                // 如果不是核销单
                if (!TableClassInfo.M_ImportMasterList_Verification.Contains(AsEntity.GetType().Name)) //加贸核销单
                {
                    ReloadGridList(); // 核销系统导入核销表格的时间都是一样的没必要
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //是否显示等待动画
                    WaitImg = false;
                }), new object[0]);

            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //是否显示等待动画
                    WaitImg = false;
                }), new object[0]);
                // Any failure above, including a failed cast, lands here after the animation is
                // cleared, so the user sees the error instead of a stuck spinner.
                ex.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// 选中或去掉选中
        /// </summary>
        /// <param name="c"></param>
        private void CheckBoxIsChecked(ExCommandParameter c)
        {
            // The command parameter wraps a binding data-transfer event; only events raised by a
            // CheckBox change the checked set, and that CheckBox's DataContext is expected to be a
            // ParentClass row.
            DataTransferEventArgs e = c.EventArgs as DataTransferEventArgs;
            ParentClass _c = null;
            if (e.Source.GetType() == typeof(CheckBox))
            {
                _c = ((CheckBox)e.Source).DataContext as ParentClass;
                // Selected gives the row's state: a checked row is added once and an unchecked row
                // is removed, so checking twice or unchecking an absent key changes nothing.
                if (_c.Selected)
                {
                    // FVhOpLlfZf is keyed by the row's primary key (as the other selections of this class).
                    if (!FVhOpLlfZf.ContainsKey(_c.GetPrimaryKeyValue()))
                    {
                        FVhOpLlfZf.Add(_c.GetPrimaryKeyValue(), _c);
                    }
                }
                else if (FVhOpLlfZf.ContainsKey(_c.GetPrimaryKeyValue()))
                {
                    FVhOpLlfZf.Remove(_c.GetPrimaryKeyValue());
                }
            }
            // The grid is reloaded on every event, including ones that didn't come from a
            // CheckBox.
            ReloadGridList();
        }

        /// <summary>
        /// Opens the trade-feedback dialog modally after initialising its view model; when the
        /// parameter equals tradeImport the view model is first routed to the Import state,
        /// otherwise the dialog opens in its initial state.
        /// </summary>
        private void TradeImport(object c)
        {
            try
            {
                WPF_ProcessingTradeFeedback windows = new WPF_ProcessingTradeFeedback();
                // The owner is whichever window is currently active, or null if none is active.
                windows.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive);
                ((TradeFeedbackViewModel)windows.DataContext).InitData();
                if (PIMVerificationModel.tradeImport.Equals(c))
                {

                    ((TradeFeedbackViewModel)windows.DataContext).RouteSetCommand((int)FeedBackState.Import);
                    windows.ShowDialog();
                }
                else
                {
                    windows.ShowDialog();
                }
                // ShowDialog blocks, so the switch to EmsVerificationNextTime happens only after
                // the dialog closes, whichever way it was opened.
                IsCheckedChange(PIMVerificationModel.EmsVerificationNextTime);
            }
            catch (Exception ex)
            {
                ex.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// 返回上一个功能模式
        /// </summary>
        private void ChangeTagBack()
        {
            try
            {
                // Steps back one mode: VerificationAllocation and tradeLitleSCF both return to
                // EmsVerificationNextTime, EmsVerificationNextTime returns to MappingVerification,
                // and any other mode, MappingVerification included, does nothing.
                switch (CheckRadioBtn)
                {
                    case PIMVerificationModel.VerificationAllocation:
                        IsCheckedChange(PIMVerificationModel.EmsVerificationNextTime);
                        break;
                    case PIMVerificationModel.EmsVerificationNextTime:
                        IsCheckedChange(PIMVerificationModel.MappingVerification);
                        break;
                    case PIMVerificationModel.tradeLitleSCF:
                        IsCheckedChange(PIMVerificationModel.EmsVerificationNextTime);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// 进入下一个功能模式
        /// </summary>
        private void ChangeTag()
        {
            try
            {
                // Steps forward: from MappingVerification it only runs the trade-feedback read
                // command with tradeImport and sets no mode here; from EmsVerificationNextTime the
                // mode becomes VerificationAllocation before import runs, and from
                // VerificationAllocation it becomes tradeLitleSCF before adjust runs. Any other
                // mode, tradeLitleSCF included, is ignored.
                switch (CheckRadioBtn)
                {
                    case PIMVerificationModel.MappingVerification:
                        BtnTradeFKReadCommand.Execute(PIMVerificationModel.tradeImport);
                        break;
                    case PIMVerificationModel.EmsVerificationNextTime:
                        IsCheckedChange(PIMVerificationModel.VerificationAllocation);
                        BtnImportCommand.Execute(PIMVerificationModel.tradeImport);
                        break;
                    case PIMVerificationModel.VerificationAllocation:
                        IsCheckedChange(PIMVerificationModel.tradeLitleSCF);
                        BtnAdjustCommand.Execute(null);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// 标记是哪个功能模式将要被执行
        /// </summary>
        /// <param name="p"></param>
        private void CheckRadioClick(System.Windows.Controls.RadioButton p)
        {
            // Selections are cleared first, then the radio button's Name becomes TableName and its
            // Content text the active mode, and only after both are set is data fetched for the
            // new table.
            ClearCheckBox();
            TableName = p.Name.ToString();
            ChangeCheckRadio(p.Content.ToString());
            //重新获取新的数据
            GetTableData();
        }
    }
}
