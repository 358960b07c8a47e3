/*
 * Runs a feedback-file import without blocking the UI. ReadInFiles uses the progress bar's
 * visibility as a busy flag, disables the page and runs the import on a background task. When the
 * task finishes, a continuation moves onto the UI thread to show a confirmation dialog.
 * CloseWindow checks the same busy flag before closing. ReadInFeedBackDatail closes the stored
 * progress window and then opens a modal view of the loaded data.
 */
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using TalviFen;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 开始垂加税反馈数据导入方法
        /// </summary>
        private void ReadInFiles(Window window)
        {
            // A visible progress bar means an import is already running, so returning here stops a
            // second import from starting at the same time.
            if (ProgressBarVisibility == Visibility.Visible)
            {
                return;
            }

            ProgressBarVisibility = Visibility.Visible;
            ReadInPageIsEnable = false;

            // Stored so that ReadInFeedBackDatail can close this window later.
            progressWindow = window;//进度条

            var task = Task.Factory.StartNew(() =>
            {
                // Reset before each import, so the continuation only sees success reported by this
                // run.
                FeedBackSuccess = false;

                ReadInAuditingFeedbackFile();
            });

            task.ContinueWith(t =>
            {
                Action action = null;

                // The dialog is shown only when IndexOfFeedBack is 1 and the import set
                // FeedBackSuccess.
                if (IndexOfFeedBack != 1) { return; }

                if (FeedBackSuccess == false)
                {
                    return;
                }

                action = new Action(delegate
                    {
                        WPF_ConfirmFlag confirmFlag = new WPF_ConfirmFlag();

                        // FirstOrDefault gives null when no PIMVerificationView is open, and the
                        // dialog then has no owner.
                        confirmFlag.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(item => item is PIMVerificationView);

                        ((ConfirmFlagViewModel)confirmFlag.DataContext).FeedBackint = 2;

                        ((ConfirmFlagViewModel)confirmFlag.DataContext).fkCount = jlfk_fkCount;

                        ((ConfirmFlagViewModel)confirmFlag.DataContext).FkTextVisibility = Visibility.Visible;

                        ((ConfirmFlagViewModel)confirmFlag.DataContext).FileName = wmt79oB6Ys;

                        confirmFlag.ShowDialog();
                    });

                // WPF windows must be created on the UI thread. Invoke also blocks this
                // continuation until the modal dialog closes.
                System.Windows.Application.Current.Dispatcher.Invoke(action, new object[0]);

            });
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindow(Window window)
        {
            if (ProgressBarVisibility == Visibility.Visible)
            {
                return;
            }

            window.Close();
        }

        /// <summary>
        /// 读取垂加税反馈相关信息
        /// </summary>
        private void ReadInFeedBackDatail()
        {
            WPF_FeedbackInfoDisplay reviewFileWin = null;

            if (progressWindow != null)
            {
                progressWindow.Close();
            }

            reviewFileWin = new WPF_FeedbackInfoDisplay();
            FkSjfplCollectiopnVm reviewFileViewModel = new FkSjfplCollectiopnVm();

            reviewFileWin.DataContext = reviewFileViewModel;

            reviewFileViewModel.SelectData();

            reviewFileWin.ShowDialog();
        }
    }
}
