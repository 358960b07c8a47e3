/*
 * Handles the import view's commands: picking a file, starting an import that hides the list and
 * shows progress, toggling the error flyout, and closing the dialog with true or false.
 */
using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
	public partial class RCDataImportViewModel : ObservableObject
	{
		private void OnDispatch()
		{
			SelectFile();
		}

		private void StartImport()
		{
			// Ignores a start request while an import is still running.
			if (_importWorker != null && _importWorker.IsBusy)
			{
				return;
			}
			if (string.IsNullOrWhiteSpace(FilePath))
			{
				return;
			}
			LbViewVisibility = Visibility.Hidden;
			ProgressBarVisibility = Visibility.Visible;
			RunDataImport();
		}

		private void OpenImportError()
		{
			FlyImportErrowIsOpen = true;
		}

		private void CloseImportError()
		{
			FlyImportErrowIsOpen = false;
		}

		private static void Confirm(object window)
		{
			// The argument is cast to Window, so a non-Window value throws.
			if (window != null)
			{
				((Window)window).DialogResult = new bool?(true);
			}
		}

		private void Cancel(Window window)
		{
			// A running import gets a cancel request and DoWorkStop set before the window closes.
			if (_importWorker != null && _importWorker.IsBusy)
			{
				_importWorker.CancelAsync();
				DoWorkStop = true;
			}
			if (window == null)
			{
				return;
			}
			window.DialogResult = new bool?(false);
		}
	}
}
