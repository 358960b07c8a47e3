using MahApps.Metro.Controls;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The contact page of the main menu (IntegrationPlatViewModel shows it as a dialog); its view model is ContactUsViewModel.
    /// </summary>
    public partial class ContactUs : MetroWindow
    {
        public ContactUs()
        {
            InitializeComponent();
            DataContext = new ContactUsViewModel();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
