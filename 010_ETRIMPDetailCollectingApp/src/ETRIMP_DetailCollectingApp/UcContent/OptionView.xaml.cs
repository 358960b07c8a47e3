using System.Windows.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// OptionView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionView : UserControl
    {
        /// <summary>
        /// Unlike its sibling views, it sets no DataContext here.
        /// </summary>
        public OptionView()
        {
            InitializeComponent();
        }
    }
}
