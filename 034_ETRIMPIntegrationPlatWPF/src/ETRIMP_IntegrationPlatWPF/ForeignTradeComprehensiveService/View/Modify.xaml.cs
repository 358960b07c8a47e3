/*
 * Code-behind for a Metro-styled window: it builds the layout from XAML and lets the user drag the
 * window with a left-button press on the element wired to the handler.
 */
using ElraDor.ResourceDic;
using ElraDor.ResourceDic.Combobox;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// Modify.xaml 的交互逻辑
    /// </summary>
    public partial class Modify : MetroWindow
    {
        public Modify()
        {
            InitializeComponent();
        }

        private void Gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this event ensures; elsewhere it
            // throws InvalidOperationException.
            this.DragMove();
        }
    }
}
