// What the main view model's menu piece (IntegrationPlatViewModel.OpenWebPages) asks of the main window and no
// file declares, written from those calls.
using System.Windows;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class WPF_IntegrationPlat
    {
        private readonly Flyout draftFlyout = new Flyout { IsEnabled = false };

        /// <summary>
        /// The drafts panel the menu's 查看草稿 opens when it is enabled. This window has none (its XAML
        /// holds no flyout), so it stays disabled and the menu only resets its state.
        /// </summary>
        public Flyout DraftFlyout
        {
            get { return draftFlyout; }
        }

        /// <summary>The window is busy while the hub shows its loading layer.</summary>
        public bool IsBusy
        {
            get
            {
                IntegrationPlatViewModel hub = DataContext as IntegrationPlatViewModel;
                return hub != null && hub.LoadingVisibility == Visibility.Visible;
            }
        }

        /// <summary>The window's tip (an empty text clears it).</summary>
        public void SetTipText(string text)
        {
            ToolTip = string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// Whether the module (named by moduleName) may be used: it is when the application centre
        /// granted it or the option flag is set; otherwise its name becomes the window's tip.
        /// The option is the one the caller loaded for the module.
        /// </summary>
        public bool CheckOption(OptionXmlCommon option, bool applicationHubResult, bool optionFlag, string moduleName)
        {
            bool allowed = applicationHubResult || optionFlag;
            if (!allowed)
            {
                SetTipText(moduleName);
            }
            return allowed;
        }
    }
}
