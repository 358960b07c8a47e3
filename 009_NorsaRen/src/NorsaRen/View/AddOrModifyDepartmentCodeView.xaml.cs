/*
 * Code-behind for a modification window. The constructor builds the XAML-defined element tree, and
 * loading the window prepares the dpcode field for input.
 */
namespace NorsaRen.View {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using ElraDor.ResourceDic.Windows;
    
    
    /// <summary>
    /// AddOrModityDepartCodeView
    /// </summary>
    public partial class AddOrModityDepartCodeView : ElraDor.ResourceDic.Windows.WinModification, System.Windows.Markup.IComponentConnector {
        
        public AddOrModityDepartCodeView() {
            InitializeComponent();
        }
        
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            // Focus and SelectAll together mean the first keystroke replaces the current dpcode
            // text instead of appending to it.
            System.Windows.Input.Keyboard.Focus(dpcode);
            dpcode.SelectAll();
        }
    }
}
