/*
 * Code-behind for a WPF window that edits an export invoice. It builds its view model before the
 * XAML, then sets the keyboard focus when the window and one named field finish loading.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DDIT.OnlineDeclare;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
using DradaZo;
using EvmeBex;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddExportInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddExportInvoice : WinModification
    {
        public ModifyOrAddExportInvoice()
        { 
            // Setting DataContext before InitializeComponent lets the bindings see the view model
            // as soon as the XAML is created.
            Init();
            InitializeComponent();
        }
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }
        private void Gf_mc_loaded(object sender, RoutedEventArgs e)
        {
            // Focusing and selecting all the text here means typing replaces the whole field.
            gf_mc.Focus();
            gf_mc.SelectAll();
        }
    

        /// <summary>
        /// 窗口的 ViewModel（打开者从 DataContext 取得并初始化）
        /// </summary>
        private void Init()
        {
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument.ModifyOrAddExportInvoiceVM();
        }
    }
}
