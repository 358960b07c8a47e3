/*
 * Links invoice numbers onto rows of InformationCollection and drives preview and printing of
 * outward-invoice sheets built from Excel templates. The single-row and batch entry points start
 * background tasks. These tasks marshal each actual preview onto the WPF UI thread through the
 * dispatcher, and toggle ProgressBarVisibility around the work. Every route ends in the
 * two-argument Preview, which checks bgd_no, picks a template named after bgd_type_name or else
 * the fixed template, and hands it to OutwardInvoicePrintServices. Printing checks bgd_no first
 * and reports an empty one in a lower-right message window.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using Entities.InvoiceEntities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 导出
    /// </summary>
    public partial class WinExportDetialViewModel : ObservableObject
    {
        #region 下载
        /// <summary>
        /// 打印合格单
        /// </summary>
        /// <param name="Information"></param>
        public void DownEquifyPrint(Entities.InvoiceEntities.OutwardInvoice Information)
        {
            try
            {
                // Rows are first matched by a non-empty dlzm_no equal to the given one, and every
                // match receives the given inv_no.
                var selects = InformationCollection.Where(b => !string.IsNullOrEmpty(b.dlzm_no) && b.dlzm_no == Information.dlzm_no).ToList();

                if (selects.Count > 0)
                {
                    selects.ForEach(b => b.inv_no = Information.inv_no);
                }
                else
                {
                    // This is the fallback match on the first 18 characters of bgd_no, limited to
                    // rows whose bgd_no is longer than 18. Information.bgd_no must itself have at
                    // least 18 characters, otherwise Substring throws and the catch below ends the
                    // method.
                    selects = InformationCollection.Where(b => b.bgd_no != null && b.bgd_no.Length > 18 && b.bgd_no.Substring(0, 18) == Information.bgd_no.Substring(0, 18)).ToList();
                    if (selects.Count > 0)
                    {
                        selects.ForEach(b => b.inv_no = Information.inv_no);
                    }
                    else
                    {
                        // This pass is reached only when no longer bgd_no matched, so it
                        // effectively adds rows whose bgd_no is exactly 18 characters and equal to
                        // the given 18-character prefix.
                        InformationCollection.Where(b => b.bgd_no != null && b.bgd_no.Length >= 18 && b.bgd_no.Substring(0, 18) == Information.bgd_no.Substring(0, 18)).ToList().ForEach(b => b.inv_no = Information.inv_no);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the method silently, with no message and no log entry.
                return;
            }
        }
        #endregion

        #region 预览
        /// <summary>
        /// 批量预览
        /// </summary>
        public void BatchPreview()
        {
            this.ProgressBarVisibility = Visibility.Visible;
            // Filtering runs on a worker thread, and each Preview call is pushed back to the UI
            // thread one at a time with a blocking Invoke.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    if (InformationCollection.Count ==0)
                    {                   
                        return;
                    }

                    // Only rows that already carry an inv_no and are marked isPrint are previewed.
                    var toPrints = InformationCollection.Where(b => !string.IsNullOrEmpty(b.inv_no)&&b.isPrint==true).ToList();
                    if (toPrints.Count == 0)
                    {
                        return;                           
                    }

                    foreach (var item in toPrints)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // This calls the two-argument overload directly with false, not the
                            // single-argument Preview that would start another task for each row.
                            Preview(item, false);
                        }), null);

                    }

                }
                catch (Exception ex)
                {

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ProgressBarVisibility = Visibility.Collapsed;
                        return;
                    }), null);
                }

                // This runs after both a normal finish and a caught exception, and hides the
                // progress bar on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.ProgressBarVisibility = Visibility.Collapsed;
                }), null);
            });
        }


        /// <summary>
        /// For a single-row preview, the progress bar is shown, then a worker task runs the
        /// two-argument Preview on the UI thread with isBatchPreview set to true.
        /// </summary>
        public void Preview(Entities.InvoiceEntities.OutwardInvoice Information)
        {
            this.ProgressBarVisibility = Visibility.Visible;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                     Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Preview(Information,true);
                    }), null);
           
                  }
                catch (Exception ex)
                {

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ProgressBarVisibility = Visibility.Collapsed;               
                    }), null);
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.ProgressBarVisibility = Visibility.Collapsed;
                }), null);
            });

        }


        /// <summary>
        /// The preview work runs on the calling thread, and failures are only written to the
        /// exception log, never shown to the user.
        /// </summary>
        public void Preview(Entities.InvoiceEntities.OutwardInvoice tOutwardInvoice,bool isBatchPreview)
        {
            try
            {
                string bgd_no = tOutwardInvoice.bgd_no;
                if (string.IsNullOrEmpty(bgd_no) == true)
                {
                    // The missing bgd_no is logged with the inv_no as context, and nothing is
                    // printed.
                    CommonFunctions.WriteExceptionLog(new Exception($"报告单编号不可为空"), tOutwardInvoice.inv_no);
                    return;
                }

                //打印
                OutwardInvoicePrintServices outwardInvoicePrintServices = new OutwardInvoicePrintServices();

                // With a bgd_type_name of, say, T, the path becomes the template directory plus
                // \T.xlsx; if that file does not exist, the fixed template in the same directory
                // is used instead.
                string tPath = EnvironmentConfig.GetExcelFileTemplatePath();

                //固定模板
                string FixedTemplate = "出口配装合格单(新格式).xlsx";

                //报告单类型模板，首先查找是否存在导出
                tPath += $"\\{tOutwardInvoice.bgd_type_name}.xlsx";
                if(System.IO.File.Exists(tPath)==false)
                {
                    tPath = EnvironmentConfig.GetExcelFileTemplatePath() + $"\\{FixedTemplate}";
                }

                // isBatchPreview is passed through unchanged to the print service.
                outwardInvoicePrintServices.CreateOutwardInvoicePrint(tPath, tOutwardInvoice,isBatchPreview);

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, $"报检受理编号：{tOutwardInvoice.inv_no}");
            }
        }


        /// <summary>
        /// 批量打印
        /// </summary>
        public void BatchPrintting()
        {
            // Only CurrentInformation is printed, marshalled through this.Dispatcher, so an
            // exception thrown by Printting comes back out of Invoke into the catch below.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Printting(this.CurrentInformation);                     
                    }));

                }
                catch (Exception ex)
                {
                    // Shows the error window on the UI thread through the dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The error window is shown modally on the UI thread, with the current
                        // user and the inv_no as context.
                        WPFExceptionWindow showErrorWin = new WPFExceptionWindow(ex, CommonHelper.CurrentUser, $"改单条件，报检受理编号为{CurrentInformation.inv_no}");
                        showErrorWin.ShowDialog();
                    }), null);
                    return;
                }
            });
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void Printting(Entities.InvoiceEntities.OutwardInvoice Information)
        {
            WinLowerRightMsg winLowerRightMsg = null;
            LowerRightMsgViewModel viewModel = null;
            try
            {
                // bgd_no is checked before anything else, and an empty value shows a non-modal
                // lower-right message with the inv_no and skips printing.
                string bgd_no = Information.bgd_no;
                if (string.IsNullOrEmpty(bgd_no) == true)
                {
                    viewModel = new LowerRightMsgViewModel()
                    {
                        Title = "提示",
                        Text = $"此单据营业执照编号不可为空\n报检受理编号：{Information.inv_no}",
                    };
                    winLowerRightMsg = new WinLowerRightMsg(true);
                    winLowerRightMsg.DataContext = viewModel;
                    winLowerRightMsg.Show();
                    return;
                }

                // Preview is called directly when already on the UI thread and otherwise through
                // the dispatcher, and in both cases Preview then starts its own worker task.
                if (Application.Current.Dispatcher.CheckAccess() == true)
                {

                    Preview(Information);
                }
                else
                {
                     Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Preview(Information);
                    }), null);
                  }
            }
            catch (Exception ex)
            {
                // Errors are rethrown so that BatchPrintting can show them in its error window.
                throw ex;
            }
            finally
            {
                if (winLowerRightMsg != null)
                    winLowerRightMsg.Close();
            }
        }
        #endregion


    }

}
