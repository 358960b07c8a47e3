/*
 * Code-behind for a user control; its constructor only calls InitializeComponent to build the
 * XAML-declared content, and it adds no other logic.
 */
using ETRIMP_BusinessLogic;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.UserControls
{
    /// <summary>
    /// CertificationCollecting.xaml 的交互逻辑
    /// </summary>
    public partial class CertificationCollecting : UserControl
    {
        public CertificationCollecting()
        {
            InitializeComponent();
        }
    }
}
