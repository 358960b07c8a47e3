/*
 * Code-behind for an edit window that steers the cursor: on load, keyboard focus goes to xmht_no,
 * and when the rq calendar closes, focus moves to cmhc with its text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using ElraDor.ResourceDic.Combobox;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddRecordDocumentManag.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddRecordDocumentManag : WinModification
    {
        public ModifyOrAddRecordDocumentManag()
        {
            // Called before InitializeComponent, so it runs before the XAML controls exist.
            ToolTipClass.StyleLibrary(this);
            this.InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }
        private void jb_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            
        }
        private void rq_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // With the whole text selected, the next typed value replaces the old one.
            cmhc.Focus();
            cmhc.SelectAll();
        }
    }

}
