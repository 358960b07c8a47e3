/*
 * Code-behind for a WPF user control; the constructor adds no logic beyond building the layout
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.UserControls
{
    /// <summary>
    /// RiskControlSettings.xaml 的交互逻辑
    /// </summary>
    public partial class RiskControlSettings : UserControl
    {
        public RiskControlSettings()
        {
            InitializeComponent();
        }
    }
}
