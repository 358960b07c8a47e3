/*
 * Runs the invoice download query and reacts to the first result's key. On the success code it
 * disables the download timer, writes an operation record keyed by sign, and re-enables the timer
 * on the UI dispatcher only if that write succeeds. On the "more" code it sums two JSON counts and
 * shows a message only when the sum is zero. Any other key re-enables the timer, and exceptions
 * are logged rather than rethrown.
 */
using ElraDor.Helper;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Linq;

namespace LannoRel.ViewModel
{
    public partial class InvoiceDZDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// 识别码
        /// </summary>
        private string sign = "";
        /// <summary>
        /// 数电发票Biz层
        /// </summary>
        private readonly InvoiceBizLogic invoiceDataBizLogic;
        /// <summary>
        /// 数电发票Dao层
        /// </summary>
        private readonly InvoiceDataLogic invoiceDataDataLogic;

        /// <summary>
        /// 执行保存操作时的动效
        /// </summary>
        private string SaveWaitTeset;

        /// <summary>
        /// 控制显示下载结果的计时器
        /// </summary>
        private System.Timers.Timer timer_down;
        /// <summary>
        ///下载数电发票 
        /// </summary>
        private void BtnDownLoadInvoice()
        {
            try
            {
                // Only the first entry of the result is inspected; a null or empty result leaves
                // the timer unchanged.
                var result = invoiceDataBizLogic.Fp_Sel(SaveWaitTeset);
                if (result != null && result.Any())
                {
                    if (result.First().Key == FparamResource.ScdzfpSucessCode)
                    {
                        // If the record add returns false, the timer stays disabled.
                        timer_down.Enabled = false;

                        t_fpcz_record record = new t_fpcz_record();
                        record.fp_dm_hm = this.sign;
                        record.cz_lx = 1;
                        record.cz_zt = 0;
                        if (invoiceDataDataLogic.t_fpcz_record_Add(record))
                        {
                            DispatcherHelper.GetDispatcher().Invoke(new Action(() => { timer_down.Enabled = true; }));
                        }
                    }
                    else if (result.First().Key == FparamResource.ScdzfpSucessMore)
                    {
                        DispatcherHelper.GetDispatcher().Invoke(new Action(() =>
                        {
                            // Example: total 2 and notTotal 0 give 2, so no message; both 0 give 0
                            // and the message shows.
                            var jsonArryCnt = Convert.ToInt32(JsonHelper.GetJsonStr(result.First().Value, "total")) + Convert.ToInt32(JsonHelper.GetJsonStr(result.First().Value, "notTotal"));

                            if (jsonArryCnt == 0)
                            {
                                var _msg = "发票查验下载成功";
                                WarnBox.Show(_msg);
                            }
                        }));
                    }
                    else
                    {
                        // Unlike the success branch, this sets the timer directly rather than
                        // through the dispatcher.
                        timer_down.Enabled = true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriterInfoLog(e, FparamResource.ResourceManager.GetString("LogUIInvoiceInputSerach"));
            }
        }

    }
}
