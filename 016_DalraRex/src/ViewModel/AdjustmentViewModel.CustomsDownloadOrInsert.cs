/*
 * Decides what follows the adjustment step: if any of the three download queues holds items, the
 * current window is replaced by a modal download window loaded with those queues; otherwise data
 * insertion starts on a background task.
 */
using System;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using Entities;
using System.Windows.Controls.Primitives;
using DalraRex;
using DalraRex.Model;
using System.Data;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using Entities.YCSBEntities;
using TalviFen;
using ElraDor.Model;
using System.Windows.Controls;
using Newtonsoft.Json;
using ExchangeRateEntities;
using Microsoft.Win32;
using DataAccess_CustomsDeclaration;
using System.Threading.Tasks;

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ElraDor.Helper.ObservableObject
    {
        #region 商品编码自适应匹配
        /// <summary>
        /// 有待下载的报关单时关闭当前窗口并打开报关单下载窗口，否则继续插入数据
        /// </summary>
        /// <param name="thiswin"></param>
        private void ShowCustomsDownloadOrInsertData(Window thiswin)
        {
            // The queue counts are summed, so one non-empty queue is enough to take the download
            // path.
            if ((SendToCustomsDownloadCJC.Count + SendToCustomsDownloadCXC.Count + SendToCustomsDownloadAJC.Count) > 0)
            {
                // Window work is marshalled to the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    thiswin.Close();
                    WPF_CustomsDownload customsDownload = new WPF_CustomsDownload();
                    // The owner is whichever window is active after closing, which may be null.
                    customsDownload.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                    ((CustomsDownloadViewModel)customsDownload.DataContext).InitMB();
                    ((CustomsDownloadViewModel)customsDownload.DataContext).LoadData(SendToCustomsDownloadCJC, SendToCustomsDownloadCXC, SendToCustomsDownloadAJC);
                    customsDownload.ShowDialog();
                }));
            }
            else
            {
                // The task is not awaited, so this method returns before insertion finishes.
                System.Threading.Tasks.Task.Factory.StartNew(() => InsertData(thiswin));
            }
        }
        #endregion
    }
}
