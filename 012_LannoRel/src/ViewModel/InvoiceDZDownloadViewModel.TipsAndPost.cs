/*
 * Partial of the invoice download view model that holds its tip, upload and detail-list steps.
 * DZDZ_UP proceeds only when PlatformServiceNoLogin.BizCheckCaPwd succeeds. It then calls
 * CallXfsfpUp, and unless GlobalSystemParam.FpDownLoadUseHX is set it sends a date range to
 * SsiBizLogic.DZDZ_UP. Afterwards it starts repeating timers whose Elapsed handlers carry the
 * later work. The smaller methods set display flags and texts, renumber FpBQCollection, and hand
 * off to the Call* methods and SsiDataLogic.
 */
#define TRACE
using System;
using System.Timers;
using System.Windows;
using System.Threading;
using System.Linq;
using ElraDor.Helper;
using EvmeBex;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using ETRIMP_Common;
using Entities;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using System.Globalization;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Windows.Threading;
using Newtonsoft.Json;
using Microsoft.SqlServer.Server;
namespace LannoRel.ViewModel
{
    public partial class InvoiceDZDownloadViewModel : ObservableObject
    {
        private void SetDZDownLoadTip()
        {
            IsFlyInfoDetect = true;
            CheckStatus = CheckStatus.Succeed;
            // CheckStatus is assigned twice here, and the value left afterwards is Proceed.
            DownItem = DownItem.执行下载;
            CheckStatus = CheckStatus.Proceed;
        }

        private void DZDZ_UP()
        {
            DateTime dStart;
            DateTime dEnd;
            bool isStart;
            bool isEnd;
            string errmsg=string.Empty;
            if (PlatformServiceNoLogin.BizCheckCaPwd(out errmsg))
            {
                CallXfsfpUp(SsiBizLogic, CompanyCode, StartDate, EndDate);
                if (!GlobalSystemParam.FpDownLoadUseHX)
                {
                    // Both strings must match yyyy/MM/dd exactly under the invariant culture; if
                    // either fails, the DZDZ_UP request is skipped but the timers below still
                    // start.
                    isStart = DateTime.TryParseExact(StartDateTyped, "yyyy/MM/dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dStart);
                    isEnd = DateTime.TryParseExact(EndDate, "yyyy/MM/dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dEnd);
                    if (isStart && isEnd)
                    {
                        // Sends MonthStart of the start date and MonthEnd of the end date;
                        // serviceRequestId receives the call's out value.
                        SsiBizLogic.DZDZ_UP(MonthStart(dStart).ToString("DATE_FORMAT"), MonthEnd(dEnd).ToString("DATE_FORMAT"), "", out serviceRequestId);
                    }
                }
                // The interval is in milliseconds, so DownCount counts seconds; a value of 30
                // gives a 30000 ms tick.
                StatusTimer = new System.Timers.Timer(DownCount * 1000);
                StatusTimer.Elapsed += new ElapsedEventHandler(OnDTimerElapsed);
                // AutoReset keeps Elapsed firing every interval, and without a SynchronizingObject
                // the handler runs on a thread-pool thread, not the UI thread.
                StatusTimer.AutoReset = true;
                StatusTimer.Enabled = true;
                if (!GlobalSystemParam.FpDownLoadUseHX)
                {
                    QueryTimer = new System.Timers.Timer(DownCount * 1000);
                    QueryTimer.Elapsed += new ElapsedEventHandler(OnDzInfoDetect);
                    QueryTimer.AutoReset = true;
                    QueryTimer.Enabled = true;
                }
            }
            else
            {
                // Dispatcher.Invoke runs the message box on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(()=>
                {
                    ETRIMP_MessageBoxWPF.Show(null,errmsg);
                }));
                return;
            }
        }

        private void FindCheckedBtnPK(Window w)
        {
            if (w != null)
            {
                CloseDetailWindow(w);
            }
            CallSetDZDownLoadTip();
        }
        private void UnFindCheckedBtnPK(Window w)
        {
            // Numbers are zero-padded to at least two digits: 7 items give "01" to "07", 120 items
            // give "001" to "120".
            int padLeftLength = FpBQCollection.Count().ToString().Length < 2 ? 2 : FpBQCollection.Count().ToString().Length;
            int no = 0;
            // Items are numbered from 1 in the collection's enumeration order.
            FpBQCollection.ToList().ForEach(item =>
            {
                no++;
                item.No = no.ToString().PadLeft(padLeftLength, '0');
            });
            IsFlyDetail = true;
        }
        private void GetInvoiceInformationTip()
        {
            FkxxText = "FKXX_TEXT";
            ZtText = "ZT_TEXT";
            CallDzdzUp();
        }
        private static void ShowTipMessage()
        {
            ETRIMP_MessageBoxWPF.Show(null, "TIP_MESSAGE");
        }
        private void RunDispatcherAction()
        {
            CallShowAuthenticatingAgain();
        }
        private string PostInvoiceInformation(Entities.InvoiceEntities.VatInvoice f)
        {

            return SsiDataLogic.QuerysuceseReportView(f);

        }

    }
}
