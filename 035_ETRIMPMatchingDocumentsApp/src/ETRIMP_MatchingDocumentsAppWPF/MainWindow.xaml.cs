/*
 * Code-behind for the main window: its constructor only builds the window from its XAML markup.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_Common.Helper;
using ElraDor;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_MatchingDocumentsApp.View;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using Microsoft.Win32;
using MessageBox = ElraDor.MessageBox;
using ZalraRel;

namespace ETRIMP_MatchingDocumentsAppWPF
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Creates the elements declared in the XAML, so it runs before any code that uses
            // them.
            InitializeComponent();
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
