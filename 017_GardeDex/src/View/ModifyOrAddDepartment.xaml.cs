using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Windows.Input;
using System.Security.AccessControl;
using ElraDor.ResourceDic.Windows;

namespace GardeDex.View
{
    /// <summary>
    /// ModifyOrAddDepartment.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModifyOrAddDepartment : WinModification
    {
        /// <summary>
        /// Obfuscator hook run before InitializeComponent; declared nowhere in the repository: no work of its own here.
        /// </summary>
        private static void staySamelanguage(object window)
        {
        }

        public ModifyOrAddDepartment()
        {
            // staySamelanguage runs before InitializeComponent, so it is called before the
            // XAML-defined controls are created.
            staySamelanguage(this);
            InitializeComponent();
        }

        private void WindowBase_Loaded(object c, RoutedEventArgs e)
        {
            // Runs on Loaded because focus and selection need the dp_no TextBox already created
            // and shown.
            Keyboard.Focus(dp_no);
            dp_no.SelectAll();
        }
    }
}
