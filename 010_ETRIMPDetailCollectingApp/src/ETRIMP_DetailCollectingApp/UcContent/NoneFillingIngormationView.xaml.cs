/*
 * Builds a screen bound to a NoneFillingIngormationViewModel and starts that model's setup each
 * time the control loads.
 */
using System.Windows.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// NoneFillingIngormationView.xaml 的交互逻辑
    /// </summary>
    public partial class NoneFillingIngormationView : UserControl
    {
        public NoneFillingIngormationView()
        {
            InitializeComponent();
            // The view model must be assigned before Loaded fires, because the handler reads it
            // from DataContext.
            this.DataContext = new NoneFillingIngormationViewModel();
            // Loaded can fire again when the control is put back into a visual tree, so Intital
            // may run more than once.
            this.Loaded += (s, e) => (this.DataContext as NoneFillingIngormationViewModel).Intital();
        }
    }
}
