/*
 * Code-behind for a Metro-styled dialog window. The caller hands it a view model through SetData,
 * which becomes the data context for the XAML bindings. A left-button press routed to
 * Gri_MouseLeftButtonDown drags ModifyWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities.PlatFormEntities;     
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;    
using ETRIMP_Common;
using EvmeBex;
using Entities.MatchingDocuments;


using MahApps.Metro.Controls;
using CylaVio;
using SolriRix;
using SeldaLix;
using ElraDor.ResourceDic.Combobox;
using MahApps.Metro.Controls.Dialogs;

namespace LannoRel
{
    /// <summary>
    /// WPF_BatchModifying.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_BatchModifying : MetroWindow
    {
        public WPF_BatchModifying()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口拖动处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        // the invoice display hands the dialog its view model
        public void SetData(object viewModel)
        {
            // Bindings that set no source of their own resolve against DataContext, so they
            // re-evaluate when it is replaced here.
            DataContext = viewModel;
        }

        private void Gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is true inside this
            // MouseLeftButtonDown handler. It returns once the button is released.
            ModifyWindow.DragMove();
        }
    }
}
