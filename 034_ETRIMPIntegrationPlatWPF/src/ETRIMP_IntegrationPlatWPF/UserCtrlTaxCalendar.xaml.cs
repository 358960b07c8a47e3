/*
 * Code-behind for a user control that only loads its XAML-defined element tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class UserCtrlTaxCalendar : UserControl
    {
        public UserCtrlTaxCalendar()
        {
            InitializeComponent();
        }
    }
}
