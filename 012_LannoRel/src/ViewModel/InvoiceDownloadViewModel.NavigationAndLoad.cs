/*
 * Handles navigation back to invoice detail, numbering of buyer detail rows, and first load of the
 * invoice download view. After a certificate password check, CheckCaAndStartPolling sends an
 * upload request for the date range and starts a repeating timer whose handler PollcpySend polls
 * on each tick.
 */
using System;
using System.Linq;
using LannoRel.Model;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using SeldaLix;
using System.Windows;
using Entities.InvoiceEntities;
using ETRIMP_Common;
using System.Timers;
using System.Windows.Threading;
using Timer = System.Timers.Timer;
using EvmeBex;
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public partial class InvoiceDownloadViewModel : ObservableObject
    {
        #region 方法

        #region 发票号/发票代码查验结果方法
        /// <summary>
        /// 返回单个发票详情查看
        /// </summary>
        private void BackToFpmx(Window window)
        {
            if (window != null)
            {
                // ShowFpInfoDetect still runs when no window is passed.
                window.Close();
            }
            ShowFpInfoDetect();
        }

        /// <summary>
        /// 查看发票的购方明细
        /// </summary>
        /// <param name="window"></param>
        private void FpxxckGfmx(Window window)
        {
            // The pad width is the digit count of the row count, with a minimum of two. For
            // example, 7 rows give width 2 and 120 rows give width 3. Rows are numbered from 1.
            int padLeftLength = FpBQCollection.Count().ToString().Length < 2 ? 2 : FpBQCollection.Count().ToString().Length;
            int no = 0;
            // Rows are numbered in enumeration order, and the pre-increment makes the first row 1.
            FpBQCollection.ToList().ForEach(u => u.No = ETRIMP_Common.CommonFunctions.Padleft((++no).ToString(), padLeftLength, 0));
            IsFlyDetail = true;
        }
        #endregion

        #region 初始化
        // 初始化设置
        private void UserControl_Loaded()
        {
            FkxxText = "正在加载";
            ZtText = "加载中";
            LoadData();
        }

        /// <summary>
        /// 校验证书密码，刷新发票数据并启动轮询计时器
        /// </summary>
        private void CheckCaAndStartPolling()
        {
            string errmsg = string.Empty;
            // On failure the message is shown through the dispatcher and the method returns, so no
            // request is sent and no timer starts.
            if (!NYUeYGfgFP.BizCheckCaPwd(out errmsg))
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(errmsg);
                }));
                return;
            }

            if (GlobalSystemParam.InvoiceDWType == CommonEnum.InvoiceDownLoadSource.FPKJ)
            {
                // The request id written to serviceRequestId is kept in a field.
                BizLogic.XFSFP_UP(CompanyCode, StartDate, EndDate, out serviceRequestId);
            }
            else if (GlobalSystemParam.InvoiceDWType == CommonEnum.InvoiceDownLoadSource.WebService)
            {
                // Gives the month of EndDate's last day. For example, "202403" parses as
                // 2024-03-01, adding one month and subtracting one day gives 2024-03-31, so the
                // result is "202403". EndDate must begin with six yyyyMM digits.
                string rq = Convert.ToDateTime(EndDate.Substring(0, 4) + "-" + EndDate.Substring(4, 2) + " ").AddMonths(1).AddDays(-1d).ToString("yyyyMM");
                BizLogic.XFSFP_UP(CompanyCode, StartDate + "=", rq, out serviceRequestId);
            }

            // 轮询计时器。用于设置请求频率
            BookingTimer = new Timer(pollSeconds * 1000);
            BookingTimer.Elapsed += new ElapsedEventHandler(PollcpySend);
            BookingTimer.AutoReset = true;
            BookingTimer.Enabled = true;
        }
        #endregion

        #endregion
    }
}
