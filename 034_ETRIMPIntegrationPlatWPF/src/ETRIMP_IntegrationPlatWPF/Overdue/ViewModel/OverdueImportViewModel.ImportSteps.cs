/*
 * Handlers for an import dialog: choosing a file, starting the import, opening or closing the
 * error flyout, and ending the dialog. StartImport and CancelImport both check pBK6iOXgctW.IsBusy,
 * so a start is ignored while work runs and cancel can stop it before closing.
 */
using System.Windows;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 往来账期导入
    /// </summary>
    public partial class OverdueImportViewModel : ObservableObject
    {
        /// <summary>
        /// 选择导入文件
        /// </summary>
        private void SelectFile()
        {
            SelectDataFile();
        }

        /// <summary>
        /// 开始导入Excel，正在导入时不重复执行
        /// </summary>
        private void StartImport()
        {
            // Returns early while busy, so a repeated click does not start an overlapping import.
            if (pBK6iOXgctW != null && pBK6iOXgctW.IsBusy)
            {
                return;
            }

            // The progress view appears only when a path is set, but ImportDataFile is still
            // called on a blank path.
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                LbViewVisibility = Visibility.Hidden;
                ProgressBarVisibility = Visibility.Visible;
            }

            ImportDataFile();
        }

        /// <summary>
        /// 打开导入错误栏
        /// </summary>
        private void OpenImportError()
        {
            FlyImportErrowIsOpen = true;
        }

        /// <summary>
        /// 关闭导入错误栏
        /// </summary>
        private void CloseImportError()
        {
            FlyImportErrowIsOpen = false;
        }

        /// <summary>
        /// 确定并关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private static void ConfirmClose(object window)
        {
            // Casts the parameter to Window and sets DialogResult true to return a confirmed
            // result.
            if (window != null)
            {
                ((Window)window).DialogResult = true;
            }
        }

        /// <summary>
        /// 取消导入并关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private void CancelImport(Window window)
        {
            if (pBK6iOXgctW != null && pBK6iOXgctW.IsBusy)
            {
                // Requests cancellation and sets DoWorkStop before the dialog result is set to
                // false.
                pBK6iOXgctW.CancelAsync();
                DoWorkStop = true;
            }

            if (window != null)
            {
                window.DialogResult = false;
            }
        }
    }
}
