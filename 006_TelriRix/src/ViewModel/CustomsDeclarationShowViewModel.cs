/*
 * View model for a customs declaration display window. It exposes a print button's visibility, a
 * name, and two commands: one closes the window passed as the command parameter, and the other
 * sends a passed Grid to the system print dialog.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using ElraDor.Helper;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationShowViewModel : ObservableObject
    {
        /// <summary>
        /// Starts hidden, so the print button stays invisible until something sets this to Visible.
        /// </summary>
        private Visibility _BtnPrintVisibility = Visibility.Hidden;
        public Visibility BtnPrintVisibility
        {
            get
            {
                return this._BtnPrintVisibility;
            }
            set
            {
                _BtnPrintVisibility = value;
                RaisePropertyChanged("BtnPrintVisibility");
            }
        }

        private string _BgdName;

        public string BgdName
        {
            get { return _BgdName; }
            // This setter raises no change notification, unlike the one on BtnPrintVisibility.
            set { _BgdName = value; }
        }
        /// <summary>
        /// 退出命令
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                // Each read builds a new command. The parameter must be the Window to close, and a
                // null parameter does nothing.
                return new RelayCommand<Window>(e =>
                {
                    if (e != null)
                        e.Close();
                });
            }
        }
        /// <summary>
        /// 打印命令
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                return new RelayCommand<Grid>(ReportPDF);
            }
        }

        public CustomsDeclarationShowViewModel()
        {
        }

        /// <summary>
        /// 打印: prints the bound grid through the print dialog (to a PDF printer or paper).
        /// </summary>
        private void ReportPDF(Grid grid)
        {
            PrintDialog dialog = new PrintDialog();
            // A null grid skips the dialog entirely because && short-circuits before ShowDialog.
            // Cancelling the dialog prints nothing.
            if (grid != null && dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(grid, string.Empty);
            }
        }
    }
}
