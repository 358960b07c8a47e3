/*
 * Code-behind for a MahApps Metro window. The constructor only loads the layout defined in XAML
 * and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls.Dialogs;
using SolriRix;

namespace LannoRel
{
    /// <summary>
    /// WPF_ExportPaymentLetter.xaml 的交互逻辑
    /// </summary>
    public partial class ETRIMP_ExportPaymentLetter : MetroWindow
    {
        public ETRIMP_ExportPaymentLetter()
        {
            InitializeComponent(); 
        }
    
    }
}
