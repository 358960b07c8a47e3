using ElraDor.CEF;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Main window of the integration platform.
    /// </summary>
    public partial class WPF_IntegrationPlat : MetroWindow
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WPF_IntegrationPlat()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Drags the window while the left mouse button is held on the layout root.
        /// </summary>
        private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Guards DragMove, which throws when the left button is not down.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Shuts down the embedded browser engine before the window closes.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Runs before base.OnClosing, so the engine is shut down even if a Closing handler
            // later sets e.Cancel; a cancelled close still leaves the engine stopped.
            CEFManger.Instance.CEFShutdown();
            base.OnClosing(e);
        }

        /// <summary>
        /// Closes the window after the user confirms.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Passing a null owner means the prompt is not tied to this window. Only an explicit
            // OK (true) closes; Cancel or dismissal returns false or null and keeps the window
            // open.
            bool? result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
            if (result == true)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Minimizes the window.
        /// </summary>
        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Opens the help popup.
        /// </summary>
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            PopHelp.IsOpen = true;
        }

        /// <summary>
        /// Enter in the month box moves to the batch box when it is shown, otherwise runs the query.
        /// </summary>
        private void tb_Sbym_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return is handled; other keys reach the text box unchanged.
            if (e.Key == Key.Return)
            {
                // The batch panel's visibility decides whether Enter is a field move or a submit,
                // so hiding the panel turns Enter in the month box into an immediate query.
                if (tb_Sbpc_Panel.Visibility == Visibility.Visible)
                {
                    tb_Sbpc.Focus();
                    // Selecting the existing batch text lets typing replace it.
                    tb_Sbpc.SelectAll();
                }
                else if (BtnRes.Command != null)
                {
                    // Runs the command without checking CanExecute and with a null parameter.
                    BtnRes.Command.Execute(null);
                }
            }
        }

        /// <summary>
        /// Enter in the batch box runs the query.
        /// </summary>
        private void tb_Sbpc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && BtnRes.Command != null)
            {
                BtnRes.Command.Execute(null);
            }
        }

        /// <summary>
        /// Window loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
