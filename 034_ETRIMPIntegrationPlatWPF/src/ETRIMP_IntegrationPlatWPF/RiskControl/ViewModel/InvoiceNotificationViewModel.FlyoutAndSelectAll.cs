/*
 * Handles two jobs for the invoice notification screen: opening the creation flyout and toggling
 * row selection. ShowCreateFlyout copies fields from the first gxht row into this view model, then
 * builds an InvoiceNotificationCreateViewModel. It passes that model the shared KpTadData, the
 * rows and Bgd_noSumQnt, then initialises and opens it; if there are no rows, it shows a prompt
 * instead. SelectAllDeclarations sets Selected on every DeclarationsCollectionYsc item and
 * rebuilds SelectedyscDC to match. It also switches WaitImg on the UI dispatcher around that work.
 */
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 开票通知单
    /// </summary>
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 打开开票通知单新增面板
        /// </summary>
        /// <param name="gxhtList"></param>
        private void ShowCreateFlyout(IList<gxht> gxhtList)
        {
            // Wraps the incoming rows in a new collection that the create view model shares with
            // this one; only the first row supplies the header fields set below.
            BottomCollectionGxht = new ObservableCollection<gxht>(gxhtList);
            if (BottomCollectionGxht != null)
            {
                if (BottomCollectionGxht.Count > 0)
                {
                    //客户名称
                    this.GhsName = BottomCollectionGxht[0].nsrmc;
                    //一个客户只有一个购销合同
                    this.Gxht_no = BottomCollectionGxht[0].gxht_no;
                    //通知书编号 第一次清查第一个客户的通知书编号
                    this.TzsCount = BottomCollectionGxht[0].mdd;
                    //第一次清查其中一个客户通知书编号的总金额
                    this.SumTzsMoney = BottomCollectionGxht[0].hw_amt;

                    InvoiceNotificationCreateViewModel ModelOrder = new InvoiceNotificationCreateViewModel();

                    FlyoutViewModel = ModelOrder;

                    ModelOrder.KpTzdData = KpTadData;

                    ModelOrder.BottomCollectionGxht = BottomCollectionGxht;

                    ModelOrder.GhsName = BottomCollectionGxht[0].nsrmc;

                    ModelOrder.Gxht_no = BottomCollectionGxht[0].gxht_no;

                    ModelOrder.Bgd_noSumQnt = this.Bgd_noSumQnt;

                    // Initial runs after every property above is assigned so it sees the shared
                    // data, and FlyoutIsOpen is set last so the panel opens already filled.
                    ModelOrder.Initial();

                    ModelOrder.FlyoutIsOpen = true;
                }
                else
                {
                    ShowSearchALineMessage();
                }
            }
            else
            {
                ShowSearchALineMessage();
            }
        }

        /// <summary>
        /// 提示选择一行并关闭等待图标
        /// </summary>
        private void ShowSearchALineMessage()
        {
            ETRIMP_MessageBoxWPF.Show(null, IxveTroform.Properties.Resources.SearchALine, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            // Invoke blocks until the UI thread clears the wait flag, so the icon is off before
            // this method returns.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
        }

        /// <summary>
        /// 全选或取消全选通知单
        /// </summary>
        /// <param name="isChecked"></param>
        private void SelectAllDeclarations(bool isChecked)
        {
            try
            {
                // BeginInvoke(...).Wait() blocks until the UI thread has set the flag, then the
                // thread pauses 80 ms before the selection work starts.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                Thread.Sleep(80);
                DeclarationsCollectionYsc.ToList().ForEach(item => item.Selected = isChecked);
                if (isChecked)
                {
                    // Clearing first means the rebuilt dictionary holds exactly the current
                    // collection, keyed by each row's primary key; Add throws on a repeated key,
                    // and the catch below logs that.
                    SelectedyscDC.Clear();
                    foreach (kp_tzd item in DeclarationsCollectionYsc)
                    {
                        SelectedyscDC.Add((string)item.GetPrimaryKeyValue(), item);
                    }
                }
                else
                {
                    SelectedyscDC.Clear();
                }
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "InvoiceNotificationViewModel.SelectAllDeclarations");
            }
        }

        /// <summary>
        /// 设置通知单关联信息的选中状态
        /// </summary>
        private static void SetGlxxSelected(List<kp_tzd_glxx> items, bool isChecked)
        {
            items.ForEach(item => item.Selected = isChecked);
        }

        /// <summary>
        /// 设置核准单的选中状态
        /// </summary>
        private static void SetHzdSelected(List<kp_hzd> items, bool isChecked)
        {
            items.ForEach(item => item.Selected = isChecked);
        }
    }
}
