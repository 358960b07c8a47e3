/*
 * Runs the paged declaration query and keeps checkbox selections in step with the grids.
 * DeclarationQuery loads one page from InputCollection, sets the UI-bound properties through the
 * dispatcher, re-checks rows whose Key is in SelectedDC, then refreshes the view data and the
 * selection summary. GxhtQuery reloads the unprocessed kp_tzd records and clears their selection.
 * ShowConfirmationWindow_PriceInfo2 passes KpTadData to a modal add window. The two checkbox
 * handlers add or remove rows by Key in SelectedDC or SelectedyscDC.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LannoRel.View;
using ElraDor.Helper;
using SeldaLix;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using LannoRel.Model;
using Entities;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        #region 异步查询
        /// <summary>
        /// 报关单查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeclarationQuery()
        {
            try
            {
                // Dispatcher.Invoke runs synchronously on the UI thread, so the wait indicator is
                // set before the query starts even when this method runs on a worker thread.
                App.Current.Dispatcher.Invoke(new Action(() => { this.WaitImg = true; }));
                System.Threading.Thread.Sleep(80);
                int nMax = 0;
                ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                // GetListByPage returns only page PageCurrent of PageSize rows. The total count
                // comes back through nMax.
                tempCollection = GetListByPage(this.InputCollection(), PageSize, PageCurrent, out nMax);
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Bound properties are set on the UI thread. Because Invoke blocks, the next
                    // lines read the new page.
                    this.DeclarationsCollection = tempCollection;
                    this.WaitImg = false;
                }));

                // Re-checks rows whose Key is in SelectedDC, so a row checked on one page is still
                // checked when its page is loaded again.
                List<ParentClass> plist = DeclarationsCollection.ToList();
                if (SelectedDC.Count > 0)
                {
                    foreach (var item in plist)
                    {
                        if (!SelectedDC.Keys.Contains((string)item.Key))
                            continue;
                        item.ChkSelect = true;
                    }
                }
                ModifyViewData();
                UpdateSelectionSummary();

                App.Current.Dispatcher.Invoke(new Action(() => { this.WaitImg = false; }));
            }
            catch (Exception ee)
            {
                // Clears the indicator on failure so the view does not stay in the waiting state.
                App.Current.Dispatcher.Invoke(new Action(() => { this.WaitImg = false; }));
                ExceptionLogOperate(ee, "发生异常");
            }
        }
        #endregion 异步查询
        #region 账房单查询报关单
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GxhtQuery(kp_tzd gxht)
        {
            try
            {
                if (gxht != null)
                {
                    // Only a non-null gxht changes the supplier name. The reload below runs either
                    // way.
                    SetGhsName((string)gxht.tp_gsmc);
                }
                // Loads from YscKpData only the rows where PF_XYZT = '未处理'. The old selection is
                // cleared because its entries belong to the replaced collection.
                this.DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>(_bizDataLogic.QueryAllData<kp_tzd>(this.YscKpData, "PF_XYZT = '未处理'"));
                this.SelectedyscDC.Clear();
            }
            catch (Exception ee)
            {
                ExceptionLogOperate(ee, "发生异常");
            }
        }
        /// <summary>
        /// 打开新增发票通知单窗口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowConfirmationWindow_PriceInfo2(object b)
        {
            try
            {
                // The window opens only when KpTadData has rows and Ghs_Name is set. Otherwise the
                // user gets a message box.
                if (KpTadData != null && KpTadData.Count > 0)
                {
                    if (string.IsNullOrEmpty(this.Ghs_Name))
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "供货商名称为空", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Hand, ETRIMP_MessageBoxButtons.确定);
                    }
                    else
                    {
                        WPF_ModifyOrAddInvoiceNotification wind = new WPF_ModifyOrAddInvoiceNotification();
                        wind.Owner = b as Window;
                        // The window supplies its own view model. InitData runs before the data is
                        // passed in.
                        ModifyOrAddInvoiceNotificationVM vm = (ModifyOrAddInvoiceNotificationVM)wind.DataContext;
                        vm.QueryButtonVisibility = Visibility.Collapsed;
                        vm.InitData();
                        AddedValuetaxKpTzdViewModel mvm = (AddedValuetaxKpTzdViewModel)vm.KpTzdViewModel;
                        // Order matters: the data, the Add status and the supplier from
                        // BottomCollectionSelectedItemGhs.gys_no are set first, and then the
                        // detail and totals are computed from them.
                        mvm.DeclarationsCollection = KpTadData;
                        mvm.CurrentStatus = SeldaLix.CurrentStatus.Add;
                        mvm.SetGhsByKey(BottomCollectionSelectedItemGhs.gys_no);
                        mvm.RefreshDetail();
                        mvm.RefreshTotal();
                        vm.CurrentWindow = wind;
                        // ShowDialog blocks until the window closes. The supplier list and name
                        // are then cleared whatever the user did.
                        wind.ShowDialog();
                        BottomCollectionGxht.Clear();
                        this.Ghs_Name = "";
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有筛选到账单明细数据", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Hand, ETRIMP_MessageBoxButtons.确定);
                }
            }
            catch (Exception e)
            {
                ExceptionLogOperate(e, "发生异常");
            }
        }

        #endregion
        #region 账单对应的报关单查询
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DzhzdQueryMethod(ExCommandParameter b)
        {
            DataTransferEventArgs args = b.EventArgs as DataTransferEventArgs;
            // Acts only on events from a CheckBox, whose bound ChkSelect value is read. Adding a
            // Key that is already present, or removing one that is absent, is skipped.
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                ParentClass item = ((CheckBox)args.OriginalSource).DataContext as ParentClass;
                if (item.ChkSelect)
                {
                    if (!SelectedDC.ContainsKey((string)item.Key))
                        SelectedDC.Add((string)item.Key, item);
                }
                else
                {
                    if (SelectedDC.ContainsKey((string)item.Key))
                    {
                        SelectedDC.Remove((string)item.Key);
                    }
                }
            }
            // The summary is refreshed after every event, including events that are not from a
            // checkbox.
            UpdateSelectionSummary();
        }
        #endregion
        #region 查询账单对应的报关单
        /// <summary>
        /// 查询账单要绑定的报关单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DzyscQueryMethod(ExCommandParameter b)
        {
            DataTransferEventArgs args = b.EventArgs as DataTransferEventArgs;
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                ParentClass item = ((CheckBox)args.OriginalSource).DataContext as ParentClass;
                if (item.ChkSelect)
                {
                    if (!SelectedyscDC.ContainsKey((string)item.Key))
                        SelectedyscDC.Add((string)item.Key, (kp_tzd)item);
                }
                else
                {
                    if(SelectedyscDC.ContainsKey((string)item.Key))
                        SelectedyscDC.Remove((string)item.Key);
                }
            }
            // Refreshes the summary for the kp_tzd selection after every event.
            UpdateYscSelectionSummary();
        }
        #endregion
    }
}
