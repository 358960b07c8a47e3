/*
 * Chooses a file picker from the selected tag, starts an import with the progress bar shown,
 * toggles the import error flyout and closes the dialog. A busy importWorker blocks a second start
 * and is asked to cancel when the dialog is cancelled.
 */
using ElraDor.Helper;
using System.Windows;

namespace TelriRix.ViewModel
{
   public partial class ReadInViewModel : ObservableObject
   {
        private void ValidateSelectedTag()
        {
            // The tag's text is compared with a decrypted stored string; only an exact match opens
            // the import-file picker.
            if (SelectTag.ToString().Equals(Resources2.CryptoHelper.DecryptPayloadText(25894)))
            {
                SelectImportFiles();
            }
            else
            {
                SelectFiles();
            }
        }

        private void UpdateProgressState()
        {
            // Returns early so a running import is never restarted, and an empty path starts
            // nothing.
            if (importWorker != null && importWorker.IsBusy)
            {
                return;
            }
            if (IsBlank(FilePath))
            {
                return;
            }
            LbViewVisibility = Visibility.Hidden;
            ProgressBarVisibility = Visibility.Visible;
            StartImport();
        }

        /// <summary>
        /// 顯示錯誤資訊message
        /// </summary>
        private void OpenFlyImportError()
        {
            FlyImportErrowIsOpen = true;
        }

        private void CloseFlyImportError()
        {
            FlyImportErrowIsOpen = false;
        }

        private static void AcceptDialog(object sender)
        {
            if (null != sender)
            {
                // The cast throws if sender is not a Window.
                Window wind = (Window)sender;
                wind.DialogResult = true;
            }
        }

        private void CancelDialog(Window sender)
        {
            if (importWorker != null)
            {
                if (importWorker.IsBusy)
                {
                    // Cancellation is only requested here, and DoWorkStop is set alongside it.
                    importWorker.CancelAsync();
                    DoWorkStop = true;
                }
            }
            if (sender != null)
            {
                sender.DialogResult = false;
            }
        }
   }
}
