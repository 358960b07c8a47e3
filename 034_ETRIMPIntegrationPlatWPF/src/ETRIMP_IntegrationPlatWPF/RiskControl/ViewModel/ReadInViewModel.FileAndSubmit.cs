/*
 * Handles the import dialog's actions: starting a file import, opening and closing the error
 * flyout, confirming and cancelling. An import starts only when GMy69NKoNVx is not busy and
 * FilePath is set. Cancel stops busy work through bThAkMKsjBDYVBRiev8c and DoWorkStop, then closes
 * the window with a false result; confirm closes it with a true result.
 */
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using WelveLio;
using Microsoft.Win32;
using LiveCharts;
using LiveCharts.Wpf;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        /// <summary>
        /// 导入文件
        /// </summary>
        private void SelectedFile_Click()
        {
            // A click while GMy69NKoNVx is busy does nothing.
            if (GMy69NKoNVx != null)
            {
                if (GMy69NKoNVx.IsBusy)
                {
                    return;
                }
            }

            if (string.IsNullOrWhiteSpace(FilePath))
            {
                return;
            }

            // The list is swapped for the progress bar before MinJTxmIQI runs.
            LbViewVisibility = Visibility.Hidden;
            ProgressBarVisibility = Visibility.Visible;
            MinJTxmIQI();
        }

        /// <summary>
        /// 打开错误消息弹窗
        /// </summary>
        private void RecordInvalidDataExcel()
        {
            FlyImportErrowIsOpen = true;
        }

        /// <summary>
        /// 关闭错误消息弹窗
        /// </summary>
        private void CloseRecordInvalidDataExcel()
        {
            FlyImportErrowIsOpen = false;
        }

        /// <summary>
        /// 确认提交
        /// </summary>
        private static void Submit(object obj)
        {
            // A non-null obj must be a Window, or the cast throws; a null obj leaves the dialog
            // open.
            if (obj != null)
            {
                ((Window)obj).DialogResult = true;
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel(Window window)
        {
            if (GMy69NKoNVx != null && GMy69NKoNVx.IsBusy)
            {
                bThAkMKsjBDYVBRiev8c(GMy69NKoNVx);
                // This flag is set only while GMy69NKoNVx is busy, right after the stop call.
                DoWorkStop = true;
            }

            if (window != null)
            {
                window.DialogResult = false;
            }
        }
    }
}
