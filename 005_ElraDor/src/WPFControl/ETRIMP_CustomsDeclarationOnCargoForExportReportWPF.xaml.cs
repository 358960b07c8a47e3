/*
 * Code-behind for a user control whose layout and behavior are defined entirely in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Security;
using System.Security.Permissions;
using ElraDor.ViewModel;

namespace ElraDor.WPFControl
{
    /// <summary>
    /// ETRIMP_CustomsDeclarationOnCargoForExportReportWPF.xaml 的交互逻辑
    /// </summary>
    public partial class ETRIMP_CustomsDeclarationOnCargoForExportReportWPF : UserControl
    {
        public ETRIMP_CustomsDeclarationOnCargoForExportReportWPF()
        {
            // Loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
