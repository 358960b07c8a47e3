/*
 * Code-behind that only builds the settings control's XAML-declared elements and holds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.UserControls
{
    /// <summary>
    /// FTCSSettings.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSSettings : UserControl
    {
        public FTCSSettings()
        {
            InitializeComponent();
        }
    }
}
