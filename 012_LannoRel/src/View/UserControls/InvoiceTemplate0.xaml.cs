/*
 * Builds a user control whose appearance is defined entirely in its XAML, loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace LannoRel.View.UserControls
{
    /// <summary>
    /// InvoiceTemplate0.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceTemplate0 : UserControl
    {
        public InvoiceTemplate0()
        {
            InitializeComponent();
        }
    }
}
