/*
 * Builds the import screen and binds it to a new ImportViewModel.
 */
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// ImportView.xaml 的交互逻辑
    /// 含有报文操作的character
    /// </summary>
    public partial class ImportView : UserControl
    {
        public ImportView()
        {
            // The XAML is built before the DataContext is assigned, so the bindings resolve
            // against the view model.
            InitializeComponent();
            // This instance owns its ImportViewModel and shares it with no other view.
            this.DataContext = new ImportViewModel();
        }
    }
}
