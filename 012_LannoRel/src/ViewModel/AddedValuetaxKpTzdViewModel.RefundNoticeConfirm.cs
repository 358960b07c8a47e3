/*
 * Handles the confirm step for refund notices in the added-value-tax view model: it selects or
 * clears all notices, and it turns each selected notice into one invoice row. LoadTxzdData runs
 * off the UI thread and rebuilds the SelectedDC map and each item's Selected flag, which
 * OnButtonClicked reads when confirm is pressed. Confirm goes through the selected notices and
 * copies notice fields into the first row of SingleJsInvoice, then hides the grid and runs
 * CheckAllValue. Cancel closes the hosting window.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor;
using ElraDor.WPFWindow;
using WelveLio;
using LannoRel.Model;
using LannoRel.View;
using SeldaLix;
using CylaVio;
using Entities;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        private void LoadTxzdData(bool bl)
        {
            // The work runs on a pool thread. Posting an empty action to the dispatcher and
            // waiting on it lets UI work queued earlier finish before the selection is rebuilt,
            // and the 80 ms pause adds more delay.
            Task.Factory.StartNew(() =>
            {
                var dispatcherOperation = Application.Current.Dispatcher.BeginInvoke(new Action(() => { }), new object[0]);
                dispatcherOperation.Wait();
                Thread.Sleep(80);
                SelectedDC.Clear();
                // When bl is true, every declaration goes into SelectedDC under its primary key
                // cast to string. When it is false the map stays empty, so the map matches the
                // Selected flags set below.
                if (bl)
                {
                    foreach (kp_tzd_glxx p in DeclarationsCollection)
                    {
                        SelectedDC.Add((string)p.GetPrimaryKeyValue(), p);
                    }
                }
                DeclarationsCollection.ToList().ForEach(p => p.Selected = bl);
                // The empty synchronous Invoke blocks the task until the dispatcher has run the
                // work queued ahead of it.
                Application.Current.Dispatcher.Invoke(new Action(() => { }), new object[0]);
            });
        }

        protected override void OnButtonClicked(object parameter)
        {
            ExCommandParameter c = parameter as ExCommandParameter;
            // Buttons are told apart by their Name, and any other name does nothing.
            string senderName = (c.Sender as System.Windows.FrameworkElement).Name;
            if (senderName == "btnConfirm")
            {
                if (SelectedDC.Count <= 0)
                {
                    MessageBox.Show("请选择退税通知单");
                    return;
                }

                foreach (var txzd in SelectedDC)
                {
                    // Notices that already carry an invoice are skipped, so pressing confirm again
                    // only handles notices without one.
                    if (txzd.Value.AddedTaxInvoice != null) continue;
                    
                    //txzd 根据 明细LIST 合并成发票信息
                    var amrate = txzd.Value.kp_tzd_bgd.First().amrate;
                    // amrate is read from the first detail line before filtering, and a missing
                    // value becomes 0.
                    if (!amrate.HasValue)
                    {
                        amrate = 0;
                    }

                    // Only detail lines needing added tax are kept, and gxht_no below is read from
                    // the first of those; a notice with none of them is skipped.
                    var needTaxLines = txzd.Value.kp_tzd_bgd.Where(a => a.isNeedAddedTax).ToList();
                    if (needTaxLines.Count == 0) continue;
                    txzd.Value.kp_tzd_bgd = needTaxLines;

                    AddedValuetaxKpTzdTemplate view = new AddedValuetaxKpTzdTemplate();
                    // Because DataContext is this, AddedTaxInvoice is this same view model, so
                    // UcLoad and SingleJsInvoice act on the current instance.
                    view.DataContext = this;
                    view.Owner = this.ownerWindow;
                    AddedTaxInvoice = view.DataContext as AddedValuetaxKpTzdViewModel;
                    AddedTaxInvoice.UcLoad(MasterView);
                
                    txzd.Value.AddedTaxInvoice = AddedTaxInvoice.SingleJsInvoice;
                    txzd.Value.AddedTaxInvoice.amt = false;
                    txzd.Value.AddedTaxInvoice.unit = false;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().ggxh = txzd.Value.bgd_no;

                    // The uuid joins the declaration number and the rate, for example bgd_no "B1"
                    // with amrate 0 gives "B1_0".
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().uuid = txzd.Value.bgd_no+"_"+amrate;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().cmname = txzd.Value.hwmc + "（" + txzd.Value.dj_no + "）";
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().ggxh = txzd.Value.bgd_no;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().unit = null;
                    // log_amt fills amt, Sum_amt, dq_qnt and zdkkamt, while pri, sl, jghj, tse and
                    // tsl are set to zero.
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().amt = txzd.Value.log_amt;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().pri = 0;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().sl = 0;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().jghj = 0;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault()
                        .gxht_no = txzd.Value.kp_tzd_bgd.First().gxht_no;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().Sum_amt = txzd.Value.log_amt;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault()
                        .dq_qnt = txzd.Value.log_amt;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().tse = 0;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault().tsl = 0;
                    AddedTaxInvoice.SingleJsInvoice.kp_tzd_glxx.FirstOrDefault()
                        .zdkkamt = txzd.Value.log_amt;
                    
                    if (txzd.Value.AddedTaxInvoice == null) continue;
                    AddedTaxInvoice.SingleJsInvoice.InitDefaultValue();
                }
                // Runs once, after every selected notice has been handled.
                this.IsDataGridVisibility = false;
                this.CheckAllValue();
            }
            else if (senderName == "btnCancel")
            {
                // Closes the window that holds the element the routed event came from.
                GetWindow((c.EventArgs as RoutedEventArgs).OriginalSource as DependencyObject).Close();
            }
        }

        public ObservableCollection<AddedValueTaxInvoiceEntity> AddedValueTaxCollection { get; set; }
    }
}
