/*
 * Code-behind for the CompanyManager user control, whose constructor only loads the content
 * defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ElraDor.UserControls
{
    /// <summary>
    /// CompanyManager.xaml 的交互逻辑
    /// </summary>
    public partial class CompanyManager : UserControl
    {
        public CompanyManager()
        {
            InitializeComponent();
        }
    }
}
