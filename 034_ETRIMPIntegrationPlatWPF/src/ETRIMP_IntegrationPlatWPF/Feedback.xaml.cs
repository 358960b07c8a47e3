using MahApps.Metro.Controls;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The feedback dialog of the main menu; the caller sets FeedbackViewModel as its DataContext.
    /// </summary>
    public partial class Feedback : MetroWindow
    {
        public Feedback()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
