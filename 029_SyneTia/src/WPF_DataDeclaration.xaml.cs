/*
 * A MahApps Metro dialog window whose single button handler ends the dialog.
 */
using System.Windows;

using MahApps.Metro.Controls;

namespace SyneTia
{
    /// <summary>
    /// WPF_DataDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DataDeclaration : MetroWindow
    {
        
        public WPF_DataDeclaration()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns false, even though the handler belongs to the OK button.
            this.DialogResult = false;
            this.Close();
        }
    }
}
