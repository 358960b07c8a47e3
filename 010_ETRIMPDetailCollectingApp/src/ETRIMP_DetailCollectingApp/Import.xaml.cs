using System.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// Import window (its XAML stands nowhere; the taxable-services tab's import opens it with an ImportBack).
    /// </summary>
    public partial class Import : Window
    {
        public Import()
        {
            InitializeComponent();
        }
    }
}
