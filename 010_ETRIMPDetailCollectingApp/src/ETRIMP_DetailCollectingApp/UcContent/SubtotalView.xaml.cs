/*
 * Builds the subtotal screen with its own SubtotalViewModel, and lets callers inject the table
 * status.
 */
using System.Windows.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// SubtotalView.xaml 的交互逻辑
    /// </summary>
    public partial class SubtotalView : UserControl
    {
        public SubtotalView()
        {
            InitializeComponent();
            // The view model is created per instance.
            this.DataContext = new SubtotalViewModel();
        }

        /// <summary>
        /// This only stores the given status in the tableStatus field and does not touch the view
        /// model.
        /// </summary>
        public void SetBinding(TableStatus tableStatus)
        {
            this.tableStatus = tableStatus;
        }
    }
}
